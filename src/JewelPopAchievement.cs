/*
 * Tracks achievement completion from the stored game data and reports finished achievements and
 * leaderboard totals to the Unity Social platform. Each counter method reads one progress figure,
 * marks achievements of the matching successtarget as succeeded once the figure meets
 * successcount, saves them, then reports any succeeded but unregistered achievement through
 * Register. Register sets isRegist only when the platform confirms, so failed reports are retried
 * by later calls. SyncSocial reports all pending achievements, waits for every callback, then runs
 * SyncLeader, which sends three leaderboard totals and calls funcEnd after the third reply. All
 * methods read and write the shared records in DataContainer<Root>.Data.
 */
using System.Collections.Generic;
using UnityEngine;
using Data;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using PriveLio.Context;

public static class JewelPopAchievement
{
	/// <summary>
	/// Returns true as soon as one achievement is succeeded but its isRecive flag is still false;
	/// returns false for an empty array or when every succeeded achievement already has isRecive
	/// set.
	/// </summary>
	public static bool IsValidRecive()
	{
		for (int i = 0; i < DataContainer<Root>.Data.achievements.Length; i++)
		{
			if (DataContainer<Root>.Data.achievements [i].record.isSuccess && !DataContainer<Root>.Data.achievements [i].record.isRecive) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Must finish function
	/// </summary>
	/// <param name="funcEnd">Func end.</param>
	public static void SyncSocial(System.Action funcEnd)
	{
		Debug.Log ("SyncSocial");
		// Both early exits call funcEnd, so the caller's continuation still runs when the user is
		// not signed in.
		if (!Social.localUser.authenticated)
		{
			funcEnd ();
			return;
		}

		// Collects succeeded achievements whose report the platform has not yet confirmed
		// (isRegist false).
		List<Achievement> achievements = new List<Achievement> ();
		for (int i = 0; i < DataContainer<Root>.Data.achievements.Length; i++)
		{
			if (DataContainer<Root>.Data.achievements [i].record.isSuccess && !DataContainer<Root>.Data.achievements [i].record.isRegist) {
				achievements.Add (DataContainer<Root>.Data.achievements [i]);
			}
		}

		// With nothing to report, the leaderboard sync is skipped as well and funcEnd runs
		// directly.
		if (achievements.Count == 0) {
			funcEnd ();
			return;
		}

		// Every callback captures and increments registerCount, and only the one that brings it to
		// achievements.Count starts SyncLeader. Register calls funcEnd whether or not the report
		// succeeded, so leaderboards are sent once after all replies. For example, with three
		// pending achievements, the third reply to arrive, in any order, triggers SyncLeader.
		int registerCount = 0;
		for (int i = 0; i < achievements.Count; i++)
		{
			Register (achievements [i], () => {
				registerCount += 1;
				if(achievements.Count == registerCount){
					SyncLeader (funcEnd);
				}
			});
		}
	}

	/// <summary>
	/// Counts only cleared levels: how many are cleared, the sum of their starCount and their
	/// largest bestScore. Each total goes to its leaderboard under the key resolved by
	/// SocialPlatformBase.GetSocialKey.
	/// </summary>
	public static void SyncLeader(System.Action funcEnd)
	{
		if (!Social.localUser.authenticated)
		{
			funcEnd ();
			return;
		}

		// Must equal the number of ReportScore calls below. Each callback increments registCount,
		// and the one that reaches 3 calls funcEnd exactly once, whatever the success flag.
		int leaderboardCount = 3;
		int registCount = 0;
		int clearLevelCount = 0;
		int collectStarCount = 0;
		int highestScore = 0;
		for (int i = 0; i < DataContainer<Root>.Data.levelData.Length; i++)
		{
			if (DataContainer<Root>.Data.levelData [i].record.isClear) {
				clearLevelCount += 1;
				collectStarCount += DataContainer<Root>.Data.levelData [i].record.starCount;

				// Keeps the maximum best score. With no cleared levels, all three totals stay 0
				// and zeros are reported.
				if (DataContainer<Root>.Data.levelData [i].record.bestScore >= highestScore) {
					highestScore = DataContainer<Root>.Data.levelData [i].record.bestScore;

				}
			}
		}

		Social.ReportScore (collectStarCount, SocialPlatformBase.GetSocialKey ("com.privelio.ap.jewelpoptreasureisland.leaderboard.collectstars"),
			(bool success) => {
				registCount += 1;
				if (leaderboardCount == registCount) {
					funcEnd ();
				}
			});
		
		Social.ReportScore (clearLevelCount, SocialPlatformBase.GetSocialKey ("com.privelio.ap.jewelpoptreasureisland.leaderboard.clearlevels"),
			(bool success) => {
				registCount += 1;
				if (leaderboardCount == registCount) {
					funcEnd ();
				}
			});
		
		Social.ReportScore (highestScore, SocialPlatformBase.GetSocialKey ("com.privelio.ap.jewelpoptreasureisland.leaderboard.highestscore"),
			(bool success) => {
				registCount += 1;
				if (leaderboardCount == registCount) {
					funcEnd ();
				}
			});
	}

	/// <summary>
	/// Compares the total from Data.StarCount against successcount for achievements whose
	/// successtarget is "star".
	/// </summary>
	public static void StarCount()
	{
		int starCount = DataContainer<Root>.Data.StarCount ();
		for (int i = 0; i < DataContainer<Root>.Data.achievements.Length; i++)
		{
			// For example, with starCount 45 a "star" achievement with successcount 40 is marked
			// succeeded and saved, while one with 50 waits. Entries that already succeeded are
			// skipped, so SaveContext is not repeated for them.
			if (DataContainer<Root>.Data.achievements[i].successtarget.Equals("star") 
				&& !DataContainer<Root>.Data.achievements[i].record.isSuccess
				&& DataContainer<Root>.Data.achievements[i].successcount <= starCount)
			{
				DataContainer<Root>.Data.achievements [i].record.isSuccess = true;
				DataContainer<Root>.Data.achievements [i].SaveContext ();
			}

			// This check runs for every achievement, not only star ones, so it also retries
			// earlier reports that failed. Register does nothing while the user is not
			// authenticated.
			if (DataContainer<Root>.Data.achievements [i].record.isSuccess && !DataContainer<Root>.Data.achievements [i].record.isRegist) {
				JewelPopAchievement.Register (DataContainer<Root>.Data.achievements [i]);
			}
		}
	}

	/// <summary>
	/// Follows the same pattern as StarCount, using the stored fire-rocket total against
	/// "firerocket" achievements.
	/// </summary>
	public static void FireRocketCount()
	{
		int successCount = DataContainer<Root>.Data.gamedata.record.firerocketCount;
		for (int i = 0; i < DataContainer<Root>.Data.achievements.Length; i++)
		{
			if (DataContainer<Root>.Data.achievements[i].successtarget.Equals("firerocket") 
				&& !DataContainer<Root>.Data.achievements[i].record.isSuccess
				&& DataContainer<Root>.Data.achievements[i].successcount <= successCount)
			{
				DataContainer<Root>.Data.achievements [i].record.isSuccess = true;
				DataContainer<Root>.Data.achievements [i].SaveContext ();
			}

			if (DataContainer<Root>.Data.achievements [i].record.isSuccess && !DataContainer<Root>.Data.achievements [i].record.isRegist) {
				JewelPopAchievement.Register (DataContainer<Root>.Data.achievements [i]);
			}
		}
	}

	/// <summary>
	/// Follows the same pattern, using the stored bomb total against "bomb" achievements.
	/// </summary>
	public static void BombCount()
	{
		int successCount = DataContainer<Root>.Data.gamedata.record.bombCount;
		for (int i = 0; i < DataContainer<Root>.Data.achievements.Length; i++)
		{
			if (DataContainer<Root>.Data.achievements[i].successtarget.Equals("bomb") 
				&& !DataContainer<Root>.Data.achievements[i].record.isSuccess
				&& DataContainer<Root>.Data.achievements[i].successcount <= successCount)
			{
				DataContainer<Root>.Data.achievements [i].record.isSuccess = true;
				DataContainer<Root>.Data.achievements [i].SaveContext ();
			}

			if (DataContainer<Root>.Data.achievements [i].record.isSuccess && !DataContainer<Root>.Data.achievements [i].record.isRegist) {
				JewelPopAchievement.Register (DataContainer<Root>.Data.achievements [i]);
			}
		}
	}

	/// <summary>
	/// Follows the same pattern, using the stored cube total against "cube" achievements.
	/// </summary>
	public static void CubeCount()
	{
		int successCount = DataContainer<Root>.Data.gamedata.record.cubeCount;
		for (int i = 0; i < DataContainer<Root>.Data.achievements.Length; i++)
		{
			if (DataContainer<Root>.Data.achievements[i].successtarget.Equals("cube") 
				&& !DataContainer<Root>.Data.achievements[i].record.isSuccess
				&& DataContainer<Root>.Data.achievements[i].successcount <= successCount)
			{
				DataContainer<Root>.Data.achievements [i].record.isSuccess = true;
				DataContainer<Root>.Data.achievements [i].SaveContext ();
			}

			if (DataContainer<Root>.Data.achievements [i].record.isSuccess && !DataContainer<Root>.Data.achievements [i].record.isRegist) {
				JewelPopAchievement.Register (DataContainer<Root>.Data.achievements [i]);
			}
		}
	}

	/// <summary>
	/// Follows the same pattern, using the stored treasure total against "treasure" achievements.
	/// </summary>
	public static void TreasureCount()
	{
		int successCount = DataContainer<Root>.Data.gamedata.record.treasureCount;
		for (int i = 0; i < DataContainer<Root>.Data.achievements.Length; i++)
		{
			if (DataContainer<Root>.Data.achievements[i].successtarget.Equals("treasure") 
				&& !DataContainer<Root>.Data.achievements[i].record.isSuccess
				&& DataContainer<Root>.Data.achievements[i].successcount <= successCount)
			{
				DataContainer<Root>.Data.achievements [i].record.isSuccess = true;
				DataContainer<Root>.Data.achievements [i].SaveContext ();
			}

			if (DataContainer<Root>.Data.achievements [i].record.isSuccess && !DataContainer<Root>.Data.achievements [i].record.isRegist) {
				JewelPopAchievement.Register (DataContainer<Root>.Data.achievements [i]);
			}
		}
	}

	/// <summary>
	/// Follows the same pattern, using the stored potion total against "potion" achievements.
	/// </summary>
	public static void PotionCount()
	{
		int successCount = DataContainer<Root>.Data.gamedata.record.potionCount;
		for (int i = 0; i < DataContainer<Root>.Data.achievements.Length; i++)
		{
			if (DataContainer<Root>.Data.achievements[i].successtarget.Equals("potion") 
				&& !DataContainer<Root>.Data.achievements[i].record.isSuccess
				&& DataContainer<Root>.Data.achievements[i].successcount <= successCount)
			{
				DataContainer<Root>.Data.achievements [i].record.isSuccess = true;
				DataContainer<Root>.Data.achievements [i].SaveContext ();
			}

			if (DataContainer<Root>.Data.achievements [i].record.isSuccess && !DataContainer<Root>.Data.achievements [i].record.isRegist) {
				JewelPopAchievement.Register (DataContainer<Root>.Data.achievements [i]);
			}
		}
	}

	/// <summary>
	/// Follows the same pattern, using the stored shuffler total against "shuffler" achievements.
	/// </summary>
	public static void ShufflerCount()
	{
		int successCount = DataContainer<Root>.Data.gamedata.record.shufflerCount;
		for (int i = 0; i < DataContainer<Root>.Data.achievements.Length; i++)
		{
			if (DataContainer<Root>.Data.achievements[i].successtarget.Equals("shuffler") 
				&& !DataContainer<Root>.Data.achievements[i].record.isSuccess
				&& DataContainer<Root>.Data.achievements[i].successcount <= successCount)
			{
				DataContainer<Root>.Data.achievements [i].record.isSuccess = true;
				DataContainer<Root>.Data.achievements [i].SaveContext ();
			}

			if (DataContainer<Root>.Data.achievements [i].record.isSuccess && !DataContainer<Root>.Data.achievements [i].record.isRegist) {
				JewelPopAchievement.Register (DataContainer<Root>.Data.achievements [i]);
			}
		}
	}

	/// <summary>
	/// Follows the same pattern, using the count from Data.ThreeStarCount against "3stars"
	/// achievements.
	/// </summary>
	public static void ThreeStarCount()
	{
		int successCount = DataContainer<Root>.Data.ThreeStarCount();
		for (int i = 0; i < DataContainer<Root>.Data.achievements.Length; i++)
		{
			if (DataContainer<Root>.Data.achievements[i].successtarget.Equals("3stars") 
				&& !DataContainer<Root>.Data.achievements[i].record.isSuccess
				&& DataContainer<Root>.Data.achievements[i].successcount <= successCount)
			{
				DataContainer<Root>.Data.achievements [i].record.isSuccess = true;
				DataContainer<Root>.Data.achievements [i].SaveContext ();
			}

			if (DataContainer<Root>.Data.achievements [i].record.isSuccess && !DataContainer<Root>.Data.achievements [i].record.isRegist) {
				JewelPopAchievement.Register (DataContainer<Root>.Data.achievements [i]);
			}
		}
	}

	/// <summary>
	/// Uses the fail count of the current level only, not a total across levels, against "fail"
	/// achievements.
	/// </summary>
	public static void FailCount()
	{
		int successCount = DataContainer<Root>.Data.currentLevel.record.failCount;
		for (int i = 0; i < DataContainer<Root>.Data.achievements.Length; i++)
		{
			if (DataContainer<Root>.Data.achievements[i].successtarget.Equals("fail") 
				&& !DataContainer<Root>.Data.achievements[i].record.isSuccess
				&& DataContainer<Root>.Data.achievements[i].successcount <= successCount)
			{
				DataContainer<Root>.Data.achievements [i].record.isSuccess = true;
				DataContainer<Root>.Data.achievements [i].SaveContext ();
			}

			if (DataContainer<Root>.Data.achievements [i].record.isSuccess && !DataContainer<Root>.Data.achievements [i].record.isRegist) {
				JewelPopAchievement.Register (DataContainer<Root>.Data.achievements [i]);
			}
		}
	}

	/// <summary>
	/// Reports every given achievement as complete regardless of its isSuccess flag and without a
	/// completion callback. Nothing is sent when the user is not signed in.
	/// </summary>
	public static void Registers(List<Data.Achievement> achievements)
	{
		if (!Social.localUser.authenticated) {
			return;
		}

		for (int i = 0; i < achievements.Count; i++)
		{
			JewelPopAchievement.Register (achievements [i]);
		}
	}

	/// <summary>
	/// Reports the achievement at 100 percent progress, which unlocks it on the platform.
	/// </summary>
	public static void Register(Data.Achievement achievement, System.Action funcEnd = null)
	{
		// This exit does not invoke funcEnd, so callers that wait on it must check authentication
		// first, as SyncSocial does.
		if (!Social.localUser.authenticated) {
			return;
		}

		Social.ReportProgress (SocialPlatformBase.GetSocialKey (achievement.achievementkey), 100.0f, success =>
			{
				// isRegist is set and saved only on success, so failed reports stay pending and
				// are retried by later counter or sync calls. funcEnd runs in either case.
				if (success) {
					achievement.record.isRegist = true;
					achievement.SaveContext ();
				}

				if (funcEnd != null)
					funcEnd ();
			});
	}
}
