/*
 * Drives level 1 through GameRun from the title and checks what the saved records, the wallet and
 * the open popups show after each step. The static helpers look things up again on each use: Root
 * is the game data, Puzzle the live board, and Remain the text of the moves counter. Each test
 * begins with StartLevel1. Tap then picks a hint group and lets two seconds run so the board
 * settles before the next tap.
 */
using System.Collections.Generic;
using System.Linq;
using PriveLio;
using UnityEngine;
using Xunit;

// A level's flow from PlaySceneHandler: clear, fail and continue, items, pause, tutorials.
public class FlowTests
{
    /// <summary>
    /// Read on each access rather than cached, so it follows the data held by whichever run GameRun
    /// started last.
    /// </summary>
    static Data.Root Root { get { return DataContainer<Data.Root>.Data; } }

    static PuzzleCtrl Puzzle { get { return Object.FindObjectOfType<PuzzleCtrl>(); } }

    /// <summary>
    /// GameRun.Find fails the test if the counter object is not active.
    /// </summary>
    static string Remain { get { return GameRun.Find("PlayScene/remainCount").GetComponent<TMPro.TextMeshPro>().text; } }

    // The first session goes from the title straight into level 1; Escape skips its tutorial.
    // The blank scene gets the one layout the board needs: room between topPoint and bottomPoint, as the prefab has.
    static void StartLevel1(bool skipTutorial = true)
    {
        GameRun.Start();
        PlaySceneHandler scene = Resources.Load<PlaySceneHandler>("PlayScene");
        // Puts the two points eight units apart, centred on the origin.
        scene.topPoint.transform.localPosition = Vector3.up * 4f;
        scene.bottomPoint.transform.localPosition = Vector3.down * 4f;
        // Four seconds covers the change from title to level. The first session opens the tutorial
        // popup at once, as the next line checks.
        GameRun.Send("MainScene", "OnClickPlay", null, 4f);
        Assert.True(Scene.IsPopupOpen("TutorialPopup"));
        if (skipTutorial)
        {
            GameRun.Key(KeyCode.Escape);
            Engine.Run(1f);
        }
    }

    // Taps a group with the most (or, collecting false, no) blue jewels, the colour level 1 collects.
    static void Tap(bool collecting)
    {
        // With collecting false, every group that holds a blue jewel is dropped and the smallest
        // remaining group is taken. This spends moves without progress: for groups of 3 and 2 with
        // no blue, the group of 2 is tapped. First throws if nothing is left.
        List<List<BlockHandler>> groups = Puzzle.grid.GetHintLists()
            .Where(g => collecting || g.All(b => b.info.blockColor != (int)BlockColor.BLUE)).ToList();
        List<BlockHandler> group = collecting
            ? groups.OrderByDescending(g => g.Count(b => b.info.blockColor == (int)BlockColor.BLUE)).First()
            : groups.OrderBy(g => g.Count).First();
        // Only the group's first block receives TouchBlock, as a player's tap would.
        group[0].gameObject.SendMessage("TouchBlock");
        Engine.Run(2f);
    }

    [Fact]
    public void ClearingLevel1UnlocksLevel2AndSavesTheStars()
    {
        StartLevel1();
        // At most 20 taps, stopping as soon as any popup opens, whatever kind it is.
        for (int i = 0; i < 20 && !Scene.IsPopupOpen(); i++) Tap(true);
        // Eight seconds lets the clear sequence finish before the popup is checked.
        Engine.Run(8f);
        Assert.True(Scene.IsPopupOpen("ClearPopup"));
        GameRun.Send("ClearPopup", "OnClickNext");
        Assert.True(Scene.IsPopupOpen("ReadyPopup"));
        Assert.Equal(1, Root.currentLevel.stage);

        // Restarting on the same prefs file shows that the clear was saved, not only held in
        // memory.
        GameRun.Start(GameRun.Prefs);
        Assert.True(Root.levelData[0].record.isClear);
        Assert.True(Root.levelData[0].record.starCount > 0);
        Assert.False(Root.levelData[1].record.locked);
        Assert.Equal(2, Wallet.GetItemCount("jewelcoin"));
    }

