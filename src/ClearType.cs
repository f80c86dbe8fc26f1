// What the clear popup closes with.
public enum ClearType
{
    Next,
    Replay,
    Close
}
