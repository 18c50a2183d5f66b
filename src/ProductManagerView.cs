/*
 * Manages a product screen with two tabs, the user's products (Server.myProducts) and the system
 * library (Server.builtProducts), plus a name search box and a category filter. Each tab click
 * sets _selectProductIndex, points pList at that tab's source list, clears the search and rebuilds
 * the tab's list component. SearchFirst or SearchSecond narrow pList by category. A name search
 * then filters pList into the static _containData, which is pushed to the active tab's
 * productList. Update watches focus on the search input: it expands the box on focus, runs the
 * search on blur and collapses the box when the text is empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class ProductManagerView : UCView
{
    public UnityEngine.GameObject MyProductButton;
    public UnityEngine.GameObject SystemProductButton;
    public UIButton SelectButton;
    public UIInput SearchInput;
    public UnityEngine.GameObject searchObj;
    public UnityEngine.GameObject searchIcon;
    public UnityEngine.GameObject searchGameObject;
    public UnityEngine.GameObject MyProductObj;
    public UnityEngine.GameObject SystemProductObj;
    public ClassActionParent screen;
    public UIButton BackButton;

    /// <summary>
    /// -1 means no tab is chosen yet, so the first tab click is not skipped by the same-tab guard.
    /// 0 is my products and 1 is the system library.
    /// </summary>
    private int _selectProductIndex = -1;

    /// <summary>
    /// Static, so the chosen tab survives this view being rebuilt. InitData opens the system tab
    /// when this is 1 and my products otherwise.
    /// </summary>
    static int lastIndex = 0;
    UCSystemProduct systemProduct;
    UCMyProduct myProduct;
    /// <summary>
    /// Holds whether the input was focused on the previous frame, so Update acts once when focus is
    /// gained and once when it is lost.
    /// </summary>
    bool isSearch;



    /// <summary>
    /// True while the input is focused and for 0.5 seconds after it loses focus, through
    /// WaitSearch.
    /// </summary>
    public static bool isSearchActive = false;

    Color _buttonSelectColor;
    Color _buttonUnselectColor;
    List<TileClassifyInfo> tileFirstList;
    /// <summary>
    /// Null means no name search is applied. Otherwise it holds the products from pList whose names
    /// contain the search text.
    /// </summary>
    public static List<Product> _containData = null;   //创建搜索结果集
    /// <summary>
    /// The active tab's base list, possibly narrowed by a category filter; name searches run over
    /// it.
    /// </summary>
    List<Product> pList;


    public override void Start()
    {
        base.Start();
        SetsearchGameObjectPos();
        isSearchActive = false;
        systemProduct = SystemProductObj.GetComponent<UCSystemProduct>();
        myProduct = MyProductObj.GetComponent<UCMyProduct>();
    }

    void Update()
    {
        // The box expands on the first focused frame. On the first unfocused frame after that the
        // search runs, and the box collapses only if the text is empty.
        if (SearchInput.isSelected)
        {
            if (!isSearch)
                MoveSearchObj(true);
            isSearch = true;
            isSearchActive = true;
        }
        else if (isSearch)
        {
            OnClickSearchButton();//执行查询
            StartCoroutine(WaitSearch());
            isSearch = false;
            if (SearchInput.value == string.Empty)
            {
                MoveSearchObj(false);
                SearchInput.value = string.Empty;
            }
        }
    }

    void MoveSearchObj(bool isTrue)
    {

        // While open, the input's collider is widened to 200 and centred at 100; when closed it is
        // shrunk to 80 and centred at 200.
        if (isTrue)
        {
            SearchInput.GetComponent<BoxCollider>().size = new Vector3(200, 80, 0);
            SearchInput.GetComponent<BoxCollider>().center = new Vector3(100, 0, 0);
        }
        else
        {
            SearchInput.GetComponent<BoxCollider>().size = new Vector3(80, 80, 0);
            SearchInput.GetComponent<BoxCollider>().center = new Vector3(200, 0, 0);
        }

        Motion_UpdateDelegate ScaleAnimation = delegate (object myvalue)
        {
            searchObj.transform.localScale = new Vector3(1, (float)myvalue, 1);
        };
        // Each animation starts from the object's current value: the box's y scale goes to 1 or 0,
        // the icon's x to 640 or 860, and its grey level to black (0) or white (1).
        FMAnimation.Motion_Update(searchObj.transform.localScale.y, isTrue ? 1 : 0, 0.3f, EaseType.Linear, ScaleAnimation);
        Motion_UpdateDelegate PosAnimation = delegate (object myvalue)
        {
            searchIcon.transform.localPosition = new Vector3((float)myvalue, 1, 0);
        };
        FMAnimation.Motion_Update(searchIcon.transform.localPosition.x, isTrue ? 640 : 860, 0.5f, EaseType.Linear, PosAnimation);
        UISprite sprite = searchIcon.GetComponent<UISprite>();
        Motion_UpdateDelegate ColorAnimation = delegate (object myvalue)
        {
            sprite.color = new Color((float)myvalue, (float)myvalue, (float)myvalue, 1);
        };
        FMAnimation.Motion_Update(sprite.color.r, isTrue ? 0 : 1, 0.3f, EaseType.Linear, ColorAnimation);
    }

    IEnumerator WaitSearch()
    {
        yield return new WaitForSeconds(0.5f);
        isSearchActive = false;
    }

    void RegisterEvent()
    {
        // EventDelegate.Set replaces existing handlers, and the UIEventListener handlers are
        // assigned, so calling this twice (InitData does so directly and through Init) leaves one
        // handler per button.
        EventDelegate.Set(BackButton.onClick, OnClickBackButton);
        UIEventListener.Get(MyProductButton).onClick = delegate (GameObject go)
        {
            OnClickMyProductButton();
        };
        UIEventListener.Get(SystemProductButton).onClick = delegate (GameObject go)
        {
            OnClickSystemProductButton();
        };
        EventDelegate.Set(SelectButton.onClick, OnClickSelectButton);
    }

    void RemoveEvent()
    {
        EventDelegate.Remove(BackButton.onClick, OnClickBackButton);
        EventDelegate.Remove(SelectButton.onClick, OnClickSelectButton);
    }


    public override void InitData()
    {
        base.InitData();
        RegisterEvent();
        Init();


        // Both counts are filled before a tab is chosen; the system count is set only when
        // Server.builtProducts is non-null.
        SetProductCount(Server.myProducts.Count);
        if (Server.builtProducts != null)
        {
            SetSystemCount(Server.builtProducts.Count);
        }
        // _selectProductIndex is -1 on a fresh view, so whichever tab is chosen here is always
        // built.
        if (lastIndex == 1)
            OnClickSystemProductButton();
        else
            OnClickMyProductButton();
    }

    void Init()
    {
        RegisterEvent();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        RemoveEvent();
    }

    void OnClickBackButton()
    {
        // Resetting lastIndex makes the next visit open on my products.
        lastIndex = 0;
        PageManage.instance.LoadSceneMenu(PanelDisplayType.BackShow);
        PageManage.instance.LoadProductManager(PanelDisplayType.BackHide);
    }

    void OnClickMyProductButton()
    {
        if (_selectProductIndex == 0)
        {
            return;
        }
        lastIndex = 0;
        _selectProductIndex = 0;//我的产品索引号
        // pList goes back to the full list, dropping any category filter. The search text and
        // results are cleared, then the other tab's list is destroyed and this one is initialised.
        pList = Server.myProducts;
        MoveSearchObj(false);
        SearchInput.value = string.Empty;
        if (_containData != null)
        {
            _containData.Clear();
            _containData = null;
        }
        systemProduct.DestroyList(true);
        MyProductButton.transform.FindChild("select").gameObject.SetActive(true);
        SystemProductButton.transform.FindChild("select").gameObject.SetActive(false);
        MyProductObj.SetActive(true);
        myProduct.Init();
        screen.Claer();
        SystemProductObj.SetActive(false);
    }

    void OnClickSelectButton()
    {
        // The filter list is fetched once and cached in tileFirstList; a failed request leaves it
        // null, so the next click asks again.
        if (tileFirstList == null)
        {
            Server.Filters(Server.loginInfo.IndCategoryID, delegate (ResultInfo<List<TileClassifyInfo>> _res)
            {
                tileFirstList = _res.data;
                List<TileClassifyInfo> firs = new List<TileClassifyInfo>();
               Debug.Log(LitJson.JsonMapper.ToJson(_res.data));

                // Only level-0 entries are counted. The panel opens, with the whole list, only
                // when there are two or more; a single top-level category shows the notice
                // instead.
                for (int i = 0, max = _res.data.Count; i < max; i++)
                {
                    var t = _res.data[i];
                    if (t.level == 0)
                    {
                        firs.Add(t);
                    }

                }
                if (firs.Count > 1)
                {
                    screen.Init(_res.data);
                }
                else
                {
                    string tiStr = Language.instance.language == LanguageType.Chinese ? "提示" : "Notice";
                    MNP.ShowRadioMessage(tiStr, Language.instance.language == LanguageType.Chinese ? "没有可选的目录" : "There is no alternative directory", "确定", null);
                }

            },
            delegate (string _fail)
            {

                // The failure dialog uses the localized "loding" text as its title and the
                // server's message as its body.
                string resMes = Language.GetText("loding");
                MNP.ShowRadioMessage(resMes, _fail, "确定", null);
            });
        }
        else
        {
            List<TileClassifyInfo> firs = new List<TileClassifyInfo>();
            for (int i = 0, max = tileFirstList.Count; i < max; i++)
            {
                var t = tileFirstList[i];
                if (t.level == 0)
                {
                    firs.Add(t);
                }

            }
            if (firs.Count > 1)
            {
                screen.Init(tileFirstList);
            }
            else
            {
                string tiStr = Language.instance.language == LanguageType.Chinese ? "提示" : "Notice";
                MNP.ShowRadioMessage(tiStr, Language.instance.language == LanguageType.Chinese ? "没有可选的目录" : "There is no alternative directory", "确定", null);
            }
        }
    }
    /// <summary>
    /// Parses p.FilterInfo as id triples (first, second, third level): "3,7,12,3,8,15" gives
    /// {3,7,12} and {3,8,15}. Values that do not fill a triple are ignored, so "3,7,12,4" gives one
    /// and an empty string gives none. A non-numeric value in a full triple makes int.Parse throw.
    /// </summary>
    List<FilterInfo> ReturnFilter(Product p)
    {
        List<FilterInfo> list = new List<FilterInfo>();
        string[] str = p.FilterInfo.Split(',');
        int length = str.Length / 3;
        FilterInfo[] info = new FilterInfo[length];
        for (int i = 0; i < length * 3; i++)
        {
            // A FilterInfo is created on the first value of each triple and added to the list only
            // after its third value is set.
            if (info[i / 3] == null)
                info[i / 3] = new FilterInfo();
            if (i % 3 == 0)
            {
                info[i / 3].LevelFirstId = int.Parse(str[i]);
            }
            else if (i % 3 == 1)
            {
                info[i / 3].LevelSecondId = int.Parse(str[i]);
            }
            else if (i % 3 == 2)
            {
                info[i / 3].LevelThirdId = int.Parse(str[i]);
                list.Add(info[i / 3]);
            }

        }
        return list;
    }

    /// <summary>
    /// id 0 keeps every product; any other id keeps products with at least one triple whose
    /// first-level id equals it. The result becomes pList, so later name searches stay inside this
    /// category. The current text is applied at once, and empty text matches every name because
    /// Contains("") is true.
    /// </summary>
    public void SearchFirst(int id)
    {
        if (_selectProductIndex == 0)//我的产品
        {
            List<Product> list = Server.myProducts;
            if (id != 0)
            {
                list = list.FindAll(delegate (Product p)
                {
                    bool isContains = false;
                    foreach (var d in ReturnFilter(p))
                    {
                        if (d.LevelFirstId == id)
                        {
                            isContains = true;
                            break;
                        }
                    }
                    return isContains;
                });
            }
            pList = list;
            _containData = new List<Product>();
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Name.ToLower().Contains(SearchInput.value.ToLower()))
                {
                    _containData.Add(list[i]);
                }
            }
            myProduct.productList = _containData;
            myProduct.UpdateProductList();
        }
        else
        {
            // The same steps for the system library, pushed to the system list.
            List<Product> list = Server.builtProducts;
            if (id != 0)
            {
                list = list.FindAll(delegate (Product p)
                {
                    bool isContains = false;
                    foreach (var d in ReturnFilter(p))
                    {
                        if (d.LevelFirstId == id)
                        {
                            isContains = true;
                            break;
                        }
                    }
                    return isContains;
                });
            }
            pList = list;
            _containData = new List<Product>();
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Name.ToLower().Contains(SearchInput.value.ToLower()))
                {
                    _containData.Add(list[i]);
                }
            }
            systemProduct.productList = _containData;
            systemProduct.UpdateProductList();

        }
    }

    /// <summary>
    /// Keeps products that carry every triple in info, matched on all three levels, and an empty
    /// info keeps them all. Like SearchFirst, it starts from the tab's full source list, so each
    /// call replaces the previous category filter.
    /// </summary>
    public void SearchSecond(List<FilterInfo> info)
    {
        if (_selectProductIndex == 0)//我的产品
        {
            List<Product> list = Server.myProducts;
            pList = list.FindAll(delegate (Product p)
            {
                bool isContains = true;
                foreach (var d in info)
                {
                    // ReturnFilter re-parses the product's string for each wanted triple.
                    FilterInfo ff = ReturnFilter(p).Find(delegate (FilterInfo f)
                    {
                        return f.LevelFirstId == d.LevelFirstId && f.LevelSecondId == d.LevelSecondId && f.LevelThirdId == d.LevelThirdId;
                    });
                    if (ff == null)
                    {
                        isContains = false;
                        break;
                    }
                }
                return isContains;
            });

            _containData = new List<Product>();
            for (int i = 0; i < pList.Count; i++)
            {
                if (pList[i].Name.ToLower().Contains(SearchInput.value.ToLower()))
                {
                    _containData.Add(pList[i]);
                }
            }
            myProduct.productList = _containData;
            myProduct.UpdateProductList();
        }
        else
        {
            List<Product> list = Server.builtProducts;
            pList = list.FindAll(delegate (Product p)
            {
                bool isContains = true;
                foreach (var d in info)
                {
                    FilterInfo ff = ReturnFilter(p).Find(delegate (FilterInfo f)
                    {
                        return f.LevelFirstId == d.LevelFirstId && f.LevelSecondId == d.LevelSecondId && f.LevelThirdId == d.LevelThirdId;
                    });
                    if (ff == null)
                    {
                        isContains = false;
                        break;
                    }
                }
                return isContains;
            });

            _containData = new List<Product>();
            for (int i = 0; i < pList.Count; i++)
            {
                if (pList[i].Name.ToLower().Contains(SearchInput.value.ToLower()))
                {
                    _containData.Add(pList[i]);
                }
            }
            systemProduct.productList = _containData;
            systemProduct.UpdateProductList();
        }
    }

    void OnClickSearchButton()
    {
        if (_selectProductIndex == 0)//我的产品
        {
            Debug.Log("我的产品收索");
            // Empty text restores pList only when a name search result is in place, then sets
            // _containData to null.
            if (SearchInput.value == string.Empty)
            {
                if (_containData != null)
                {
                    myProduct.productList = pList;
                    myProduct.UpdateProductList();
                    _containData = null;
                }
            }
            else
            {
                List<Product> data = pList;
                _containData = new List<Product>();
                for (int i = 0; i < data.Count; i++)
                {
                    // The match is a case-insensitive substring: "Lamp" matches "desk lamp" and
                    // "LAMPS".
                    if (data[i].Name.ToLower().Contains(SearchInput.value.ToLower()))
                    {
                        _containData.Add(data[i]);
                    }
                }
                // With no match, a notice quotes the text and the method returns, leaving the
                // shown list unchanged. _containData stays empty rather than null, so clearing the
                // text afterwards still restores pList.
                if (_containData.Count == 0)
                {
                    bool _iszh = Language.instance.language == LanguageType.Chinese;
                    MNP.ShowRadioMessage(_iszh ? "提示" : "Notice", (_iszh ? "没有找到关键字为“" : "Not found“") + SearchInput.value + (_iszh ? "”的产品！" : "”Products！"), "确定", null);
                    return;
                }
                else
                    myProduct.productList = _containData;
                myProduct.UpdateProductList();
            }
        }
        else//系统库产品
        {
            // The system library branch repeats the same steps on systemProduct.
            Debug.Log("系统库收索");
            if (SearchInput.value == string.Empty)
            {
                if (_containData != null)
                {
                    systemProduct.productList = pList;
                    systemProduct.UpdateProductList();
                    _containData = null;
                }

            }
            else
            {
                List<Product> data = pList;
                _containData = new List<Product>();
                for (int i = 0; i < data.Count; i++)
                {
                    if (data[i].Name.ToLower().Contains(SearchInput.value.ToLower()))
                    {
                        _containData.Add(data[i]);
                    }
                }
                if (_containData.Count == 0)
                {
                    bool _iszh = Language.instance.language == LanguageType.Chinese;
                    MNP.ShowRadioMessage(_iszh ? "提示" : "Notice", (_iszh ? "没有找到关键字为“" : "Not found“") + SearchInput.value + (_iszh ? "”的产品！" : "”Products！"), "确定", null);
                    return;
                }
                else
                    systemProduct.productList = _containData;
                systemProduct.UpdateProductList();
            }
        }

    }

    void OnClickSystemProductButton()
    {
        // Mirrors OnClickMyProductButton for the system library, with lastIndex set to 1 so
        // InitData reopens this tab.
        if (_selectProductIndex == 1)
        {
            return;
        }
        pList = Server.builtProducts;
        lastIndex = 1;
        _selectProductIndex = 1;
        MoveSearchObj(false);
        SearchInput.value = string.Empty;
        if (_containData != null)
        {
            _containData.Clear();
            _containData = null;
        }
        myProduct.DestroyList(true);
        MyProductButton.transform.FindChild("select").gameObject.SetActive(false);
        SystemProductButton.transform.FindChild("select").gameObject.SetActive(true);
        MyProductObj.SetActive(false);
        SystemProductObj.SetActive(true);
        screen.Claer();
        systemProduct.Init();
    }

    public void SetProductCount(int count)
    {
        // While my products is active, pList is reset to the full list, dropping any category
        // filter. The label shows the localized name followed by the count, so 5 gives "...(5)".
        if (_selectProductIndex == 0) pList = Server.myProducts;
        MyProductButton.GetComponent<UILabel>().text = Language.GetText("myProductLibrary") + "(" + count + ")";
    }

    public void SetSystemCount(int count)
    {
        if (_selectProductIndex == 1) pList = Server.builtProducts;
        SystemProductButton.GetComponent<UILabel>().text = Language.GetText("systemProductLibrary") + "(" + count + ")";
    }

    public void SetScreenText(string _text)
    {
        // The label becomes the prefix followed by _text, and the collider is sized to the label's
        // width plus 20. The search box is then repositioned from the new width.
        string beginStr = Language.instance.language == LanguageType.Chinese ? "筛选" : "Screen";
        string res = beginStr + _text;

        SelectButton.GetComponent<UILabel>().text = res;
        SelectButton.GetComponent<BoxCollider>().size =
            new Vector3(SelectButton.GetComponent<UILabel>().localSize.x + 20, 80, 0);
        SetsearchGameObjectPos();
    }

    void SetsearchGameObjectPos()
    {
        // x = button x - 900 - button width, so a button at x 400 with width 120 puts the search
        // box at -620.
        searchGameObject.transform.localPosition = new Vector3(SelectButton.transform.localPosition.x - 900 - SelectButton.GetComponent<UIWidget>().localSize.x, 0, 0);
    }

}
