/*
 * Shows the level-clear result: OnEnterPopup unpacks level, score, previous stars and coin reward,
 * fills labels, mission slots and reward icons, then starts a coroutine that pops in the earned
 * stars. Labels stay localized through OnLocaleChange, which is subscribed on enter and removed on
 * leave. Buttons close the popup with ClearType.Next or ClearType.Close. The video ad button is
 * offered only when coins were rewarded, and on success it adds rewardCoin jewelcoin to the
 * wallet.
 */
using UnityEngine;
using System.Collections;
using PriveLio.Diagnostics;
using Holoville.HOTween;
using TMPro;

public class ClearPopupHandler : MonoBehaviour, IPopupWnd
{
	[SerializeField]
	private Camera cam;
	
	[SerializeField]
	private GameObject curtain;

	public tk2dSprite[] stars;
	public ParticleSystem[] particle;
	public TextMeshPro levelNumber;
	public GameObject[] rewardGoins;
	public TextMeshPro rewardTitle;
	public TextMeshPro rewardCount;
	public TextMeshPro scoreTitle;
	public TextMeshPro score;
	public static string closeMessage;
	
	public GameObject missionRoot;
	public PuzzleMission[] missions;
	public GameObject btnNext;
	public GameObject btnVideoAds;
	public GameObject textDouble;
	public GameObject scoreRoot;
	public GameObject rewardDesc;
	
	Data.LevelData level = null;
	ScoreInfo scoreInfo = null;
	int prevStar;
	
	int rewardCoin;

	/// <summary>
	/// Reads level, so it can only run after OnEnterPopup has stored it; stages are shown
	/// one-based, so stage 0 reads as level 1.
	/// </summary>
	void OnLocaleChange()
	{
		LocaleManager.SetFont(levelNumber);
		levelNumber.text = string.Format ("{0} {1}", LocaleManager.GetString ("m_level"), level.stage + 1);
		
		LocaleManager.SetFont(rewardTitle);
		rewardTitle.text = string.Format ("{0} : ", LocaleManager.GetString ("m_rewards"));
		
		LocaleManager.SetFont(scoreTitle);
		scoreTitle.text = string.Format ("{0} : ", LocaleManager.GetString ("m_score"));
	}

	public void DoDataExchange()
	{
		
	}
	
	public void OnEnterPopup(object param)
	{
		this.curtain.SetActive(true);
		LocaleManager.OnLocaleChange += OnLocaleChange;
		BMSoundHelper.Play("clear");
		
		// The parameter must be an object array of level data, score info, previous star count and
		// coin reward, in that order.
		object[] values = (object[])param;
		level = (Data.LevelData)values[0];
		scoreInfo = (ScoreInfo)values[1];
		prevStar = (int)values[2];
		rewardCoin = (int)values[3];
		
		textDouble.SetActive(false);
		if(rewardCoin > 0 && RewardAd.IsAdInterstitialReward("ClearPopup") == true)
		{
			btnNext.SetActive(false);
			btnVideoAds.SetActive(true);
		}
		else
		{
			btnNext.SetActive(true);
			btnVideoAds.SetActive(false);
		}
		
		// Without the reward description, the score block sits half a unit lower.
		if(SingletonMonoBehaviour<Director>.Instance.isClearReward == true)
		{
			scoreRoot.transform.localPosition = Vector3.zero;
			rewardDesc.SetActive(true);
		}
		else
		{
			scoreRoot.transform.localPosition = Vector3.zero + Vector3.down * 0.5f;
			rewardDesc.SetActive(false);
		}
		
		OnLocaleChange();
		
		score.text = scoreInfo.score + string.Empty;
	
		// All stars start hidden, and StarAnimation reveals only the earned ones.
		for (int i = 0; i < stars.Length; i++)
		{
			stars[i].gameObject.SetActive(false);
		}

		// Slot i-1 shows its coin only for the third star, only when that star was not reached
		// before, and only when Director.isClearReward is set. With the flag set, prevStar 1 hides
		// slots 0 and 1 and shows slot 2, while prevStar 3 hides all three.
		for (int i = 1; i<=3; ++i)
		{
			if(i <= prevStar)
			{
				rewardGoins[i-1].SetActive(false);
			}
			else if(i >= 3 && SingletonMonoBehaviour<Director>.Instance.isClearReward == true)
			{
				rewardGoins[i-1].SetActive(true);
			}
			else
			{
				rewardGoins[i-1].SetActive(false);
			}
		}
		rewardCount.text = rewardCoin +string.Empty;
		SetMission();
		StartCoroutine(StarAnimation());
	}

