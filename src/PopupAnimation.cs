using UnityEngine;

// The sides a popup slides in from and out to.
public class PopupAnimation : MonoBehaviour
{
    public DIRECTION ShowDirection = DIRECTION.DOWN;
    public DIRECTION CloseDirection = DIRECTION.UP;
}
