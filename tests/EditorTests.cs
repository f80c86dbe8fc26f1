/*
 * Drives the level editor end to end through GameRun and Engine. OpenEditor sends OnClickPlay to
 * MainScene, presses E, lets the engine run, and returns the editor's EditCtrl. Click maps a grid
 * cell to a screen point and presses a mouse button there. The two save tests copy the game's
 * Resources folder into a temporary directory and restart the game on that copy with StartOn. They
 * clear the cached Root before each start and again at the end, so that each start reads
 * data.bytes from disk, and they delete the temporary tree when done.
 */
using System;
using System.IO;
using System.Reflection;
using Data;
using UnityEngine;
using Xunit;

// The level editor: E in PlayScene opens EditScene; EditCtrl paints with the mouse and EditSceneHandler saves.
public class EditorTests
{
    static EditCtrl OpenEditor()
    {
        GameRun.Send("MainScene", "OnClickPlay", null, 4f);
        GameRun.Key(KeyCode.E);
        Engine.Run(0.5f);
        return GameRun.Find("EditScene/editCtrl").GetComponent<EditCtrl>();
    }

    // Holds a mouse button over cell (x, y) as the editor's camera sees it.
    static void Click(EditCtrl ctrl, KeyCode button, int x, int y)
    {
        // Cell (x, y) goes to the grid's local space through Coordinate.PuzzleToWorld, then to
        // world space through the grid's transform, then to screen pixels through the editor's
        // camera. The mouse is set at that point before the key is pressed.
        Vector3 screen = ctrl.viewCamera.WorldToScreenPoint(ctrl.grid.transform.TransformPoint(Coordinate.PuzzleToWorld(x, y)));
        Engine.SetMouse(screen.x, screen.y);
        GameRun.Key(button);
    }

    [Fact]
    public void ErasingALayerRemovesItsBlockAndPaintingOneOnAnEmptyCellAddsABlock()
    {
        GameRun.Start();
        EditCtrl ctrl = OpenEditor();
        // The level opened in the editor already has a block at (4, 4), which the erase check
        // below needs.
        Assert.NotNull(ctrl.grid.Blocks[4, 4]);

        // The right button (Mouse1) clears both the layer and the block at (4, 4), while the
        // neighbouring cell (4, 5) keeps its block.
        Click(ctrl, KeyCode.Mouse1, 4, 4);
        Assert.Null(ctrl.grid.Layers[4, 4]);
        Assert.Null(ctrl.grid.Blocks[4, 4]);
        Assert.NotNull(ctrl.grid.Blocks[4, 5]);

        // The left button on the now empty cell gives it a NanShape layer and a NORMAL block.
        Click(ctrl, KeyCode.Mouse0, 4, 4);
        Assert.Equal(blockLayerType.NanShape, ctrl.grid.Layers[4, 4].info.layerType);
        Assert.Equal((int)BlockType.NORMAL, ctrl.grid.Blocks[4, 4].info.blockType);
    }

