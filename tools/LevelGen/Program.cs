// Level data generator: reads the readable level source (levels.txt, format at its top) and writes the data file the game loads, with DataBuilder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Data;

static class Program
{
    // Gem colours 1..6 (BlockColor), '.' is a random colour (0).
    const string Colors = "brpygo";
    // Layer prefixes: bubble, cage, closed trap, open trap, dust, jam.
    const string Layers = "*=!?&%";
    static readonly int[] LayerTypes = { 1, 2, 4, 5, 6, 7 };

    // Block letters: blockType, detailType, and 1 when the number after the letter is the detail (else it is the life).
    static readonly Dictionary<char, int[]> Kinds = new Dictionary<char, int[]>
    {
        { 'X', new[] { 2, 0, 1 } },  // item, X<detail>: 1 col rocket, 2 row rocket, 3 bomb, 4 cube, 8 and 9 extended cubes
        { 'S', new[] { 3, 0, 1 } },  // sinker, S<detail>: 0 1 4 5 go down, 2 3 6 7 go up
        { 'M', new[] { 4, 0, 0 } },  // magic ball
        { 'W', new[] { 4, 1, 0 } },  // stone slab
        { 'U', new[] { 4, 2, 0 } },  // silver cup
        { 'I', new[] { 4, 3, 0 } },  // ice
        { 'T', new[] { 4, 4, 0 } },  // time bomb, life = moves left
        { 'B', new[] { 4, 5, 0 } },  // brooch, life 3 or 4
        { 'P', new[] { 4, 6, 0 } },  // magic pot
        { 'V', new[] { 4, 7, 0 } },  // chameleon
        { 'K', new[] { 4, 8, 0 } },  // shell
        { 'G', new[] { 4, 9, 0 } },  // 2x2 gold bar anchor; its other three cells (right, up-right, up) are '+'
        { '+', new[] { 4, 10, 0 } }, // 2x2 gold bar filler
        { 'L', new[] { 4, 11, 0 } }, // colour stone slab
        { 'O', new[] { 4, 12, 0 } }, // pouch
        { 'Q', new[] { 4, 13, 0 } }, // quartz
        { 'H', new[] { 4, 14, 0 } }, // harp
        { 'A', new[] { 4, 15, 0 } }, // amber
        { 'F', new[] { 4, 16, 0 } }, // mirror off
        { 'N', new[] { 4, 17, 0 } }, // mirror on
        { 'Y', new[] { 4, 18, 0 } }, // cobra
        { 'Z', new[] { 5, 0, 0 } },  // potion
        { 'C', new[] { 6, 0, 0 } },  // treasure chest
        { 'E', new[] { 7, 0, 0 } },  // empty potion
    };

    static int Main(string[] args)
    {
        string source = args.Length > 0 ? args[0] : "tools/LevelGen/levels.txt";
        string target = args.Length > 1 ? args[1] : "Resources/data.bytes";
        List<LevelData> levels = new List<LevelData>();
        List<Achievement> achievements = new List<Achievement>();
        string[] lines = File.ReadAllLines(source).Select(l => l.Split(';')[0].Trim()).Where(l => l.Length > 0).ToArray();
        for (int n = 0; n < lines.Length; n++)
        {
            string[] words = lines[n].Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words[0] == "level")
            {
                levels.Add(Level(levels.Count, words, lines.Skip(n + 1).Take(9).ToArray()));
                n += 9;
            }
            else if (words[0] == "achievement")
            {
                string name = words[1];
                achievements.Add(new Achievement
                {
                    name = name, successtarget = words[2], successcount = int.Parse(words[3]), reward = int.Parse(words[4]),
                    title = "achieve_" + name + "_title", achievedDesc = "achieved_" + name + "_desc", unAchievedDesc = "achieve_" + name + "_desc",
                    achievementkey = "com.privelio.ap.jewelpoptreasureisland.achievement." + name, key = "achievement_" + name
                });
            }
            else
            {
                throw new FormatException("unknown line: " + lines[n]);
            }
        }

