// Level editor names for BlockInfo.blockLife values: breaks on the first hit.
public static class blockLifeType
{
    public const int NoCrack = 0;
}
