// BlockHandler's names for the detailType of a blocker (blockType 4); numbers as in BlockBlocker.
public enum BlockMission
{
    SILVERCUP = 2,
    TIMEBOMB = 4,
    BROOCH = 5,
    CHAMELEON = 7,
    GARDOM = 8,
    BAD = 10,
    FRUIT = 11,
    POUCH = 12,
    JEWELBOX = 15,
    MIRROROFF = 16,
    MIRRORON = 17
}
