// Level editor names for LayerInfo.layerType values: a plain cell.
public static class blockLayerType
{
    public const int NanShape = 0;
}
