/*
 * Runs a seven-day attendance reward, counting days from a start time stored on the first opening.
 * Each of the seven slots is marked as claimed, missed, today or future from that count and the
 * per-day REWARD_ keys. Closing by button or escape stamps today's slot, records it and grants
 * that day's item.
 */
using UnityEngine;
using PriveLio.Diagnostics;
using System.Collections;
using Holoville.HOTween;
using System;

public class DailyPopupHandler : MonoBehaviour, IPopupWnd
{
	public GameObject curtain;
	
	public tk2dSprite[] item;
	
	public GameObject[] curtains;
	
	public tk2dSprite[] stamp;
	
	public GameObject confirmButton;
	
	public tk2dSprite currentItem;
	public TMPro.TextMeshPro count;
	
	private int currentDay;
	/// <summary>
	/// These two arrays run in parallel by day index: day 2 gives one item_drill, day 5 gives two
	/// booster_bomb, and every other day gives jewelcoin.
	/// </summary>
	private string[] itemNames = new string[]{"jewelcoin", "jewelcoin", "item_drill", "jewelcoin", "jewelcoin", "booster_bomb", "jewelcoin"};
	private int[] rewardCounts = new int[]{5, 7, 1, 10, 13, 2, 20};
	
	private enum STATUS{
		PAST = 0,
		NONPAST = 1,
		TODAY = 2,
		FUTURE = 3,
	}
	
	public void DoDataExchange()
	{
		
	}
	
	public void OnEnterPopup(object param)
	{
		curtain.SetActive (false);
		BMSoundHelper.Play("popup");

		// The start time is written only the first time, so later openings count days from that
		// moment; its sortable form reads back under any language or region.
		if(PlayerPrefs.GetString("REWARD_START", "NONE").Equals("NONE")){
			PlayerPrefs.SetString ("REWARD_START", DateTime.Now.ToString("s"));
			PlayerPrefs.Save();
		}
		PlayerPrefs.SetString ("REWARD_TIME", DateTime.Now.ToString());
		PlayerPrefs.Save ();
		
		string sStart = PlayerPrefs.GetString ("REWARD_START", "NONE");
		// span.Days counts whole elapsed days: a 10:00 start with an opening two calendar days
		// later at 09:00 gives 1 day 23 h, so slot 1 is today. From 7 days on, no slot is today
		// and currentDay keeps its previous value.
		TimeSpan span = DateTime.Now - DateTime.Parse(sStart);
		for (int i = 0; i < 7; i++) 
		{
			if(i == span.Days)
			{
				SetAttendUI(i, STATUS.TODAY);
				currentDay = i;
				
				currentItem.spriteName = item[i].spriteName;
				count.text = "X" + rewardCounts[i];
			}
			else if(i < span.Days && PlayerPrefs.GetString("REWARD_" + i, "NONE").Equals("NONE"))
			{
				SetAttendUI(i, STATUS.NONPAST);
			}
			else if(i < span.Days && !PlayerPrefs.GetString("REWARD_" + i, "NONE").Equals("NONE"))
			{
				SetAttendUI(i, STATUS.PAST);
			}
			else if(i > span.Days)
			{
				SetAttendUI(i, STATUS.FUTURE);
			}
		}
	}

	public void OnLeavePopup()
	{

	}
	
	public void OnWillLeavePopup()
	{
		BMSoundHelper.Play("popdown");
	}
	
	private void RewardItem(){
		PriveLio.Diagnostics.Debugger.Assert (currentDay >= 0, "DailyPopupHandler currentDay >= 0");
		PriveLio.Wallet.Gain (itemNames [currentDay], rewardCounts [currentDay], "SEVEN_REWARD");

		PriveLio.Wallet.Save ();
	}
	
	/// <summary>
	/// Today and future slots look the same; only the two past states differ.
	/// </summary>
	private void SetAttendUI(int index, STATUS status){
		if(status == STATUS.TODAY) 
		{
			stamp[index].gameObject.SetActive(false);
			curtains[index].SetActive(false);
		}
		else if(status == STATUS.FUTURE)
		{
			stamp[index].gameObject.SetActive(false);
			curtains[index].SetActive(false);
		}
		else if(status == STATUS.PAST)
		{
			stamp[index].gameObject.SetActive(true);
			curtains[index].SetActive(false);
		}
		else if(status == STATUS.NONPAST)
		{
			stamp[index].gameObject.SetActive(false);
			curtains[index].SetActive(true);
		}
	}

	private void OnClosePopup()
	{
		BMSoundHelper.Play("button_click");
		StartCoroutine (CoGetItem ());
	}
	
	/// <summary>
	/// The stamp fades in from transparent while shrinking from triple size over 0.5 s. The day is
	/// recorded and its item granted at once, and the popup closes 0.6 s later.
	/// </summary>
	private IEnumerator CoGetItem(){
		curtain.SetActive (true);
		stamp[currentDay].gameObject.SetActive(true);
		
		stamp[currentDay].color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		stamp[currentDay].transform.localScale = Vector3.one * 3f;
		
		Sequence seq = new Sequence (new SequenceParms ().OnComplete (()=>{
		}));
		seq.Insert (0, HOTween.To (stamp [currentDay].transform, 0.5f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack)));
		seq.Insert (0, HOTween.To (stamp [currentDay], 0.5f, new TweenParms().Prop("color", new Color(1.0f,1.0f,1.0f, 1.0f))));

		seq.Play ();
		PlayerPrefs.SetString ("REWARD_" + currentDay, "REWARD");
		RewardItem ();

		yield return new WaitForSeconds (0.6f);
		Scene.ClosePopup ("DailyPopup", null);
	}

	private void OnEscape()
	{
		// Escape also claims today's reward.
		StartCoroutine (CoGetItem ());
	}
}
