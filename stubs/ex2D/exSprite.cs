// Stand-in for the ex2D sprite plug-in's exSprite (no plug-in here): remembers what it shows, draws nothing.
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class exSprite : MonoBehaviour
{
    public exAtlas atlas;
    public string spriteName = string.Empty;
    public Vector2 scale = new Vector2(1f, 1f);
    public float width;
    public Vector2 offset;
    public Color color = new Color(1f, 1f, 1f, 1f);
    public bool isHFlipped;

    public void HFlip()
    {
        isHFlipped = !isHFlipped;
    }

    /// <summary>Shows element index of atlas; spriteName becomes that element's name.</summary>
    public void SetSprite(exAtlas _atlas, int _index, bool _useTextureOffset)
    {
        atlas = _atlas;
        spriteName = _atlas.elements[_index].name;
    }
}
