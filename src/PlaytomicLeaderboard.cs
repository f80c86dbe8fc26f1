/*
 * Saves the player's progress to a Playtomic leaderboard table named after the app id and restores
 * it from there, using the player id stored under DATASYNC_FB_USERID. SaveInfo flattens level
 * records, tutorial flags, wallet items, achievements and item counts into string fields, as
 * comma-joined lists in array order with 1 or 0 for booleans. SyncInfo either fetches the entry
 * itself or takes a list from GetScores, then hands it to five sync methods that parse the first
 * entry back into local records and save them. SaveInfo, GetScores and both SyncInfo overloads
 * first require a Facebook access token with a user id; without one they report failure through
 * their callback.
 */
using UnityEngine;
using Facebook.Unity;
using Playtomic;
using System.Collections.Generic;
using PriveLio.Context;
using PriveLio;

public class PlaytomicLeaderboard : SingletonMonoBehaviour<PlaytomicLeaderboard> {

	public void SaveInfo(System.Action<SYNC_MESSAGE> callback = null) {
		// The token only gates the call. The player id actually sent comes from PlayerPrefs and is
		// empty if it was never stored.
		if (AccessToken.CurrentAccessToken == null || string.IsNullOrEmpty(AccessToken.CurrentAccessToken.UserId)) {
			if (callback != null)
				callback(SYNC_MESSAGE.SAVEFAIL);
			return;
		}

		// Table name shared by save and load, so both sides must use the same app id.
		string key = BMPlatform.appID + "_info";

		string bestScore = null, starCount = null, isClear = null, locked = null, failCount = null, isShowTutorial = null, 
			achieveIsSuccess = null, achieveIsRecive = null, achieveIsRegist = null;

		Data.LevelData[] levelDataList = DataContainer<Data.Root>.Data.levelData;
		Data.Tutorial tutorial = DataContainer<Data.Root>.Data.tutorialdata;
		Data.Achievement[] achieveList = DataContainer<Data.Root>.Data.achievements;
		Data.GameData gameData = DataContainer<Data.Root>.Data.gamedata;

		for (int i = 0; i < levelDataList.Length; ++i) 
		{
			// Each list starts with a bare value and then appends ",value", giving for example
			// "1200,0,350" for three levels. With no levels the strings stay null.
			if (!string.IsNullOrEmpty (bestScore)) {
				bestScore = string.Format ("{0},{1}", bestScore, levelDataList [i].record.bestScore);
			} else {
				bestScore = string.Format ("{0}", levelDataList [i].record.bestScore);
			}

			if (!string.IsNullOrEmpty (starCount)) {
				starCount = string.Format ("{0},{1}", starCount, levelDataList [i].record.starCount);
			} else {
				starCount = string.Format ("{0}", levelDataList [i].record.starCount);
			}

			if (!string.IsNullOrEmpty (isClear)) {
				isClear = string.Format ("{0},{1}", isClear, levelDataList [i].record.isClear ? 1 : 0);
			} else {
				isClear = string.Format ("{0}", levelDataList [i].record.isClear ? 1 : 0);
			}

			if (!string.IsNullOrEmpty (locked)) {
				locked = string.Format ("{0},{1}", locked, levelDataList [i].record.locked ? 1 : 0);
			} else {
				locked = string.Format ("{0}", levelDataList [i].record.locked ? 1 : 0);
			}

			if (!string.IsNullOrEmpty (failCount)) {
				failCount = string.Format ("{0},{1}", failCount, levelDataList [i].record.failCount);
			} else {
				failCount = string.Format ("{0}", levelDataList [i].record.failCount);
			}

			if (!string.IsNullOrEmpty (isShowTutorial)) {
				isShowTutorial = string.Format ("{0},{1}", isShowTutorial, levelDataList [i].record.isShowTutorial ? 1 : 0);
			} else {
				isShowTutorial = string.Format ("{0}", levelDataList [i].record.isShowTutorial ? 1 : 0);
			}
		}

		string iapInfoId = string.Empty, iapInfoCount = string.Empty;

		// hard-coded adfree iap
		if (PriveLio.Store.UncleBill.IsRich && PriveLio.Wallet.GetItemCount("adfree") <= 0) {
			PriveLio.Wallet.Gain ("adfree", 1);
			PriveLio.Wallet.Save ();
		}

		// Read after the grant above, so a granted adfree item is part of this upload.
		List<InventoryItem> itemList = PriveLio.Wallet.inventory;

		for (int i = 0; i < itemList.Count; ++i) {
			if (itemList [i] != null) {
				// Unlike the other lists, ids and counts each end with a trailing comma, e.g.
				// "gem,adfree," and "5,1,". SyncPurchasedInfo depends on this when it skips the
				// last split element. Null slots are skipped in both lists, which keeps them
				// aligned.
				iapInfoId = iapInfoId + itemList[i].id + ",";
				iapInfoCount = iapInfoCount + itemList[i].count + ",";
			}
		}

		for (int i = 0; i < achieveList.Length; ++i) {
			if (!string.IsNullOrEmpty (achieveIsSuccess)) {
				achieveIsSuccess = string.Format ("{0},{1}", achieveIsSuccess, achieveList [i].record.isSuccess ? 1 : 0);
			} else {
				achieveIsSuccess = string.Format ("{0}", achieveList [i].record.isSuccess ? 1 : 0);
			}

			if (!string.IsNullOrEmpty (achieveIsRecive)) {
				achieveIsRecive = string.Format ("{0},{1}", achieveIsRecive, achieveList [i].record.isRecive ? 1 : 0);
			} else {
				achieveIsRecive = string.Format ("{0}", achieveList [i].record.isRecive ? 1 : 0);
			}

			if (!string.IsNullOrEmpty (achieveIsRegist)) {
				achieveIsRegist = string.Format ("{0},{1}", achieveIsRegist, achieveList [i].record.isRegist ? 1 : 0);
			} else {
				achieveIsRegist = string.Format ("{0}", achieveList [i].record.isRegist ? 1 : 0);
			}
		}

		// These keys are the names the sync methods look up, so a renamed key is no longer found
		// when loading entries saved under the old name. saveTime is local time in the current
		// culture's format.
		PDictionary fields = 
			new PDictionary {
			{"bestScore", bestScore},
			{"starCount", starCount},
			{"isClear", isClear},
			{"locked", locked},
			{"failCount", failCount},
			{"isShowTutorial", isShowTutorial},

			{"isFirstSession", tutorial.record.isFirstSession ? "1" : "0" },
			{"isShowedTutorial", tutorial.record.isShowedTutorial ? "1" : "0" },
			{"isReviewed", tutorial.record.isReviewed ? "1" : "0" },
			{"ratePopupCount", tutorial.record.ratePopupCount.ToString () },
			{"isUnlockHammer", tutorial.record.isUnlockHammer ? "1" : "0" },
			{"isUnlockFirerocketCol", tutorial.record.isUnlockFirerocketCol ? "1" : "0" },
			{"isUnlockFirerocketRow", tutorial.record.isUnlockFirerocketRow ? "1" : "0" },
			{"isUnlockCrystalCube", tutorial.record.isUnlockCrystalCube ? "1" : "0" },
			{"isUnlockShuffle", tutorial.record.isUnlockShuffle ? "1" : "0" },

			{"purchasedInfo", iapInfoId},
			{"purchasedCount", iapInfoCount},

			{"saveTime", System.DateTime.Now.ToString() },
			{"lastLevel", DataContainer<Data.Root>.Data.LastLevel() + string.Empty },

			{"achieveIsSuccess", achieveIsSuccess },
			{"achieveIsRecive", achieveIsRecive },
			{"achieveIsRegist", achieveIsRegist },

			{"firerocketCount", gameData.record.firerocketCount.ToString() },
			{"bombCount", gameData.record.bombCount.ToString() },
			{"cubeCount", gameData.record.cubeCount.ToString() },
			{"treasureCount", gameData.record.treasureCount.ToString() },
			{"potionCount", gameData.record.potionCount.ToString() },
			{"shufflerCount", gameData.record.shufflerCount.ToString() },
		};

		// The score value is fixed at 0 and all saved data travels in fields. Loading reads only
		// the first entry returned for this player id.
		var score = new PlayerScore {
			playername = PlayerPrefs.GetString ("DATASYNC_FB_USERID", string.Empty),
			playerid = PlayerPrefs.GetString ("DATASYNC_FB_USERID", string.Empty),
			points = 0,
			table = key,
			fields = fields,
			allowduplicates = false
		};
		
		Playtomic.Leaderboards.Save( score, (PResponse response) => {
			if (response.success) {
				if (callback != null)
					callback(SYNC_MESSAGE.SAVESUCCESS);
			} else {
				if (callback != null)
					callback(SYNC_MESSAGE.SAVEFAIL);
			}
		});
	}

