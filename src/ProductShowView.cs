/*
 * Shows the current user's products in a browsing prefab, or a no-data marker when there are none.
 * InitData requests the products from Server and falls back to the cached Server.myProducts on
 * failure. ControlData then either reveals NoInfo or rebuilds the ProductBrowsing child with that
 * list. The manager button appears only when loginInfo.MainUserId is 0 and switches to the product
 * manager page.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProductShowView : UCView
{

    public UIButton BackBtn;
    public GameObject NoInfo;
    public UIButton ManagerBtn;
    GameObject productBrowsing;
    List<Product> data;
    public override void Start()
    {
        base.Start();
        RegisterEvent();
        if (Server.loginInfo.MainUserId != 0)
        {
            ManagerBtn.gameObject.SetActive(false);
        }
        else
        {
            ManagerBtn.gameObject.SetActive(true);
        }
    }

    public override void InitData()
    {
        base.InitData();
        ConfirmData();
    }

    void RegisterEvent()
    {

        EventDelegate.Set(BackBtn.onClick, OnClickBackButton);
        EventDelegate.Set(ManagerBtn.onClick, OnClickManagerButton);
    }

    void RemoveEvent()
    {
        EventDelegate.Remove(BackBtn.onClick, OnClickBackButton);
        EventDelegate.Remove(ManagerBtn.onClick, OnClickManagerButton);
    }

    /// <summary>
    /// 初始化值
    /// </summary>
    public void Init()
    {
        InitBrowsing();
    }

    public void DestroyBrowsing()
    {
        if (productBrowsing != null)
        {
            Destroy(productBrowsing.gameObject);
        }
    }

    /// <summary>
    /// The previous browsing object is destroyed first, so each call leaves a single one under this
    /// transform, initialised with the current data.
    /// </summary>
    public void InitBrowsing()
    {
        DestroyBrowsing();
        productBrowsing = UIManager.LoadPrefab("ProductDisplay/common/ProductBrowsing", transform);
        productBrowsing.GetComponent<ProductBrowsing>().Init(data);
    }

    void ConfirmData()
    {
        NoInfo.SetActive(false);


        // The empty string and four zeros are passed as they stand. On failure the error is shown
        // and the cached list is used, so the page still fills.
        Server.MyProducts(string.Empty, 0, 0, 0, 0, delegate (ResultInfo<List<Product>> result)
        {
            data = result.data;
            ControlData();
        }, delegate (string fail)
        {
            MNP.ShowRadioMessage("提示", fail, "确定", null);
            data = Server.myProducts;
            ControlData();
        });

    }

    void ControlData()
    {
        // An empty list shows NoInfo and leaves any existing browsing object in place.
        if (data.Count == 0)
        {
            NoInfo.SetActive(true);
        }
        else
        {
            Init();
        }
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        RemoveEvent();
    }


    void OnClickBackButton()
    {
        PageManage.instance.LoadMenu(PanelDisplayType.BackShow,true);
        PageManage.instance.LoadProductDisplay(PanelDisplayType.BackHide);
    }

    void OnClickManagerButton()
    {
        PageManage.instance.LoadProductDisplay(PanelDisplayType.Hide);
        PageManage.instance.LoadProductManager(PanelDisplayType.Show);

    }
}
