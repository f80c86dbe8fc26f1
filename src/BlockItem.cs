// Item kind (detailType of an ITEM block, blockType 2).
public enum BlockItem
{
    NONE = 0,
    COL = 1,
    ROW = 2,
    BOMB = 3,
    POP = 4,
    COLROW = 5,
    BIGCOLROW = 6,
    BIGBOMB = 7,
    EXTENDCOLROW = 8,
    EXTENDBOMB = 9,
    BIGPOP = 10
}