	public void OnLeavePopup()
	{
		LocaleManager.OnLocaleChange -= OnLocaleChange;
	}

	public void OnWillLeavePopup()
	{
		BMSoundHelper.Play("popdown");
		
		SingletonMonoBehaviour<Director>.Instance.bgmName = "playscene";
		SingletonMonoBehaviour<Director>.Instance.BGMSetting();
	}

	/// <summary>
	/// Waits 0.4 s, then for each earned star grows it to double size, eases it back, and plays its
	/// particle and numbered sound. Three stars take 0.4 + 3 × 0.4 = 1.6 s; stars and particle need
	/// at least scoreInfo.star entries.
	/// </summary>
	private IEnumerator StarAnimation()
	{
		yield return new WaitForSeconds(0.4f);
		
		for (int i = 0; i < scoreInfo.star; i++) 
		{
			stars[i].transform.localScale = Vector3.one;
			stars[i].color = new Color(1f, 1f, 1f, 1f);
		}
			
		for (int i = 0; i < scoreInfo.star; i++) 
		{
			stars[i].gameObject.SetActive(true);
			HOTween.To(stars[i].transform, 0.2f, new TweenParms ().Prop("localScale", Vector3.one * 2f));
			yield return new WaitForSeconds(0.2f);
			HOTween.To(stars[i].transform, 0.2f, new TweenParms ().Prop("localScale", Vector3.one).Ease (EaseType.EaseOutBack));
			particle[i].Play ();
			BMSoundHelper.Play("starAchieved" + (i + 1));
			yield return new WaitForSeconds(0.2f);
		}	
	}
	
	private void SetMission()
	{
		// The four mission slots are filled from missionInfo in order and any extra slots are
		// hidden. The row then moves to x = 4 - count, so 2 missions put it at x = 2.
		for (int i = 0; i < 4; ++i) 
		{
			if(level.missionInfo.Length > i)
			{
				missions[i].gameObject.SetActive(true);
				missions[i].Init(level.missionInfo[i], true);
			}
			else
			{
				missions[i].gameObject.SetActive(false);
			}
		}
		
		Vector3 v = missionRoot.transform.localPosition;
		missionRoot.transform.localPosition = new Vector3(4 - level.missionInfo.Length, v.y, v.z);
	}

	private void OnClickNext()
	{
		BMSoundHelper.Play("button_click");
		// Closing is skipped unless Scene reports this popup open.
		if (Scene.IsPopupOpen ("ClearPopup"))
		{
			Scene.ClosePopup ("ClearPopup", ClearType.Next);
		}
	}
	
	private void OnClickClose()
	{
		BMSoundHelper.Play("button_click");
		if (Scene.IsPopupOpen ("ClearPopup"))
		{
			Scene.ClosePopup ("ClearPopup", ClearType.Close);
		}
	}
	
	private void OnClickVideoAds()
	{
		BMSoundHelper.Play("button_click");
		// A failed ad leaves the popup unchanged; success also swaps the ad button for the next
		// button and shows the double text.
		RewardAd.ShowVideoAds("ClearPopup", (isSuccess) => 
		{
			if( isSuccess == true )
			{
				PriveLio.Wallet.Gain("jewelcoin", rewardCoin, null);
				btnVideoAds.SetActive(false);
				btnNext.SetActive(true);
				textDouble.SetActive(true);
			}
		});
	}

	private void OnEscape()
	{
		if (Scene.IsPopupOpen ("ClearPopup"))
		{
			Scene.ClosePopup ("ClearPopup", ClearType.Close);
		}
	}
}
