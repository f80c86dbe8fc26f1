// Per-turn obstacle changes only touch blocks in ACTION.
public enum BlockAction
{
    DEFAULT,
    ACTION,
    NONACTION
}
