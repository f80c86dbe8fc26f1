// Why a level failed; OutOfMoves can be continued with moves, TIMEBOMB with time.
public enum GameOver
{
    NOTOUCHBLOCK,
    OutOfMoves,
    TIMEBOMB
}
