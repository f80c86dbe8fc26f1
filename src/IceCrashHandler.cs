/*
 * Plays the ice-break particle and sound, then destroys the GameObject after 1.5 seconds.
 */
using UnityEngine;
using System.Collections;
using PriveLio.Diagnostics;

public class IceCrashHandler : MonoBehaviour, IWidget {
	public ParticleSystem particle;

	public IceCrashHandler() { }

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
		BMSoundHelper.Play("ice_destroy", false, 1f);
			
		yield return new WaitForSeconds(1.5f);
		// Unity's overloaded null check is true once the component has been destroyed during the
		// wait, and Destroy is then skipped.
		Debugger.Assert(this != null, "IceCrashHandler == null");
		if (this != null)
			Destroy(this.gameObject);
	}
}
