/*
 * Plays the match particle and the Spine match animation together and destroys the GameObject
 * after 0.25 seconds.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;

public class MatchAnimationHandler : MonoBehaviour, IWidget {
	public SkeletonAnimation matchAnimator;
	public ParticleSystem matchParticle;

	public MatchAnimationHandler() { }

	public void StartAnimation()
	{
		StartCoroutine(CoStartAnimation());
	}

	IEnumerator CoStartAnimation()
	{
		matchParticle.Play();

		matchAnimator.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.25f);

		Destroy(gameObject);
	}
		
	public void DoDataExchange()
	{
	}
}
