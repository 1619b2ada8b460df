/*
 * Panel whose only added behaviour resets its RectTransform's local position and sizeDelta after
 * reparenting.
 */
using LSTools;
using UnityEngine;

public class UIMenuMainPanel : AUIPanel
{
	public void ResizeAfterReparenting()
	{
		RectTransform rTransform = this.Transform as RectTransform;

		if (rTransform != null)
		{
			rTransform.localPosition = Vector3.zero;
			rTransform.sizeDelta = Vector2.zero;
		}
	}
}
