/*
 * Turns a mask object about Z in proportion to joyCount's share of the combined total, from 0 down
 * to -180 degrees. Init sets the angle at once, while SetProgress eases to it over 0.3 seconds.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class MatchPuzzleProgress : MonoBehaviour
{
	public GameObject progressMask;
		
	public MatchPuzzleProgress()
	{
	}


	public void Init(int joyCount, int mevilCount)
	{
		HOTween.Kill(progressMask.transform);
		HOTween.Complete(GetInstanceID().ToString());
		// With joyCount 1 and mevilCount 3 the angle is -180 × 1 / 4 = -45 degrees.
		float angle = -180f * joyCount / (joyCount + mevilCount);
		progressMask.transform.eulerAngles = new Vector3(0f, 0f, angle);
	}

	public void SetProgress(int joyCount, int mevilCount)
	{
		// Any running rotation tween is stopped before a new one starts, so later calls replace
		// earlier ones.
		HOTween.Kill(progressMask.transform);
		float angle = -180f * joyCount / (joyCount + mevilCount); 
		if (angle < - 180f) 
		{
			angle = -180f;
		}

		TweenParms tween = new TweenParms().Prop("localRotation", new PlugQuaternion(new Vector3(0, 0, angle), EaseType.Linear, false).Beyond360(false));
		HOTween.To(progressMask.transform, 0.3f, tween);
	}
}
