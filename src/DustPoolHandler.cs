/*
 * Pooled dust ball that idles on a looping animation and, when played, jumps along a curved
 * three-point path before going back to BMPool. SetData and StartAnimation both call Reset first,
 * so a reused instance drops its earlier tracks and pose.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PriveLio.Diagnostics;
using Spine.Unity;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class DustPoolHandler : BMRecycler {
	public SkeletonAnimation dust;

	public DustPoolHandler() { }

	public void SetData()
	{
		Reset();

		dust.loop = true;
		dust.state.SetAnimation(0, "dustball_d", true);

		DoDataExchange();
	}

	public void DoDataExchange()
	{
	}
	public void Play(Vector3 startPosition, Vector3 endPosition)
	{
		Vector3[] path = new Vector3[3];

		Vector3 position = startPosition + Vector3.back * 10f;
		Vector3 toPosition = endPosition + Vector3.back * 10f;

		path[0] = startPosition;
		// Middle point is midway between start and end in x and y, 1 unit higher, and 20 units
		// along -z from start; start (0,0,0) to end (2,0,0) gives (1,1,-20).
		path[1] = new Vector3((position.x + toPosition.x) / 2, (position.y + toPosition.y) / 2 + 1, position.z) + Vector3.back * 10f;
		path[2] = endPosition;

		StartCoroutine(StartAnimation(path));
	}
		
	private IEnumerator StartAnimation(Vector3[] path)
	{
		Reset();

		dust.state.SetAnimation(0, "dustball_jump", false);

		TweenParms _parms = new TweenParms()
			.Prop("position", new PlugVector3Path(path, PathType.Curved))
			.Ease(EaseType.EaseInOutSine)
			.OnComplete(delegate() { 
		});

		HOTween.To(transform, 0.833f, _parms);
			
		// Waits the same 0.833 seconds as the tween, so the object goes back to the pool only
		// after it lands.
		yield return new WaitForSeconds(0.833f);
		Debugger.Assert(this != null, "DustChangeHandler == null");	
		if(this != null)
			BMPool.Abandon(this.gameObject);
	}

	private void Reset()
	{
		dust.state.ClearTracks();
		dust.skeleton.SetToSetupPose();
	}
}
