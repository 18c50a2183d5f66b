/*
 * Copies the color field to the required UIWidget every LateUpdate and on enabling, so an
 * Animation keyed on color drives the widget's colour.
 */
using UnityEngine;

/// <summary>
/// This script lets you specify the widget's color within the Animation. It's useful because the
/// regular color tween curves must be in the 0-1 range, making it difficult to animate a widget
/// to a red color.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(UIWidget))]
public class AnimatedColor : MonoBehaviour
{
	public Color color = Color.white;

	UIWidget mWidget;

	void OnEnable()
	{
		mWidget = GetComponent<UIWidget>();
		LateUpdate();
	}

	void LateUpdate()
	{
		mWidget.color = color;
	}
}
