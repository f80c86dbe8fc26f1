/*
 * Handles the title screen: it shows the main background and clears scene history on data
 * exchange. Pressing play starts level 0 directly during the first session and otherwise opens the
 * level scene. The escape key asks for confirmation before quitting.
 */
using PriveLio;
using UnityEngine;
public class MainSceneHandler: MonoBehaviour, IGameScene, IHandlerBase {
	[SerializeField]
	private Camera cam;
	[SerializeField]
	GameObject curtain;

	public tk2dSprite background;
	public TMPro.TextMeshPro setText;

	void Start() {
		background.SetSprite( "bg_main" );
	}
	
	public void DoDataExchange() {
        Scene.ClearHistory();
	}

	public void OnEnterScene(object param) {
		SettingDataSetLabel() ;
	}

	public void OnLeaveScene() {
	}
	
	void OnClickPlay() {
		BMSoundHelper.Play("playbtn", false, 1.0f);
		Director.Instance.isEdit = false ;
		// The first-session flag is cleared and saved before the change, so the direct start to
		// level 0 happens only once.
		if( DataContainer<Data.Root>.Data.tutorialdata.record.isFirstSession == true ) {
			// 첫 세션에 타이틀에서 한번만 액세스 가능합니다.
			DataContainer<Data.Root>.Data.tutorialdata.record.isFirstSession = false ;
			DataContainer<Data.Root>.Data.tutorialdata.SaveContext() ;
			DataContainer<Data.Root>.Data.currentLevel = DataContainer<Data.Root>.Data.levelData[0] ;

			// A fresh bool[3] is all false, so the first level starts with no boosts.
			bool[] boostItemInfo = new bool[3] ;
			Scene.ChangeTo( "PlayScene", boostItemInfo ) ;
		} else {
			// Passing false tells LevelSceneHandler not to show the match popup on entry.
			Scene.ChangeTo("LevelScene", false);
		}
	}

	void OnClickEdit() {
	}

	void OnClickSetLabel() {
	}

	void SettingDataSetLabel() {
	}

	void OnEscape() {
		Scene.QueuePopup("ExitPopup", null, (object isOk) => {
			if((bool)isOk == true) {
				NativeInterface.ApplicationQuit();
			}
		});
	}
}
