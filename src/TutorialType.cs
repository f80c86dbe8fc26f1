// What a tutorial step highlights; obj holds Point[] (BLOCK), an item index (ITEM), BlockInfo[] (BLOCKTYPE) or LayerInfo[] (LAYERTYPE).
public enum TutorialType
{
    BLOCK,
    ITEM,
    BLOCKTYPE,
    MISSION,
    LAYERTYPE
}
