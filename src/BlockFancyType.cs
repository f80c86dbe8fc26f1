// detailType of a COMBINATION block that groups like a gem.
public enum BlockFancyType
{
    NORMAL = 0
}
