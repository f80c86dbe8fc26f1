/*
 * Plays the brooch-break particles, with an optional sound, and destroys the object after 1.5 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PriveLio.Diagnostics;

public class BroochCrashHandler : MonoBehaviour, IWidget, IHandlerBase
{
	public ParticleSystem particle;
	
	public void DoDataExchange()
	{
	}
	
	public void Play (bool isSound = true)
	{
		StartCoroutine (StartAnimation (isSound));
	}
	
	IEnumerator StartAnimation (bool isSound)
	{
		particle.Play ();

		if (isSound) 
		{
			BMSoundHelper.Play("brooch");
		}

		yield return new WaitForSeconds (1.5f);
		
		Debugger.Assert (this != null, "BroochCrashHandler == null");
		if (this != null)
		{
			Destroy (gameObject);
		}
	}
}