    [Fact]
    public void ASavedLevelReadsBackFromTheDataFile()
    {
        // The folder name holds a new GUID and the folder has a Resources subfolder. The game's
        // files are copied into it, so SaveLevel writes data.bytes there and not into the
        // project's own Resources.
        string dir = Path.Combine(Path.GetTempPath(), "editor-" + Guid.NewGuid().ToString("N"), "Resources");
        Directory.CreateDirectory(dir);
        foreach (string file in Directory.GetFiles(GameResources())) File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
        try
        {
            StartOn(dir);
            EditCtrl ctrl = OpenEditor();
            Click(ctrl, KeyCode.Mouse1, 4, 4);
            // Sets what the next left click paints: a RED NORMAL block with life 1. The click at
            // (1, 2) then places it, and the check at index 1 * Coordinate.width + 2 reads it
            // back.
            ctrl.SetBlock(new BlockInfo { blockType = (int)BlockType.NORMAL, blockColor = (int)BlockColor.RED, blockLife = 1 });
            Click(ctrl, KeyCode.Mouse0, 1, 2);
            // Saves into slot 0, which is why the read-back looks at levelData[0].
            GameRun.Send("EditScene/conditions", "SaveLevel", 0);

            Root root;
            using (FileStream stream = File.OpenRead(Path.Combine(dir, "data.bytes")))
            {
                root = (Root)new DataBuilder().Deserialize(stream, null, typeof(Root));
            }
            LevelData level = root.levelData[0];
            // Cells are stored flat, with index x * Coordinate.width + y, so the erased cell (4,
            // 4) is at 4 * width + 4. It saves as a SPACE layer with block type NONE.
            Assert.Equal((int)LayerType.SPACE, level.layerInfo[4 * Coordinate.width + 4].layerType);
            Assert.Equal((int)BlockType.NONE, level.blockInfo[4 * Coordinate.width + 4].blockType);
            Assert.Equal((int)BlockColor.RED, level.blockInfo[1 * Coordinate.width + 2].blockColor);
            Assert.Equal(80, Array.FindAll(level.blockInfo, b => b.blockType == (int)BlockType.NORMAL).Length);
        }
        finally
        {
            // Clears the cached Root so that tests run later don't see this temporary level. It
            // then deletes the GUID folder, which is the parent of Resources, with everything
            // inside it.
            ForgetData();
            Directory.Delete(Path.GetDirectoryName(dir), true);
        }
    }

    [Fact]
    public void ALevelSavedWithNoMissionReadsBackAndPlays()
    {
        string dir = Path.Combine(Path.GetTempPath(), "editor-" + Guid.NewGuid().ToString("N"), "Resources");
        Directory.CreateDirectory(dir);
        foreach (string file in Directory.GetFiles(GameResources())) File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
        try
        {
            StartOn(dir);
            OpenEditor();
            // Makes slot 6 a new level and saves it straight away, so it is written with no
            // missions.
            GameRun.Send("EditScene/conditions", "New", 6);
            GameRun.Send("EditScene/conditions", "SaveLevel", 6);

            // The restart reads the saved file. Its mission list for slot 6 must come back empty,
            // not null.
            StartOn(dir);
            Root root = DataContainer<Root>.Data;
            Assert.Empty(root.levelData[6].missionInfo);
            // Starts play on slot 6. After 3 s the remain counter must show the level's
            // touchLimit, which shows a level with no mission still loads and runs.
            root.currentLevel = root.levelData[6];
            Scene.ChangeTo("PlayScene", new bool[3]);
            Engine.Run(3f);
            Assert.Equal(root.levelData[6].touchLimit.ToString(), GameRun.Find("PlayScene/remainCount").GetComponent<TMPro.TextMeshPro>().text);
        }
        finally
        {
            ForgetData();
            Directory.Delete(Path.GetDirectoryName(dir), true);
        }
    }

    // GameRun.Start on another resources folder; the game data is read anew from it.
    static void StartOn(string resources)
    {
        // The Root is held in a static field, so without this the data already loaded would be
        // reused and the new folder's data.bytes would never be read.
        ForgetData();
        // Each start gets its own GUID-named prefs file in the temp folder, so preferences from
        // one run don't carry into the next.
        Engine.Setup(resources, Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt"), 1);
        Engine.RegisterScene("Loading", typeof(LoadingHandler));
        Engine.RegisterScene("Play", typeof(Director));
        Application.LoadLevel("Loading");
        Engine.Run(3f);
    }

    static void ForgetData()
    {
        // Sets DataContainer<Root>'s private static field data to null through reflection. If that
        // field is renamed, GetField returns null and this line throws NullReferenceException.
        typeof(DataContainer<Root>).GetField("data", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    static string GameResources()
    {
        // Walks up from the test binaries' folder and returns the Resources folder of the nearest
        // ancestor that has one. If no ancestor has one, it throws DirectoryNotFoundException.
        for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
        {
            string path = Path.Combine(dir.FullName, "Resources");
            if (Directory.Exists(path)) return path;
        }
        throw new DirectoryNotFoundException("Resources");
    }
}
