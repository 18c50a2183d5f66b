/*
 * Base of the NGUI wrappers (through NGUITweener). SetDepth and SetSize act on the widget of this
 * GameObject; wrappers with a sprite, a texture or a panel override what they need.
 */
using UnityEngine;

public class NGUIElement : MonoBehaviour
{
    public virtual void Awake()
    {
    }

    /// <summary>
    /// 设置图集（有精灵的子类实现）
    /// </summary>
    public virtual void SetAtlas(UIAtlas atlas)
    {
    }

    /// <summary>
    /// 设置层级
    /// </summary>
    public virtual void SetDepth(int depth)
    {
        gameObject.GetComponent<UIWidget>().depth = depth;
    }

    /// <summary>
    /// 设置大小
    /// </summary>
    public virtual void SetSize(Vector2 size)
    {
        UIWidget widget = gameObject.GetComponent<UIWidget>();
        widget.width = (int)size.x;
        widget.height = (int)size.y;
    }
}
