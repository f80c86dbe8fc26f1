// LevelData.cobraType; 0 is the easy table.
public enum CobraType
{
    NORMAL = 1,
    HARD = 2
}