        Root root = new Root
        {
            levelData = levels.ToArray(), achievements = achievements.ToArray(),
            options = new Options { key = "options" }, tutorialdata = new Tutorial { key = "tutorial" }, gamedata = new GameData { key = "gamedata" }
        };
        using (FileStream file = File.Create(target))
        {
            new DataBuilder().Serialize(file, root);
        }
        using (FileStream file = File.OpenRead(target))
        {
            Root back = (Root)new DataBuilder().Deserialize(file, null, typeof(Root));
            Console.WriteLine("{0}: {1} levels, {2} achievements", target, back.levelData.Length, back.achievements.Length);
        }
        return 0;
    }

    // A header line "level key=value ..." and nine board lines, the top row (y = 8) first; cell (x, y) is stored at x * 9 + y.
    static LevelData Level(int stage, string[] words, string[] board)
    {
        LevelData level = new LevelData { stage = stage, key = "level" + stage, item = new Item() };
        List<MissionInfo> missions = new List<MissionInfo>();
        List<SpawnInfo> spawns = new List<SpawnInfo>();
        int up = 0;
        foreach (string word in words.Skip(1))
        {
            string[] kv = word.Split('=');
            int[] v = kv[0] == "items" ? null : kv[1].Split(',').Select(int.Parse).ToArray();
            switch (kv[0])
            {
                case "moves": level.touchLimit = v[0]; break;
                case "stars": level.starCondition = v; break;
                case "rate": level.rate = v; break;
                case "easy": level.easyRate = v; break;
                case "up": up = v[0]; break;
                case "pot": level.magicpotType = v[0]; break;
                case "cobra": level.cobraType = v[0]; break;
                case "items":
                    level.item = new Item { isMarshmallowPop = kv[1].Contains('M'), isCandyCorn = kv[1].Contains('C'), isRocketChocolate = kv[1].Contains('R'), isUfo = kv[1].Contains('U'), isPalletCookie = kv[1].Contains('P') };
                    break;
                case "mission":
                    missions.Add(new MissionInfo { missionType = v[0], type = v[1], blockColor = v[2], detailType = v[3], missionCount = v[4], blockLife = v[5] });
                    break;
                case "spawn":
                    spawns.Add(new SpawnInfo { blockType = v[0], detailType = v[1], blockColor = v[2], blockLife = v[3], max = v[4], min = v[5], spawnCount = v[6], interval = v[7], cols = v.Skip(8).ToArray() });
                    break;
                default: throw new FormatException("unknown key: " + word);
            }
        }
        if (level.easyRate.Length == 0) level.easyRate = level.rate;
        level.missionInfo = missions.ToArray();
        level.spawnInfo = spawns.ToArray();
        level.layerInfo = new LayerInfo[81];
        level.blockInfo = new BlockInfo[81];
        level.directionInfo = new DirectionInfo[81];
        for (int row = 0; row < 9; row++)
        {
            string[] cells = board[row].Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (cells.Length != 9)
                throw new FormatException("level " + (stage + 1) + ": a board row needs 9 cells: " + board[row]);
            int y = 8 - row;
            for (int x = 0; x < 9; x++)
            {
                int i = x * 9 + y;
                level.directionInfo[i] = new DirectionInfo { directionType = y < up ? 1 : 0 };
                Cell(cells[x], out level.layerInfo[i], out level.blockInfo[i]);
            }
        }
        return level;
    }

    // A cell: '#' is a hole; else an optional layer prefix, then '.', a colour letter, '_' (no block) or a block letter with an optional number and colour letter.
    static void Cell(string token, out LayerInfo layer, out BlockInfo block)
    {
        layer = new LayerInfo();
        block = new BlockInfo();
        if (token == "#")
        {
            layer.layerType = 3;
            return;
        }
        int i = 0;
        int prefix = Layers.IndexOf(token[0]);
        if (prefix >= 0)
        {
            layer.layerType = LayerTypes[prefix];
            i = 1;
        }
        char kind = token[i++];
        if (kind == '_')
            return;
        if (kind == '.' || Colors.IndexOf(kind) >= 0)
        {
            block.blockType = 1;
            block.blockColor = Colors.IndexOf(kind) + 1;
            return;
        }
        int[] k = Kinds[kind];
        block.blockType = k[0];
        block.detailType = k[1];
        string number = new string(token.Skip(i).TakeWhile(char.IsDigit).ToArray());
        if (number.Length > 0)
        {
            if (k[2] == 1)
                block.detailType = int.Parse(number);
            else
                block.blockLife = int.Parse(number);
        }
        i += number.Length;
        if (i < token.Length)
        {
            block.blockColor = Colors.IndexOf(token[i]) + 1;
            if (block.blockColor == 0 || i + 1 < token.Length)
                throw new FormatException("bad cell: " + token);
        }
    }
}
