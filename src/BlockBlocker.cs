// detailType of a BLOCKER block (blockType 4).
public enum BlockBlocker
{
    MAGICBALL = 0,
    STONESLAB = 1,
    SILVERCUP = 2,
    /// <summary>
    /// CRYSTAL shares 2 with SILVERCUP; when two names share a value, ToString may return either.
    /// </summary>
    CRYSTAL = 2,
    ICE = 3,
    TIMEBOMB = 4,
    BROOCH = 5,
    MAGICPOT = 6,
    VINE = 7,
    SHELL = 8,
    GOLDBAR = 9,
    /// <summary>
    /// BUTTERFLY shares 9 with GOLDBAR, and no member has the value 10.
    /// </summary>
    BUTTERFLY = 9,
    COLORSTONESLAB = 11,
    /// <summary>
    /// MAGICSTONE shares 11 with COLORSTONESLAB.
    /// </summary>
    MAGICSTONE = 11,
    POUCH = 12,
    QUARTZ = 13,
    HARP = 14,
    LAMP = 15,
    MIRROROFF = 16,
    MIRRORON = 17,
    COBRA = 18,
    FROG = 19,
    HIGHJELLY = 20
}
