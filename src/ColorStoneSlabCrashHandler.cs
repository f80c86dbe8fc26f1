/*
 * Shows a colored crash burst, then removes itself: the coroutine tints the sub-particle, plays
 * the main particle and a sound, and destroys the whole GameObject after 1.5 seconds.
 */
using UnityEngine;
using System.Collections;
using PriveLio.Diagnostics;

public class ColorStoneSlabCrashHandler : MonoBehaviour, IWidget {
	public Material[] materials;
	public ParticleSystem particle;
	public ParticleSystem particleSub;

	public ColorStoneSlabCrashHandler() { }

	public void DoDataExchange()
	{
	}

	public void Play(BlockColor color)
	{
		StartCoroutine(StartAnimation(color));
	}

	private IEnumerator StartAnimation(BlockColor _color)
	{
		// Colors at or below NONE end the coroutine at once, so nothing plays and the object stays
		// in place.
		if (_color <= BlockColor.NONE)
			yield break;

		// The material index is the color's numeric value minus one, so a color with value 3 uses
		// materials[2].
		particleSub.GetComponent<ParticleSystemRenderer>().material = materials[(int)_color-1];
		particle.Play();
		BMSoundHelper.Play("stoneslab", false, 1f);
			
		yield return new WaitForSeconds(1.5f);
		Debugger.Assert(this != null, "ColorStoneSlabCrashHandler == null");
		if (this != null)
			Destroy(this.gameObject);
	}
}
