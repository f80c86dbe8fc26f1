// LayerInfo.layerType as BlockSpriteName names it (0 plain cell, 3 hole).
public enum BaseLayerType
{
    BUBBLE = 1,
    MAGICHAT = 2,
    TRAP01 = 4,
    TRAP02 = 5,
    DUSTMAN = 6,
    ONION = 7
}
