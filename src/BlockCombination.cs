// detailType of a COMBINATION block (blockType 6).
public enum BlockCombination
{
    TREASURECHEST = 0
}
