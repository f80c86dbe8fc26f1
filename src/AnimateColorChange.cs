/*
 * Blinks a text between two colours while playing; Stop puts the normal colour back.
 */
using UnityEngine;

// Blinks a text between its normal colour and a warning colour while playing.
public class AnimateColorChange : MonoBehaviour
{
    public TMPro.TextMeshPro text;
    public Color normalColor = new Color(1f, 1f, 1f, 1f);
    public Color changeColor = new Color(1f, 0f, 0f, 1f);
    public float interval = 0.5f;

    bool isPlaying;
    float time;

    void Update()
    {
        if (!isPlaying)
            return;

        time += Time.deltaTime;
        // With interval 0.5, time 0 to 0.5 gives index 0 and shows changeColor, and 0.5 to 1 shows
        // normalColor, so each blink starts on the warning colour.
        text.color = ((int)(time / interval) % 2 == 0) ? changeColor : normalColor;
    }

    public void Play()
    {
        isPlaying = true;
        time = 0f;
    }

    public void Stop()
    {
        isPlaying = false;
        if (text != null)
            text.color = normalColor;
    }
}
