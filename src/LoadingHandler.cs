/*
 * Starts the asynchronous load of the "Play" scene and shows its progress on a bar and a percent
 * label. If BMGDPR.IsEU is true and the platform reports no GDPR agreement, the event log, scene
 * load, locale and background setup wait for the ShowGDPR callback; otherwise Start runs them at
 * once. Update does nothing while asyncOp is still null.
 */
using UnityEngine;
using PriveLio.Diagnostics;
using TMPro;

public class LoadingHandler : MonoBehaviour
{
    public tk2dCamera cam;
    public tk2dProgress progress;
    public TextMeshPro progressText;
    public tk2dSprite background;

    AsyncOperation asyncOp;

    void Start ()
    {
        if (BMGDPR.IsEU() && !PriveLio.Platform.IsGDPRAgreed)
        {
            BMGDPR.ShowGDPR(null, result =>
            {
                DWATTLight.logEvent("LoadCompleteTime", Time.realtimeSinceStartup.ToString(), "IN");

                asyncOp = Application.LoadLevelAsync("Play");
                Handheld.StartActivityIndicator();
                LocaleManager.SetLanguage();

                background.SetSprite (SpecialEvent.IsActiveValentineBackground ? "bg_valentine" : "bg_main");
            });
        }
        else
        {
            DWATTLight.logEvent("LoadCompleteTime", Time.realtimeSinceStartup.ToString(), "IN");

            asyncOp = Application.LoadLevelAsync("Play");
            Handheld.StartActivityIndicator();
            LocaleManager.SetLanguage();

            background.SetSprite (SpecialEvent.IsActiveValentineBackground ? "bg_valentine" : "bg_main");
        }
    }

	// Update is called once per frame
	void Update ()
    {
        if (asyncOp == null)
        {
            return;
        }

        float percent = asyncOp.progress;
        // Clamped so the label never passes 100%; for example, progress 0.9 shows 90% and sets the
        // bar to 90.
        if (percent > 1f)
        {
            percent = 1f;
        }

        // The cast truncates, so 0.999 shows 99%.
        int viewPercent = (int)(percent * 100);
        progressText.text = viewPercent.ToString() + "%";

        SetProgress(percent * 100);
    }

    void SetProgress(float progressValue)
    {
        progress.Percent = progressValue;
    }
}
