// BlockGrid's names for the detailType of a blocker (blockType 4); numbers as in BlockBlocker.
public enum ObjectBlockType
{
    BALLOON = 0,
    STONE2 = 1,
    KEY = 2,
    BUTTERFLY = 3,
    LAMP = 4,
    RUG = 5,
    RAT = 7,
    BOX = 8,
    STONE3 = 9,
    STONE4 = 10,
    RAINBOW = 11,
    LAMPON = 12,
    ONION = 13,
    FLOWER = 14,
    PINECONE = 15,
    LEAVES0 = 16,
    LEAVES1 = 17,
    CAKE = 18
}
