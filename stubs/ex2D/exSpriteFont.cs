// Stand-in for the ex2D sprite plug-in's exSpriteFont (no plug-in here): holds the text, draws nothing.
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class exSpriteFont : MonoBehaviour
{
    public string text = string.Empty;
    public Vector2 scale = new Vector2(1f, 1f);
}
