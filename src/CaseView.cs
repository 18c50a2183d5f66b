/*
 * Shows the user's sample cases as a two-column scrolling grid. InitData asks Server.Samples for
 * the list, and on success UpdateCaseList clones CaseItem for the first maxlength entries, places
 * them and starts ShowCaseList, which activates and fills one item every 0.05 s. When a drag ends
 * at the bottom of the scroll view, InitList appends the next batch. productList, _caseObjList and
 * the showing handle are shared by all these steps, and _caseObjList[i] is always built from
 * productList[i].
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 案例页面
/// </summary>
public class CaseView : UCView
{
    [SerializeField]
    /// <summary>
    /// 滚动列表
    /// </summary>
    public UIScrollView CaseParent;
    [SerializeField]
    /// <summary>
    /// 案例项
    /// </summary>
    public GameObject CaseItem;
    [SerializeField]
    /// <summary>
    /// 返回按钮
    /// </summary>
    public UIButton BackBtn;
    [SerializeField]
    /// <summary>
    /// 添加按钮
    /// </summary>
    // 添加
    public UIButton AddBtn;
    [SerializeField]
    /// <summary>
    /// 选择按钮
    /// </summary>
    public UIButton SelectBtn;
    /// <summary>
    /// Item objects in productList order. This is null until the first non-empty fetch and is set
    /// back to null when a fetch returns nothing.
    /// </summary>
    private List<GameObject> _caseObjList;
    // 案例
    private List<SampleEx> productList;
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
    /// <summary>
    /// Number of items created per batch, both for the first page and for each later append.
    /// </summary>
    int maxlength = 16;
    // 正在显示列表的协程
    IEnumerator showing;
    public override void Start()
    {
        base.Start();

        buttonMenu.SetActive(false);
        // Both capture buttons close the add menu before starting a SampleAdd capture. A click on
        // colliderObj also closes the menu if it is open.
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

    //确定当前操作
    public override void InitData()
    {
        base.InitData();
        Init();
        RegisterEvent();
    }

    // 初始数据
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
            // An empty result removes items left from an earlier fetch, stops their fill and shows
            // NoInfo instead of building a grid.
            if (productList.Count == 0)
            {
                //没有更新
                if (_caseObjList != null)
                {
                    for (int i = 0; i < _caseObjList.Count; i++)
                    {
                        UnityEngine.Object.Destroy(_caseObjList[i]);
                    }
                    _caseObjList = null;
                    if (showing != null) StopCoroutine(showing);
                    showing = null;
                    Loading.SetActive(false);
                }
                NoInfo.SetActive(true);
                CaseParent.ResetPosition();
                return;
            }

            UpdateCaseList();

        }), fail => MNP.ShowRadioMessage(Language.instance.language == LanguageType.Chinese ? "提示" : "Notice", fail, "确定"));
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
        MonoBehave.UnloadUnusedAssets();

        if (_caseObjList != null)
        {
            for (int i = 0; i < _caseObjList.Count; i++)
            {
                UnityEngine.Object.Destroy(_caseObjList[i]);
            }
        }
        CaseParent.ResetPosition();
        float contentWidth = CaseParent.panel.width;
        // Two columns 900 wide, and 34% of the leftover width becomes the gap. With a panel 2000
        // wide: rightPadding = (2000 - 1800) * 0.34 = 68, itemWidth = 968, and pX = -(1000 - 518)
        // + 22 = -460. The columns therefore sit at x = -460 and 508.
        float rightPadding = (contentWidth - 900 * 2) * 0.34f;
        float itemWidth = rightPadding + 900;
        float pX = -(contentWidth * 0.5f - (rightPadding * 2 + 900) * 0.5f) + 22;

        _caseObjList = new List<GameObject>();
        for (int i = 0; i < (productList.Count > maxlength ? maxlength : productList.Count); i++)
        {
            var obj = UnityEngine.Object.Instantiate(CaseItem.transform);
            obj.transform.parent = CaseItem.transform.parent;
            obj.transform.localScale = Vector3.one;
            // Even indices go in the left column and odd ones in the right. Each row drops 700
            // from y = 290, so i = 3 lands at (pX + itemWidth, -410).
            obj.transform.localPosition = new Vector3(pX + i % 2 * itemWidth, 290 - (i / 2 * 700), 0f);
            obj.name = productList[i].ID.ToString();
            _caseObjList.Add(obj.gameObject);
            // Copied on each pass because all lambdas share a for-loop variable. Without the copy,
            // every click would use the loop's final value.
            int index = i;
            UIEventListener.Get(obj.gameObject).onClick += (go) =>
            {
                OnClickCase(index);
            };
        }

        // A fill from an earlier build is stopped so it cannot touch the destroyed objects.
        // Filling then restarts from index 0.
        if (showing != null) StopCoroutine(showing);
        showing = ShowCaseList(0);
        StartCoroutine(showing);
    }


    // 初始化列表
    void InitList()
    {
        if (_caseObjList == null)
            return;

        float contentWidth = CaseParent.panel.width;
        float rightPadding = (contentWidth - 900 * 2) * 0.34f;
        float itemWidth = rightPadding + 900;
        float pX = -(contentWidth * 0.5f - (rightPadding * 2 + 900) * 0.5f) + 22;

        int index = _caseObjList.Count;
        // Creates at most maxlength more items, starting from the current count. With 16 built and
        // 40 products, this makes indices 16 to 31. Once every product has an item, the loop does
        // nothing.
        for (int i = index;
            i < (productList.Count > index + maxlength ? index + maxlength : productList.Count);
            i++)
        {
            var obj = UnityEngine.Object.Instantiate(CaseItem.transform);
            obj.transform.parent = CaseItem.transform.parent;
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = new Vector3(pX + i % 2 * itemWidth, 290 - (i / 2 * 700), 0f);
            obj.name = productList[i].ID.ToString();
            _caseObjList.Add(obj.gameObject);
            int id = i;
            UIEventListener.Get(obj.gameObject).onClick += (go) =>
            {
                OnClickCase(id);
            };
        }

        // A fill that is still running is left alone. Its loop rereads _caseObjList.Count on each
        // step, so it reaches the new items too.
        if (showing == null)
        {
            showing = ShowCaseList(index);
            StartCoroutine(showing);
        }
    }

    void OnEnable()
    {
        CaseParent.onDragFinished += OnDragFinished;
    }

    void OnDisable()
    {
        CaseParent.onDragFinished -= OnDragFinished;
        showing = null;
    }

    void OnDragFinished()
    {
        CaseParent.UpdateScrollbars(true);
        // Asks the panel how far the content's lower bound must move to stay inside the clip area.
        // A y of zero or below triggers the next batch.
        var top = CaseParent.panel.CalculateConstrainOffset(CaseParent.bounds.min, CaseParent.bounds.min);
        if (top.y <= 0f)
        {
            InitList();
        }
    }

    /// <summary>
    /// Activates and fills items from inde onward, giving each its SampleEx and a 1000 x 750 size.
    /// Loading stays visible for the whole run.
    /// </summary>
    IEnumerator ShowCaseList(int inde)
    {
        Loading.SetActive(true);
        for (int i = inde; i < _caseObjList.Count; i++)
        {
            var item = _caseObjList[i];
            item.SetActive(true);
            item.GetComponent<CaseViewSetData>().Init(productList[i], new Vector2(1000, 750));
            yield return new WaitForSeconds(0.05f);
        }
        Loading.SetActive(false);
        showing = null;
    }

    void OnClickCase(int id)
    {
        // Passes the texture already loaded into the tapped item, so the big-picture page starts
        // with the thumbnail image.
        var itemData = _caseObjList[id].GetComponent<CaseViewSetData>();
        PageManage.instance.LoadCaseBigPic(itemData.image.mainTexture, productList[id]);
    }



    void OnClickBackButton()
    {
        PageManage.instance.LoadMenu(PanelDisplayType.BackShow, true);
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
