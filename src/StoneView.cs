/*
 * Shows the user's products with a category filter, a name search box and an add-product button.
 * StartInit loads the products from the server into pList, or falls back to Server.myProducts on
 * failure, and shows them through ReInit. SearchFirst and SearchSecond narrow Server.myProducts by
 * the category ids encoded in each product's FilterInfo, then by the search text. They keep the
 * category result in pList and the shown result in the static _containData. Update watches the
 * search box's focus, and leaving the box runs the name search over pList.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StoneView : UCView
{
    public UCStoneList stoneList;
    public GameObject noInfo;
    public GameObject noInfoData;
    public ClassActionParent screen;


    public UIButton SelectButton;
    public UIButton AddProductButton;
    public GameObject searchObj;
    public GameObject searchIcon;
    public GameObject searchGameObject;
    private bool isSearch = false;
    /// <summary>
    /// Static so other classes can read it; it is true while the search box has focus and for 0.5 s
    /// after focus leaves.
    /// </summary>
    public static bool isSearchActive = false;
    private List<TileClassifyInfo> tileFirstList;
    private List<Product> pList;
    /// <summary>
    /// Null means the full pList is on screen; a list, which may be empty, means a name or filter
    /// result was built.
    /// </summary>
    public static List<Product> _containData = null;
    public UIInput SearchInput;

    public override void Start()
    {
        base.Start();
        stoneList.OnTileClick += StoneList_OnTileClick;

        StartInit();
    }

    public override void InitData()
    {
        base.InitData();

        // The add-product button is shown only when MainUserId is 0.
        if (Server.loginInfo.MainUserId != 0)
        {
            AddProductButton.gameObject.SetActive(false);
        }
        else
        {
            AddProductButton.gameObject.SetActive(true);
        }


        // EventDelegate.Set replaces any earlier handler, so calling InitData again does not stack
        // click handlers.
        EventDelegate.Set(SelectButton.onClick, OnClickSelectButton);
        EventDelegate.Set(AddProductButton.onClick, OnClickAddProduct);
    }

    private void OnClickAddProduct()
    {
        PageManage.instance.LoadProductManager(PanelDisplayType.Show);
        PageManage.instance.LoadSceneMenu(PanelDisplayType.Hide);
    }

    public override void Close_OnClick()
    {
        base.Close_OnClick();
        screen.Claer();
    }

    void OnClickSelectButton()
    {
        // The filter list is fetched once and cached in tileFirstList; StartInit resets the cache
        // to null, so the next click fetches it again.
        if (tileFirstList == null)
        {
            Server.Filters(Server.loginInfo.IndCategoryID, _res =>
            {
                tileFirstList = _res.data;

                List<TileClassifyInfo> t_classifies_first = new List<TileClassifyInfo>();
                for (int i = 0, count = _res.data.Count; i < count; i++)
                {
                    TileClassifyInfo item = _res.data[i];
                    if (item.level == 0)
                    {
                        t_classifies_first.Add(item);
                    }
                }
                // The filter panel opens only when there is more than one level-0 category, and it
                // receives the whole list with every level; otherwise a notice is shown.
                if (t_classifies_first.Count > 1)
                {
                    screen.Init(_res.data);
                }
                else
                {
                    string title = Language.instance.language == LanguageType.Chinese ? "提示" : "Notice";
                    MNP.ShowRadioMessage(title, Language.instance.language == LanguageType.Chinese ? "没有可选的目录" : "There is no alternative directory", "确定");
                }

            }, _fail =>
            {
                string title = Language.GetText("loding");
                MNP.ShowRadioMessage(title, _fail, "确定");
            });

        }
        else
        {
            List<TileClassifyInfo> t_classifies_first = new List<TileClassifyInfo>();
            for (int i = 0, count = tileFirstList.Count; i < count; i++)
            {
                TileClassifyInfo item = tileFirstList[i];
                if (item.level == 0)
                {
                    t_classifies_first.Add(item);
                }
            }
            if (t_classifies_first.Count > 1)
            {
                screen.Init(tileFirstList);
            }
            else
            {
                string title = Language.instance.language == LanguageType.Chinese ? "提示" : "Notice";
                MNP.ShowRadioMessage(title, Language.instance.language == LanguageType.Chinese ? "没有可选的目录" : "There is no alternative directory", "确定");
            }
        }
    }
    public override void StartInit()
    {
        base.StartInit();
        if (screen != null)
        {
            screen.Claer();
        }
        tileFirstList = null;
        MoveSearchObj(false);
        SearchInput.value = string.Empty;

        SetsearchGameObjectPos();
        // On success the server result becomes pList. On failure a message is shown and the cached
        // Server.myProducts list is shown instead.
        Server.MyProducts(string.Empty, 0, 0, 0, 0, result =>
        {
            pList = result.data;
            ReInit(result.data, true);

        }, fail =>
        {
            MNP.ShowRadioMessage(Language.instance.language == LanguageType.Chinese ? "提示" : "Notice", fail, "确定");
            ReInit(Server.myProducts, true);
            pList = Server.myProducts;
        }
        );
    }

    /// <summary>
    /// FilterInfo is read as comma-separated integers in groups of three: first, second and third
    /// level ids. "3,7,12,3,8,0" gives (3,7,12) and (3,8,0). Integer division drops an incomplete
    /// tail, so "1,2,3,4" gives one entry. An empty string splits into one element and gives an
    /// empty list. Any value in a full group that is not a number makes int.Parse throw.
    /// </summary>
    List<FilterInfo> ReturnFilter(Product p)
    {
        List<FilterInfo> t_infos = new List<FilterInfo>();
        string[] str = p.FilterInfo.Split(',');
        FilterInfo[] infos = new FilterInfo[str.Length / 3];
        for (int i = 0; i < infos.Length * 3; i++)
        {
            // Each entry is created at the first of its three values and added to the result only
            // once its third value is set.
            if (infos[i / 3] == null) { infos[i / 3] = new FilterInfo(); }
            if (i % 3 == 0)
                infos[i / 3].LevelFirstId = int.Parse(str[i]);
            else if (i % 3 == 1)
                infos[i / 3].LevelSecondId = int.Parse(str[i]);
            else if (i % 3 == 2)
            {
                infos[i / 3].LevelThirdId = int.Parse(str[i]);
                t_infos.Add(infos[i / 3]);
            }
        }
        return t_infos;
    }

    public void SearchFirst(int id)
    {
        List<Product> products = Server.myProducts;
        // An id of 0 keeps every product; any other id keeps products that have that first-level
        // id in at least one triple.
        if (id != 0)
            products = products.FindAll(p =>
            {
                bool b = false;
                List<FilterInfo> t_infos = ReturnFilter(p);
                foreach (var item in t_infos)
                {
                    if (item.LevelFirstId == id)
                    {
                        b = true;
                        break;
                    }
                }
                return b;
            });
        // pList keeps the category result before the name filter, so later text searches in
        // OnClickSearchButton start from it.
        pList = products;

        _containData = new List<Product>();
        for (int i = 0; i < products.Count; i++)
        {
            // A case-insensitive substring match; empty search text matches every product.
            if (products[i].Name.ToLower().Contains(SearchInput.value.ToLower()))
            {
                _containData.Add(products[i]);
            }
        }
        ReInit(_containData);
    }

    public void SearchSecond(List<FilterInfo> info)
    {
        List<Product> products = Server.myProducts;
        // A product is kept only if every requested triple matches one of its own triples on all
        // three ids; an empty info list keeps every product.
        pList = products.FindAll(p =>
        {
            bool isAllContain = true;
            foreach (var item in info)
            {
                // The product's FilterInfo is parsed again for each requested triple.
                List<FilterInfo> t_infos = ReturnFilter(p);
                FilterInfo t_info = t_infos.Find(n => n.LevelFirstId == item.LevelFirstId && n.LevelSecondId == item.LevelSecondId && n.LevelThirdId == item.LevelThirdId);
                if (t_info == null)
                {
                    isAllContain = false;
                    break;
                }
            }
            return isAllContain;
        });



        _containData = new List<Product>();
        for (int i = 0; i < pList.Count; i++)
        {
            if (pList[i].Name.ToLower().Contains(SearchInput.value.ToLower()))
            {
                _containData.Add(pList[i]);
            }
        }
        ReInit(_containData);
    }

    /// <summary>
    /// 重置UCView
    /// </summary>
    /// <param name="products"></param>
    /// <param name="isTrue">是否初始化</param>
    public void ReInit(List<Product> products, bool isTrue = false)
    {
        // Both placeholders are hidden before one is chosen. An empty list shows noInfo on the
        // initial load (isTrue) and noInfoData for an empty filter or search result.
        stoneList.Init(products);

        noInfo.SetActive(false);
        noInfoData.SetActive(false);
        if (products.Count == 0)
        {
            if (isTrue)
            {
                noInfo.SetActive(true);
            }
            else
            {
                noInfoData.SetActive(true);
            }
        }

    }

    public void StoneList_OnTileClick(Texture tex, Product product)
    {
        PutieMenu.instance.SetIconImage((Texture2D)tex, product);
        UCDIYMenu.instance.Buttons_OnClick(2);
    }

    public override void ShowPanel(System.Action complete = null)
    {
        base.ShowPanel(complete);
        StartTweenerAlpha(UITweener.Style.Once, 0, 1f, 0.6f, 0.1f);
    }
    public override void HidePanel(System.Action complete = null)
    {
        base.HidePanel(complete);
        StartTweenerAlpha(UITweener.Style.Once, 1, 0, 0.5f, 0.1f);
    }

    void Update()
    {
        // isSearch holds the previous frame's focus. The bar expands only on the frame the box
        // gains focus, and the search runs once on the frame focus is lost.
        if (SearchInput.isSelected)
        {
            if (!isSearch)
            {
                MoveSearchObj(true);
            }
            isSearch = true;
            isSearchActive = true;
        }
        else if (isSearch)
        {
            OnClickSearchButton();
            // Keeps isSearchActive true for another 0.5 s after focus leaves, then clears it.
            StartCoroutine(WaitSearch());
            isSearch = false;
            // The bar collapses only if the box was left empty; with text it stays open.
            if (SearchInput.value == string.Empty)
            {
                MoveSearchObj(false);
                SearchInput.value = string.Empty;
            }
        }
    }

    IEnumerator WaitSearch()
    {
        yield return new WaitForSeconds(0.5f);
        isSearchActive = false;
    }

    void OnClickSearchButton()
    {
        Debug.Log("我的产品收索");
        if (SearchInput.value == string.Empty)
        {
            // With empty text the full pList is restored only if a result is on screen;
            // _containData is then nulled so this does not repeat.
            if (_containData != null)
            {
                ReInit(pList);
                _containData = null;
            }
        }
        else
        {
            List<Product> products = pList;
            _containData = new List<Product>();
            for (int i = 0; i < products.Count; i++)
            {
                if (products[i].Name.ToLower().Contains(SearchInput.value.ToLower()))
                {
                    _containData.Add(products[i]);
                }
            }
            // With no match a message is shown and the list on screen is left as it was, while
            // _containData is now an empty list rather than null.
            if (_containData.Count == 0)
            {
                bool isChina = Language.instance.language == LanguageType.Chinese;
                MNP.ShowRadioMessage(isChina ? "提示" : "Notice", (isChina ? "没有找到关键字为“" : "Not found“") + SearchInput.value + (isChina ? "”的产品！" : "”Products！"), "确定");
                return;
            }

            ReInit(_containData);
        }
    }



    /// <summary>
    /// Expands (true) or collapses the search bar. It resizes the input's collider, scales
    /// searchObj's height to 1 or 0 over 0.3 s, and slides the icon to x 640 or 860 over 0.5 s. It
    /// also fades the icon's colour to black or white. Each animation starts from the current
    /// value, so a toggle that interrupts another continues from where it is.
    /// </summary>
    void MoveSearchObj(bool isTrue)
    {
        if (isTrue)
        {
            SearchInput.GetComponent<BoxCollider>().size = new Vector3(200, 80, 0);
            SearchInput.GetComponent<BoxCollider>().center = new Vector3(100, 0, 0);
        }
        else
        {
            SearchInput.GetComponent<BoxCollider>().size = new Vector3(80, 80, 0);
            SearchInput.GetComponent<BoxCollider>().center = new Vector3(190, 0, 0);
        }
        Motion_UpdateDelegate change = delegate (object myvalue)
        {
            searchObj.transform.localScale = new Vector3(1f, (float)myvalue, 1);
        };
        FMAnimation.Motion_Update(searchObj.transform.localScale.y, isTrue ? 1 : 0, 0.3f, EaseType.Linear, change);

        Motion_UpdateDelegate change2 = delegate (object myvalue)
        {
            searchIcon.transform.localPosition = new Vector3((float)myvalue, 1f, 0);
        };
        FMAnimation.Motion_Update(searchIcon.transform.localPosition.x, isTrue ? 640 : 860, 0.5f, EaseType.Linear, change2);

        UISprite tSprite = searchIcon.GetComponent<UISprite>();
        Motion_UpdateDelegate change3 = delegate (object myvalue)
        {
            tSprite.color = new Color((float)myvalue, (float)myvalue, (float)myvalue, 1);
        };
        FMAnimation.Motion_Update(tSprite.color.r, isTrue ? 0 : 1, 0.3f, EaseType.Linear, change3);
    }

    public void SetScreenText(string _text)
    {
        string tStr = (Language.instance.language == LanguageType.Chinese ? "筛选" : "Screen") + _text;
        SelectButton.GetComponent<UILabel>().text = tStr;
        // The button's collider follows the new label width plus 20, and the search bar is then
        // placed again because its position depends on that width.
        SelectButton.GetComponent<BoxCollider>().size = new Vector3(SelectButton.GetComponent<UILabel>().localSize.x + 20f, 80, 0);
        SetsearchGameObjectPos();
    }

    void SetsearchGameObjectPos()
    {
        // The search object is placed 900 units left of the button, further by the button's width,
        // at y 532, so it moves left as the button's label grows.
        searchGameObject.transform.localPosition = new Vector3(SelectButton.transform.localPosition.x - 900 - SelectButton.GetComponent<UIWidget>().localSize.x, 532, 0);
    }
}
