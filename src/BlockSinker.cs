// detailType of a SINKER block (blockType 3): 0, 1, 4, 5 fall down and leave at the bottom, 2, 3, 6, 7 rise and leave at the top.
public enum BlockSinker
{
    CROWN_DOWN = 0,
    KEY_DOWN = 1,
    CROWN_UP = 2,
    KEY_UP = 3,
    PENDANT_DOWN = 4,
    RING_DOWN = 5,
    PENDANT_UP = 6,
    RING_UP = 7
}
