// Stand-in for 2D Toolkit's tk2dUIScrollableArea: holds its content and visible lengths and the scroll share.
using UnityEngine;

public class tk2dUIScrollableArea : MonoBehaviour
{
    public float ContentLength { get; set; }

    public float VisibleAreaLength { get; set; }

    public float Value { get; set; }
}
