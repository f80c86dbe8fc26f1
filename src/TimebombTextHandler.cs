/*
 * Writes a countdown number into a label, in red at 5 or below and in black above it; for example,
 * 5 is red and 6 is black.
 */
using UnityEngine;
using TMPro;

public class TimebombTextHandler : MonoBehaviour, IWidget
{
    public TextMeshPro text;
    
    public void SetData(int count)
    {
        text.text = string.Format("{0}", count);

        if (count <= 5)
        {
            text.color = new Color(1.0f, 0.0f, 0.0f, 1.0f);
        }
        else
        {
            text.color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
        }
        DoDataExchange();

    }

    public void DoDataExchange()
    {

    }    
}
