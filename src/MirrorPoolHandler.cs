/*
 * Pooled Spine mirror animation: SetData shows a still pose for the blocker state, and Play runs a
 * 0.333 second on or off animation before returning the GameObject to BMPool.
 */
using UnityEngine;
using System.Collections;
using PriveLio.Diagnostics;
using Data;
using Spine.Unity;
using Holoville.HOTween;

public class MirrorPoolHandler : BMRecycler {
	public SkeletonAnimation mouse;

	public MirrorPoolHandler() { }

	public void SetData(BlockBlocker detailType)
	{
		Reset();

		// MIRROROFF selects the "mirror_default_on" pose, and any other value selects
		// "mirror_default_off".
		mouse.state.SetAnimation(0, detailType == BlockBlocker.MIRROROFF ? "mirror_default_on" : "mirror_default_off", false);
		DoDataExchange();
	}

	public void DoDataExchange()
	{
	}
	
	public void Play(GameObject mirror, bool isShowMouse)
	{
		StartCoroutine(StartAnimation(mirror, isShowMouse));
	}

	private IEnumerator StartAnimation(GameObject mirror, bool isShowMouse)
	{
		Reset();

		mouse.state.SetAnimation(0, isShowMouse ? "mirror_on" : "mirror_off", false);
			
		yield return new WaitForSeconds(0.333f);
		Debugger.Assert(this != null, "MirrorHandler == null");
		if (this != null)
			BMPool.Abandon(this.gameObject);
	}

	/// <summary>
	/// Clearing the tracks and going back to the setup pose keeps a reused instance from starting
	/// partway through its earlier animation.
	/// </summary>
	private void Reset()
	{
		mouse.state.ClearTracks();
		mouse.skeleton.SetToSetupPose();
	}
}
