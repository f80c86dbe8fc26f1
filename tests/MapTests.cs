/*
 * Checks the level map reached from the title: button sprites and stars for each level, starting a
 * level with a booster, the once-a-day reward, achievement payouts and the starter pack timer.
 * EnterMap starts a fresh game, runs an optional setup callback, edits and saves the records, then
 * presses Play. Tests reload the map with Scene.ChangeTo and let a second run.
 */
using System;
using System.Globalization;
using System.Linq;
using PriveLio;
using UnityEngine;
using Xunit;

public class MapTests
{
    // The title after level 1 was cleared with two stars; Play opens the map. Sale popups are taken as already shown this session.
    static void EnterMap(bool claimDaily = true, Action setup = null)
    {
        GameRun.Start();
        if (setup != null) setup();
        SpecialEvent.isVaildShowPopup = false;
        Data.Root root = DataContainer<Data.Root>.Data;
        root.tutorialdata.record.isFirstSession = false;
        root.tutorialdata.SaveContext();
        root.levelData[0].record.locked = false;
        root.levelData[0].record.isClear = true;
        root.levelData[0].record.starCount = 2;
        root.levelData[0].SaveContext();
        GameRun.Send("MainScene", "OnClickPlay", null, 1f);
        // Closing the daily popup claims its reward and leaves the map with no popup.
        if (claimDaily) GameRun.Send("DailyPopup", "OnClosePopup", null, 1f);
    }

    static string Sprite(string path)
    {
        return GameRun.Find(path).GetComponent<tk2dSprite>().spriteName;
    }

    [Fact]
    public void TheLevelAfterAClearedOneOpensAndTheNextStaysLocked()
    {
        EnterMap();
        // Level 1 is cleared, so its button is lit and exactly two of its star children are
        // active, matching starCount.
        Assert.Equal("btn_level-on", Sprite("000.LevelHandler(Clone)/btnSprite"));
        Assert.Equal(2, GameRun.Find("000.LevelHandler(Clone)").transform.Cast<Transform>().Count(t => t.name == "star" && t.gameObject.activeSelf));
        // Level 2 opens because level 1 is clear; level 3 stays off.
        Assert.Equal("btn_level-on", Sprite("001.LevelHandler(Clone)/btnSprite"));
        Assert.Equal("btn_level-off", Sprite("002.LevelHandler(Clone)/btnSprite"));
        Assert.False(DataContainer<Data.Root>.Data.levelData[1].record.locked);
        // The map's star total shows level 1's two stars.
        Assert.Equal("2", GameRun.Find("LevelScene/starcount").GetComponent<TMPro.TextMeshPro>().text);

        // Tapping a locked level opens no ready popup.
        GameRun.Send("002.LevelHandler(Clone)", "OnClick_Self");
        Assert.False(Scene.IsPopupOpen("ReadyPopup"));
    }

    [Fact]
    public void APickedLevelStartsWithTheChosenBooster()
    {
        EnterMap();
        GameRun.Send("001.LevelHandler(Clone)", "OnClick_Self");
        Assert.True(Scene.IsPopupOpen("ReadyPopup"));
        // Booster 2 should leave exactly one block of type 2 and detail 3 on the new board, as the
        // last assert counts.
        GameRun.Send("ReadyPopup", "OnClickBooster2");
        GameRun.Send("ReadyPopup", "OnClickStart", null, 3f);

        Assert.NotNull(Engine.Find("PlayScene"));
        // Same instance: the level being played is the second level record itself.
        Assert.Same(DataContainer<Data.Root>.Data.levelData[1], DataContainer<Data.Root>.Data.currentLevel);
        Assert.Single(Engine.ActiveObjects.Select(go => go.GetComponent<BlockHandler>()).Where(b => b != null && b.info != null && b.info.blockType == 2 && b.info.detailType == 3));
    }

