// BlockInfo.blockType as BlockSpriteName and the level data use it.
public enum BaseBlockType
{
    COLOR = 1,
    ITEM = 2,
    SINKER = 3,
    BLOCKER = 4,
    BLAST = 5,
    COMBINATION = 6,
    LIGHT = 7
}
