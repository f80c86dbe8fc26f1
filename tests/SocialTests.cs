/*
 * Exercises cloud save and sync from the setting popup and Social reporting from the achievement
 * popup, all against the live game data in DataContainer<Root>. Each test gets its own temporary
 * folder, which holds the prefs files and the playtomic.json store that Start reaches through
 * GameRun.Start. The signed-in user comes from the FB_USER environment variable, and Start sets it
 * before every start. Popup results are read from Engine.Log lines, which the constructor collects
 * into logs and Dispose stops collecting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Data;
using PriveLio;
using UnityEngine;
using Xunit;

// Cloud save and sync from the setting popup (PlaytomicLeaderboard), and Social reports from the achievement popup (JewelPopAchievement).
public class SocialTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets a fresh GUID folder and sees
    /// no prefs or store left by another test.
    /// </summary>
    readonly string dir = Path.Combine(Path.GetTempPath(), "social-" + Guid.NewGuid().ToString("N"));
    readonly List<string> logs = new List<string>();

    public SocialTests()
    {
        Directory.CreateDirectory(dir);
        // Subscribing and later unsubscribing with the same method group works because delegate
        // removal matches on target and method.
        Engine.Log += logs.Add;
    }

    public void Dispose()
    {
        Engine.Log -= logs.Add;
        // Resets the signed-in user so a following test does not start as the last user set here.
        Environment.SetEnvironmentVariable("FB_USER", null);
        Directory.Delete(dir, true);
    }

    /// <summary>
    /// Read anew on every use, so assertions after a later Start see the data current at that
    /// point.
    /// </summary>
    static Root Root { get { return DataContainer<Root>.Data; } }

    // Starts on prefs file `prefs` in this test's folder (the Playtomic store lies beside it) as Facebook user `user` (null: signed out).
    void Start(string prefs, string user)
    {
        Environment.SetEnvironmentVariable("FB_USER", user);
        GameRun.Start(Path.Combine(dir, prefs));
    }

    // Opens the setting popup and presses a button; returns what the popup reported.
    string Settings(string message)
    {
        // Clearing first means the search below finds only the report from this button press.
        logs.Clear();
        Scene.QueuePopup("SettingPopup");
        Engine.Step();
        GameRun.Send("SettingPopup", message);
        // Find returns null when the popup logged no report, so the caller's Assert.Equal fails
        // with that null.
        return logs.Find(l => l.StartsWith("SettingPopup: "));
    }

    /// <summary>
    /// Sets the four record fields that count as a cleared level, then persists them with
    /// SaveContext, as the tests do after every record edit.
    /// </summary>
    static void Clear(int level, int stars, int score)
    {
        LevelData data = Root.levelData[level];
        data.record.isClear = true;
        data.record.locked = false;
        data.record.starCount = stars;
        data.record.bestScore = score;
        data.SaveContext();
    }

    [Fact]
    public void SavedProgressSyncsBackOnAFreshPrefsFileForTheSameUserOnly()
    {
        Start("a.txt", "1001");
        Clear(0, 3, 4200);
        Root.levelData[1].record.locked = false;
        Root.levelData[1].record.failCount = 2;
        Root.levelData[1].SaveContext();
        Root.tutorialdata.record.isFirstSession = false;
        Root.tutorialdata.record.isUnlockHammer = true;
        Root.tutorialdata.SaveContext();
        Root.achievements[2].record.isSuccess = true;
        Root.achievements[2].record.isRecive = true;
        Root.achievements[2].SaveContext();
        Root.gamedata.record.bombCount = 9;
        Root.gamedata.SaveContext();
        Wallet.Gain("jewelcoin", 7);
        Wallet.Gain("item_drill", 2);
        Assert.Equal("SettingPopup: SAVESUCCESS", Settings("OnClickSave"));

        // A different user on a fresh prefs file still gets LOADSUCCESS, but user 1001's cleared
        // level must not arrive.
        Start("other.txt", "1002");
        Assert.Equal("SettingPopup: LOADSUCCESS", Settings("OnClickSync"));
        Assert.False(Root.levelData[0].record.isClear);

        // A fresh prefs file for the saving user: nothing is cleared until the sync pulls the
        // stored copy back.
        Start("b.txt", "1001");
        Assert.False(Root.levelData[0].record.isClear);
        Assert.Equal("SettingPopup: LOADSUCCESS", Settings("OnClickSync"));
        LevelRecord first = Root.levelData[0].record;
        Assert.Equal(new object[] { true, false, 3, 4200 }, new object[] { first.isClear, first.locked, first.starCount, first.bestScore });
        Assert.Equal(new object[] { false, false, 2 }, new object[] { Root.levelData[1].record.isClear, Root.levelData[1].record.locked, Root.levelData[1].record.failCount });
        // Level 2 was never touched before the save, so after the sync it must still be locked.
        Assert.True(Root.levelData[2].record.locked);
        Assert.False(Root.tutorialdata.record.isFirstSession);
        Assert.True(Root.tutorialdata.record.isUnlockHammer);
        Assert.False(Root.tutorialdata.record.isUnlockShuffle);
        Assert.True(Root.achievements[2].record.isSuccess && Root.achievements[2].record.isRecive);
        Assert.False(Root.achievements[1].record.isSuccess);
        Assert.Equal(9, Root.gamedata.record.bombCount);
        Assert.Equal(7, Wallet.GetItemCount("jewelcoin"));
        Assert.Equal(2, Wallet.GetItemCount("item_drill"));
        // The synced values must also be written back to PlayerPrefs, as JSON under each record's
        // key and as the "name:count" list under WALLET.
        Assert.Contains("\"isClear\":true", PlayerPrefs.GetString(Root.levelData[0].key));
        Assert.Equal("jewelcoin:7,item_drill:2", PlayerPrefs.GetString("WALLET"));
    }

    [Fact]
    public void SignedOutSaveAndSyncFailAndChangeNothing()
    {
        Start("a.txt", "1001");
        Clear(0, 2, 3000);
        Assert.Equal("SettingPopup: SAVESUCCESS", Settings("OnClickSave"));
        // Keeps the store contents after a signed-in save, to prove the signed-out save below
        // leaves them byte for byte unchanged.
        string store = File.ReadAllText(Path.Combine(dir, "playtomic.json"));

        // A null user starts signed out.
        Start("b.txt", null);
        Clear(0, 1, 100);
        Assert.Equal("SettingPopup: SAVEFAIL", Settings("OnClickSave"));
        Assert.Equal(store, File.ReadAllText(Path.Combine(dir, "playtomic.json")));
        // The failed sync must keep the local 1 star and score of 100 instead of loading the
        // stored 2 stars and 3000.
        Assert.Equal("SettingPopup: LOADFAIL", Settings("OnClickSync"));
        Assert.Equal(1, Root.levelData[0].record.starCount);
        Assert.Equal(100, Root.levelData[0].record.bestScore);
    }

    [Fact]
    public void SocialReportsCompletedAchievementsOnceAndTotalsOfClearedLevels()
    {
        Start("a.txt", null);
        Clear(0, 3, 2500);
        Clear(1, 1, 4000);
        // Level 2 has stars and a score but no isClear, so the totals below leave it out.
        Root.levelData[2].record.starCount = 3;
        Root.levelData[2].record.bestScore = 9000;
        Root.levelData[2].SaveContext();
        Root.achievements[0].record.isSuccess = true;
        Root.achievements[0].SaveContext();
        Root.achievements[3].record.isSuccess = true;
        Root.achievements[3].SaveContext();
        // Counting stars alone reports nothing and does not mark any achievement as registered.
        JewelPopAchievement.StarCount();
        Assert.False(Root.achievements[0].record.isRegist);
        Assert.Empty(Social.ReportedProgress);

        Scene.QueuePopup("AchievementPopup");
        Engine.Step();
        GameRun.Send("AchievementPopup", "OnClickSocial");
        // Only the successful achievements 0 and 3 are reported, in that order, each at 100
        // percent progress.
        Assert.Equal(new[] { Root.achievements[0].achievementkey, Root.achievements[3].achievementkey }, Social.ReportedProgress.Keys);
        Assert.Equal(100.0, Social.ReportedProgress[Root.achievements[0].achievementkey]);
        Assert.True(Root.achievements[0].record.isRegist && Root.achievements[3].record.isRegist);
        Assert.False(Root.achievements[1].record.isRegist);
        Assert.Contains("\"isRegist\":true", PlayerPrefs.GetString(Root.achievements[0].key));
        // Worked totals over the cleared levels only: stars 3 + 1 = 4, cleared levels 2, and the
        // highest score is 4000 rather than the uncleared 9000.
        Assert.Equal(4, Social.ReportedScores["com.privelio.ap.jewelpoptreasureisland.leaderboard.collectstars"]);
        Assert.Equal(2, Social.ReportedScores["com.privelio.ap.jewelpoptreasureisland.leaderboard.clearlevels"]);
        Assert.Equal(4000, Social.ReportedScores["com.privelio.ap.jewelpoptreasureisland.leaderboard.highestscore"]);
        Assert.Contains("Social: achievements", logs);

        // After the reports are emptied, a second press must report nothing at all: the
        // achievements are already marked isRegist, and no scores are sent again.
        Social.ReportedProgress.Clear();
        Social.ReportedScores.Clear();
        GameRun.Send("AchievementPopup", "OnClickSocial");
        Assert.Empty(Social.ReportedProgress);
        Assert.Empty(Social.ReportedScores);
    }
}