	/// <summary>
	/// Returns the raw entries for this player, or null when there is no token or the request
	/// fails. The list can then be passed to the SyncInfo overload that takes scores, which needs
	/// it non-null.
	/// </summary>
	public void GetScores(System.Action<List<PlayerScore>> callback) {
		if (AccessToken.CurrentAccessToken == null || string.IsNullOrEmpty(AccessToken.CurrentAccessToken.UserId)) {
			if (callback != null)
				callback(null);
			return;
		}

		string key = BMPlatform.appID + "_info";

		var options = new PLeaderboardOptions {
			table = key,
			playerid = PlayerPrefs.GetString ("DATASYNC_FB_USERID", string.Empty)
		};

		// Asks the service for entries in this app's table, filtered to the stored player id.
		Playtomic.Leaderboards.List( options, (List<PlayerScore> scores, int numscores, PResponse response) => {	
			if (response.success) {
				if (callback != null)
					callback(scores);
			} else {
				if (callback != null)
					callback(null);
			}
		});
	}

	public void SyncInfo(System.Action<SYNC_MESSAGE> callback = null) {
		if (AccessToken.CurrentAccessToken == null || string.IsNullOrEmpty(AccessToken.CurrentAccessToken.UserId)) {
			if (callback != null)
				callback(SYNC_MESSAGE.LOADFAIL);
			return;
		}

		string key = BMPlatform.appID + "_info";

		var options = new PLeaderboardOptions {
			table = key,
			playerid = PlayerPrefs.GetString ("DATASYNC_FB_USERID", string.Empty)
		};

		Playtomic.Leaderboards.List( options, (List<PlayerScore> scores, int numscores, PResponse response) => {
			
			// The five sync steps run in a fixed order, and each reads only the first entry. An
			// empty list changes nothing yet still reports LOADSUCCESS.
			if (response.success) {
				SyncLevelInfo(scores);
				SyncTutorialInfo(scores);
				SyncPurchasedInfo(scores);
				SyncAchievementInfo(scores);
				SyncGameDataInfo(scores);

				if (callback != null)
					callback(SYNC_MESSAGE.LOADSUCCESS);
			} else {
				if (callback != null)
					callback(SYNC_MESSAGE.LOADFAIL);
			}
		});
	}

