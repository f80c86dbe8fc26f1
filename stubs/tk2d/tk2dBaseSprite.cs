// Stand-in for 2D Toolkit's tk2dBaseSprite: a sprite that only holds its name, colour and scale.
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public abstract class tk2dBaseSprite : MonoBehaviour
{
    public string spriteName { get; set; }

    public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);

    public Vector3 scale { get; set; } = new Vector3(1f, 1f, 1f);

    public bool SetSprite(string spriteName)
    {
        this.spriteName = spriteName;
        return true;
    }
}
