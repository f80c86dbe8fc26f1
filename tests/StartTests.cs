/*
 * Checks start-up and the shared scene machinery: loading ends on the title, queued popups open
 * one at a time and pass their results to callbacks, Escape on the title leads to quitting, saved
 * records and the wallet survive a restart, and the banner anchor reaches the bottom of the
 * screen.
 */
using System.Collections.Generic;
using PriveLio;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void LoadingLeadsToTheTitle()
    {
        GameRun.Start();
        Assert.NotNull(Object.FindObjectOfType<Director>());
        Assert.Equal("bg_main", GameRun.Find("MainScene/background").GetComponent<tk2dSprite>().spriteName);
        Assert.Null(Object.FindObjectOfType<LoadingHandler>());
    }

    [Fact]
    public void QueuedPopupsWaitTheirTurnAndResultsReachTheirCallbacks()
    {
        GameRun.Start();
        var results = new List<object>();
        // The second popup must wait until the first one closes.
        Scene.QueuePopup("ExitPopup", null, r => results.Add(r));
        Scene.QueuePopup("StorePopup", null, r => results.Add("store"));
        Engine.Step();
        Assert.True(Scene.IsPopupOpen("ExitPopup"));
        Assert.False(Scene.IsPopupOpen("StorePopup"));

        GameRun.Send("ExitPopup", "OnClickNo");
        // Pressing No on the exit popup passes false to its callback.
        Assert.Equal(new object[] { false }, results);
        Assert.True(Scene.IsPopupOpen("StorePopup"));

        // Escape closes the store popup and still runs its callback.
        GameRun.Key(KeyCode.Escape);
        Assert.Equal(new object[] { false, "store" }, results);
        Assert.False(Scene.IsPopupOpen());
    }

    [Fact]
    public void EscapeOnTheTitleAsksToQuitAndYesQuits()
    {
        GameRun.Start();
        GameRun.Key(KeyCode.Escape);
        Assert.True(Scene.IsPopupOpen("ExitPopup"));
        GameRun.Send("ExitPopup", "OnClickOK");
        Assert.True(Engine.HasQuit);
    }

    [Fact]
    public void RecordsAndWalletSurviveAReload()
    {
        GameRun.Start();
        Data.Root root = DataContainer<Data.Root>.Data;
        root.levelData[1].record.locked = false;
        root.levelData[1].SaveContext();
        Wallet.Gain("jewelcoin", 7);

        // Restarts on the prefs file from the first start, so the unlocked level and the coins
        // must come back from it.
        GameRun.Start(GameRun.Prefs);
        Assert.False(DataContainer<Data.Root>.Data.levelData[1].record.locked);
        Assert.Equal(7, Wallet.GetItemCount("jewelcoin"));
    }

    [Fact]
    public void BannerAnchorPutsAnObjectOnTheScreensLowerEdge()
    {
        GameRun.Start();
        var bottom = new GameObject("bottom");
        JewelBannerAnchor.SetBottomPosition(bottom);
        // Unity screen point (0, 0) is the lower-left corner, and the new object has no parent, so
        // its local y equals its world y, compared here to 3 decimal places.
        Assert.Equal(Camera.main.ScreenToWorldPoint(Vector3.zero).y, bottom.transform.localPosition.y, 3);
    }
}
