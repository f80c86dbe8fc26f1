// Slide direction of a popup.
public enum DIRECTION
{
    UP,
    DOWN
}
