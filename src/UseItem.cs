// Bought in-play tools armed by the item buttons.
public enum UseItem
{
    NONE,
    DRILL,
    COL,
    ROW,
    POP,
    SHUFFLE
}
