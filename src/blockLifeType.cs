// Level editor names for BlockInfo.blockLife values: breaks on the first hit.
public enum blockLifeType
{
    NoCrack = 0
}
