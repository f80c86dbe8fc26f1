/*
 * Checks that DataBuilder, the serializer for the game's data classes, round-trips them through a
 * MemoryStream. Write and Read both use one shared DataBuilder, and Read can either make a new
 * object or fill one it is handed. The tests cover a full Root with every kind of field, that
 * default values produce no bytes, that a field the class doesn't know is skipped, and that
 * reading into an existing object keeps whatever the message leaves out. The bytes are field tags
 * followed by values, and integers are written as varints, as in protocol buffers.
 */
using System.IO;
using Data;
using Xunit;

public class DataBuilderTests
{
    static readonly DataBuilder model = new DataBuilder();

    /// <summary>
    /// Returns the whole contents of a fresh stream. ToArray copies every written byte whatever the
    /// stream's position, so the result is exactly what Serialize produced.
    /// </summary>
    static byte[] Write(object value)
    {
        using (var stream = new MemoryStream())
        {
            model.Serialize(stream, value);
            return stream.ToArray();
        }
    }

    /// <summary>
    /// With into null the serializer builds a new T. Otherwise it fills into, and the last test
    /// checks that the same instance comes back.
    /// </summary>
    static T Read<T>(byte[] bytes, T into = null) where T : class
    {
        using (var stream = new MemoryStream(bytes))
            return (T)model.Deserialize(stream, into, typeof(T));
    }

    [Fact]
    public void RootRoundTripKeepsEveryKindOfField()
    {
        // Sets every kind of field: ints, int arrays, a string, a nested message and arrays of
        // nested messages. The second LayerInfo is left all default, so the later check that
        // layerInfo has 2 elements shows that an element with no fields set still comes back as an
        // element.
        var level = new LevelData
        {
            stage = 7, touchLimit = 25, starCondition = new[] { 100, 200, 300 }, rate = new[] { 1, 2, 3 }, easyRate = new[] { 4, 5 },
            magicpotType = 2, cobraType = 1, key = "level7",
            item = new Item { isMarshmallowPop = true, isUfo = true, key = "item" },
            layerInfo = new[] { new LayerInfo { layerType = 3 }, new LayerInfo() },
            blockInfo = new[] { new BlockInfo { blockType = 1, blockColor = 4, detailType = 2, blockLife = 3 } },
            directionInfo = new[] { new DirectionInfo { directionType = 2 } },
            missionInfo = new[] { new MissionInfo { missionType = 1, type = 2, blockColor = 3, detailType = 4, missionCount = 30, blockLife = 1 } },
            spawnInfo = new[] { new SpawnInfo { blockType = 2, detailType = 5, blockColor = 1, blockLife = 2, max = 3, min = 1, spawnCount = 4, interval = 2, cols = new[] { 0, 8 } } },
        };
        var root = new Root
        {
            levelData = new[] { level },
            achievements = new[] { new Achievement { name = "a", successtarget = "clear", successcount = 10, reward = 50, title = "t", achievedDesc = "done", unAchievedDesc = "", achievementkey = "k", key = "ach" } },
            options = new Options { key = "options" }, tutorialdata = new Tutorial { key = "tutorial" }, gamedata = new GameData { key = "game" },
        };

        Root back = Read<Root>(Write(root));

        LevelData l = back.levelData[0];
        Assert.Equal(new object[] { 7, 25, 2, 1, "level7" }, new object[] { l.stage, l.touchLimit, l.magicpotType, l.cobraType, l.key });
        Assert.Equal(new[] { 100, 200, 300 }, l.starCondition);
        Assert.Equal(new[] { 1, 2, 3 }, l.rate);
        Assert.Equal(new[] { 4, 5 }, l.easyRate);
        // isCandyCorn is never set, so it must still read false after the round trip.
        Assert.True(l.item.isMarshmallowPop && l.item.isUfo && !l.item.isCandyCorn);
        Assert.Equal(2, l.layerInfo.Length);
        Assert.Equal(3, l.layerInfo[0].layerType);
        Assert.Equal(new[] { 1, 4, 2, 3 }, new[] { l.blockInfo[0].blockType, l.blockInfo[0].blockColor, l.blockInfo[0].detailType, l.blockInfo[0].blockLife });
        Assert.Equal(2, l.directionInfo[0].directionType);
        MissionInfo m = l.missionInfo[0];
        Assert.Equal(new[] { 1, 2, 3, 4, 30, 1 }, new[] { m.missionType, m.type, m.blockColor, m.detailType, m.missionCount, m.blockLife });
        SpawnInfo s = l.spawnInfo[0];
        Assert.Equal(new[] { 2, 5, 1, 2, 3, 1, 4, 2 }, new[] { s.blockType, s.detailType, s.blockColor, s.blockLife, s.max, s.min, s.spawnCount, s.interval });
        Assert.Equal(new[] { 0, 8 }, s.cols);
        Achievement a = back.achievements[0];
        // unAchievedDesc was set to "" and must come back as "", not null. The test below shows an
        // empty string is written, unlike a null one.
        Assert.Equal(new object[] { "a", "clear", 10, 50, "t", "done", "", "k", "ach" },
            new object[] { a.name, a.successtarget, a.successcount, a.reward, a.title, a.achievedDesc, a.unAchievedDesc, a.achievementkey, a.key });
        Assert.Equal("options", back.options.key);
        Assert.Equal("tutorial", back.tutorialdata.key);
        Assert.Equal("game", back.gamedata.key);
    }

    [Fact]
    public void DefaultScalarsAndNullStringsAreNotWritten()
    {
        // A MissionInfo with every field at its default writes zero bytes. So does an Achievement
        // whose name is null and whose count is 0. Setting name to "" does write bytes, so an
        // empty string and null differ on the wire.
        Assert.Empty(Write(new MissionInfo()));
        Assert.Empty(Write(new Achievement { name = null, successcount = 0 }));
        Assert.NotEmpty(Write(new Achievement { name = "" }));
    }

    [Fact]
    public void UnknownFieldIsSkipped()
    {
        // field 50 as a varint of 9 (tag 400 = 0x90 0x03), then field 1, touchLimit = 20
        var bytes = new byte[] { 0x90, 0x03, 9, 0x08, 20 };
        // Reading has to pass over field 50's varint and still pick up field 1 after it, so
        // touchLimit reads 20.
        LimitCondition read = Read<LimitCondition>(bytes);
        Assert.Equal(20, read.touchLimit);
    }

    [Fact]
    public void ReadingIntoAnExistingObjectKeepsMissingFieldsAndAnEmptyMessageGivesAnObject()
    {
        var existing = new LimitCondition { touchLimit = 12, key = "old" };
        // Only key goes on the wire, because touchLimit 0 is a default and isn't written. Reading
        // into existing therefore replaces "old" with "new" and leaves touchLimit at 12.
        LimitCondition read = Read(Write(new LimitCondition { key = "new" }), existing);
        Assert.Same(existing, read);
        Assert.Equal(12, read.touchLimit);
        Assert.Equal("new", read.key);

        // Zero bytes with no target still give a new Tutorial instead of null.
        Assert.NotNull(Read<Tutorial>(new byte[0]));
    }
}
