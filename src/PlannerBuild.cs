// What this build plans to ship: its number of levels comes from the data.
public class PlannerBuild : SingletonMonoBehaviour<PlannerBuild>
{
    public int lastLevelNumber
    {
        get { return DataContainer<Data.Root>.Data.levelData.Length; }
    }
}
