// Stand-in for 2D Toolkit's text mesh: the text a label shows and its colour (the host prints the
// screen's labels; nothing is drawn).
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
    [SerializeField] string _text;
    [SerializeField] Color _color = Color.white;

    public string text { get { return _text; } set { _text = value; } }

    public Color color { get { return _color; } set { _color = value; } }
}
