/*
 * Plays the daily match in the real frame loop. OpenFromMap sets up saved state, enters the map,
 * presses Escape until the match ready popup shows, closes it, reopens it from the map's match
 * button and presses Play. Play picks the player's taps by a score and steps one frame at a time
 * until a clear or fail popup opens. The tests then read the jam and none counts, the saved clear
 * count, the progress mask's angle and, by reflection, the private difficulty field.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The daily match against Mevil, opened from the level map and played through MatchPuzzleCtrl in the frame loop.
public class MatchTests
{
    // Starts past the first session with level index 35 open, goes to the map and plays its match button.
    static MatchPuzzleCtrl OpenFromMap(int clearLevel = 0)
    {
        GameRun.Start();
        TutorialInfo.TutorialInit(-2); // the daily tips' shown marks are static: a fresh game starts with them unshown
        Data.Root root = DataContainer<Data.Root>.Data;
        root.tutorialdata.record.isFirstSession = false;
        root.tutorialdata.SaveContext();
        root.levelData[35].record.locked = false;
        root.levelData[35].SaveContext();
        // DAILYPUZZLE_CLEARLEVEL counts cleared days. 0 is the first match of all, which runs as
        // the tutorial, and 1 gives NORMAL difficulty.
        PlayerPrefs.SetInt("DAILYPUZZLE_CLEARLEVEL", clearLevel);
        GameRun.Send("MainScene", "OnClickPlay", null, 2f);
        // Each Escape closes one popup the map opens on entry, up to five presses. If the ready
        // popup never shows, the Send below fails in GameRun.Find.
        for (int i = 0; i < 5 && !Scene.IsPopupOpen("MatchReadyPopup"); ++i)
        {
            GameRun.Key(KeyCode.Escape);
            Engine.Run(0.5f);
        }
        // Closing the popup and reopening it with the map button checks that the button opens it
        // too.
        GameRun.Send("MatchReadyPopup", "OnClickClose");
        GameRun.Send("LevelScene", "OnClickMatch");
        Assert.True(Scene.IsPopupOpen("MatchReadyPopup"));
        GameRun.Send("MatchReadyPopup", "OnClickPlay", null, 2f);
        return Object.FindObjectOfType<MatchPuzzleCtrl>();
    }

    // Plays the player's turns until the match ends: the best player takes a group of five, then an item, then the
    // group over the most jam; the worst player takes the group over the least jam and never five or an item.
    static void Play(MatchPuzzleCtrl ctrl, bool best)
    {
        // Caps the loop at 60 * 600 frames; reaching the cap fails the test.
        for (int frame = 0; frame < 60 * 600; ++frame)
        {
            if (Scene.IsPopupOpen("MatchClearPopup") || Scene.IsPopupOpen("MatchFailPopup"))
            {
                return;
            }
            if (Scene.IsPopupOpen("TutorialPopup"))
            {
                GameRun.Send("TutorialPopup", "OnClickNext");
            }
            else if (!ctrl.touchBlocker && !Scene.IsPopupOpen())
            {
                // A group scores 100 if it has five or more blocks, 50 if its first block is an
                // item, plus one for each block on jam. A group of six with three on jam scores
                // 103. The best player takes the highest score; the -1 factor makes the worst
                // player take the lowest.
                List<BlockHandler> group = ctrl.grid.GetHintLists().OrderByDescending(g => (best ? 1 : -1) * ((g.Count >= 5 ? 100 : 0)
                    + (g[0].info.blockType == (int)MatchMania.BLOCK_TYPE.ITEM ? 50 : 0)
                    + g.Count(b => ctrl.grid.Layers[b.point.x, b.point.y].info.layerType == (int)MatchMania.LAYER_TYPE.JAM))).First();
                // Calls the controller directly instead of sending TouchBlock to the block.
                ctrl.TouchBlock(group[0]);
            }
            // One frame per pass lets animations and the opponent's turn advance between taps.
            Engine.Step();
        }
        Assert.Fail("the match did not end");
    }

    static MatchLevelInfo Difficulty(MatchPuzzleCtrl ctrl)
    {
        // The difficulty is read from a private field by name, so renaming that field breaks this
        // helper.
        return (MatchLevelInfo)typeof(MatchPuzzleCtrl).GetField("matchLevelInfo",
            System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(ctrl);
    }

    [Fact]
    public void AMatchLostToMevilEndsInTheFailPopupAndCountsNoClear()
    {
        MatchPuzzleCtrl ctrl = OpenFromMap();
        Play(ctrl, false);
        int jam = ctrl.GetJamCount();
        int none = ctrl.GetNoneCount();
        // After a loss the jam count is at least the none count; the clear test below checks the
        // reverse.
        Assert.True(jam >= none);
        Assert.True(Scene.IsPopupOpen("MatchFailPopup"));
        // A loss saves no clear, so the count stays at 0.
        Assert.Equal(0, PlayerPrefs.GetInt("DAILYPUZZLE_CLEARLEVEL", 0));
        Engine.Run(0.5f);
        // The mask turns by 180 degrees times the none share, measured back from 360. With none 30
        // and jam 50 that is 360 - 67.5 = 292.5. A zero none share gives 360, which % 360 turns
        // into 0 to fit the eulerAngles range.
        Assert.Equal((360f - 180f * none / (none + jam)) % 360f, ctrl.scoreProgress.progressMask.transform.eulerAngles.z, 1);
    }

    [Fact]
    public void AClearRaisesTheDaysCountAndTheNextMatchsDifficulty()
    {
        MatchPuzzleCtrl ctrl = OpenFromMap(1);
        // One cleared day gives NORMAL difficulty.
        Assert.Equal(MatchLevelInfo.NORMAL, Difficulty(ctrl));
        Play(ctrl, true);
        Assert.True(ctrl.GetJamCount() < ctrl.GetNoneCount());
        GameRun.Send("MatchClearPopup", "OnClickOK", null, 2f);
        // The clear raises the stored count from 1 to 2, and the next match opened from the ready
        // popup is HARD.
        Assert.Equal(2, PlayerPrefs.GetInt("DAILYPUZZLE_CLEARLEVEL", 0));

        GameRun.Send("MatchReadyPopup", "OnClickPlay", null, 2f);
        Assert.Equal(MatchLevelInfo.HARD, Difficulty(Object.FindObjectOfType<MatchPuzzleCtrl>()));
    }

    [Fact]
    public void ATurnThatLeavesNoMoveEndsTheMatchInTheFailPopupAlone()
    {
        MatchPuzzleCtrl ctrl = OpenFromMap();
        // Escape closes the popup that opens with the match before the board is rebuilt.
        GameRun.Key(KeyCode.Escape);
        for (int x = 0; x < Coordinate.width; ++x)
        {
            for (int y = 0; y < Coordinate.height; ++y)
            {
                // Only (0,0) and (1,0) hold plain jewels of one colour, forming a single pair;
                // every other cell is a wall.
                Data.BlockInfo info = y == 0 && x < 2 ? new Data.BlockInfo { blockType = 1, blockColor = 1 }
                    : new Data.BlockInfo { blockType = (int)MatchMania.BLOCK_TYPE.WALL, detailType = (int)ObjectBlockType.STONE2, blockLife = 3 }; // fixed walls: nothing falls
                // The rate array puts all its weight on the first entry.
                ctrl.grid.CreateBlock(ctrl.gameObject, new Point(x, y), info, new[] { 100, 0, 0, 0, 0, 0 });
            }
        }

        // Popping the pair leaves nothing to tap, so the match has to end after this turn.
        ctrl.TouchBlock(ctrl.grid.Blocks[0, 0]);
        bool ribbon = false;
        for (int frame = 0; frame < 60 * 10; ++frame)
        {
            Engine.Step();
            // Latched over all frames, so a turn ribbon or clear popup that showed only briefly is
            // still caught. The fail popup must come with neither.
            ribbon |= Scene.IsPopupOpen("TurnRibbonPopup") || Scene.IsPopupOpen("MatchClearPopup");
        }
        Assert.True(Scene.IsPopupOpen("MatchFailPopup"));
        Assert.False(ribbon);
    }

    [Fact]
    public void TheFirstMatchOfAllRunsAsTheTutorial()
    {
        MatchPuzzleCtrl ctrl = OpenFromMap();
        Assert.True(Scene.IsPopupOpen("TutorialPopup"));
        // The first match of all stores SHOW under DAILY_TUTORIAL.
        Assert.Equal("SHOW", PlayerPrefs.GetString("DAILY_TUTORIAL", "NONE"));
        for (int x = 0; x < Coordinate.width; ++x)
        {
            for (int y = 0; y < Coordinate.height; ++y)
            {
                // On the tutorial board, jam covers rows 3 to 5 across the whole width and no
                // other cell.
                Assert.Equal(y >= 3 && y <= 5, ctrl.grid.Layers[x, y].info.layerType == (int)MatchMania.LAYER_TYPE.JAM);
            }
        }

        GameRun.Key(KeyCode.Escape);
        GameRun.Send("MatchPlayScene", "OnClickPause");
        GameRun.Send("PausePopup", "OnClickQuit", null, 2f);
        GameRun.Send("MatchReadyPopup", "OnClickPlay", null, 2f);
        Assert.False(Scene.IsPopupOpen("TutorialPopup"));
        // The second play has no tutorial popup and a different jam count.
        Assert.NotEqual(27, Object.FindObjectOfType<MatchPuzzleCtrl>().GetJamCount());
    }
}
