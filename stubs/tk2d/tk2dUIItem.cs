// Stand-in for 2D Toolkit's tk2dUIItem: a touchable item raising its events when pressed and released.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
    public event Action OnDown;
    public event Action OnUp;
    public event Action OnClick;
    public event Action OnRelease;

    // A touch going down on the item.
    public void Press()
    {
        if (OnDown != null)
        {
            OnDown();
        }
    }

    // The touch lifted over the item: up, click, then release.
    public void Release()
    {
        if (OnUp != null)
        {
            OnUp();
        }
        if (OnClick != null)
        {
            OnClick();
        }
        if (OnRelease != null)
        {
            OnRelease();
        }
    }
}
