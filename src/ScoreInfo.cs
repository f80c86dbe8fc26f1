// A level's result: score, stars reached and moves used.
public class ScoreInfo
{
    public int score;
    public int star;
    public int touchCount;
}
