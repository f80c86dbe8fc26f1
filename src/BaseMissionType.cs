// MissionInfo.missionType: count blocks or layers.
public enum BaseMissionType
{
    BLOCK = 1,
    LAYER = 2
}
