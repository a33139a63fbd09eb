/*
 * Base for hittable objects; Hit and Destroy do nothing here, so subclasses supply behaviour.
 */
using UnityEngine;

public class Attackable : MonoBehaviour {

    [Header("IGNORE")]
    public AttackableType attackableType;
    
    protected float hp = 0;
    protected float maxHP = 10;

    public virtual bool Hit(float damage, bool headShot) {
        return false;
    }

    public virtual void Destroy(bool hit) { }
}
