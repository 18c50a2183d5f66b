/*
 * Writes width and height, rounded to the nearest integer, to a UIWidget every LateUpdate and on
 * enabling, so 99.6 becomes 100.
 */
using UnityEngine;

/// <summary>
/// This script lets you specify the widget's width and height within the Animation.
/// </summary>

[ExecuteInEditMode]
public class AnimatedWidget : MonoBehaviour
{
	public float width = 1f;
	public float height = 1f;

	UIWidget mWidget;

	void OnEnable()
	{
		mWidget = GetComponent<UIWidget>();
		LateUpdate();
	}

	void LateUpdate()
	{
		if ( mWidget != null ) {
			mWidget.width = Mathf.RoundToInt(width);
			mWidget.height = Mathf.RoundToInt(height);
		}
	}
}
