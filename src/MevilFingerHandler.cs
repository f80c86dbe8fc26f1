/*
 * Animates a finger sprite in three timed steps: fade in over 0.15 seconds, shrink to 0.7 scale
 * with a back ease over 0.4 seconds, and fade out over 0.15 seconds. It then destroys the
 * GameObject 0.7 seconds after Play.
 */
using UnityEngine;
using System.Collections;
using PriveLio.Diagnostics;
using Holoville.HOTween;

public class MevilFingerHandler : MonoBehaviour, IWidget {
	public tk2dSprite sprite;

	public MevilFingerHandler() { }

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

		HOTween.To(sprite, 0.15f, new TweenParms()
			.Prop("color", new Color(1f, 1f, 1f, 1f)));
		yield return new WaitForSeconds(0.15f);

		HOTween.To(sprite.transform, 0.4f, new TweenParms()
			.Prop("localScale", Vector3.one * 0.7f)
			.Ease(EaseType.EaseInOutBack));
		// Each wait matches its tween, so the steps do not overlap.
		yield return new WaitForSeconds(0.4f);

		HOTween.To(sprite, 0.15f, new TweenParms()
			.Prop("color", new Color(1f, 1f, 1f, 0f)));
		
		yield return new WaitForSeconds(0.15f);
		Debugger.Assert(this != null, "MevilFingerHandler  == null");
		if (this != null)
			Destroy(this.gameObject);
	}
}
