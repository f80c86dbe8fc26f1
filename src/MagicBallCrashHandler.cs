/*
 * Plays the magic ball particle and sound, then destroys the GameObject 1.5 seconds later unless
 * it was already destroyed.
 */
using UnityEngine;
using System.Collections;
using PriveLio.Diagnostics;

public class MagicBallCrashHandler : MonoBehaviour, IWidget {
	public ParticleSystem particle;

	public MagicBallCrashHandler() { }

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
		BMSoundHelper.Play("magicball", false, 1f);
			
		yield return new WaitForSeconds(1.5f);
		Debugger.Assert(this != null, "MagicBallCrashHandler == null");
		if (this != null)
			Destroy(this.gameObject);
	}
}
