/*
 * Sets the loading label text and shows or hides the label and sprite; each method skips whichever
 * reference is unassigned.
 */
using UnityEngine;


public class UCLoading : MonoBehaviour
{
	public UILabel label;
	public UISprite sprite;
	/// <summary>
	/// 设置Loading的进度条
	/// </summary>
	public void LoadingProgress(string text)
	{
		if(label != null)
		{
			label.text  = text;
		}
	}
	/// <summary>
	/// 设置Loading界面的显示
	/// </summary>
	public void LoadingEnable()
	{
		if (label != null)
		{
			label.enabled = true;
		}
		if (sprite != null)
		{
			sprite.enabled = true;
		}
	}
	/// <summary>
	/// 设置Loading界面的隐藏
	/// </summary>
	public void LoadingDisble()
	{
		if (label != null)
		{
			label.enabled = false;
		}
		if (sprite != null)
		{
			sprite.enabled = false;
		}
	}
}