    [Fact]
    public void TheDailyRewardComesOnceADay()
    {
        EnterMap(false);
        Assert.True(Scene.IsPopupOpen("DailyPopup"));
        GameRun.Send("DailyPopup", "OnClosePopup", null, 1f);
        // The first claim gives 5 jewelcoins to an empty wallet.
        Assert.Equal(5, Wallet.GetItemCount("jewelcoin"));

        // Entering the map again the same day shows no daily popup.
        Scene.ChangeTo("LevelScene", false);
        Engine.Run(1f);
        Assert.False(Scene.IsPopupOpen("DailyPopup"));

        // The saved dates still read after the phone's language and region change.
        CultureInfo culture = CultureInfo.CurrentCulture;
        // The default calendar of ar-SA is not Gregorian, so a date written under one culture
        // reads differently when parsed under another.
        CultureInfo.CurrentCulture = new CultureInfo("ar-SA");
        try
        {
            Scene.ChangeTo("LevelScene", false);
            Engine.Run(1f);
            Assert.False(Scene.IsPopupOpen("DailyPopup"));
        }
        finally
        {
            // Restored in finally so a failing assert does not carry the culture into later tests.
            CultureInfo.CurrentCulture = culture;
        }

        // Moving REWARD_START back a day makes the next map visit offer the reward again.
        PlayerPrefs.SetString("REWARD_START", DateTime.Now.AddDays(-1).ToString());
        Scene.ChangeTo("LevelScene", false);
        Engine.Run(1f);
        Assert.True(Scene.IsPopupOpen("DailyPopup"));
        GameRun.Send("DailyPopup", "OnClosePopup", null, 1f);
        // The second day's reward is 7, added to the first 5.
        Assert.Equal(5 + 7, Wallet.GetItemCount("jewelcoin"));
    }

    [Fact]
    public void AWonAchievementPaysItsRewardOnce()
    {
        EnterMap(true, () =>
        {
            // Done before the map loads, so the map opens with the achievement mark already
            // showing.
            DataContainer<Data.Root>.Data.gamedata.record.firerocketCount = 10;
            JewelPopAchievement.FireRocketCount();
        });
        Assert.NotNull(Engine.Find("LevelScene/achievementMark"));
        int coins = Wallet.GetItemCount("jewelcoin");

        GameRun.Send("LevelScene", "OnClickAchievement");
        Assert.NotNull(Engine.Find("007.QuestHandler(Clone)/get"));
        // Three Get presses, two on the won quest and one on the next, add only 20 coins in total.
        GameRun.Send("007.QuestHandler(Clone)", "OnClickGet");
        GameRun.Send("007.QuestHandler(Clone)", "OnClickGet");
        GameRun.Send("008.QuestHandler(Clone)", "OnClickGet");
        Assert.Equal(coins + 20, Wallet.GetItemCount("jewelcoin"));
        Assert.NotNull(Engine.Find("007.QuestHandler(Clone)/check"));
        // Once the reward is taken, the mark goes away and the coin counter shows the new total.
        Assert.Null(Engine.Find("LevelScene/achievementMark"));
        Assert.Equal((coins + 20).ToString(), GameRun.Find("LevelScene/coincount").GetComponent<TMPro.TextMeshPro>().text);
    }

    [Fact]
    public void TheStarterPackRunsTwoDaysFromTheFirstMapVisit()
    {
        EnterMap();
        Assert.NotNull(Engine.Find("LevelScene/btnStarterPack"));
        // Within the first minute after the first map visit, the two-day countdown reads 47:59
        // plus some seconds.
        Assert.StartsWith("47:59:", GameRun.Find("LevelScene/starterTimeText").GetComponent<TMPro.TextMeshPro>().text);

        // A start three days back lies past the two days. The button disappears and the stored
        // time stays exactly as written.
        string ended = DateTime.Now.AddDays(-3).ToString();
        PlayerPrefs.SetString("STARTERPACK_TIME", ended);
        Scene.ChangeTo("LevelScene", false);
        Engine.Run(1f);
        Assert.Null(Engine.Find("LevelScene/btnStarterPack"));
        Assert.Equal(ended, PlayerPrefs.GetString("STARTERPACK_TIME", "NONE"));
    }
}
