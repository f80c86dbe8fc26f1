// What the level editor paints.
public enum EditType
{
    LAYER,
    BLOCK,
    DIRECTION
}
