/*
 * Scales each target from startScale, 0.8 by default, up to full size over duration, 0.25 seconds
 * by default, with an overshooting ease-out.
 */
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;

public class UGUIPopupAnimation : MonoBehaviour
{
	public List<RectTransform> rtfmTargetList = new List<RectTransform>();
	public float duration = 0.25f;
	public float startScale = 0.8f;

	public void PlayIn()
	{
		foreach (RectTransform rtfm in rtfmTargetList)
		{
			rtfm.localScale = Vector3.one * startScale;
			HOTween.To(rtfm, duration, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
		}
	}
}
