/*
 * Shows a grid of selectable product items where each click toggles a check mark and the title
 * shows how many are checked. Start lays out 20 copies of ProductItem in four columns fitted to
 * the scroll panel's width, then reveals them one by one. The selection is kept as item indexes in
 * _checkIDList.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UCOperateProduct : MonoBehaviour
{
    public UIButton BackButton, CancelButton;
    public GameObject ProductItem;
    public UIScrollView ScrollView;
    public UILabel titleMessage;
    public PRODUCT_OPERATE_TYPE CurOperateType = PRODUCT_OPERATE_TYPE.SELECT;

    private List<GameObject> _productObjList;
    private List<int> _checkIDList;
    private int _colCount = 4;

    void Start()
    {
        Init();
        RegisterEvent();
        UpdateProductList();
    }

    void Init()
    {
        _checkIDList = new List<int>();
        SetTitle();
    }

    void RegisterEvent()
    {
        EventDelegate.Set(BackButton.onClick, OnClickBackButton);
        EventDelegate.Set(CancelButton.onClick, OnClickCancelButton);
    }

    void RemoveEvent()
    {
        EventDelegate.Remove(BackButton.onClick, OnClickBackButton);
        EventDelegate.Remove(CancelButton.onClick, OnClickCancelButton);
    }


    void UpdateProductList()
    {
        float itemW = 460;
        float itemH = 590;
        float panelW = ScrollView.panel.width;
        // Four items of width 460 plus five equal gaps fill the panel; e.g. panelW 2048 gives
        // spaceW = (2048 - 1840) / 5 = 41.6.
        float spaceW = (panelW - itemW * _colCount) / (_colCount + 1);
        // spaceH is the horizontal step between columns, gap plus item width (501.6 in the
        // example); rows use itemH.
        float spaceH = spaceW + itemW;
        // Puts the first item's center one gap plus half an item from the panel's left edge,
        // shifted by the clip region's x; with clip x 0 and width 2048 that is -752.4.
        float startX = -(panelW * 0.5f - ScrollView.panel.baseClipRegion.x - (spaceW * 2 + itemW) * 0.5f);

        _productObjList = new List<GameObject>();
        // 20 items are created with no product data attached.
        for (int i = 0; i < 20; i++)
        {
            GameObject item = Instantiate(ProductItem);
            item.transform.parent = ProductItem.transform.parent;
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = new Vector3(startX + i % _colCount * spaceH, 410 - i / _colCount * itemH, 0);
            _productObjList.Add(item);

            int index = i;
            UIEventListener.Get(item).onClick += delegate (GameObject go) {
                OnClickProduct(go, index);
            };
        }

        StartCoroutine(ShowProductList());
    }

    /// <summary>
    /// Reveals one item every 0.05 s.
    /// </summary>
    IEnumerator ShowProductList()
    {
        for (int i = 0; i < _productObjList.Count; i++)
        {
            GameObject item = _productObjList[i];
            item.SetActive(true);
            yield return new WaitForSeconds(0.05f);
        }
    }

    void OnDestroy()
    {
        RemoveEvent();
    }

    void SetTitle()
    {
        titleMessage.text = string.Format(Language.GetText("selectProduct"), _checkIDList.Count);
    }

    /// <summary>
    /// id is the item's index; a second click on a checked item unchecks it.
    /// </summary>
    void OnClickProduct(GameObject item, int id)
    {
        if (_checkIDList.Contains(id))
        {
            item.transform.FindChild("check").GetComponent<UISprite>().spriteName = "uncheck";
            _checkIDList.Remove(id);
        }
        else
        {
            item.transform.FindChild("check").GetComponent<UISprite>().spriteName = "check";
            _checkIDList.Add(id);
        }
        SetTitle();
    }

    void OnClickBackButton()
    {

    }

    void OnClickCancelButton()
    {

    }
}
