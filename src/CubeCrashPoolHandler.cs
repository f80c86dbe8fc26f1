/*
 * Pooled crash effect: plays a sound, tweens its scale to the given value over 0.3 seconds, and
 * after 0.84 + delay seconds returns its GameObject to BMPool instead of destroying it.
 */
using UnityEngine;
using System.Collections;
using PriveLio.Diagnostics;
using Spine.Unity;
using Holoville.HOTween;

public class CubeCrashPoolHandler : BMRecycler {
	public SkeletonAnimation animator;

	public void DoDataExchange()
	{
	}

	public void Play(Vector3 scale, float delay)
	{
		StartCoroutine(StartAnimation(scale, delay));
	}

	private IEnumerator StartAnimation(Vector3 scale, float delay)
	{
		BMSoundHelper.Play("electric", false, 1f);

		HOTween.To(transform, 0.3f, new TweenParms()
			.Prop("localScale", scale));
			
		yield return new WaitForSeconds(0.84f + delay);
		Debugger.Assert(this != null, "CubeCrashHandler == null");
		if(this != null)
			BMPool.Abandon(this.gameObject);
	}
}
