/*
 * Once, in Awake, fits the object to the current screen width. It either stretches its UIWidget to
 * full width, pins it to the left or right edge keeping its width, or shrinks it by subLength and
 * then pins it. Positions assume the local origin is the screen centre, so the edges sit at plus
 * or minus width/2. Later changes to the screen width are not followed.
 */
using UnityEngine;

public class AdaptControl : MonoBehaviour
{

	public enum MenuType
	{
		FixBackground,
        FixSizeLeft,
        FixSizeRight,
        FixSubLeft,
        FixSubRight
	}

	public MenuType menuType = MenuType.FixBackground;
	public int startPos = 0;    //设置物体起始位置相对于边界的偏移量
    public int subLength = 0;   //需要减去的长度

    void Awake()
    {
        // The fractional part of the screen width is dropped.
        int width = (int)Helper.GetScreenWidth();
        Vector3 curPos = gameObject.transform.localPosition;
        int needAdaptWidth = 0;
        switch (menuType)
        {
            case MenuType.FixBackground:
                gameObject.GetComponent<UIWidget>().width = width;
                break;
            case MenuType.FixSizeLeft:
                needAdaptWidth = 0;
                // Without a UIWidget the width counts as 0, so the object's centre sits startPos
                // in from the edge.
                if (GetComponent<UIWidget>() != null)
                {
                    needAdaptWidth = GetComponent<UIWidget>().width;
                }
                // For example, width 1280, widget 200 and startPos 10 give x = -640 + 100 + 10 =
                // -530, so the left edge sits at -630, 10 units inside the screen.
                transform.localPosition = new Vector3(-width / 2f + needAdaptWidth / 2f + startPos, curPos.y, curPos.z);
                break;
            case MenuType.FixSizeRight:
                needAdaptWidth = 0;
                if (GetComponent<UIWidget>() != null)
                {
                    needAdaptWidth = GetComponent<UIWidget>().width;
                }
                // This mirrors the left case: the same numbers give x = 530.
                transform.localPosition = new Vector3(width / 2f - needAdaptWidth / 2f - startPos, curPos.y, curPos.z);
                break;
            case MenuType.FixSubLeft:
                // For example, width 1280 and subLength 200 give a 1080-wide widget whose centre
                // is at -100 + startPos.
                needAdaptWidth = width - subLength;
                gameObject.GetComponent<UIWidget>().width = needAdaptWidth;
                transform.localPosition = new Vector3(-width / 2f + needAdaptWidth / 2f + startPos, curPos.y, curPos.z);
                break;
            case MenuType.FixSubRight:
                needAdaptWidth = width - subLength;
                gameObject.GetComponent<UIWidget>().width = needAdaptWidth;
                transform.localPosition = new Vector3(width / 2f - needAdaptWidth / 2f - startPos, curPos.y, curPos.z);
                break;
            default:
                break;
        }
    }
}
