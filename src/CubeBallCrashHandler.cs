/*
 * Plays a crash particle 0.3 seconds after Play and destroys the GameObject 0.84 + delay seconds
 * after Play in total.
 */
using UnityEngine;
using System.Collections;
using PriveLio.Diagnostics;

public class CubeBallCrashHandler : MonoBehaviour, IWidget {
	public ParticleSystem particle;

	public CubeBallCrashHandler() { }

	public void DoDataExchange()
	{
	}

	public void Play(float delay)
	{
		StartCoroutine(StartAnimation(delay));
	}

	private IEnumerator StartAnimation(float delay)
	{
		yield return new WaitForSeconds(0.3f);
		particle.Play();
			
		// Subtracts the first 0.3 second wait, so with delay 0.2 this waits 0.74 seconds and the
		// object is destroyed at 1.04 seconds.
		yield return new WaitForSeconds(0.84f + delay - 0.3f);
		Debugger.Assert(this != null, "CubeBallCrashHandler == null");
		if(this != null)
			Destroy(this.gameObject);
	}
}
