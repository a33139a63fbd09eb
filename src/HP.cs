/*
 * Tracks hit points and shows them as two bars. hpBar's x scale is hp over maxHP times its width
 * at Awake, and hpRedBar trails behind it, closing the gap every fixed step. Initialise sets both
 * hp and max and must run before the ratio is meaningful.
 */
using UnityEngine;

public class HP : MonoBehaviour
{
    [SerializeField]
    private tk2dSprite hpBar;
    [SerializeField]
    private tk2dSprite hpRedBar; // lags behind the hpBar

    private Vector2 barOrgDim;

    private float hp;
    private float maxHP;
    
    void Awake()
    {
        barOrgDim = new Vector2(hpBar.scale.x, hpBar.scale.y);
    }

    public void Initialise(float maxHP)
    {
        this.maxHP = maxHP;
        this.hp = maxHP;

        UpdateHPBarScale();
    }

    /** Return true if killed **/
    public bool Damage(float deltaHP)
    {
        bool killed = false;

        // damage the hp
        hp -= deltaHP;

        // Clamps at zero so the bar never gets a negative width.
        if (hp <= 0)
        {
            hp = 0;
            killed = true;
        }

        // update the bar graphics
        UpdateHPBarScale();

        return killed;
    }
    
    public float GetProportionHealthLeft()
    {
        return hp / maxHP;
    }

    public void IncreaseHP(float increase)
    {
        hp += increase;

        if (hp > maxHP)
            hp = maxHP;
        
        UpdateHPBarScale();
    }

    public void IncreaseMaxHP(float maxHP)
    {
        float deltaMax = maxHP - this.maxHP;
        
        if (deltaMax < 0)
        {
            Debug.LogError("Not an increase!");
        }

        // Current hp rises by the same amount as the max, so 50/100 raised to a max of 120 becomes
        // 70/120. A decrease is logged but still applied.
        hp += deltaMax;
        this.maxHP = maxHP;

        UpdateHPBarScale();
    }

    private void UpdateHPBarScale()
    {
        // The red bar is set to the old green width before the green bar shrinks, so after a hit
        // the red bar starts at the previous health.
        hpRedBar.scale = new Vector3(hpBar.scale.x, barOrgDim.y, 1);
        hpBar.scale = new Vector3(hp / maxHP * barOrgDim.x, barOrgDim.y, 1);
    }

    void FixedUpdate()
    {
        // Each fixed step keeps 1/1.2 of the gap, so a gap of 0.6 becomes 0.5, then about 0.42,
        // closing geometrically.
        hpRedBar.scale = new Vector3(hpBar.scale.x + (hpRedBar.scale.x - hpBar.scale.x)/1.2f, hpBar.scale.y, 1);
    }
}
