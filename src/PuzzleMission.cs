using UnityEngine;

// One goal of a level: its icon and the count still to collect.
public class PuzzleMission : MonoBehaviour
{
    public MissionIconHandler icon;
    public TMPro.TextMeshPro count;
    public GameObject check;

    public Data.MissionInfo missionInfo = new Data.MissionInfo();

    int remainCount;

    public int RemainCount
    {
        get { return remainCount; }
    }

    /// <summary>
    /// isClear shows the goal as done (clear popup).
    /// </summary>
    public void Init(Data.MissionInfo _missionInfo, bool isClear = false)
    {
        missionInfo = _missionInfo;
        remainCount = isClear ? 0 : missionInfo.missionCount;
        icon.SetData(missionInfo, missionInfo.blockLife);
        SetCount();
    }

    public bool IsSuccess()
    {
        return remainCount <= 0;
    }

    /// <summary>
    /// A broken block counts when its type and detail match the goal, and its colour too unless
    /// the goal's colour is 0 (any). A hittable mirror (MIRRORON) counts for a MIRROROFF goal.
    /// </summary>
    public void UpdateMission(Data.BlockInfo info, GameObject target, Vector3 offset)
    {
        if (missionInfo.missionType != (int)BaseMissionType.BLOCK || info.blockType != missionInfo.type)
            return;

        bool isMirror = missionInfo.type == (int)BaseBlockType.BLOCKER && missionInfo.detailType == (int)BlockBlocker.MIRROROFF
            && info.detailType == (int)BlockBlocker.MIRRORON;
        if (info.detailType != missionInfo.detailType && !isMirror)
            return;

        if (missionInfo.blockColor != 0 && info.blockColor != missionInfo.blockColor)
            return;

        Count();
    }

    public void UpdateMission(Data.LayerInfo info, GameObject target, Vector3 offset)
    {
        if (missionInfo.missionType != (int)BaseMissionType.LAYER || info.layerType != missionInfo.type)
            return;

        Count();
    }

    void Count()
    {
        if (remainCount > 0)
            remainCount--;
        SetCount();
    }

    void SetCount()
    {
        count.text = remainCount + string.Empty;
        count.gameObject.SetActive(remainCount > 0);
        check.SetActive(remainCount <= 0);
    }
}
