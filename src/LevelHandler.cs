/*
 * Drives one level button. SetData stores the level, shows its one-based number, and sets and
 * saves tutorial flags tied to certain cleared levels. It then calls DoDataExchange to draw the
 * lock state and stars. A click forwards to the scene root's LevelSceneHandler unless the level is
 * locked.
 */
using UnityEngine;
using Data;
using PriveLio;

public class LevelHandler : MonoBehaviour, IWidget {
	public tk2dSprite btnSprite;
	public TMPro.TextMeshPro levelnum;
	public UnityEngine.GameObject[] star;
	public UnityEngine.GameObject[] emptyStar;
	public Data.LevelData level;

	public LevelHandler() { }

	public void SetData(Data.LevelData _level)
	{
		if (Profile.IsEnableCheat)
			_level.record.locked = false;

		level = _level;
		levelnum.text = string.Format("{0}", level.stage + 1);

		// stage is zero-based, so stage + 1 == 7 means the seventh level. Each flag is set and
		// saved once, the first time that cleared level is shown while the flag is still off. At
		// most one branch matches because a level has only one number.
		if (level.stage + 1 == 7 && level.record.isClear && !DataContainer<Data.Root>.Data.tutorialdata.record.isUnlockHammer) {
			DataContainer<Data.Root>.Data.tutorialdata.record.isUnlockHammer = true;
			DataContainer<Data.Root>.Data.tutorialdata.SaveContext();
		} else if (level.stage + 1 == 11 && level.record.isClear && !DataContainer<Data.Root>.Data.tutorialdata.record.isUnlockShuffle) {
			DataContainer<Data.Root>.Data.tutorialdata.record.isUnlockShuffle = true;
			DataContainer<Data.Root>.Data.tutorialdata.SaveContext();
		} else if (level.stage + 1 == 24 && level.record.isClear && level.record.isClear && !DataContainer<Data.Root>.Data.tutorialdata.record.isUnlockFirerocketCol) {
			DataContainer<Data.Root>.Data.tutorialdata.record.isUnlockFirerocketCol = true;
			DataContainer<Data.Root>.Data.tutorialdata.SaveContext();
		} else if (level.stage + 1 == 18 && level.record.isClear && !DataContainer<Data.Root>.Data.tutorialdata.record.isUnlockFirerocketRow) {
			DataContainer<Data.Root>.Data.tutorialdata.record.isUnlockFirerocketRow = true;
			DataContainer<Data.Root>.Data.tutorialdata.SaveContext();
		} else if (level.stage + 1 == 32 && level.record.isClear && !DataContainer<Data.Root>.Data.tutorialdata.record.isUnlockCrystalCube) {
			DataContainer<Data.Root>.Data.tutorialdata.record.isUnlockCrystalCube = true;
			DataContainer<Data.Root>.Data.tutorialdata.SaveContext();
		}
	
		DoDataExchange();
	}
		
	public void DoDataExchange()
	{
		if (level.record.locked) {
			btnSprite.spriteName = "btn_level-off";
		} else {
			btnSprite.spriteName = "btn_level-on";
		}

		// emptyStar must be at least as long as star. All slots are hidden first so that a reused
		// button shows no stale stars.
		for (int i = 0; i < star.Length; i++) {
			star[i].SetActive(false);
			emptyStar[i].SetActive(false);
		}

		// Filled stars take the first starCount slots, and empty outlines fill the rest only when
		// the level is cleared. With 3 slots, starCount 2 and a clear, slots 0 and 1 are filled
		// and slot 2 is empty.
		for (int i = 0; i < star.Length; i++) {
			if (level.record.starCount > i) {
				star[i].SetActive(true);
			} else if (level.record.isClear) {
				emptyStar[i].SetActive(true);
			}
		}
	}

	void OnClick_Self()
	{
		BMSoundHelper.Play("button_click", false, 1f);
		LevelSceneHandler scene = Scene.FindSceneRoot(transform.parent.gameObject).GetComponent<LevelSceneHandler>();
			
		// The click sound has already played for a locked level, which is then ignored.
		if(level.record.locked){
			return;
		}

		scene.OnClick_stage(this);
	}
}
