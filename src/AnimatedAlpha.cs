/*
 * Copies the alpha field to any UIWidget and UIPanel on the same object every LateUpdate and on
 * enabling, so an Animation keyed on alpha drives them, in edit mode too.
 */
using UnityEngine;

/// <summary>
/// This script lets you specify the widget's transparency within the Animation. It's useful because the
/// regular color tween curves must be in the 0-1 range, making it difficult to animate a widget to be 75% transparent.
/// </summary>

[ExecuteInEditMode]
public class AnimatedAlpha : MonoBehaviour
{
	[Range(0f, 1f)]
	public float alpha = 1f;

	UIWidget mWidget;
	UIPanel mPanel;

	void OnEnable()
	{
		mWidget = GetComponent<UIWidget>();
		mPanel = GetComponent<UIPanel>();
		LateUpdate();
	}

	void LateUpdate()
	{
		if (mWidget != null) 
		{
			mWidget.alpha = alpha;
		}
		
		if(mPanel != null)
		{
			mPanel.alpha = alpha;
		}
	}
}
