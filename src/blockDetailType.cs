// Level editor names for BlockInfo.detailType values: a plain gem, and the 2x2 block's anchor and
// its three filler cells.
public static class blockDetailType
{
    public const int Normal = 0;
    public const int ElementSpell_2x2 = (int)BlockBlocker.GOLDBAR;
    public const int ElementSpell_2x2_Break = (int)BlockMission.BAD;
}
