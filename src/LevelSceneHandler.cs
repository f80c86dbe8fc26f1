/*
 * Drives the level-select screen: it builds or refreshes one LevelHandler widget per level,
 * unlocking each level whose predecessor is cleared, and scrolls the page toward the furthest
 * unlocked level. OnEnterScene reads an optional bool that asks for the match popup, subscribes to
 * wallet changes and runs Init and then PopupInit. OnLeaveScene removes that subscription. Popups
 * for the daily reward, special-event packs and the daily puzzle are queued through Scene. The
 * header buttons, counters and countdown texts are refreshed from Wallet, PlayerPrefs and
 * SpecialEvent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PriveLio;
using PriveLio.Store;
using jewelpoptreasureisland;
using UnityEngine;

public class LevelSceneHandler : MonoBehaviour, IGameScene, IHandlerBase {
	[SerializeField]
	private Camera cam;
	[SerializeField]
	GameObject curtain;


	public tk2dUIScrollableArea pageArea;
	public GameObject pageContents;

	public GameObject topMask;

	public GameObject comingSoon;

	public GameObject achievementMark;

	public TMPro.TextMeshPro coincount;
	public TMPro.TextMeshPro starcount;

	public GameObject btnLock;
	public GameObject btnDailyPuzzle;
	public GameObject btnAchievement;
	public GameObject dailyBdg;
	public GameObject btnStarterPack;
	public GameObject btnValentinePack;
	public GameObject btnGemblastCP;
	public TMPro.TextMeshPro matchTimeText;

	public TMPro.TextMeshPro starterTimeText;

	public BannerAnchor bannerAnchor;

	/// <summary>
	/// Filled once by CreateList in level order, so widgets[i] matches levelData[i]; UpdateList
	/// relies on that index match.
	/// </summary>
	List<LevelHandler> widgets = new List<LevelHandler>() ;
	float originalwidgetInterval = 3.0f;
	/// <summary>
	/// Vertical step between rows of four level widgets in CreateList.
	/// </summary>
	float widgetInterval = 3.0f;

	float time;

	/// <summary>
	/// Set from the scene parameter; when true, the daily reward and event popups wait until the
	/// match popup is declined.
	/// </summary>
	bool isShowMatchPopup;
	bool isShowTimeDailyPuzzlePopup;
	/// <summary>
	/// Holds the running starter-pack countdown so SetSpecialEvent can stop it before starting a
	/// new one.
	/// </summary>
	IEnumerator starterPackRoutine;
	void Update() {
		time += Time.deltaTime;
		// Holding E for more than 0.1 s after entering switches to EditScene; setting time to -100
		// keeps the key from firing again for about 100 seconds.
		if( Input.GetKey( KeyCode.E ) && time > 0.1f ) {
			Scene.ChangeTo("EditScene");
			time = -100;
		}
	}
	public void DoDataExchange() {
		
	}
	public void OnEnterScene(object param) {
        isShowMatchPopup = false;
        if( param != null ) {
            // The parameter must be a boxed bool when present; null means no match popup.
            isShowMatchPopup = (bool)param;
        }

		time = 0;
		
		Director.Instance.isEdit = false ;
		// Paired with the removal in OnLeaveScene so the handler is not called after the scene is
		// left.
		Wallet.itemChangedCallback += OnChangedItem;
	
		Init() ;
		PopupInit();
	}

	public void OnDidEnterScene () {
		if (UncleBill.IsRich || Wallet.GetItemCount ("adfree") > 0) {
			JewelBannerAnchor.SetBottomPosition (bannerAnchor.gameObject);
		} else {
			bannerAnchor.UpdatePosition ();
		}
	}

	public void OnLeaveScene() {
		Wallet.itemChangedCallback -= OnChangedItem;
		StopCoroutine( CoSetDailyTime() );
		StopCoroutine( CoSetStarterPack() );
	}

	public void Init() {
		// The first level is forced unlocked and saved, so a new save always has one playable
		// level.
		if( DataContainer<Data.Root>.Data.levelData[0].record.locked == true ) {
			DataContainer<Data.Root>.Data.levelData[0].record.locked = false ;
			DataContainer<Data.Root>.Data.levelData[0].SaveContext() ;
		}
		
		// The first entry builds the widgets; later entries reuse them and only refresh their data
		// and scroll position.
		if( widgets.Count <= 0 ) {
			CreateList() ;
		} else {
			UpdateList() ;
		}

		SetStarCount();
		SetText();
		SetAchievementMark() ;
		SetDailyPuzzle();  
	} 

	public void PopupInit() {
		if( isShowMatchPopup == true ) {
			// On accept the scene changes at once; the daily reward and event popups run only if
			// the player declines.
			Scene.QueuePopup( "MatchReadyPopup", null, (object isOk) => {
				if( (bool)isOk == true ) Scene.ChangeTo( "MatchPlayScene" );
				else {
					DailyReward() ;
					SetSpecialEvent() ;
				}
			});
		} else {
			DailyReward() ;
			SetSpecialEvent() ;
            if( isShowTimeDailyPuzzlePopup == true ) {
                Scene.QueuePopup( "MatchReadyPopup", null, (object isOk) => {
                    if( (bool)isOk == true ) Scene.ChangeTo( "MatchPlayScene" );
                });
            }
		}
	}

	void SetSpecialEvent() {
		if( starterPackRoutine != null ) StopCoroutine( starterPackRoutine );
		StartCoroutine( starterPackRoutine = CoSetStarterPack() );
		SetValentinePack() ;

		bool isStarterPack = SpecialEvent.IsActiveStarterPack ;
		bool isValentinePack = SpecialEvent.IsActiveValentinePack ;
		bool isWeekendSale = SpecialEvent.IsWeekendSale ;

		List<GameObject> eventList = new List<GameObject>() ;
		List<string> popupList = new List<string>();
		if( isStarterPack == true ) {
			eventList.Add( btnStarterPack ) ;
			if( SpecialEvent.isVaildShowPopup == true ) popupList.Add( "StarterPackPopup" ) ;
		}
		if( isValentinePack == true ) {
			eventList.Add( btnValentinePack ) ;
			if( SpecialEvent.isVaildShowPopup == true ) popupList.Add( "EventPackPopup" ) ;
		}

		// The weekend sale popup is offered only when the valentine pack is not active.
		if( isValentinePack == false && isWeekendSale == true ) {
			if( SpecialEvent.isVaildShowPopup == true ) popupList.Add( "WeekendSalePopup" ) ;
		} 

		string playerprefsKey = "GEMBLAST_CP" ;
		string cpReward = PlayerPrefs.GetString( playerprefsKey, "FALSE" );

		// The CP button only fills an empty event row: no starter or valentine pack, level index
		// 10 unlocked, and no "TRUE" stored under GEMBLAST_CP.
		if( eventList.Count <= 0 && DataContainer<Data.Root>.Data.levelData[10].record.locked == false && cpReward.Equals( "FALSE" ) == true ) {
			btnGemblastCP.SetActive( true ) ;
			eventList.Add( btnGemblastCP ) ;
		} else {
			btnGemblastCP.SetActive( false ) ;
		}

		if( eventList.Count > 0 ) {
			// The event buttons share the span between the daily puzzle and achievement buttons,
			// measured as the sum of their distances from the centre. With daily at x=-3,
			// achievement at x=3 and two events, the span is 6, the step is 2, and the buttons
			// land at x=-1 and x=1.
			float between = Mathf.Abs(btnDailyPuzzle.transform.localPosition.x) + Mathf.Abs(btnAchievement.transform.localPosition.x);
			float widgetInterval = between / (eventList.Count + 1);
			for( int i = 0; i < eventList.Count; ++ i ) {
				eventList[i].transform.localPosition = btnDailyPuzzle.transform.localPosition + Vector3.right * widgetInterval * ( i + 1) ;
			}
		}

		if( popupList.Count > 0 ) {
			// The flag is cleared so one randomly chosen popup is shown per pass; the re-run after
			// accepting then only refreshes the buttons unless something sets the flag again.
			SpecialEvent.isVaildShowPopup = false ;
			string popupname = popupList[UnityEngine.Random.Range( 0, popupList.Count )];
			Scene.QueuePopup( popupname, null, (object isOk ) => {
				if( (bool)isOk == true ) {
					SetSpecialEvent() ;
				}
			});
		}
	}
	
	void CreateList() {
		Vector3 pos = Vector3.zero ;
		// Widgets start 4 units below the top mask at x=-4 and move right by 8/3, giving columns
		// at -4, -4/3, 4/3 and 4.
		pos.y = topMask.transform.localPosition.y ;
		pos.x = -4.0f ;

		pos.z = -1;
		pos.y -= 4.0f ;

		int currentIndex = 0 ;
		float currentPosition = 0.0f ;
		for (int i = 0; i < SingletonMonoBehaviour<PlannerBuild>.Instance.lastLevelNumber; ++i) {
			// Unlocking cascades in one pass: a level opens when the one before it is cleared, and
			// each change is saved at once.
			if( i -1 >= 0 && DataContainer<Data.Root>.Data.levelData[i].record.locked == true && DataContainer<Data.Root>.Data.levelData[i-1].record.isClear == true ) {
				DataContainer<Data.Root>.Data.levelData[i].record.locked = false ;
				DataContainer<Data.Root>.Data.levelData[i].SaveContext() ;
			}

			LevelHandler widget = Widget.Create<LevelHandler>();
			widget.transform.parent = pageContents.transform;
			widget.transform.localPosition = pos ;
			// After every fourth widget the row wraps, except after the last level, so the
			// coming-soon marker sits just 2 units below the final row.
			if( (i+1)%4 == 0 && ((i+1) != SingletonMonoBehaviour<PlannerBuild>.Instance.lastLevelNumber) ) { 
				pos.x = -4.0f ;
				pos.y -= widgetInterval ;
			} else pos.x += 8.0f / 3.0f ;
			widget.transform.localScale = Vector3.one ;

			widget.name = string.Format( "{0:D3}.{1}", i, widget.name );

			widget.SetData( DataContainer<Data.Root>.Data.levelData[i] ) ;
			widgets.Add( widget ) ;

			// Keeps the last unlocked level and its y position as the scroll target.
			if( DataContainer<Data.Root>.Data.levelData[i].record.locked == false ) {
				currentIndex = i ;
				currentPosition = widget.transform.localPosition.y ;
			}
		}

		pos.y -= 2.0f ;
		comingSoon.transform.localPosition = new Vector3( 0, pos.y, 0 );
		
		// obj 최상위가 가진 전체 bound 값을 구합니다.
		GameObject pageObj = pageContents.gameObject ;
		// The bounds start at the page origin with zero size, so the measured height runs from the
		// page top down to the coming-soon marker; 6 units are added as margin.
		Bounds bounds = new Bounds(pageObj.transform.position, Vector3.zero);
		for( int i = 0; i < widgets.Count; ++ i ) {
			bounds.Encapsulate(widgets[i].GetComponent<Renderer>().bounds);
		}
		bounds.Encapsulate( comingSoon.GetComponent<Renderer>().bounds );
		pageArea.ContentLength = bounds.size.y + 6.0f ;
		
		// The visible length is the distance from the top mask to the banner anchor.
		pageArea.VisibleAreaLength = Mathf.Abs(topMask.transform.localPosition.y) + Mathf.Abs(bannerAnchor.transform.localPosition.y) ;

        SetScrollPosition( currentIndex, Mathf.Abs(currentPosition) );
	} 

    void SetScrollPosition( int stageIndex, float currentPosition ) {
        // For the first thirteen levels the page stays at the top. Beyond that the target y is
        // divided by the scrollable range; at y=40 with content 60 and visible 20 the value is 1,
        // the bottom.
        if( stageIndex > 12 ) {
            pageArea.Value = currentPosition / ( pageArea.ContentLength - pageArea.VisibleAreaLength ) ;
        } else {
            pageArea.Value = 0;
        }
    }

	void UpdateList() {
		int currentIndex = 0 ;
		float currentPosition = 0.0f ;
		for (int i = 0; i < SingletonMonoBehaviour<PlannerBuild>.Instance.lastLevelNumber; ++i) {
			if( i -1 >= 0 && DataContainer<Data.Root>.Data.levelData[i].record.locked == true && DataContainer<Data.Root>.Data.levelData[i-1].record.isClear == true ) {
				DataContainer<Data.Root>.Data.levelData[i].record.locked = false ;
				DataContainer<Data.Root>.Data.levelData[i].SaveContext() ;
			}

			widgets[i].SetData( DataContainer<Data.Root>.Data.levelData[i] ) ;

			if( DataContainer<Data.Root>.Data.levelData[i].record.locked == false ) {
				currentIndex = i ;
				currentPosition = widgets[i].transform.localPosition.y ;
			}
		}
		
		SetScrollPosition( currentIndex, Mathf.Abs(currentPosition) );
	}



	public void OnClick_stage(LevelHandler handler) {
		DataContainer<Data.Root>.Data.currentLevel = handler.level ;
		Scene.QueuePopup( "ReadyPopup", DataContainer<Data.Root>.Data.currentLevel, delegate( object _obj ) {
			// ReadyPopup returns an object array: the confirm flag, then the bool array of
			// selected boosts passed on to PlayScene.
			object[] values = (object[])_obj ;
			bool isOk = (bool)values[0] ;
			bool[] boostItemInfo = (bool[]) values[1] ;
			if( isOk ) {
				Scene.ChangeTo( "PlayScene", boostItemInfo ) ;
			}
		} ) ;
	}

	void OnClickStore() {
		BMSoundHelper.Play("button_click", false, 1.0f);
		Scene.QueuePopup("StorePopup");
	}

	void OnClickSetting() {
		BMSoundHelper.Play("button_click", false, 1.0f);
		Scene.QueuePopup("SettingPopup");
	}
	
	void OnClickAchievement() {
		BMSoundHelper.Play("button_click", false, 1.0f);
		Scene.QueuePopup("AchievementPopup");
	}

	void OnClickMatch() {
		BMSoundHelper.Play("button_click", false, 1.0f);
		Scene.QueuePopup( "MatchReadyPopup", null, (object isOk) => {
			if( (bool)isOk == true ) Scene.ChangeTo( "MatchPlayScene" );
       });
	}

	void OnClickMatchLock() {
		BMSoundHelper.Play("button_click", false, 1.0f);
		Scene.QueuePopup( "DailyPuzzleLockPopup" );
	}

	void OnClickStarterPack() {
		BMSoundHelper.Play("button_click", false, 1.0f);
		Scene.QueuePopup( "StarterPackPopup", null, (object isOk ) => {
			if( (bool)isOk == true ) {
				SetSpecialEvent() ;
			}
		});
	}

	void OnClickValentinePack() {
		BMSoundHelper.Play("button_click", false, 1.0f);
		Scene.QueuePopup( "EventPackPopup", null, (object isOk ) => {
		});
	}

	void OnClickCP() {
		BMSoundHelper.Play("button_click", false, 1.0f);
		DWATTHelper.logEvent("GemblastCP", "Click", string.Empty ) ;
		Scene.QueuePopup( "CPPopup", null, (object isOk ) => {
			if( (bool)isOk == true ) {
				DWATTHelper.logEvent("GemblastCP", "Show", string.Empty ) ;
				string playerprefsKey = "GEMBLAST_CP" ;
				// Storing "TRUE" makes the check in SetSpecialEvent hide the CP button on the
				// re-run.
				PlayerPrefs.SetString( playerprefsKey, "TRUE" );
				PlayerPrefs.Save();
				SetSpecialEvent();
			}
		});
	}

	void OnChangedItem( InventoryItem item, int count ) {
		SetText() ;
		SetAchievementMark();
	}

	void SetText() {
		int count = Wallet.GetItemCount("jewelcoin");
		// The "#,###" format turns zero into an empty string, so zero is written out explicitly;
		// 12345 becomes "12,345".
		coincount.text = count == 0 ? "0" : string.Format("{0:#,###}", count) ;
	}

	void SetStarCount() {
		int count = DataContainer<Data.Root>.Data.StarCount() ;
		starcount.text = count == 0 ? "0" : string.Format("{0:#,###}", count);
	}

	void SetAchievementMark() {
		if( JewelPopAchievement.IsValidRecive() == true ) {
			achievementMark.SetActive( true ) ;
		} else {
			achievementMark.SetActive( false ) ;
		}
	}

	void SetDailyPuzzle() {
		// The daily puzzle opens once level index 35 is unlocked.
		int clearLevel = 35 ;

		isShowTimeDailyPuzzlePopup = false ;

		if( DataContainer<Data.Root>.Data.levelData[clearLevel].record.locked == false ) {
			btnLock.SetActive( false ) ;
			btnDailyPuzzle.SetActive( true ) ;

			string key = "DAILYPUZZLE_TIME" ;
			string lastplay_date = PlayerPrefs.GetString( key, "NONE" ) ;
			bool isValidDailypuzzle = false ;
			// The stored value is today's midnight in sortable format. On first use, or once at
			// least a full day has passed since that midnight (stored 00:00, now 09:00 next day
			// gives 33 hours, Days=1), the date is reset, the clear count is zeroed and the popup
			// is flagged.
			if( lastplay_date.Equals( "NONE" ) == true ) {
				PlayerPrefs.SetString( key, DateTime.Today.ToString( "s" ) );
				PlayerPrefs.Save() ;
				isValidDailypuzzle = true ;
                isShowTimeDailyPuzzlePopup = true ;
			} else if( (DateTime.Now - DateTime.Parse( lastplay_date ) ).Days > 0 ) {
				PlayerPrefs.SetString( key, DateTime.Today.ToString( "s" ) );
				PlayerPrefs.SetInt( "DAILYPUZZLE_CLEARLEVEL", 0 ) ;
				PlayerPrefs.Save() ;
				isValidDailypuzzle = true ;
                isShowTimeDailyPuzzlePopup = true ;
			} else {
				// On the same day the puzzle stays available while fewer than three clears are
				// recorded.
				isValidDailypuzzle = PlayerPrefs.GetInt( "DAILYPUZZLE_CLEARLEVEL", 0 ) < 3 ;	
			}

			dailyBdg.SetActive( isValidDailypuzzle ) ;	

			if( isValidDailypuzzle == true ) {
				StartCoroutine( CoSetDailyTime() );
			} else {
				StopCoroutine( CoSetDailyTime() );
			}
		} else {
			btnLock.SetActive( true ) ;
			btnDailyPuzzle.SetActive( false ) ;
			
			StopCoroutine( CoSetDailyTime() );
		}
	}

	IEnumerator CoSetDailyTime() {
		while( true ) {
			DateTime fireTime = DateTime.Now ;
			fireTime = fireTime.AddDays( 1 );
			// Counts down to the next midnight; at 21:30:15 it shows 02:29:45.
			TimeSpan gapTime = (new DateTime( fireTime.Year, fireTime.Month, fireTime.Day, 0, 0, 0 )) - DateTime.Now ;
			matchTimeText.text = string.Format( "{0:00}:{1:00}:{2:00}", gapTime.Hours, gapTime.Minutes, gapTime.Seconds );
			yield return new WaitForSeconds(1.0f);
		}
	}

	void DailyReward() {
		// A valid daily date takes priority; the spin popup is only considered when it is not
		// valid and the seven-day reward period has expired. Both callbacks refresh the coin text.
		if( JewelPopAlarm.GetValidDailyDate() >= 0 ) {
			Scene.QueuePopup( "DailyPopup", null, (object result) => {
				SetText();
			});
		} else if( JewelPopAlarm.IsExpiredSevenDaysDailyReward() == true ) {
			if( JewelPopAlarm.IsDailyRewardChance() == true ) {
		  		Scene.QueuePopup( "DailySpinPopup", null, (object result) => {
					SetText();
		  		});
		  	}
		}
	}

	IEnumerator CoSetStarterPack() {
		if( SpecialEvent.IsActiveStarterPack == true ) {
			string starterPackTime = PlayerPrefs.GetString ("STARTERPACK_TIME", "NONE");
			// The pack expires two days after its stored start time. TotalHours is shown, so the
			// hours field can exceed 24, as in 47:59:59.
			DateTime afterTime = DateTime.Parse (starterPackTime).AddDays (2);
			TimeSpan _timespan = afterTime - DateTime.Now;

			btnStarterPack.SetActive( true ) ;
			while( _timespan.TotalHours > 0 ) {
				_timespan = afterTime - DateTime.Now;
				starterTimeText.text = string.Format( "{0:00}:{1:00}:{2:00}", (int)_timespan.TotalHours, _timespan.Minutes, _timespan.Seconds );
				yield return new WaitForSeconds(1.0f);
			}
			// The button is hidden once the countdown passes zero.
			btnStarterPack.SetActive( false ) ;
		} else {
			btnStarterPack.SetActive( false ) ;
		}
		yield break ;
	}

	void SetValentinePack() {
		if( SpecialEvent.IsActiveValentinePack == true ) {
			btnValentinePack.SetActive( true ) ;
		} else {
			btnValentinePack.SetActive( false ) ;
		}
	}

	void OnEscape() {
		// Quits the application only when the exit popup is confirmed.
		Scene.QueuePopup("ExitPopup", null, (object isOk) => {
			if((bool)isOk == true) {
				NativeInterface.ApplicationQuit();
			}
		});
	}
}
