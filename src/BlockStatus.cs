// A block marked DESTROY reads as empty while its animation runs.
public enum BlockStatus
{
    NONE,
    DESTROY
}