	/// <summary>
	/// Applies an already fetched list without a network call. scores must not be null, since each
	/// sync step reads scores.Count first.
	/// </summary>
	public void SyncInfo(List<PlayerScore> scores, System.Action<SYNC_MESSAGE> callback = null) {
		if (AccessToken.CurrentAccessToken == null || string.IsNullOrEmpty(AccessToken.CurrentAccessToken.UserId)) {
			if (callback != null)
				callback(SYNC_MESSAGE.LOADFAIL);
			return;
		}

		SyncLevelInfo(scores);
		SyncTutorialInfo(scores);
		SyncPurchasedInfo(scores);
		SyncAchievementInfo(scores);
		SyncGameDataInfo(scores);

		if (callback != null)
			callback(SYNC_MESSAGE.LOADSUCCESS);
	}

	/// <summary>
	/// All six level keys must be present, because they are read without a ContainsKey check.
	/// Numeric parts must parse as integers, or Convert.ToInt32 throws.
	/// </summary>
	void SyncLevelInfo(List<PlayerScore> scores) {
		if (scores.Count > 0) {
			string[] bestScores = scores[0].fields["bestScore"].ToString().Split(',');
			string[] starCounts = scores[0].fields["starCount"].ToString().Split(',');
			string[] isClears = scores[0].fields["isClear"].ToString().Split(',');
			string[] lockeds = scores[0].fields["locked"].ToString().Split(',');
			string[] failCounts = scores[0].fields["failCount"].ToString().Split(',');
			string[] isShowTutorials = scores[0].fields["isShowTutorial"].ToString().Split(',');

			Data.LevelData[] levelDataList = DataContainer<Data.Root>.Data.levelData;
			for (int i = 0; i < levelDataList.Length; ++i) {
				// Only bestScores is length-checked; the other five lists are taken to have the
				// same length. Levels past the saved count are reset to a fresh state: with 3
				// saved values and 5 levels, levels 3 and 4 become locked with score 0.
				if (bestScores.Length <= i) {
					levelDataList[i].record.bestScore = 0;
					levelDataList[i].record.starCount = 0;
					levelDataList[i].record.isClear = false;
					levelDataList[i].record.locked = true;
					levelDataList[i].record.failCount = 0;
					levelDataList[i].record.isShowTutorial = true;
				} else {
					levelDataList[i].record.bestScore = System.Convert.ToInt32(bestScores[i]);
					levelDataList[i].record.starCount = System.Convert.ToInt32(starCounts[i]);
					levelDataList[i].record.isClear = isClears[i].Equals("1") ? true : false;
					levelDataList[i].record.locked = lockeds[i].Equals("1") ? true : false;
					levelDataList[i].record.failCount = System.Convert.ToInt32(failCounts[i]);
					levelDataList[i].record.isShowTutorial = isShowTutorials[i].Equals("1") ? true : false;
				}

				// Each level is saved on its own, whichever branch was taken.
				levelDataList[i].SaveContext();
			}
		}
	}

