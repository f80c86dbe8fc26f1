/*
 * Sends a particle effect flying from a start point to an end point, then destroys it. The middle
 * path point is randomly shifted up to 2 units on x and moved toward the camera: it sits 20 units
 * below startPosition's z, since both start and the final point subtract 10. The 1.3 s tween ends
 * before the 1.5 s wait, leaving time for the particles to trail off.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PriveLio.Diagnostics;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Data;

public class BonusTimeHandler : MonoBehaviour, IWidget, IHandlerBase
{
	public ParticleSystem particle = null;
	
	public void DoDataExchange ()
	{
	}

	public void Play(Vector3 startPosition, Vector3 endPosition)
	{
		Vector3 [] path = new Vector3[3];

		Vector3 start = startPosition + Vector3.back * 10f;
		Vector3 end = endPosition + Vector3.back * 10f;
		
		path [0] = startPosition;
		path [1] = new Vector3 ((start.x + end.x) / 2 + UnityEngine.Random.Range (-2f, 2f),
		                        (start.y + end.y) / 2,
		                        start.z) + Vector3.back * 10;
		path [2] = endPosition;

		StartCoroutine (StartAnimation(path));
	}
	
	IEnumerator StartAnimation (Vector3 [] path) {
		TweenParms parms = new TweenParms ().Prop ("position", new PlugVector3Path (path, PathType.Linear))
											.Ease (EaseType.EaseInOutSine)
											.OnComplete(delegate() {
												return;
											});
		HOTween.To (transform, 1.3f, parms);
		
		particle.Play ();
		yield return new WaitForSeconds (1.5f);		
		
		Debugger.Assert (this != null, "BonusTimeHandler == null");
		if (this != null) {
			Destroy (gameObject);
		}
	}
}
