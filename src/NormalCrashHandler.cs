/*
 * Tints the sub-particle by color, plays the burst with no sound, and destroys the GameObject
 * after 1.5 seconds.
 */
using UnityEngine;
using System.Collections;
using PriveLio.Diagnostics;

public class NormalCrashHandler : MonoBehaviour, IWidget {
	public Material[] materials;
	public ParticleSystem particle;
	public ParticleSystem particleSub;

	public NormalCrashHandler() { }

	public void DoDataExchange()
	{
	}

	/// <summary>
	/// Play the specified color.
	/// </summary>
	public void Play(BlockColor color)
	{
		StartCoroutine(StartAnimation(color));
	}

	private IEnumerator StartAnimation(BlockColor _color)
	{
		// Colors at or below NONE stop the coroutine at once, which leaves the object in place.
		if (_color <= BlockColor.NONE)
			yield break;

		// The index is the color value minus one, so value 1 uses materials[0].
		particleSub.GetComponent<ParticleSystemRenderer>().material = materials[(int)_color-1];
		particle.Play();

		yield return new WaitForSeconds(1.5f);
		Debugger.Assert(this != null, "NormalCrashHandler == null");
		if (this != null)
			Destroy(this.gameObject);
	}
}
