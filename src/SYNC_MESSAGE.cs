// Result of a leaderboard save or load.
public enum SYNC_MESSAGE
{
    SAVESUCCESS,
    SAVEFAIL,
    LOADSUCCESS,
    LOADFAIL
}
