/*
 * Offers to continue after a lost level. OnEnterPopup reads the retry count and failure type, then
 * shows the coin price, the balance, and the matching icon and text; on the first retry it may
 * also offer a video ad. The popup closes with true after coins are spent or an ad succeeds, and
 * with false from the no button or escape. Having too few coins opens the store, and the balance
 * is refreshed when the store closes.
 */
using UnityEngine;
using PriveLio.Diagnostics;
using TMPro;

public class ContinuePopupHandler : MonoBehaviour, IPopupWnd
{
	[SerializeField]
	private Camera cam;
	
	[SerializeField]
	private GameObject curtain;

	public TextMeshPro text1;
	public TextMeshPro text2;
	public GameObject iconMove;
	public GameObject iconBomb;
	public TextMeshPro price;
	public TextMeshPro coinCount;
	public GameObject btnVideoAds;
	public tk2dSlicedSprite bg;
	
	int retryCount;
	GameOver type;
	
	/// <summary>
	/// Price by retry count: 0 costs 25, 1 costs 30, and 2 or more costs the last entry, 35. The
	/// same choice is repeated in OnClickOK, and the two must stay in step.
	/// </summary>
	int[] retryCoin = new int[] {25, 30, 35};
	
	static System.Action<bool>  amc;

	void OnLocaleChange()
	{	
		LocaleManager.SetFont (text1);
		LocaleManager.SetFont (text2);
		// Any type other than OutOfMoves uses the bomb texts.
		if(type == GameOver.OutOfMoves)
		{
			text1.text = string.Format ("{0}", LocaleManager.GetString ("m_outofmoves"));
			text2.text = string.Format ("{0}", LocaleManager.GetString ("m_add5"));
		}
		else
		{
			text1.text = string.Format ("{0}", LocaleManager.GetString ("m_tntbomb_message"));
			text2.text = string.Format ("{0}", LocaleManager.GetString ("m_bomb_add5_message"));
		}
	}

	public void DoDataExchange()
	{
		
	}
	
	public void OnEnterPopup(object param)
	{
		this.curtain.SetActive(true);
		LocaleManager.OnLocaleChange += OnLocaleChange;
		BMSoundHelper.Play("outofmoves");
		
		// The parameter must be an object array holding the retry count, then the GameOver type.
		object[] values = (object[])param;
		retryCount = (int)values[0];
		type = (GameOver)values[1];
		price.text = retryCount > 2 ? retryCoin[retryCoin.Length - 1] + string.Empty : retryCoin[retryCount] + string.Empty;
		
		int itemCoinCount = PriveLio.Wallet.GetItemCount("jewelcoin");
		// The "#,###" format prints nothing for zero, so zero is written as an explicit "0"; 12345
		// shows as 12,345.
		coinCount.text = itemCoinCount == 0 ? "0" : string.Format ("{0:#,###}", itemCoinCount);
		
		// The taller background, 480 instead of 360, leaves room for the ad button, which is
		// offered only on the first retry.
		if (retryCount == 0 && RewardAd.IsAdInterstitialReward("ContinuePopup") == true)
		{
			btnVideoAds.SetActive(true);
			bg.dimensions = new Vector2(bg.dimensions.x, 480f);
		}
		else
		{
			btnVideoAds.SetActive(false);
			bg.dimensions = new Vector2(bg.dimensions.x, 360f);

		}

		OnLocaleChange ();
		
		if(type == GameOver.OutOfMoves)
		{
			iconMove.SetActive(true);
			iconBomb.SetActive(false);
		}
		else
		{
			iconMove.SetActive(false);
			iconBomb.SetActive(true);
		}
	}

	public void OnLeavePopup()
	{
		LocaleManager.OnLocaleChange -= OnLocaleChange;
	}

	public void OnWillLeavePopup()
	{
		BMSoundHelper.Play("popdown");
	}

	private void OnClickOK()
	{
		BMSoundHelper.Play("button_click");
		// When coins run short, nothing is spent and the popup stays open behind the store.
		if (PriveLio.Wallet.GetItemCount("jewelcoin") < (retryCount > 2 ? retryCoin[retryCoin.Length - 1] : retryCoin[retryCount]))
		{
			Scene.ShowPopup("StorePopup", null, close =>{
				int itemCoinCount = PriveLio.Wallet.GetItemCount("jewelcoin");
				coinCount.text = itemCoinCount == 0 ? "0" : string.Format ("{0:#,###}", itemCoinCount);
			});
			return;
		}

		PriveLio.Wallet.Use("jewelcoin", retryCount > 2 ? retryCoin[retryCoin.Length - 1] : retryCoin[retryCount], null);
		Scene.ClosePopup ("ContinuePopup", true);
	}

	private void OnClickNo()
	{
		BMSoundHelper.Play("button_click");
		Scene.ClosePopup ("ContinuePopup", false);
	}

	private void OnClickStore()
	{
		BMSoundHelper.Play("button_click");
		Scene.ShowPopup("StorePopup", null, close =>{
			int itemCoinCount = PriveLio.Wallet.GetItemCount("jewelcoin");
			coinCount.text = itemCoinCount == 0 ? "0" : string.Format ("{0:#,###}", itemCoinCount);
		});
	}
	
	private void OnClickVideoAds()
	{
		BMSoundHelper.Play("button_click");
		RewardAd.ShowVideoAds("ContinuePopup", (isSuccess) => 
		{
			if( isSuccess == true )
			{
				Scene.ClosePopup ("ContinuePopup", true);
			}
		});
	}

	private void OnEscape()
	{
		Scene.ClosePopup ("ContinuePopup", false);
	}
}
