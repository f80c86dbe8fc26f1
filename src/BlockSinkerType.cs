// BlockGrid's names for the sinker details; numbers as in BlockSinker.
public enum BlockSinkerType
{
    ONION = 0,
    BLOCK = 1,
    BALLOON_U = 2,
    BUCKET_DUST = 3,
    SAND = 4,
    BALLOON = 5,
    CAKE = 6,
    BUCKET_FIRE = 7
}
