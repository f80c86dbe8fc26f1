/*
 * Pops a floating score label and removes it afterwards. Over 0.6 s the label grows from 0.5 to
 * 1.2 scale, settles at 1 by 0.3 s, then rises 0.5 units while its text fades to transparent. The
 * sequence's completion destroys the object, guarded in case it is already gone.
 */
using System;
using PriveLio.Diagnostics;
using Data;
using Holoville.HOTween;
using TMPro;
using UnityEngine;

public class BlockScoreHandler : MonoBehaviour, IWidget, IHandlerBase
{
	public TextMeshPro text;

	public void SetData(string message)
	{
		this.text.text = message;
		this.DoDataExchange();
	}

	public void DoDataExchange()
	{
		this.gameObject.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		Sequence sequence = new Sequence(new SequenceParms().OnComplete(delegate
        {
            Debugger.Assert(this != null, "BubbleScoreHandler  == null");
            if (this != null)
            {
                UnityEngine.Object.Destroy(this.gameObject);
                return;
            }
        }));
		sequence.Insert(0f, HOTween.To(this.gameObject.transform, 0.15f, new TweenParms().Prop("localScale", Vector3.one * 1.2f).Ease(EaseType.EaseOutBack)));
		sequence.Insert(0.15f, HOTween.To(this.gameObject.transform, 0.15f, new TweenParms().Prop("localScale", Vector3.one)));
		sequence.Insert(0.3f, HOTween.To(this.gameObject.transform, 0.3f, new TweenParms().Prop("position", this.gameObject.transform.position + Vector3.up * 0.5f)));
		sequence.Insert(0.3f, HOTween.To(this.text, 0.3f, new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0f))));
		sequence.Play();
	}
}
