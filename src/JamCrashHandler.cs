/*
 * Plays the jam crash particle once, with no sound, and destroys the GameObject 1.5 seconds later.
 */
using UnityEngine;
using System.Collections;
using PriveLio.Diagnostics;

public class JamCrashHandler : MonoBehaviour, IWidget {
	public ParticleSystem particle;

	public JamCrashHandler() { }

	public void DoDataExchange()
	{
	}

	public void Play()
	{
		StartCoroutine(StartAnimation());
	}

	private IEnumerator StartAnimation()
	{
		particle.Play();

		yield return new WaitForSeconds(1.5f);
		Debugger.Assert(this != null, "JamCrashHandler == null");
		if (this != null)
			Destroy(this.gameObject);
	}
}
