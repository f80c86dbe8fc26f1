/*
 * Runs a drill hit effect: activates the Spine animator, plays the hammer sound 0.667 seconds in,
 * and destroys the GameObject at about 1.167 seconds.
 */
using UnityEngine;
using System.Collections;
using PriveLio.Diagnostics;
using Spine.Unity;
using Holoville.HOTween;

public class DrillCrashHandler : MonoBehaviour, IWidget {
	public SkeletonAnimation animator;

	public DrillCrashHandler() { }

	public void DoDataExchange()
	{
	}

	public void Play()
	{
		StartCoroutine(StartAnimation());
	}

	private IEnumerator StartAnimation()
	{
		animator.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.667f);
		BMSoundHelper.Play("item_hammer", false, 1f);
		yield return new WaitForSeconds(0.5f);

		Debugger.Assert(this != null, "DrillCrashHandler == null");
		if (this != null)
			Destroy(this.gameObject);
	
	}
}
