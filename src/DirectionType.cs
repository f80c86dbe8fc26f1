// DirectionInfo.directionType: the way blocks flow in a cell. None is the editor's empty slot.
public enum DirectionType
{
    None = -1,
    DOWN = 0,
    UP = 1
}
