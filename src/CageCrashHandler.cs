/*
 * Plays the cage-break particles and sound, then destroys the object after 1.5 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PriveLio.Diagnostics;

public class CageCrashHandler : MonoBehaviour, IWidget, IHandlerBase
{
	public ParticleSystem particle;
	
	public void DoDataExchange()
	{
	}
	
	public void Play ()
	{
		StartCoroutine (StartAnimation ());
	}

	IEnumerator StartAnimation () {
		particle.Play ();
		
		BMSoundHelper.Play("cage");
		
		yield return new WaitForSeconds (1.5f);
		
		Debugger.Assert (this != null, "CageCrashHandler == null");
		if (this != null)
		{
			Destroy (gameObject);
		}
	}
}
