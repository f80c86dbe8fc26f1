// The daily match's names for the layer, block and item numbers of the level data.
public static class MatchMania
{
    public enum LAYER_TYPE
    {
        NORMAL = 0,
        NONE = 3,
        JAM = 7
    }

    public enum BLOCK_TYPE
    {
        NORMAL = 1,
        ITEM = 2,
        WALL = 4,
        WATER_1 = 5,
        ICE = 6,
        WATER_2 = 7
    }

    public enum BLOCK_ITEM_TYPE
    {
        COL = 1,
        ROW = 2,
        BOMB = 3,
        CUBEBOMB = 4,
        EXTENDCOLROW = 5,
        EXTENDBOMB = 6,
        SWAP = 7,
        JAM = 10
    }
}
