// Answer of the rate question.
public enum RateType
{
    REALLY,
    NOTREALLY
}
