/*
 * Pooled pouch-opening effect: Play hides the given pouch object, runs the 0.933 second open
 * animation in its place, shows the pouch again and returns this GameObject to BMPool.
 */
using UnityEngine;
using System.Collections;
using PriveLio.Diagnostics;
using Spine.Unity;
using Holoville.HOTween;

public class PouchPoolHandler : BMRecycler {
	public SkeletonAnimation animator;

	public PouchPoolHandler() { }

	public void SetData()
	{
		// Resets before the idle animation so that a reused instance does not keep its earlier
		// pose.
		Reset();

		animator.state.SetAnimation(0, "ani_pouch_d", false);
		DoDataExchange();
	}

	public void DoDataExchange()
	{
	}
	
	public void Play(GameObject pouch)
	{
		StartCoroutine(StartAnimation(pouch));
	}

	private IEnumerator StartAnimation(GameObject pouch)
	{
		pouch.SetActive(false);

		Reset();
		animator.state.SetAnimation(0, "ani_pouch_open", false);

		yield return new WaitForSeconds(0.933f);
		pouch.SetActive(true);

		Debugger.Assert(this != null, "PouchCrashHandler == null");

		if(this != null)
			BMPool.Abandon(this.gameObject);
	}

	private void Reset()
	{
		animator.state.ClearTracks();
		animator.skeleton.SetToSetupPose();
	}
}
