// LayerInfo.layerType as BlockGrid names it (0 plain, 1 bubble, 7 jam have no name here).
public enum LayerType
{
    TRAP_INIT_DUST = 0,
    CAGE = 2,
    NONE = 3,
    SPACE = 3,
    CAGETRAP = 4,
    SLICETRAP = 5,
    TRAP_DUST = 6
}
