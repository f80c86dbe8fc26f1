// A block's running fall or rise.
public enum MoveDirectionType
{
    NONE,
    UP,
    DOWN
}
