/*
 * Plays a short clear banner with two coroutines started together. One fires each star particle
 * 0.2 s apart with a cycling firework sound; the other stretches and collapses the two sprites.
 * When the sprite animation ends, the popup closes itself and hands back the parameter it was
 * opened with.
 */
using UnityEngine;
using System.Collections;
using PriveLio.Diagnostics;
using Holoville.HOTween;

public class ClearRibbonPopupHandler : MonoBehaviour, IPopupWnd
{
	[SerializeField]
	private Camera cam;
	
	[SerializeField]
	private GameObject curtain;

	public tk2dSprite clearImg;
	public tk2dSprite img;
	public ParticleSystem[] stars;

	private object[] obj;

	public void DoDataExchange()
	{
		
	}

	public void OnEnterPopup(object param)
	{
		this.curtain.SetActive(true);
		BMSoundHelper.Play("clearribbon");
		// Kept so the animation coroutine can return it as the close result.
		obj = (object[])param;
		
		StartCoroutine (CoClearRibbonPopupAnimation ());
		StartCoroutine(CoReadyRibbonParticleAnimation());
	}

	public void OnLeavePopup()
	{

	}
	
	private IEnumerator CoReadyRibbonParticleAnimation()
	{
		for (int i = 0; i < stars.Length; i ++) 
		{
			stars[i].Play();
			// Sounds cycle from firework1 to firework3, so particle 4 plays (4 % 3) + 1 =
			// firework2.
			BMSoundHelper.Play(string.Format("firework{0}", (i % 3)+1));
			yield return new WaitForSeconds(0.2f);
		}
	}

	private IEnumerator CoClearRibbonPopupAnimation()
	{
		// Both sprites start squashed and grow elastically over 1 s, then squash and stretch
		// before shrinking to zero height and width. The close comes about 1.2 + 0.2 + 0.1 + 0.7 =
		// 2.2 s after the start.
		img.transform.localScale = new Vector3 (1.5f, 0.2f, 1.0f);
		clearImg.transform.localScale = new Vector3 (0.0f, 1.0f, 1.0f);
		HOTween.To (clearImg.transform, 1f, new TweenParms ().Prop ("localScale", Vector3.one).Ease (EaseType.EaseOutElastic, 1.0f));
		HOTween.To (img.transform, 1f, new TweenParms ().Prop ("localScale", Vector3.one).Ease (EaseType.EaseOutElastic, 1.0f));
		yield return new WaitForSeconds (1.2f);
		
		HOTween.To (img.transform, 0.2f, new TweenParms ().Prop ("localScale", new Vector3(1.3f, 0.7f, 1.0f)));
		yield return new WaitForSeconds (0.2f);
		
		HOTween.To (img.transform, 0.1f, new TweenParms ().Prop ("localScale", new Vector3(0.4f, 1.3f, 1.0f)));
		HOTween.To (clearImg.transform, 0.1f, new TweenParms ().Prop ("localScale", new Vector3(1.3f, 1f, 1f)));
		yield return new WaitForSeconds (0.1f);
		
		HOTween.To (img.transform, 0.2f, new TweenParms ().Prop ("localScale", new Vector3 (1f, 0f, 1f)));
		HOTween.To (clearImg.transform, 0.2f, new TweenParms ().Prop ("localScale", new Vector3 (0f, 1f, 1f)));
		yield return new WaitForSeconds (0.7f);
		
		Scene.ClosePopup ("ClearRibbonPopup", obj);
	}
}
