using UnityEngine;

// Score bar of a level: fills toward the last star score and counts the stars reached.
public class PuzzleProgress : MonoBehaviour
{
    public tk2dProgress progress;

    int[] starCondition = new int[0];

    public void Init(int[] _starCondition)
    {
        starCondition = _starCondition ?? new int[0];
        SetProgress(new ScoreInfo());
    }

    public void SetProgress(ScoreInfo scoreInfo)
    {
        scoreInfo.star = 0;
        for (int i = 0; i < starCondition.Length; i++)
        {
            if (scoreInfo.score >= starCondition[i])
                scoreInfo.star = i + 1;
        }

        int max = starCondition.Length > 0 ? starCondition[starCondition.Length - 1] : 0;
        progress.Percent = max > 0 ? System.Math.Min(1f, (float)scoreInfo.score / max) : 0f;
    }
}
