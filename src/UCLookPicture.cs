/*
 * Binds the delete, edit, add and upgrade buttons of a picture-viewing panel to click handlers in
 * Start, after Init runs. OnDestroy removes the same four bindings, so no handler stays attached
 * to a button that outlives this component.
 */
using UnityEngine;

////查看图片操作
public class UCLookPicture : MonoBehaviour {
	public GameObject ImageObj;     //图片展示面板
	public UIButton DeleteBtn;      //删除
    public UIButton EditBtn;        //编辑
    public UIButton AddBtn;         //添加
    public UIButton UpgradeBtn;         //升级
    public UILabel MessageLabel;    //提示语
    void Start()
    {
        Init();
        RegisterEvent();
    }
    /// <summary>
    /// 事件绑定
    /// </summary>
    private void RegisterEvent()
    {
        // EventDelegate.Set clears each onClick list before adding the handler, so these become
        // the only delegates on these buttons.
        EventDelegate.Set(DeleteBtn.onClick, OnClickDeleteButton);
        EventDelegate.Set(EditBtn.onClick, OnClickEditButton);
        EventDelegate.Set(AddBtn.onClick, OnClickAddButton);
        EventDelegate.Set(UpgradeBtn.onClick, OnClickUpgradeButton);
    }
    /// <summary>
    /// 事件解绑
    /// </summary>
    private void RemoveEvent()
    {
        EventDelegate.Remove(DeleteBtn.onClick, OnClickDeleteButton);
        EventDelegate.Remove(EditBtn.onClick, OnClickEditButton);
        EventDelegate.Remove(AddBtn.onClick, OnClickAddButton);
        EventDelegate.Remove(UpgradeBtn.onClick, OnClickUpgradeButton);
    }

    void Init()
    { 
        
    }

	//离开页面后取消绑定
	void OnDestroy()
	{
		// Removes exactly the four handlers RegisterEvent set, matched by method.
		RemoveEvent();
	}

	/// <summary>
	/// 设置图片和按钮信息
	/// </summary>
	public void SetProductInfo(Product product)
	{
		
	}

	#region 按钮的事件

	private void OnClickDeleteButton()
	{ 
		//删除的按钮
	}
	
	private void OnClickEditButton()
	{ 
		//编辑的按钮
	}

	private void OnClickAddButton()
	{
		//添加的按钮
	}
	
	private void OnClickUpgradeButton()
	{
		//升级的按钮
	}
	#endregion
}
