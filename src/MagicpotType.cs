// LevelData.magicpotType.
public enum MagicpotType
{
    /// <summary>
    /// The explicit numbers keep each name fixed if members are reordered.
    /// </summary>
    EASY = 0,
    NORMAL = 1,
    HARD = 2
}
