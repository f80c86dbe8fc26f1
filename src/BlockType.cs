// BlockInfo.blockType as BlockGrid and BlockHandler name it; same numbers as BaseBlockType.
public enum BlockType
{
    NONE = 0,
    NORMAL = 1,
    FANCY = 1,
    ITEM = 2,
    SPECIAL = 2,
    SINKER = 3,
    OBJECT = 4,
    MISSION = 4,
    MONSTER = 5,
    COMBINATION = 6
}
