// Whether a block's item-preview state was set this pass.
public enum BlockStatusChange
{
    NONE,
    CHANGE
}