	public void SyncTutorialInfo(List<PlayerScore> scores) {
		if (scores.Count > 0) {
			Data.Tutorial tutorial = DataContainer<Data.Root>.Data.tutorialdata;

			// Each tutorial key is optional. A missing one keeps the local value, so entries
			// without that key still load.
			if (scores [0].fields.ContainsKey ("isFirstSession")) {
				tutorial.record.isFirstSession = scores [0].fields ["isFirstSession"].ToString ().Equals ("1") ? true : false;
			}
			if (scores [0].fields.ContainsKey ("isShowedTutorial")) {
				tutorial.record.isShowedTutorial = scores [0].fields ["isShowedTutorial"].ToString ().Equals ("1") ? true : false;
			}
			if (scores [0].fields.ContainsKey ("isReviewed")) {
				tutorial.record.isReviewed = scores [0].fields ["isReviewed"].ToString ().Equals ("1") ? true : false;
			}
			if (scores [0].fields.ContainsKey ("ratePopupCount")) {
				tutorial.record.ratePopupCount = System.Convert.ToInt32 (scores [0].fields ["ratePopupCount"]);
			}
			if (scores [0].fields.ContainsKey ("isUnlockHammer")) {
				tutorial.record.isUnlockHammer = scores [0].fields ["isUnlockHammer"].ToString ().Equals ("1") ? true : false;
			}
			if (scores [0].fields.ContainsKey ("isUnlockFirerocketCol")) {
				tutorial.record.isUnlockFirerocketCol = scores [0].fields ["isUnlockFirerocketCol"].ToString ().Equals ("1") ? true : false;
			}
			if (scores [0].fields.ContainsKey ("isUnlockFirerocketRow")) {
				tutorial.record.isUnlockFirerocketRow = scores [0].fields ["isUnlockFirerocketRow"].ToString ().Equals ("1") ? true : false;
			}
			if (scores [0].fields.ContainsKey ("isUnlockCrystalCube")) {
				tutorial.record.isUnlockCrystalCube = scores [0].fields ["isUnlockCrystalCube"].ToString ().Equals ("1") ? true : false;
			}
			if (scores [0].fields.ContainsKey ("isUnlockShuffle")) {
				tutorial.record.isUnlockShuffle = scores [0].fields ["isUnlockShuffle"].ToString ().Equals ("1") ? true : false;
			}

			tutorial.SaveContext ();		
		}
	}

