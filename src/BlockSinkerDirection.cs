// Sinker exit arrow shown on a layer.
public enum BlockSinkerDirection
{
    NONE,
    UP,
    DOWN
}