    [Fact]
    public void OutOfMovesContinuesForCoinsThenFailsAndReplays()
    {
        StartLevel1();
        // 30 coins pay for the first continue at 25 and leave 5, which is too few for the second.
        Wallet.Gain("jewelcoin", 30);
        for (int i = 0; i < 20 && !Scene.IsPopupOpen(); i++) Tap(false);
        Engine.Run(3f);
        Assert.Equal("25", GameRun.Find("ContinuePopup/price").GetComponent<TMPro.TextMeshPro>().text);
        GameRun.Send("ContinuePopup", "OnClickOK");
        Assert.Equal(5, Wallet.GetItemCount("jewelcoin"));
        // The continue adds five moves.
        Assert.Equal("5", Remain);

        for (int i = 0; i < 5 && !Scene.IsPopupOpen(); i++) Tap(false);
        Engine.Run(3f);
        // With 5 coins the second continue cannot be paid, so the store opens instead. Closing the
        // store leads back to the continue popup.
        GameRun.Send("ContinuePopup", "OnClickOK");
        Assert.True(Scene.IsPopupOpen("StorePopup"));
        GameRun.Send("StorePopup", "OnClickClose");
        // Declining spends nothing and records one failure.
        GameRun.Send("ContinuePopup", "OnClickNo");
        Assert.Equal(5, Wallet.GetItemCount("jewelcoin"));
        Assert.Equal(1, Root.levelData[0].record.failCount);
        GameRun.Send("FailPopup", "OnClickReplay");
        GameRun.Send("ReadyPopup", "OnClickStart", null, 3f);
        // Replaying restores the level's full 20 moves.
        Assert.Equal("20", Remain);
    }

    [Fact]
    public void AnItemSpendsTheWalletAndChangesTheBoardAndNoneLeftOpensTheStore()
    {
        StartLevel1();
        Wallet.Gain("item_drill", 1);
        // The block at (4,4) is held so the test can tell afterwards whether the drill removed it.
        BlockHandler block = Puzzle.grid.Blocks[4, 4];
        GameRun.Send("PlayScene", "OnClickItemDrill");
        block.gameObject.SendMessage("TouchBlock");
        Engine.Run(3f);
        Assert.Equal(0, Wallet.GetItemCount("item_drill"));
        // A destroyed Unity object compares equal to null, so this passes if the block is gone or
        // another block has taken its cell.
        Assert.True(block == null || Puzzle.grid.Blocks[4, 4] != block);
        // Using an item costs no move.
        Assert.Equal("20", Remain);

        // With no drills left, pressing the item opens the item store instead of arming the drill.
        GameRun.Send("PlayScene", "OnClickItemDrill");
        Assert.True(Scene.IsPopupOpen("ItemStorePopup"));
    }

    [Fact]
    public void PauseResumesOrQuitsCountingAFailure()
    {
        StartLevel1();
        GameRun.Send("PlayScene", "OnClickPause");
        GameRun.Send("PausePopup", "OnClickResume");
        Assert.False(Scene.IsPopupOpen());
        // Escape opens the pause popup just as the button does; the next Send needs it active.
        GameRun.Key(KeyCode.Escape);
        GameRun.Send("PausePopup", "OnClickQuit");
        // Quitting goes back to the level map and counts as a failure.
        Assert.NotNull(Object.FindObjectOfType<LevelSceneHandler>());
        Assert.Equal(1, Root.levelData[0].record.failCount);
    }

    [Fact]
    public void Level1TutorialShowsAndItsTouchPlaysTheMove()
    {
        StartLevel1(false);
        Assert.Equal(LocaleManager.GetString("m_tutorial_1_0_0"), GameRun.Find("TutorialPopup/message").GetComponent<TMPro.TextMeshPro>().text);
        GameRun.Send("TutorialPopup", "OnClickNext");
        BlockHandler left = Puzzle.grid.Blocks[3, 0];
        BlockHandler right = Puzzle.grid.Blocks[4, 0];
        // Touching the mask plays the move the tutorial points at. The popup closes, one move is
        // spent and both cells hold new blocks.
        GameRun.Send("TutorialPopup/maskRoot/mask", "Touch", null, 3f);
        Assert.False(Scene.IsPopupOpen());
        Assert.Equal("19", Remain);
        Assert.True(Puzzle.grid.Blocks[3, 0] != left && Puzzle.grid.Blocks[4, 0] != right);
    }

    [Fact]
    public void AnItemTutorialStepWithANegativeItemHighlightsNoItem()
    {
        StartLevel1();
        // An ITEM step with negative trailing arguments: the popup should show its finger but no
        // item mask.
        TutorialInfo.Tutorial step = new TutorialInfo.Tutorial(8, 0, string.Empty, true, TouchType.BUTTON, TutorialType.ITEM, -5f, -1);
        Scene.ShowPopup("TutorialPopup", new object[] { step, Vector3.zero, null, 0 });
        // Half a second lets the popup build its children before they are looked up.
        Engine.Run(0.5f);
        // Engine.Find is called directly because GameRun.Find would fail the test on a missing
        // object.
        Assert.Null(Engine.Find("TutorialPopup/itemMask"));
        Assert.NotNull(Engine.Find("TutorialPopup/finger"));
        GameRun.Send("TutorialPopup", "OnClickNext");
        Assert.False(Scene.IsPopupOpen("TutorialPopup"));
    }
}