	public void SyncPurchasedInfo(List<PlayerScore> scores) {		
		if (scores.Count > 0) {			
			// Both purchase keys must be present, because there is no ContainsKey check here.
			string iapInfoOrigin = scores [0].fields ["purchasedInfo"].ToString();
			string[] iapInfoId = iapInfoOrigin.Split(',');

			string iapCountOrigin = scores[0].fields["purchasedCount"].ToString();
			string[] iapCount = iapCountOrigin.Split(',');

			// The loop stops one short because of the trailing comma SaveInfo writes:
			// "gem,adfree," splits into three parts, and only gem and adfree are visited. Counts
			// are matched to ids by position.
			for (int i = 0; i < iapInfoId.Length - 1; ++i) {
				// adfree is granted through Gain rather than having its count set. Any other id
				// has its wallet count overwritten with the saved count.
				if(iapInfoId[i].Equals("adfree")) {
					PriveLio.Wallet.Gain("adfree", 1);
				} else {
					InventoryItem item = PriveLio.Wallet.Get(iapInfoId[i]);
					item.count = System.Convert.ToInt32(iapCount[i]);
				}
			}

			if (iapInfoId.Length > 0) {
				PriveLio.Wallet.Save();
			}
		}
	}

	public void SyncAchievementInfo(List<PlayerScore> scores) {
		if (scores.Count > 0) {
			// All three achievement lists must exist. Otherwise nothing is restored and local
			// achievements stay as they are.
			if (!scores[0].fields.ContainsKey("achieveIsSuccess")
			    || !scores[0].fields.ContainsKey("achieveIsRecive")
			    || !scores[0].fields.ContainsKey("achieveIsRegist")) {
				return;
			}

			string[] achieveIsSuccess = scores[0].fields["achieveIsSuccess"].ToString().Split(',');
			string[] achieveIsRecive = scores[0].fields["achieveIsRecive"].ToString().Split(',');
			string[] achieveIsRegist = scores[0].fields["achieveIsRegist"].ToString().Split(',');

			Data.Achievement[] achieveList = DataContainer<Data.Root>.Data.achievements;
			for (int i = 0; i < achieveList.Length; ++i) {
				// Stops at the shortest saved list, so achievements beyond it keep their local
				// state.
				if (achieveIsSuccess.Length <= i || achieveIsRecive.Length <= i || achieveIsRegist.Length <= i)
					break;

				achieveList[i].record.isSuccess = achieveIsSuccess[i].Equals("1") ? true : false;
				achieveList[i].record.isRecive = achieveIsRecive[i].Equals("1") ? true : false;
				achieveList[i].record.isRegist = achieveIsRegist[i].Equals("1") ? true : false;

				achieveList[i].SaveContext();
			}
		}	
	}

	public void SyncGameDataInfo(List<PlayerScore> scores) {
		if (scores.Count > 0) {
			Data.GameData gameData = DataContainer<Data.Root>.Data.gamedata;

			// Item counts follow the same optional-key rule as the tutorial fields and are saved
			// once at the end.
			if (scores [0].fields.ContainsKey ("firerocketCount")) {
				gameData.record.firerocketCount = System.Convert.ToInt32 (scores [0].fields ["firerocketCount"]);
			}
			if (scores [0].fields.ContainsKey ("bombCount")) {
				gameData.record.bombCount = System.Convert.ToInt32 (scores [0].fields ["bombCount"]);
			}
			if (scores [0].fields.ContainsKey ("cubeCount")) {
				gameData.record.cubeCount = System.Convert.ToInt32 (scores [0].fields ["cubeCount"]);
			}
			if (scores [0].fields.ContainsKey ("treasureCount")) {
				gameData.record.treasureCount = System.Convert.ToInt32 (scores [0].fields ["treasureCount"]);
			}
			if (scores [0].fields.ContainsKey ("potionCount")) {
				gameData.record.potionCount = System.Convert.ToInt32 (scores [0].fields ["potionCount"]);
			}
			if (scores [0].fields.ContainsKey ("shufflerCount")) {
				gameData.record.shufflerCount = System.Convert.ToInt32 (scores [0].fields ["shufflerCount"]);
			}

			gameData.SaveContext ();		
		}
	}
}
