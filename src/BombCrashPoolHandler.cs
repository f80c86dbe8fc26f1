/*
 * Plays a pooled TNT explosion spine animation and returns itself to BMPool when done. Play starts
 * a coroutine that first resets the skeleton, so a reused instance begins from its setup pose.
 * BOMB uses scale 1 and BIGBOMB scale 2. The sound plays at 0.64 s and the object is abandoned 0.2
 * s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PriveLio.Diagnostics;

public class BombCrashPoolHandler : BMRecycler
{
	public Spine.Unity.SkeletonAnimation animator;
	
	public void DoDataExchange ()
	{
	}

	public void Play (BlockItem type)
	{
		StartCoroutine (StartAnimation (type));
	}
	
	IEnumerator StartAnimation (BlockItem type) {
		Reset ();

		if (type == BlockItem.BOMB)
		{
			transform.localScale = Vector3.one;
		} else if (type == BlockItem.BIGBOMB)
		{
			transform.localScale = Vector3.one * 2;
		}
		
		animator.state.SetAnimation (0, "tntbomb", false);
		
		yield return new WaitForSeconds(0.64f);
		
		BMSoundHelper.Play("tnt bomb");
		
		yield return new WaitForSeconds(0.2f);		
		
		Debugger.Assert (this != null, "BombCrashHandler == null");
		if (this != null) 
		{
			BMPool.Abandon(gameObject);
		}
	}

	void Reset () {
		animator.state.ClearTracks ();
		animator.skeleton.SetToSetupPose ();
	}
}
