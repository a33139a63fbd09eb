// Stand-in for 2D Toolkit's sprites: a tint, a scale and the name of the sprite shown. Nothing is
// drawn (there is no renderer); the art is blank.
using UnityEngine;

public class tk2dSpriteDefinition
{
    public string name;
}

public class tk2dBaseSprite : MonoBehaviour
{
    [SerializeField] Color _color = Color.white;
    [SerializeField] Vector3 _scale = Vector3.one;
    [SerializeField] string _spriteName;

    public Color color { get { return _color; } set { _color = value; } }

    public Vector3 scale { get { return _scale; } set { _scale = value; } }

    public tk2dSpriteDefinition CurrentSprite { get { return new tk2dSpriteDefinition { name = _spriteName }; } }

    public void SetSprite(string spriteName) { _spriteName = spriteName; }
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dSlicedSprite : tk2dBaseSprite { }
