/*
 * Flashes the sprite: alpha goes from 0 to 0.7 over 0.2 seconds, back to 0 over 0.3 seconds, and
 * the GameObject is destroyed after 0.5 seconds in all.
 */
using UnityEngine;
using System.Collections;
using PriveLio.Diagnostics;
using Holoville.HOTween;

public class JamCreateHandler : MonoBehaviour, IWidget {
	public tk2dSprite sprite;

	public JamCreateHandler() { }

	public void DoDataExchange()
	{
	}

	public void Play()
	{
		StartCoroutine(StartAnimation());
	}

	private IEnumerator StartAnimation()
	{
		sprite.color = new Color(1f, 1f, 1f, 0f);

		HOTween.To(sprite, 0.2f, new TweenParms()
			.Prop("color", new Color(1f, 1f, 1f, 0.7f)));
		// Each wait equals its tween length, so the fade-out starts only after the fade-in ends.
		yield return new WaitForSeconds(0.2f);

		HOTween.To(sprite, 0.3f, new TweenParms()
			.Prop("color", new Color(1f, 1f, 1f, 0f)));
		
		yield return new WaitForSeconds(0.3f);
		Debugger.Assert(this != null, "JamCreateHandler  == null");
		if (this != null)
			Destroy(this.gameObject);
	}
}
