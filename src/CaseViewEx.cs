/*
 * A case list that hands the display to a CaseBrowsing prefab instead of building items itself.
 * InitData fetches the samples from Server.Samples. A non-empty result replaces any previous
 * CaseBrowsing instance with a newly loaded one holding the whole list, and an empty result
 * removes it and shows NoInfo. Back returns to the scene menu, and select opens the delete page.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 右侧的案例列表
/// </summary>
public class CaseViewEx : UCView
{
    [SerializeField]
    /// <summary>
    /// 返回按钮
    /// </summary>
    public UIButton BackBtn;
    [SerializeField]
    /// <summary>
    /// 添加按钮
    /// </summary>
    public UIButton AddBtn;
    [SerializeField]
    /// <summary>
    /// 选择按钮
    /// </summary>
    public UIButton SelectBtn;

    //案例
    private List<SampleEx> productList;

    /// <summary>
    /// The loaded CaseBrowsing instance. It is destroyed before each reload, so only one exists
    /// under this view.
    /// </summary>
    private GameObject caseBrowsing;
    [SerializeField]
    public GameObject buttonMenu;
    [SerializeField]
    public UIButton takephotoBtn;
    [SerializeField]
    public UIButton albumBtn;
    [SerializeField]
    public GameObject colliderObj;
    [SerializeField]
    public GameObject NoInfo;
    [SerializeField]
    public GameObject Loading;
    public override void Start()
    {
        base.Start();

        buttonMenu.SetActive(false);
        // Each capture button closes the add menu before starting a SampleAdd capture. A click on
        // colliderObj closes the menu if it is open.
        EventDelegate.Set(takephotoBtn.onClick, () =>
        {
            buttonMenu.SetActive(false);
            TakePhotoControl.Instance.TakePhotoHandle(TakePhotoType.SampleAdd, null);
        });

        EventDelegate.Set(albumBtn.onClick, () =>
        {
            buttonMenu.SetActive(false);
            TakePhotoControl.Instance.SelectFromAlbumHandle(TakePhotoType.SampleAdd, null);
        });

        UIEventListener.Get(colliderObj).onClick += (go) =>
        {
            if (buttonMenu.activeInHierarchy)
            {
                buttonMenu.SetActive(false);
            }
        };
    }

    public override void InitData()
    {
        base.InitData();
        Init();
        RegisterEvent();
    }

    void Init()
    {
        IsUpadteProductList();
    }

    /// <summary>
    /// 当前石材是否更改
    /// </summary>
    public void IsUpadteProductList()
    {
        ConfirmData();
    }


    /// <summary>
    /// 确认数据
    /// </summary>
    void ConfirmData()
    {
        NoInfo.SetActive(false);

        Server.Samples((result =>
        {
            productList = result.data;
            // An empty result removes the old browser so its cases are not left on screen.
            if (productList.Count == 0)
            {
                if (caseBrowsing != null)
                {
                    UnityEngine.Object.Destroy(caseBrowsing.gameObject);
                }
                NoInfo.SetActive(true);
                return;
            }

            UpdateCaseList();
        }), fail => MNP.ShowRadioMessage(Language.instance.language == LanguageType.Chinese ? "提示" : "Notice", fail, "确定"));
    }

    void InitCaseData()
    {

    }

    void RegisterEvent()
    {
        EventDelegate.Set(AddBtn.onClick, OnClickAddButton);
        EventDelegate.Set(BackBtn.onClick, OnClickBackButton);
        EventDelegate.Set(SelectBtn.onClick, OnClickSelectButton);
    }

    void RemoveEvent()
    {
        EventDelegate.Remove(AddBtn.onClick, OnClickAddButton);
        EventDelegate.Remove(BackBtn.onClick, OnClickBackButton);
        EventDelegate.Remove(SelectBtn.onClick, OnClickSelectButton);
    }

    // 更新案例集
    void UpdateCaseList()
    {
        if (caseBrowsing != null)
        {
            UnityEngine.Object.Destroy(caseBrowsing.gameObject);
        }
        MonoBehave.UnloadUnusedAssets();
        caseBrowsing = UIManager.LoadPrefab("MyCase/common/CaseBrowsing", transform);
        var browser = caseBrowsing.GetComponent<CaseBrowsing>();
        // The whole list is passed in one call, with no batch limit applied on this side.
        browser.Init(productList);
    }

    void OnEnable()
    {

    }

    void OnDisable()
    {

    }

    void OnClickCase(int id)
    {

    }



    void OnClickBackButton()
    {
        // Uses the back transitions: the scene menu is shown and this case view is hidden.
        PageManage.instance.LoadSceneMenu(PanelDisplayType.BackShow);
        PageManage.instance.LoadCaseView(PanelDisplayType.BackHide);
    }

    void OnClickSelectButton()
    {
        PageManage.instance.LoadDeleteCase(PanelDisplayType.Show);
        PageManage.instance.LoadCaseView(PanelDisplayType.Hide);
    }

    void OnClickAddButton()
    {
        buttonMenu.SetActive(!buttonMenu.activeSelf);
    }
}
