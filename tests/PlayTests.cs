/*
 * Checks play on level 1 by editing its board in place. Open starts a fresh run, marks the level
 * cleared with a given fail count and loads the play scene. Put replaces one cell's block, and Tap
 * touches a cell and returns the cells whose blocks were destroyed. The constructor copies level
 * 1's move limit and rates and Dispose writes them back, because tests change that shared data and
 * xUnit makes a new instance of the class for each test and disposes it afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Playing a level: taps on groups and special blocks, obstacles, missions, failure, shuffle and easy rates.
public class PlayTests : IDisposable
{
    // Level 1 is a plain board of four colours; the tests change its data and put it back afterwards.
    readonly Data.LevelData level1;
    readonly int touchLimit;
    readonly int[] rate, easyRate;

    public PlayTests()
    {
        // Runs no frames; the constructor only needs level 1's data.
        GameRun.Start(null, 0f);
        level1 = DataContainer<Data.Root>.Data.levelData[0];
        touchLimit = level1.touchLimit;
        // The arrays are cloned, so the saved copies stay as they were even if a test changes the
        // arrays in place.
        rate = (int[])level1.rate.Clone();
        easyRate = (int[])level1.easyRate.Clone();
    }

    public void Dispose()
    {
        level1.touchLimit = touchLimit;
        level1.rate = rate;
        level1.easyRate = easyRate;
    }

    // Opens level 1 as the level map does; a level cleared before shows no tutorial.
    static PuzzleCtrl Open(int failCount = 0)
    {
        GameRun.Start();
        Data.LevelData level = DataContainer<Data.Root>.Data.levelData[0];
        level.record.isClear = true;
        // The fail count feeds the switch to easy rates tested at the end.
        level.record.failCount = failCount;
        level.SaveContext();
        DataContainer<Data.Root>.Data.currentLevel = level;
        Scene.ChangeTo("PlayScene", new bool[3]);
        Engine.Run(3);
        return UnityEngine.Object.FindObjectOfType<PuzzleCtrl>();
    }

    static void Put(PuzzleCtrl ctrl, int x, int y, int type, int detail, int color, int life = 0)
    {
        Data.BlockInfo info = new Data.BlockInfo { blockType = type, detailType = detail, blockColor = color, blockLife = life };
        // Passes the current level's rates to CreateBlock.
        ctrl.grid.CreateBlock(ctrl.gameObject, new Point(x, y), info, DataContainer<Data.Root>.Data.currentLevel.rate);
    }

    // Taps the block at (x, y) as its touch item does and returns the cells whose block was destroyed.
    static HashSet<Point> Tap(PuzzleCtrl ctrl, int x, int y, float seconds = 3f)
    {
        // Each block's cell is recorded before the tap. A block destroyed by the tap then compares
        // equal to null while it is still a dictionary key, so its cell is returned; blocks that
        // only fell are not. A bomb at (4,4) gives the nine cells around it.
        var before = new Dictionary<BlockHandler, Point>();
        foreach (BlockHandler b in ctrl.grid.Blocks)
            if (b != null) before[b] = b.point;
        ctrl.grid.Blocks[x, y].gameObject.SendMessage("TouchBlock");
        Engine.Run(seconds);
        return new HashSet<Point>(before.Where(p => p.Key == null).Select(p => p.Value));
    }

    /// <summary>
    /// Yields each cell that matches the predicate, column by column.
    /// </summary>
    static IEnumerable<Point> Cells(Func<int, int, bool> where)
    {
        for (int x = 0; x < Coordinate.width; x++)
            for (int y = 0; y < Coordinate.height; y++)
                if (where(x, y)) yield return new Point(x, y);
    }

    static string Moves()
    {
        return GameRun.Find("PlayScene/remainCount").GetComponent<TMPro.TextMeshPro>().text;
    }

    [Fact]
    public void FromTheTitleATapOnAGroupPopsItScoresSpendsAMoveAndRefills()
    {
        GameRun.Start();
        GameRun.Send("MainScene", "OnClickPlay", null, 4f);
        PuzzleCtrl ctrl = UnityEngine.Object.FindObjectOfType<PuzzleCtrl>();
        Assert.Equal("20", Moves());
        // The board starts full, and after the pop the refill brings it back to the same 81.
        Assert.Equal(81, ctrl.grid.Blocks.Cast<BlockHandler>().Count(b => b != null));

        // Expands the first hint's first block into its whole same-colour group.
        List<BlockHandler> group = ctrl.grid.GetNormalMatchBlock(ctrl.grid.GetHintLists()[0][0]);
        // 60 for the first two blocks, then (i + 1) * 30 for each block i from 2 on. A group of 4
        // scores 60 + 90 + 120 = 270; Math.Max keeps a group smaller than 2 at 60.
        int score = 60 + Enumerable.Range(2, Math.Max(0, group.Count - 2)).Sum(i => (i + 1) * 30);
        group[0].gameObject.SendMessage("TouchBlock");
        // Read after 0.2 seconds, before the refill finishes.
        Engine.Run(0.2f);
        Assert.Equal(score.ToString(), GameRun.Find("PlayScene/score/text").GetComponent<TMPro.TextMeshPro>().text);
        Engine.Run(3f);

        Assert.All(group, b => Assert.True(b == null));
        Assert.Equal("19", Moves());
        Assert.True(ctrl.scoreProgress.progress.Percent > 0f);
        Assert.Equal(81, ctrl.grid.Blocks.Cast<BlockHandler>().Count(b => b != null));
    }

    [Fact]
    public void ASingleJewelDoesNotPop()
    {
        PuzzleCtrl ctrl = Open();
        // The colour-1 jewel has colour 2 on its left and right and colour 3 above and below. With
        // no same-colour neighbour the tap pops nothing and costs no move.
        Put(ctrl, 4, 4, 1, 0, 1);
        Put(ctrl, 3, 4, 1, 0, 2);
        Put(ctrl, 5, 4, 1, 0, 2);
        Put(ctrl, 4, 3, 1, 0, 3);
        Put(ctrl, 4, 5, 1, 0, 3);

        Assert.Empty(Tap(ctrl, 4, 4));
        Assert.Equal("20", Moves());
    }

    [Fact]
    public void EachSpecialBlockBlastsItsPattern()
    {
        // Special blocks are type 2; the detail picks the pattern, and each case says which cells
        // it must destroy.
        var cases = new (int detail, Func<int, int, bool> hit)[]
        {
            (1, (x, y) => x == 4),                                       // column rocket
            (2, (x, y) => y == 4),                                       // row rocket
            (3, (x, y) => Math.Abs(x - 4) <= 1 && Math.Abs(y - 4) <= 1), // bomb
        };
        foreach (var c in cases)
        {
            PuzzleCtrl ctrl = Open();
            Put(ctrl, 4, 4, 2, c.detail, 2);
            // Set equality: the blast destroys exactly the pattern's cells, its own cell included.
            Assert.Equal(Cells(c.hit).ToHashSet(), Tap(ctrl, 4, 4));
            Assert.Equal("19", Moves());
        }

        // The cube pops every jewel of its own colour.
        PuzzleCtrl cube = Open();
        Put(cube, 4, 4, 2, 4, 2);
        // Taken after the cube is placed, so the set includes the cube's own cell, which is colour
        // 2 as well.
        HashSet<Point> reds = Cells((x, y) => cube.grid.Blocks[x, y].info.blockColor == 2).ToHashSet();
        Assert.Equal(reds, Tap(cube, 4, 4));
    }

    [Fact]
    public void ABombAndARocketTogetherHitEachCellOfTheirThreeLinesOnce()
    {
        PuzzleCtrl ctrl = Open();
        // A bomb with a column rocket beside it, both colour 2, so one tap sets off both.
        Put(ctrl, 4, 4, 2, 3, 2);
        Put(ctrl, 5, 4, 2, 1, 2);
        // Caged jewels where a column and a row of the blast cross, and on a column alone.
        foreach (Point p in new[] { new Point(3, 3), new Point(3, 6) })
            ctrl.grid.CreateLayer(p, new Data.LayerInfo { layerType = (int)LayerType.CAGE });
        BlockHandler crossed = ctrl.grid.Blocks[3, 3], column = ctrl.grid.Blocks[3, 6];
        Tap(ctrl, 4, 4);
        // A cell hit twice would end differently from a cell hit once. Equal outcomes for the
        // crossing cell and the column-only cell show one hit each, for both block and cage.
        Assert.Equal(column == null, crossed == null);
        Assert.Equal(ctrl.grid.Layers[3, 6].info.layerType, ctrl.grid.Layers[3, 3].info.layerType);
    }

    [Fact]
    public void AFrogAndAHighJellyOnTheBoardHavePictures()
    {
        PuzzleCtrl ctrl = Open();
        Put(ctrl, 4, 4, 4, (int)BlockBlocker.FROG, 0);
        // A high jelly with life 2 gets the picture numbered by its life.
        Put(ctrl, 4, 5, 4, (int)BlockBlocker.HIGHJELLY, 0, 2);
        Assert.Equal("frog", ctrl.grid.Blocks[4, 4].sprite.spriteName);
        Assert.Equal("highjelly_2", ctrl.grid.Blocks[4, 5].sprite.spriteName);
    }

    [Fact]
    public void DustMovesOneStepATurn()
    {
        PuzzleCtrl ctrl = Open();
        ctrl.grid.CreateLayer(new Point(0, 0), new Data.LayerInfo { layerType = (int)LayerType.TRAP_DUST });
        // A dust trap in the corner changes two layers in one step, leaves a single dust layer
        // elsewhere, and turns the corner into TRAP_INIT_DUST.
        Assert.Equal(2, ctrl.grid.ChangeDustLayer().Count);
        Assert.Single(ctrl.grid.GetDustLayers());
        Assert.Equal((int)LayerType.TRAP_INIT_DUST, ctrl.grid.Layers[0, 0].info.layerType);
    }

    [Fact]
    public void AStoneSlabTakesAHitPerAdjacentPopAndBreaksOnTheLast()
    {
        PuzzleCtrl ctrl = Open();
        // A type-4, detail-1 block with life 1. Each round lays a colour-2 pair at (3,4) and (2,4)
        // beside it, with colours 3 and 4 above and below.
        Put(ctrl, 4, 4, 4, 1, 0, 1);
        BlockHandler slab = ctrl.grid.Blocks[4, 4];
        for (int hit = 0; hit < 2; hit++)
        {
            Put(ctrl, 3, 4, 1, 0, 2);
            Put(ctrl, 2, 4, 1, 0, 2);
            Put(ctrl, 3, 5, 1, 0, 3);
            Put(ctrl, 3, 3, 1, 0, 3);
            Put(ctrl, 2, 5, 1, 0, 4);
            Put(ctrl, 2, 3, 1, 0, 4);
            Tap(ctrl, 3, 4);
            // The first pop takes life from 1 to 0 with the slab still standing; the second
            // destroys it.
            Assert.True(hit == 0 ? slab != null && slab.info.blockLife == 0 : slab == null);
        }
    }

    [Fact]
    public void AMissionCountsDownAndItsLastJewelClearsTheLevel()
    {
        PuzzleCtrl ctrl = Open();
        // Columns 0 and 1 become a single colour-1 group.
        foreach (Point p in Cells((x, y) => x < 2))
            Put(ctrl, p.x, p.y, 1, 0, 1);
        Assert.Equal(15, ctrl.missions[0].RemainCount);

        // One tap on that group completes the mission at once.
        Tap(ctrl, 0, 0, 1f);
        Assert.True(ctrl.missions[0].IsSuccess());
        // Fifteen seconds let the rest of the sequence reach the clear ribbon.
        Engine.Run(15f);
        Assert.True(Scene.IsPopupOpen("ClearRibbonPopup"));
    }

    [Fact]
    public void MovesLeftOnABoardWithNothingToTurnIntoItemsStillEndTheLevel()
    {
        PuzzleCtrl ctrl = Open();
        foreach (Point p in Cells((x, y) => x < 2))
            Put(ctrl, p.x, p.y, 1, 0, 1);
        ctrl.grid.Blocks[0, 0].gameObject.SendMessage("TouchBlock");
        // Steps at most 600 frames, until the jewelBlast object becomes active.
        for (int i = 0; i < 600 && !ctrl.jewelBlast.activeSelf; i++)
            Engine.Step();
        // Every cell then becomes a slab with life 9, leaving no jewel for the remaining moves to
        // turn into items.
        foreach (Point p in Cells((x, y) => true))
            Put(ctrl, p.x, p.y, 4, 1, 0, 9);
        // Runs on a worker task with a 60-second wait, so a bonus round that never ends fails the
        // test instead of hanging it.
        Assert.True(System.Threading.Tasks.Task.Run(() => Engine.Run(15f)).Wait(60000), "the bonus round never ends");
        Assert.True(Scene.IsPopupOpen("ClearPopup"));
    }

    [Fact]
    public void RunningOutOfMovesOffersAContinue()
    {
        // A single move, so one pop uses it up.
        level1.touchLimit = 1;
        PuzzleCtrl ctrl = Open();
        Put(ctrl, 4, 4, 1, 0, 2);
        Put(ctrl, 5, 4, 1, 0, 2);

        Tap(ctrl, 4, 4);
        Assert.Equal("0", Moves());
        Assert.True(Scene.IsPopupOpen("ContinuePopup"));
    }

    [Fact]
    public void ABoardWithNoMoveLeftIsShuffled()
    {
        // New jewels are all blue; column 4 is a rocket above stone slabs, the rest a red and pink checkerboard.
        level1.rate = new[] { 100, 0, 0, 0, 0, 0 };
        PuzzleCtrl ctrl = Open();
        foreach (Point p in Cells((x, y) => x != 4))
            Put(ctrl, p.x, p.y, 1, 0, 2 + (p.x + p.y) % 2);
        foreach (Point p in Cells((x, y) => x == 4 && y < 8))
            Put(ctrl, p.x, p.y, 4, 1, 0, 9);
        // A colour-2 rocket of detail 1 sits at the top of column 4.
        Put(ctrl, 4, 8, 2, 1, 2);

        ctrl.grid.Blocks[4, 8].gameObject.SendMessage("TouchBlock");
        bool banner = false;
        for (int i = 0; i < 300; i++)
        {
            Engine.Step();
            // Latched because the shuffle banner may be active for only some of the 300 frames.
            banner |= ctrl.shuffling.activeSelf;
        }
        Assert.True(banner);
        // After the shuffle, every cell outside column 4 holds colour 1, the only colour the rates
        // give weight to.
        Assert.All(Cells((x, y) => x != 4), p => Assert.Equal(1, ctrl.grid.Blocks[p.x, p.y].info.blockColor));
    }

    [Fact]
    public void FiveFailsSwitchTheLevelToItsEasyRates()
    {
        // The easy rates put all their weight on the second entry, which the check reads as colour
        // 2.
        level1.easyRate = new[] { 0, 100, 0, 0, 0, 0 };
        // Cells the level gives no colour of its own take one by the rates.
        Func<PuzzleCtrl, bool> allRed = c => Cells((x, y) => level1.blockInfo[x * Coordinate.width + y].blockColor == 0)
            .All(p => c.grid.Blocks[p.x, p.y].info.blockColor == 2);
        // Four fails keep the normal rates and five switch to the easy ones.
        Assert.False(allRed(Open(4)));
        Assert.True(allRed(Open(5)));
    }
}
