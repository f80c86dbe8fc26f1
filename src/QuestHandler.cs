/*
 * Fills one achievement row and lets its reward be claimed through the parent popup. SetData must
 * run before any click, because OnClickGet uses the stored parent and achievement.
 */
using UnityEngine;
using Data;

public class QuestHandler : MonoBehaviour, IWidget {
	public TMPro.TextMeshPro title;
	public TMPro.TextMeshPro desc;
	public TMPro.TextMeshPro percent;
	public TMPro.TextMeshPro count;

	public GameObject get;
	public GameObject check;

	public tk2dProgress progress;

	GameObject parent;
	Data.Achievement achievement;

	public void SetData(Data.Achievement _achievement, GameObject _parent)
	{
		parent = _parent;
		achievement = _achievement;

		LocaleManager.SetFont(count);
		count.text = achievement.reward + string.Empty;
		// get shows for completed rows whose reward is not yet claimed and check for claimed ones;
		// incomplete rows show neither.
		get.SetActive(achievement.record.isSuccess && !achievement.record.isRecive);
		check.SetActive(achievement.record.isSuccess && achievement.record.isRecive);

		LocaleManager.SetFont(title);
		title.text = LocaleManager.GetString(string.Format("{0}_{1}_{2}", "achieve", achievement.name, "title"));
		LocaleManager.SetFont(desc);
		// The description key changes its prefix on completion: a name n gives "achieved_n_desc"
		// or "achieve_n_desc", while the title key is always "achieve_n_title".
		string status = achievement.record.isSuccess ? "achieved" : "achieve";
		desc.text = LocaleManager.GetString(string.Format("{0}_{1}_{2}", status, achievement.name, "desc"));
		LocaleManager.SetFont(percent);
		percent.text = achievement.percent + "%";

		progress.Percent = achievement.percent;

		DoDataExchange();
	}

	public void DoDataExchange()
	{
	}

	void OnClickGet()
	{
		parent.GetComponent<AchievementPopupHandler>().OnClickGetCoin(achievement);
	}
}
