// The level editor scene: loads a level into EditCtrl and EditLevelConditions and saves it back to the data file.
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Data;

public class EditSceneHandler : MonoBehaviour, IGameScene
{
    public EditCtrl editCtrl;
    public EditLevelConditions conditions;

    static Root Root { get { return DataContainer<Root>.Data; } }

    // The conditions object belongs to this scene and goes with it, so its events are not unsubscribed.
    public void OnEnterScene(object param)
    {
        // The editor shows the board at unit cell size whatever PlayScene left.
        Coordinate.sizeX = 1f;
        Coordinate.sizeY = 1.04f;
        // EditCtrl paints with the brush set last; it starts with the plain cell layer.
        editCtrl.SetLayer(new LayerInfo { layerType = blockLayerType.NanShape });
        conditions.OnLevelLoad += Load;
        conditions.OnSaveLevel += Save;
        conditions.OnNew += New;
        conditions.OnAdd += Add;
        conditions.OnDeleteLevel += Delete;
        conditions.OnChangeLevel += Change;
        Load(System.Array.IndexOf(Root.levelData, Root.currentLevel));
    }

    public void OnLeaveScene()
    {
    }

    void Load(int index)
    {
        index = Mathf.Clamp(index, 0, Root.levelData.Length - 1);
        LevelData level = Root.levelData[index];
        Root.currentLevel = level;
        conditions.Init();
        conditions.levelIndex = index;
        conditions.levelLength = Root.levelData.Length;
        conditions.touch = level.touchLimit;
        if (level.starCondition != null && level.starCondition.Length >= 3)
        {
            conditions.starCount = new EditStarCount { star1 = level.starCondition[0], star2 = level.starCondition[1], star3 = level.starCondition[2] };
        }
        SetRate(conditions.rate, level.rate);
        SetRate(conditions.easyRate, level.easyRate);
        for (int i = 0; level.missionInfo != null && i < level.missionInfo.Length && i < 4; i++)
        {
            MissionInfo m = level.missionInfo[i];
            conditions.mission[i] = new MissionConditions { missionType = m.missionType, type = m.type, blockColor = m.blockColor, detailType = m.detailType, missionCount = m.missionCount, blockLife = m.blockLife };
        }
        foreach (SpawnInfo s in level.spawnInfo ?? new SpawnInfo[0])
        {
            SpawnConditions c = new SpawnConditions { blockType = s.blockType, detailType = s.detailType, blockColor = s.blockColor, blockLife = s.blockLife, max = s.max, min = s.min, spawnCount = s.spawnCount, interval = s.interval };
            c.cols.AddRange(s.cols ?? new int[0]);
            conditions.spawn.Add(c);
        }
        conditions.magicpotType = level.magicpotType;
        conditions.cobraType = level.cobraType;
        editCtrl.LevelLoad(level);
    }

    // Rates are kept in colour order 1..6: blue, red, pink, yellow, green, orange.
    static void SetRate(EditRate rate, int[] values)
    {
        if (values == null || values.Length < 6) return;
        rate.blue = values[0]; rate.red = values[1]; rate.pink = values[2];
        rate.yellow = values[3]; rate.green = values[4]; rate.orange = values[5];
    }

    static int[] GetRate(EditRate r)
    {
        return new int[] { r.blue, r.red, r.pink, r.yellow, r.green, r.orange };
    }

    // Writes the board and the conditions into the level; cells are flat at x * width + y as the game reads them, an empty cell is a hole.
    void Apply(LevelData level)
    {
        BlockGrid grid = editCtrl.grid;
        int cells = Coordinate.width * Coordinate.height;
        level.layerInfo = new LayerInfo[cells];
        level.blockInfo = new BlockInfo[cells];
        level.directionInfo = new DirectionInfo[cells];
        for (int x = 0; x < Coordinate.width; x++)
        {
            for (int y = 0; y < Coordinate.height; y++)
            {
                int i = x * Coordinate.width + y;
                LayerHandler layer = grid.Layers[x, y];
                BlockInfo block = grid.Blocks[x, y] != null ? grid.Blocks[x, y].info : new BlockInfo { blockType = (int)BlockType.NONE };
                level.layerInfo[i] = new LayerInfo { layerType = layer != null ? layer.info.layerType : (int)LayerType.SPACE };
                level.blockInfo[i] = new BlockInfo { blockType = block.blockType, blockColor = block.blockColor, detailType = block.detailType, blockLife = block.blockLife };
                level.directionInfo[i] = new DirectionInfo { directionType = (int)grid.Directions[x, y] };
            }
        }
        level.touchLimit = conditions.touch;
        level.starCondition = new int[] { conditions.starCount.star1, conditions.starCount.star2, conditions.starCount.star3 };
        level.rate = GetRate(conditions.rate);
        level.easyRate = GetRate(conditions.easyRate);
        List<MissionInfo> missions = new List<MissionInfo>();
        foreach (MissionConditions m in conditions.mission)
        {
            if (m.missionType != 0) missions.Add(new MissionInfo { missionType = m.missionType, type = m.type, blockColor = m.blockColor, detailType = m.detailType, missionCount = m.missionCount, blockLife = m.blockLife });
        }
        level.missionInfo = missions.ToArray();
        level.spawnInfo = conditions.spawn.ConvertAll(s => new SpawnInfo { blockType = s.blockType, detailType = s.detailType, blockColor = s.blockColor, blockLife = s.blockLife, max = s.max, min = s.min, spawnCount = s.spawnCount, interval = s.interval, cols = s.cols.ToArray() }).ToArray();
        level.magicpotType = conditions.magicpotType;
        level.cobraType = conditions.cobraType;
    }

    // Writes the whole Root to data.bytes in the Resources folder, the file DataContainer loads.
    void Save(int index)
    {
        Apply(Root.levelData[index]);
        using (FileStream file = File.Create(Path.Combine(Application.dataPath, "Resources", "data.bytes")))
        {
            new DataBuilder().Serialize(file, Root);
        }
    }

    // A fresh board: every cell a plain layer with a random block, and the default conditions (EditLevelConditions reset them).
    LevelData Blank(LevelData level)
    {
        editCtrl.Delete();
        editCtrl.InitFull();
        Apply(level);
        return level;
    }

    void New(int index)
    {
        Blank(Root.levelData[index]);
        Load(index);
    }

    void Add(int index)
    {
        List<LevelData> levels = new List<LevelData>(Root.levelData);
        int n = levels.Count;
        while (levels.Exists(l => l.key == "level" + n)) n++;
        levels.Insert(Mathf.Clamp(index, 0, levels.Count), Blank(new LevelData { key = "level" + n }));
        SetLevels(levels, index);
    }

    void Delete(int index)
    {
        List<LevelData> levels = new List<LevelData>(Root.levelData);
        if (levels.Count <= 1) return;
        levels.RemoveAt(index);
        SetLevels(levels, index);
    }

    void Change(int index, int index2)
    {
        List<LevelData> levels = new List<LevelData>(Root.levelData);
        levels[index] = Root.levelData[index2];
        levels[index2] = Root.levelData[index];
        SetLevels(levels, index2);
    }

    // The stage number is the level's place in the list.
    void SetLevels(List<LevelData> levels, int show)
    {
        for (int i = 0; i < levels.Count; i++) levels[i].stage = i;
        Root.levelData = levels.ToArray();
        Load(show);
    }

    // Plays the board as edited; PlayScene comes back here while Director.isEdit is set.
    void OnClickPlay()
    {
        Apply(Root.currentLevel);
        Director.Instance.isEdit = true;
        Scene.ChangeTo("PlayScene", new bool[3]);
    }
}
