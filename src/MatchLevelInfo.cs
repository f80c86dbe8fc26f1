// Daily match difficulty, the day's clear count.
public enum MatchLevelInfo
{
    EASY = 0,
    NORMAL = 1,
    HARD = 2
}
