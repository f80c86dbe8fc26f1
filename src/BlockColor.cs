// Gem colour (BlockInfo.blockColor). 0 means random: BlockHandler rolls a colour 1..6 from the level rate.
public enum BlockColor
{
    NONE = 0,
    RANDOM = 0,
    BLUE = 1,
    RED = 2,
    PINK = 3,
    YELLOW = 4,
    GREEN = 5,
    ORANGE = 6
}
