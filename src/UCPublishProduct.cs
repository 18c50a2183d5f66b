/*
 * Runs the NGUI page where a user publishes a new product or edits an existing one. It shows the
 * cropped image and the name, size, price and place fields, plus up to three category pickers
 * built from a category tree that Server.Filters returns. Start wires the buttons and asks for the
 * filters. Its callback splits the tree into three levels and, when a product was passed in,
 * pre-selects that product's stored choices. The picker methods fill a popup with cloned label
 * entries, and the *ListChange methods write the chosen id into indCategoryId, catalog or color.
 * OnClickPublishButton checks those fields and sends everything to Server.SaveProduct. The filter
 * callback reads product, so InitEx must already have set it for the pre-selection to happen.
 */
using UnityEngine;
using Constants;
using System;
using System.Collections.Generic;

/// <summary>
/// Page view holding the picker state (indCategoryId, catalog, color, the Isfirst popup flag and
/// the item list) that Start, the pickers and the publish handler all share.
/// </summary>
public class UCPublishProduct : UCView
{
    public UILabel titleLabel;

    public UITexture ImageTex;
    public UIButton BackBtn;
    public UIButton editBtn;
    public UIButton PublishBtn;
    public UIButton ChangeBtn;
    public GameObject ButtonFrame;
    public GameObject colliderObj;

    public Product product;
    public Texture image;
    public string path;
    public Rect rect;
    /// <summary>
    /// Chosen top-level industry id; 0 means none, and publish refuses to send while it is 0.
    /// </summary>
    private int indCategoryId = 0;
    /// <summary>
    /// Chosen level-2 id under the second level-1 child of the industry; 0 means none. Publish
    /// requires it only for industry 1.
    /// </summary>
    private int color = 0;
    /// <summary>
    /// Chosen level-2 id under the first level-1 child of the industry; 0 means none. Publish
    /// requires it for industries 1 and 2.
    /// </summary>
    private int catalog = 0;

    public UIInput InputName;
    public UIInput InputWidth;
    public UIInput InputHeight;
    public UIInput InputPrice;
    public UIInput InputAddress;

    /// <summary>
    /// Category tree split by level (0, 1, 2). These lists stay null until the Filters success
    /// callback in Start fills them.
    /// </summary>
    private List<TileClassifyInfo> tileFirstList;
    private List<TileClassifyInfo> tileSecondList;
    private List<TileClassifyInfo> tileThirdList;

    /// <summary>
    /// Picker buttons: [0] industry, [1] category, [2] color. The child "Label" of each shows the
    /// current choice or a placeholder.
    /// </summary>
    public UIButton[] indCategory;
    public GameObject bg;
    public GameObject quxiao;
    public GameObject listObj;
    public GameObject obj;
    public GameObject selectObj;
    /// <summary>
    /// Cloned entries of the popup that is open now. ClearObj destroys them and sets the list to
    /// null, so each picker allocates a new list.
    /// </summary>
    List<GameObject> item = new List<GameObject>();
    /// <summary>
    /// Vertical step between popup entries: entry i sits at y = 35 + 80 * i, so entries 0, 1 and 2
    /// land at 35, 115 and 195.
    /// </summary>
    private int spacing = 80;
    /// <summary>
    /// True while a picker popup is open. The pickers return early while it is set, so a second
    /// click cannot stack popups. Only ClearObj with isDis false clears it.
    /// </summary>
    private bool Isfirst = false;

    /// <summary>
    /// Stored filter triples of the product being edited, parsed from product.FilterInfo in the
    /// Start callback. It stays null for a new product.
    /// </summary>
    List<FilterInfo> productFilters;
    private string percentage = "1";

    /// <summary>
    /// Sent to SaveProduct as 1 or 0 and passed on to the crop page. It also makes InitEx pre-fill
    /// the size fields from rect.
    /// </summary>
    private bool isSDImage;
    /// <summary>
    /// Temporary image file. It is deleted after SaveProduct returns, on success and on failure.
    /// </summary>
    public string tempPath;

    public override void Start()
    {
        // Handlers are registered first, and SetPos(0) applies the default layout (industry picker
        // only) until the filter data arrives.
        base.Start();
        RegisterEvent();
        SetPos(0);
        // The full-screen collider is shown together with the photo-source frame, so a click
        // outside the frame closes both.
        UIEventListener.Get(colliderObj).onClick = (delegate (GameObject go)
        {
            if (ButtonFrame.activeInHierarchy)
            {
                ButtonFrame.SetActive(false);
                colliderObj.SetActive(false);
            }
        });
        #region 类别选择
        // The cancel button and the backdrop close the popup only while one is open.
        UIEventListener.Get(quxiao).onClick += delegate (GameObject go)
        {
            if (Isfirst)
            {
                ClearObj(Vector3.zero, false);
            }
        };
        UIEventListener.Get(bg).onClick += delegate (GameObject go)
        {
            if (Isfirst)
            {
                ClearObj(Vector3.zero, false);
            }
        };
        // Shows the placeholder texts and zeroes catalog and color before the server data arrives.
        ResetObj();
        // The success callback rebuilds all three level lists from scratch, so a repeated response
        // replaces the previous tree.
        Server.Filters(Server.loginInfo.IndCategoryID, tileList =>
        {
            tileFirstList = new List<TileClassifyInfo>();
            tileSecondList = new List<TileClassifyInfo>();
            tileThirdList = new List<TileClassifyInfo>();

            #region 带入产品的原类型
            if (product != null)
            {
                // FilterInfo is a comma-separated flat list of triples (first, second, third). For
                // example "1,5,12,1,6,20" becomes {1,5,12} and {1,6,20}.
                productFilters = new List<FilterInfo>();
                string[] temp = product.FilterInfo.Split(',');
                // Integer division drops leftover tokens: 7 tokens give 2 triples, and the seventh
                // is ignored. int.Parse throws on a token that is not numeric.
                int length = temp.Length / 3;
                FilterInfo[] infoArray = new FilterInfo[length];
                for (int i = 0; i < length * 3; i++)
                {
                    if (infoArray[i / 3] == null)
                    {
                        infoArray[i / 3] = new FilterInfo();
                    }
                    if (i % 3 == 0)
                    {
                        infoArray[i / 3].LevelFirstId = int.Parse(temp[i]);
                    }
                    else if (i % 3 == 1)
                    {
                        infoArray[i / 3].LevelSecondId = int.Parse(temp[i]);
                    }
                    else if (i % 3 == 2)
                    {
                        infoArray[i / 3].LevelThirdId = int.Parse(temp[i]);
                        // A triple is added only once its third id is set, so productFilters holds
                        // complete triples only.
                        productFilters.Add(infoArray[i / 3]);
                    }
                }
            }
            #endregion
            // Level 0 entries with a nonzero id become industries, level 1 entries become
            // sub-groups, and level 2 entries become the selectable leaves.
            for (int i = 0, max = tileList.data.Count; i < max; i++)
            {
                TileClassifyInfo info = tileList.data[i];
                if (info.level == 0 && info.CategoryId != 0)
                {
                    //如果存在这个产品
                    if (product != null)
                    {
                        // Only the first stored triple decides the industry. When it matches this
                        // level-0 entry, the industry id is restored and its localized name is
                        // shown on the industry button.
                        if (productFilters.Count > 0 && info.CategoryId == productFilters[0].LevelFirstId)
                        {
                            indCategoryId = productFilters[0].LevelFirstId;
                            if (indCategoryId != 0)
                            {
                                bool _isZh = Language.instance.language == LanguageType.Chinese;
                                indCategory[0].transform.FindChild("Label").GetComponent<UILabel>().text = _isZh ? info.CategoryNameCn : info.CategoryNameEn;
                            }
                        }
                    }
                    tileFirstList.Add(info);
                }
                if (info.level == 1)
                {
                    tileSecondList.Add(info);
                }
                if (info.level == 2)
                {
                    if (product != null)
                    {
                        List<FilterInfo> temp = productFilters;
                        if (tileSecondList[0] != null)
                        {
                            for (int t = 0; t < temp.Count; t++)
                            {
                                if (temp[t].LevelFirstId == indCategoryId && temp[t].LevelSecondId == tileSecondList[0].CategoryId)
                                {
                                    bool _isZh = Language.instance.language == LanguageType.Chinese;
                                    catalog = temp[t].LevelThirdId;
                                    indCategory[1].transform.FindChild("Label").GetComponent<UILabel>().text = _isZh ? info.CategoryNameCn : info.CategoryNameEn;
                                }
                            }
                        }
                        if (tileSecondList[1] != null)
                        {
                            for (int t = 0; t < temp.Count; t++)
                            {
                                if (temp[t].LevelFirstId == indCategoryId && temp[t].LevelSecondId == tileSecondList[1].CategoryId)
                                {
                                    bool _isZh = Language.instance.language == LanguageType.Chinese;
                                    color = productFilters[t].LevelThirdId;
                                    indCategory[2].transform.FindChild("Label").GetComponent<UILabel>().text = _isZh ? info.CategoryNameCn : info.CategoryNameEn;
                                }
                            }
                        }

                    }
                    tileThirdList.Add(info);
                }
            }
            // _isTrue stays true when no industry has id 1 or 2. In that case SetPos(-1) hides all
            // three pickers and moves price and address up.
            bool _isTrue = true;
            for (int i = 0; i < tileFirstList.Count; i++)
            {
                if (tileFirstList[i].CategoryId == 1 || tileFirstList[i].CategoryId == 2)
                {
                    _isTrue = false;
                    break;
                }
            }
            if (_isTrue)
            {
                SetPos(-1);
            }
            else
            {
                // With exactly one industry whose id is 1 or 2, it is pre-selected and isOnly
                // hides the industry button. Otherwise the layout follows indCategoryId, which is
                // 0 for a new product or the restored industry when editing.
                if (tileFirstList.Count == 1)
                {
                    if (tileFirstList[0].CategoryId == 1)
                    {
                        indCategoryId = tileFirstList[0].CategoryId;
                        SetPos(tileFirstList[0].CategoryId, isOnly: true);
                    }
                    else if (tileFirstList[0].CategoryId == 2)
                    {
                        indCategoryId = tileFirstList[0].CategoryId;
                        SetPos(tileFirstList[0].CategoryId, isOnly: true);
                    }
                    else
                        SetPos(indCategoryId);
                }
                else
                    SetPos(indCategoryId);
                // Recomputes catalog, color and the labels of pickers 1 and 2 from productFilters,
                // for industries 1 and 2 only.
                ResetValue(indCategoryId);
            }
            
            // The picker handlers are attached only here, after the lists exist. EventDelegate.Set
            // replaces any delegate already on the button.
            EventDelegate.Set(indCategory[0].onClick, SetIndCategoryId);
            EventDelegate.Set(indCategory[1].onClick, SetSecondId);
            EventDelegate.Set(indCategory[2].onClick, SetThirdId);
        },
        fail => {
            // On failure the server message is shown under a localized title fetched by the key
            // "loding".
            string title = Language.GetText("loding");
            MNP.ShowRadioMessage(title, fail);
        });
        #endregion

        // The photo-source frame and its collider start hidden.
        ButtonFrame.SetActive(false);
        colliderObj.SetActive(false);
    }
    /// <summary>
    /// _index is an industry id. tile collects its level-1 children: tile[0] is the category group
    /// and tile[1] the color group, which is read only for industry 1. An industry 1 or 2 needs at
    /// least one child, and industry 1 needs two, or the indexing throws.
    /// </summary>
    private void ResetValue(int _index)
    {
        if (_index == 1 || _index == 2)
        {
            List<TileClassifyInfo> tile = new List<TileClassifyInfo>();
            for (int i = 0; i < tileSecondList.Count; i++)
            {
                if (tileSecondList[i].ParentId == _index)
                {
                    tile.Add(tileSecondList[i]);
                }
            }
            // productFilters is null for a new product, so catalog and color then keep their
            // current values.
            List<FilterInfo> temp = productFilters;
            if (temp != null)
                for (int t = 0; t < temp.Count; t++)
                {
                    // Example: industry 1 with tile[0].CategoryId 5 and a stored triple {1,5,12}
                    // sets catalog to 12.
                    if (temp[t].LevelFirstId == _index && temp[t].LevelSecondId == tile[0].CategoryId)
                    {

                        catalog = temp[t].LevelThirdId;

                    }
                    if (_index == 1 && temp[t].LevelFirstId == _index && temp[t].LevelSecondId == tile[1].CategoryId)
                    {

                        color = temp[t].LevelThirdId;

                    }
                }
            // For each leaf under the category group, the label shows the leaf whose id equals
            // catalog. While catalog is 0 it shows the placeholder instead. The color group works
            // the same way with color.
            bool _isZh = Language.instance.language == LanguageType.Chinese;
            for (int i = 0; i < tileThirdList.Count; i++)
            {
                if (tileThirdList[i].ParentId == tile[0].CategoryId)
                {
                    if (tileThirdList[i].CategoryId == catalog)
                        indCategory[1].transform.FindChild("Label").GetComponent<UILabel>().text = _isZh ? tileThirdList[i].CategoryNameCn : tileThirdList[i].CategoryNameEn;
                    if (catalog == 0)
                        indCategory[1].transform.FindChild("Label").GetComponent<UILabel>().text = _isZh ? "请选择类别" : "Select Category";

                }
                if (_index == 1 && tileThirdList[i].ParentId == tile[1].CategoryId)
                {
                    if (tileThirdList[i].CategoryId == color)
                        indCategory[2].transform.FindChild("Label").GetComponent<UILabel>().text = _isZh ? tileThirdList[i].CategoryNameCn : tileThirdList[i].CategoryNameEn;
                    if (color == 0)
                        indCategory[2].transform.FindChild("Label").GetComponent<UILabel>().text = _isZh ? "请选择颜色" : "Select Color ";

                }

            }


        }
    }

    /// <summary>
    /// Opens the industry popup listing every level-0 entry. Each entry's click handler calls
    /// FirstListChange with that entry's index.
    /// </summary>
    private void SetIndCategoryId()
    {
        if (Isfirst)
            return;
        Isfirst = true;
        // ClearObj with isDis true shows the list and backdrop and destroys any previous entries.
        ClearObj(indCategory[0].transform.localPosition);
        bool _isZh = Language.instance.language == LanguageType.Chinese;

        // The template is activated only while cloning so the clones start active, and it is
        // hidden again at the end.
        obj.SetActive(true);
        item = new List<GameObject>();
        for (int i = 0; i < tileFirstList.Count; i++)
        {
            GameObject go = UnityEngine.Object.Instantiate(obj);
            go.transform.parent = listObj.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = new Vector3(0, 35 + (i * spacing), 0);
            go.GetComponent<UILabel>().text = _isZh ? tileFirstList[i].CategoryNameCn : tileFirstList[i].CategoryNameEn;
            item.Add(go);
            // Copy of the loop index so each click handler keeps its own value instead of sharing
            // the final i.
            int _index = i;
            UIEventListener.Get(item[_index]).onClick += delegate (GameObject go1)
            {
                FirstListChange(_index);
            };
        }
        // The popup gets one extra row for the title. With 3 industries the height is 3 * 80 + 80
        // = 320 and the title sits at 35 + 240 = 275, just above the last entry.
        listObj.GetComponent<UISprite>().height = tileFirstList.Count * spacing + spacing;
        listObj.transform.FindChild("title").GetComponent<UILabel>().text = _isZh ? "行业" : "Industry";
        listObj.transform.FindChild("title").transform.localPosition = new Vector3(0, 35 + (tileFirstList.Count * spacing), 0);
        obj.SetActive(false);
    }
    /// <summary>
    /// Opens the category popup with the nonzero leaves under the first level-1 child of the chosen
    /// industry. It needs that child to exist, which in practice means an industry has been chosen.
    /// </summary>
    private void SetSecondId()
    {
        if (Isfirst)
            return;
        Isfirst = true;
        ClearObj(indCategory[1].transform.localPosition);
        bool _isZh = Language.instance.language == LanguageType.Chinese;
        List<TileClassifyInfo> tileSecond = new List<TileClassifyInfo>();
        for (int i = 0; i < tileSecondList.Count; i++)
        {
            if (tileSecondList[i].ParentId == indCategoryId )
            {
                tileSecond.Add(tileSecondList[i]);
            }
        }

        List<TileClassifyInfo> _thirCate = new List<TileClassifyInfo>();
        for (int i = 0; i < tileThirdList.Count; i++)
        {
            if (tileThirdList[i].ParentId == tileSecond[0].CategoryId && tileThirdList[i].CategoryId != 0)
            {
                _thirCate.Add(tileThirdList[i]);
            }
        }
        obj.SetActive(true);
        item = new List<GameObject>();
        for (int i = 0; i < _thirCate.Count; i++)
        {
            GameObject go = UnityEngine.Object.Instantiate(obj);
            go.transform.parent = listObj.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = new Vector3(0, 35 + (i * spacing), 0);
            go.GetComponent<UILabel>().text = _isZh ? _thirCate[i].CategoryNameCn : _thirCate[i].CategoryNameEn;
            item.Add(go);
            int _index = i;
            //_index用于区分标记事件索引，方便创建重调Item
            UIEventListener.Get(item[_index]).onClick += delegate (GameObject go1)
            {
                SecondListChange(_thirCate, _index);
            };
        }
        // Unlike the industry popup, no extra row is added for the title here.
        listObj.GetComponent<UISprite>().height = _thirCate.Count * spacing;
        listObj.transform.FindChild("title").GetComponent<UILabel>().text = _isZh ? "类别" : "category";
        listObj.transform.FindChild("title").transform.localPosition = new Vector3(0, 35 + (_thirCate.Count * spacing), 0);

        obj.SetActive(false);
    }
    /// <summary>
    /// Opens the color popup from the leaves under the second level-1 child of the chosen industry,
    /// so the industry must have at least two children.
    /// </summary>
    private void SetThirdId()
    {
        if (Isfirst)
            return;
        Isfirst = true;
        ClearObj(indCategory[2].transform.localPosition);
        bool _isZh = Language.instance.language == LanguageType.Chinese;
        List<TileClassifyInfo> tileSecond = new List<TileClassifyInfo>();
        for (int i = 0; i < tileSecondList.Count; i++)
        {
            if (tileSecondList[i].ParentId == indCategoryId)
            {
                tileSecond.Add(tileSecondList[i]);
            }
        }

        List<TileClassifyInfo> _thirCate = new List<TileClassifyInfo>();
        for (int i = 0; i < tileThirdList.Count; i++)
        {
            if (tileThirdList[i].ParentId == tileSecond[1].CategoryId && tileThirdList[i].CategoryId != 0)
            {
                _thirCate.Add(tileThirdList[i]);
            }
        }
        obj.SetActive(true);
        item = new List<GameObject>();
        for (int i = 0; i < _thirCate.Count; i++)
        {
            GameObject go = UnityEngine.Object.Instantiate(obj);
            go.transform.parent = listObj.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = new Vector3(0, 35 + (i * spacing), 0);
            go.GetComponent<UILabel>().text = _isZh ? _thirCate[i].CategoryNameCn : _thirCate[i].CategoryNameEn;
            item.Add(go);
            int _index = i;
            //_index用于区分标记事件索引，方便创建重调Item
            UIEventListener.Get(item[_index]).onClick += delegate (GameObject go1)
            {
                ThirdListChange(_thirCate, _index);
            };
        }
        listObj.GetComponent<UISprite>().height = _thirCate.Count * spacing;
        listObj.transform.FindChild("title").GetComponent<UILabel>().text = _isZh ? "颜色" : "Color";
        listObj.transform.FindChild("title").transform.localPosition = new Vector3(0, 35 + (_thirCate.Count * spacing), 0);

        obj.SetActive(false);
    }
    /// <summary>
    /// isFirst false keeps the industry label. The category and color labels and values are always
    /// cleared, so a new industry never keeps sub-choices from the previous one.
    /// </summary>
    private void ResetObj(bool isFirst = true)
    {
        bool _isZh = Language.instance.language == LanguageType.Chinese;
        if (isFirst)
            indCategory[0].transform.FindChild("Label").GetComponent<UILabel>().text = _isZh ? "请选择行业类别" : "Select Industry";
        indCategory[1].transform.FindChild("Label").GetComponent<UILabel>().text = _isZh ? "请选择二级类别" : "Select Sub-Category";
        indCategory[2].transform.FindChild("Label").GetComponent<UILabel>().text = _isZh ? "请选择颜色" : "Select Color ";
        color = 0;
        catalog = 0;
    }
    /// <summary>
    /// isDis true opens the popup backdrop. isDis false closes it and clears Isfirst so another
    /// picker may open. Either way the previous entries are destroyed.
    /// </summary>
    private void ClearObj(Vector3 tra, bool isDis = true)
    {
        listObj.SetActive(isDis);
        bg.SetActive(isDis);
        if (!isDis)
        {
            Isfirst = isDis;
        }
        selectObj.SetActive(false);
        if (item != null)
        {
            for (int i = 0; i < item.Count; i++)
            {
                Destroy(item[i]);
            }
            item = null;
        }

    }
    /// <summary>
    /// Applies the chosen industry: SetPos re-lays the form, the id is stored, and the label is
    /// copied from the clicked entry. item[i] lines up with tileFirstList[i] because
    /// SetIndCategoryId builds the entries in that same order.
    /// </summary>
    private void FirstListChange(int _index, bool isTrue = true)
    {
        SetPos(tileFirstList[_index].CategoryId);

        bool _isZh = Language.instance.language == LanguageType.Chinese;
        if (_isZh)
            indCategoryId = tileFirstList[_index].CategoryId;
        else
            indCategoryId = tileFirstList[_index].CategoryId;
        for (int i = 0; i < tileFirstList.Count; i++)
        {
            UILabel label = item[i].GetComponent<UILabel>();
            if (i == _index)
            {
                indCategory[0].transform.FindChild("Label").GetComponent<UILabel>().text = label.text;

            }
            else
            {
            }
        }

        // The highlight moves 70 units per index, so index 2 puts it at y = 140.
        selectObj.transform.localPosition = new Vector3(0, _index * 70);
        // isTrue resets the category and color choices, which belong to the old industry, and then
        // closes the popup.
        if (isTrue)
        {
            ResetObj(false);
            ClearObj(Vector3.zero, false);
        }
    }
    /// <summary>
    /// Stores the chosen category leaf id in catalog. _tile is the same list the popup was built
    /// from, so _index matches item[_index].
    /// </summary>
    private void SecondListChange(List<TileClassifyInfo> _tile, int _index, bool isTrue = true)
    {
        bool _isZh = Language.instance.language == LanguageType.Chinese;
        if (_isZh)
            catalog = _tile[_index].CategoryId;
        else
            catalog = _tile[_index].CategoryId;

        for (int i = 0; i < _tile.Count; i++)
        {
            UILabel label = item[i].GetComponent<UILabel>();
            if (i == _index)
            {
                indCategory[1].transform.FindChild("Label").GetComponent<UILabel>().text = label.text;

            }
            else
            {

            }
        }
        selectObj.transform.localPosition = new Vector3(0, _index * 70);
        if (isTrue)
        {
            ClearObj(Vector3.zero, false);
        }
    }
    /// <summary>
    /// Stores the chosen color leaf id in color, using the same list and index alignment as
    /// SecondListChange.
    /// </summary>
    private void ThirdListChange(List<TileClassifyInfo> _tile, int _index, bool isTrue = true)
    {
        bool _isZh = Language.instance.language == LanguageType.Chinese;
        if (_isZh)
            color = _tile[_index].CategoryId;
        else
            color = _tile[_index].CategoryId;

        for (int i = 0; i < _tile.Count; i++)
        {
            UILabel label = item[i].GetComponent<UILabel>();
            if (i == _index)
            {
                indCategory[2].transform.FindChild("Label").GetComponent<UILabel>().text = label.text;

            }
            else
            {

            }
        }

        selectObj.transform.localPosition = new Vector3(0, _index * 70);
        if (isTrue)
        {
            ClearObj(Vector3.zero, false);
        }
    }
    private void ChangeSecond(int _indCategoryId)
    {
        SetPos(_indCategoryId);
        List<TileClassifyInfo> tileSecond = new List<TileClassifyInfo>();
        for (int i = 0; i < tileSecondList.Count; i++)
        {
            if (tileSecondList[i].ParentId == _indCategoryId)
            {
                tileSecond.Add(tileSecondList[i]);
            }
        }
        catalog = 0;
        color = 0;
        switch (_indCategoryId)
        {
            case 1://灯光
                List<TileClassifyInfo> _thirCateSecond = new List<TileClassifyInfo>();
                List<TileClassifyInfo> _thirCateThird = new List<TileClassifyInfo>();
                for (int i = 0; i < tileThirdList.Count; i++)
                {
                    if (tileThirdList[i].ParentId == tileSecond[0].CategoryId)
                    {
                        _thirCateSecond.Add(tileThirdList[i]);
                    }
                    if (tileThirdList[i].ParentId == tileSecond[1].CategoryId)
                    {
                        _thirCateThird.Add(tileThirdList[i]);
                    }
                }
                SetCatalog(_thirCateSecond);
                SetColor(_thirCateThird);

                break;
            case 2://面料
                List<TileClassifyInfo> _thirCateFourth = new List<TileClassifyInfo>();
                for (int i = 0; i < tileThirdList.Count; i++)
                {
                    if (tileThirdList[i].ParentId == tileSecond[0].CategoryId)
                    {
                        _thirCateFourth.Add(tileThirdList[i]);
                    }
                }
                SetCatalog(_thirCateFourth);
                break;
            case 3:
                break;
            case 4:
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Lays the form out for an industry. -1 shows no picker, 0, 3 and 4 show the industry only, 1
    /// shows all three and 2 shows industry and category. Price and address move down 100 units per
    /// visible picker row. Other values change nothing.
    /// </summary>
    private void SetPos(int _index, bool isOnly = false)
    {
        switch (_index)
        {
            case -1:
                indCategory[0].gameObject.SetActive(false);
                indCategory[1].gameObject.SetActive(false);
                indCategory[2].gameObject.SetActive(false);
                InputPrice.gameObject.transform.parent.localPosition = new Vector3(-198, -260, 0);
                InputAddress.gameObject.transform.parent.localPosition = new Vector3(-198, -360, 0);
                break;
            case 0:
                indCategory[1].gameObject.SetActive(false);
                indCategory[2].gameObject.SetActive(false);
                InputPrice.gameObject.transform.parent.localPosition = new Vector3(-198, -360, 0);
                InputAddress.gameObject.transform.parent.localPosition = new Vector3(-198, -460, 0);
                break;
            case 1:
                indCategory[1].gameObject.SetActive(true);
                indCategory[2].gameObject.SetActive(true);
                // isOnly hides the industry picker and shifts the remaining pickers and fields up
                // one row. For industry 1 that puts category at -260, color at -360 and price at
                // -460 instead of -560.
                if (isOnly)
                {
                    indCategory[1].transform.FindChild("name").gameObject.SetActive(true);
                    indCategory[0].gameObject.SetActive(false);
                    indCategory[1].gameObject.transform.localPosition = new Vector3(-198, -260, 0);
                    indCategory[2].gameObject.transform.localPosition = new Vector3(-198, -360, 0);
                    InputPrice.gameObject.transform.parent.localPosition = new Vector3(-198, -460, 0);
                    InputAddress.gameObject.transform.parent.localPosition = new Vector3(-198, -560, 0);
                }
                else
                {
                    InputPrice.gameObject.transform.parent.localPosition = new Vector3(-198, -560, 0);
                    InputAddress.gameObject.transform.parent.localPosition = new Vector3(-198, -660, 0);
                }
                break;
            case 2:
                indCategory[1].gameObject.SetActive(true);
                indCategory[2].gameObject.SetActive(false);
                if (isOnly)
                {
                    indCategory[0].gameObject.SetActive(false);
                    indCategory[1].transform.FindChild("name").gameObject.SetActive(true);
                    indCategory[1].gameObject.transform.localPosition = new Vector3(-198, -260, 0);
                    InputPrice.gameObject.transform.parent.localPosition = new Vector3(-198, -360, 0);
                    InputAddress.gameObject.transform.parent.localPosition = new Vector3(-198, -460, 0);
                }
                else
                {
                    InputPrice.gameObject.transform.parent.localPosition = new Vector3(-198, -460, 0);
                    InputAddress.gameObject.transform.parent.localPosition = new Vector3(-198, -560, 0);
                }
                break;
            case 3:
                indCategory[1].gameObject.SetActive(false);
                indCategory[2].gameObject.SetActive(false);
                InputPrice.gameObject.transform.parent.localPosition = new Vector3(-198, -360, 0);
                InputAddress.gameObject.transform.parent.localPosition = new Vector3(-198, -460, 0);
                break;
            case 4:
                indCategory[1].gameObject.SetActive(false);
                indCategory[2].gameObject.SetActive(false);
                InputPrice.gameObject.transform.parent.localPosition = new Vector3(-198, -360, 0);
                InputAddress.gameObject.transform.parent.localPosition = new Vector3(-198, -460, 0);
                break;
        }
    }
    private void SetCatalog(List<TileClassifyInfo> item)
    {

    }
    private void SetColor(List<TileClassifyInfo> item)
    {

    }
    private void SecondColorChange()
    {

    }
    private void SecondListChange()
    {

    }
    /// <summary>
    /// Call before the page's Start callback runs so that product is set for the pre-selection. The
    /// title depends only on whether a product is passed.
    /// </summary>
    public void InitEx(Texture _image, Rect _rect, string _path, bool _isSDImage, string _percentage = "1", Product _product = null)
    {
        bool _isZh = Language.instance.language == LanguageType.Chinese;
        if (_product != null)
        {
            titleLabel.text = _isZh ? "编辑产品" : "Edit Product Details";
        }
        else
        {
            titleLabel.text = _isZh ? "完善信息" : "Complete Data";
        }

        image = _image;
        path = _path;
        rect = _rect;
        product = _product;
        percentage = _percentage;
        isSDImage = _isSDImage;
        // The size fields are pre-filled only when editing or for an SD image. Format "0" rounds,
        // so 1234.6 becomes "1235".
        if (_product != null || _isSDImage)
        {
            InputWidth.value = rect.width.ToString("0");
            InputHeight.value = rect.height.ToString("0");
        }
        InputWidth.GetComponent<BoxCollider>().enabled = true;
        InputHeight.GetComponent<BoxCollider>().enabled = true;
        InputWidth.transform.parent.transform.FindChild("maxmin").gameObject.SetActive(false);
        string sizeLimitTitle = _isZh ? "尺寸限制：" : "Size Limit：";
        // The hidden limit label reads, for example, "(1200-50)*(800-50)mm" for a 1200 by 800
        // rect.
        InputWidth.transform.parent.transform.FindChild("maxmin").GetComponent<UILabel>().text = sizeLimitTitle + "（" + rect.width.ToString() + "-50" + "）*（" + rect.height.ToString() + "-50）mm";

        // An empty percentage becomes "0".
        if (string.IsNullOrEmpty(percentage))
        {
            percentage = "0";
        }

        // Fits the image into a 1000 by 600 box.
        Helper.AdaptiveImageWH(ImageTex, (Texture2D)_image, 1000, 600);
        if (product != null)
        {
            InputName.value = product.Name;
            InputPrice.value = product.Price.ToString();
            // A price of 0 is shown as an empty field rather than "0".
            if (string.IsNullOrEmpty(InputPrice.value) || InputPrice.value == "0")
            {
                InputPrice.value = string.Empty;
            }

            InputAddress.value = product.Place;
            if (string.IsNullOrEmpty(InputAddress.value))
            {
                InputAddress.value = string.Empty;
            }
        }
    }
    /// <summary>
    /// isWidth and isHeight remember that the field had focus in an earlier frame, so the check
    /// below runs once, on the first frame after focus is lost.
    /// </summary>
    bool isWidth = false;
    bool isHeight = false;
    void Update()
    {

        if (InputWidth.isSelected)
        {
            isWidth = true;
        }
        else if (isWidth)
        {
            float width;
            // Empty, non-numeric or non-positive input is replaced with "1". For example "abc" and
            // "-3" become "1", while "2.5" is kept.
            if (InputWidth.value == string.Empty || !float.TryParse(InputWidth.value, out width) || width <= 0)
            {
                InputWidth.value = "1";
            }
            isWidth = false;
        }


        if (InputHeight.isSelected)
        {
            isHeight = true;
        }
        else if (isHeight)
        {
            float height;
            if (InputHeight.value == string.Empty || !float.TryParse(InputHeight.value, out height) || height <= 0)
            {
                InputHeight.value = "1";
            }
            isHeight = false;
        }
    }
    /// <summary>
    /// Replaces the image and path after a new photo is taken, fitting the image into a 994 by 740
    /// box.
    /// </summary>
    public void ReInit(Texture _image, string _path)
    {
        image = _image;
        path = _path;
        Helper.AdaptiveImageWH(ImageTex, (Texture2D)_image, 994, 740);
    }

    /// <summary>
    /// Registers the same six handlers that RemoveEvent detaches, so the two must stay in step.
    /// </summary>
    void RegisterEvent()
    {
        var takePhotoBtn = ButtonFrame.transform.FindChild("takephoto").GetComponent<UIButton>();
        var albumBtn = ButtonFrame.transform.FindChild("album").GetComponent<UIButton>();

        EventDelegate.Set(takePhotoBtn.onClick, OnClickTakePhoto);
        EventDelegate.Set(albumBtn.onClick, OnClickAlbum);

        EventDelegate.Set(BackBtn.onClick, OnClickBackButton);
        EventDelegate.Set(editBtn.onClick, OnClickEditButton);
        EventDelegate.Set(PublishBtn.onClick, OnClickPublishButton);
        EventDelegate.Set(ChangeBtn.onClick, OnClickChangeButton);
    }
    void RemoveEvent()
    {
        var takePhotoBtn = ButtonFrame.transform.FindChild("takephoto").GetComponent<UIButton>();
        var albumBtn = ButtonFrame.transform.FindChild("album").GetComponent<UIButton>();

        EventDelegate.Remove(takePhotoBtn.onClick, OnClickTakePhoto);
        EventDelegate.Remove(albumBtn.onClick, OnClickAlbum);

        EventDelegate.Remove(BackBtn.onClick, OnClickBackButton);
        EventDelegate.Remove(editBtn.onClick, OnClickEditButton);
        EventDelegate.Remove(PublishBtn.onClick, OnClickPublishButton);
        EventDelegate.Remove(ChangeBtn.onClick, OnClickChangeButton);
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        RemoveEvent();
    }
    /// <summary>
    /// Checks run in order: name, size, industry, then category and color for industry 1 and
    /// category for industry 2. Each failure shows one notice and stops. Other industries need no
    /// sub-choice.
    /// </summary>
    void OnClickPublishButton()
    {
        string _name = InputName.value;
        string _width = InputWidth.value;
        string _height = InputHeight.value;
        string _price = InputPrice.value == null ? string.Empty : InputPrice.value;
        string _address = InputAddress.value == null ? string.Empty : InputAddress.value;
        string _tip = Language.instance.language == LanguageType.Chinese ? "提示" : "Notice";
        if (string.IsNullOrEmpty(_name))
        {
            string _noticeMessage = Language.instance.language == LanguageType.Chinese ? "请输入材料名称" : "Please enter the name of the material";
            MNP.ShowRadioMessage(_tip, _noticeMessage);
            return;
        }

        if (string.IsNullOrEmpty(_width) || string.IsNullOrEmpty(_height))
        {
            string _noticeMessage = Language.instance.language == LanguageType.Chinese ? "请输入材料尺寸" : "Please enter the size of the material";
            MNP.ShowRadioMessage(_tip, _noticeMessage);
            return;
        }
        if (indCategoryId == 0)
        {
            string _noticeMessage = Language.instance.language == LanguageType.Chinese ? "请选择所属行业！" : "Please Select Industry! ";
            MNP.ShowRadioMessage(_tip, _noticeMessage);
            return;
        }
        if (indCategoryId == 1)
        {
            if (catalog == 0)
            {
                string _noticeMessage = Language.instance.language == LanguageType.Chinese ? "请选择所属类别！" : "Please Select Catalog! ";
                MNP.ShowRadioMessage(_tip, _noticeMessage);
                return;
            }
            if (color == 0)
            {
                string _noticeMessage = Language.instance.language == LanguageType.Chinese ? "请选择所属颜色！" : "Please Select Color! ";
                MNP.ShowRadioMessage(_tip, _noticeMessage);
                return;
            }
        }
        if (indCategoryId == 2)
        {
            if (catalog == 0)
            {
                string _noticeMessage = Language.instance.language == LanguageType.Chinese ? "请选择所属类别！" : "Please Select Catalog! ";
                MNP.ShowRadioMessage(_tip, _noticeMessage);
                return;
            }
        }
        // type is 0 with id -1 for a new product, and 1 with the product's ID when editing.
        int type = product == null ? 0 : 1; // 0 发布 1 编辑
        int id = product == null ? -1 : product.ID;

        int price = 0;
        // int.TryParse rejects decimals, so "12.5" and any unparsable text are sent as a price of
        // 0.
        if (!int.TryParse(_price, out price))
        {
            price = 0;
        }

        // The crop size is truncated, so 99.8 is sent as 99.
        int width = (int)rect.width;
        int height = (int)rect.height;

        if (product != null && rect.x == -1)
        {
            //由于Width的Rect是RECT(-1,-1,）,所以产生位置数据错误，那么就最好忽略掉裁图
            width = 0;
            height = 0;
            rect.x = 0;
        }

        // The size fields are parsed as float and truncated, so "120.9" is sent as 120.
        // float.Parse throws if a field holds non-numeric text.
        Server.SaveProduct(type, id, _name, path, (int)float.Parse(_width), (int)float.Parse(_height), price, _address, (int)rect.x, (int)rect.y,
            width, height, "1", isSDImage ? 1 : 0,
             indCategoryId,
            color,
            catalog,
        result =>
        {
            string _noticeMessage = Language.instance.language == LanguageType.Chinese ? "产品发布成功" : "Product release success!";
            MNP.ShowRadioMessage(_tip, _noticeMessage, confirmEvent: null);

            // When editing, both cached copies of the old image are deleted. The url is cut to the
            // part starting at its last '/', and a second name replaces the character before the
            // extension with "B": "/abc_S.jpg" also removes "/abc_B.jpg".
            if (product != null)
            {
                string url = product.ImageData;
                url = url.Remove(0, url.LastIndexOf('/'));

                FileHandle.DeleteFile(CachePath.TexturesCacheFile + url);

                string urlB = url.Remove(url.LastIndexOf('.') - 1, 1).Insert(url.LastIndexOf('.') - 1, "B");

                FileHandle.DeleteFile(CachePath.TexturesCacheFile + urlB);
            }

            Debug.Log(tempPath);
            FileHandle.DeleteFile(tempPath);//删除临时文件

            // After saving, the manager page is shown again and this page is hidden, the same as
            // the Back button.
            PageManage.instance.LoadProductManager(PanelDisplayType.BackShow);
            PageManage.instance.LoadPublishProduct(PanelDisplayType.BackHide);
        },
        error =>
        {
            FileHandle.DeleteFile(tempPath);//删除临时文件
            MNP.ShowRadioMessage(_tip, error, confirmEvent: null);
        });
    }

    /// <summary>
    /// Toggles the photo-source frame and its click-catching collider together.
    /// </summary>
    void OnClickChangeButton()
    {
        bool _Active = !ButtonFrame.activeSelf;
        ButtonFrame.SetActive(_Active);
        colliderObj.SetActive(_Active);
    }
    void OnClickBackButton()
    {
        PageManage.instance.LoadProductManager(PanelDisplayType.BackShow);
        PageManage.instance.LoadPublishProduct(PanelDisplayType.BackHide);
    }
    /// <summary>
    /// Copies the edited fields into product so the crop page receives them, with an empty or
    /// unparsable price becoming 0. For an existing product the crop origin is reset to (0,0)
    /// before the crop page is initialised.
    /// </summary>
    void OnClickEditButton()
    {
        if (product != null)
        {
            product.Name = InputName.value;

            if (string.IsNullOrEmpty(InputPrice.value) || InputPrice.value == string.Empty)
            {
                product.Price = 0;
            }
            else if (!int.TryParse(InputPrice.value, out product.Price)) product.Price = 0;
            product.Place = InputAddress.value;
        }
        PageManage.instance.LoadCropPicture(PanelDisplayType.BackShow);
        PageManage.instance.LoadPublishProduct(PanelDisplayType.BackHide);

        if (product != null)
        {
            rect.x = 0;
            rect.y = 0;
        }

        PageManage.instance.CropPicture.Init(path, null, rect, product, isSDImage);
    }
    /// <summary>
    /// Closes the frame first. When Helper.PlatformJudge returns true the camera flow runs,
    /// otherwise the multi-photo picker does.
    /// </summary>
    void OnClickTakePhoto()
    {
        ButtonFrame.SetActive(false);
        colliderObj.SetActive(false);

        if (Helper.PlatformJudge())
        {
            TakePhotoControl.Instance.TakePhotoHandle(TakePhotoType.ProductEdit, product);
        }
        else
        {
            TakePhotoControl.Instance.PhotoPickerMultHandle(2, 1, product);
        }
    }

    /// <summary>
    /// Closes the frame and opens album selection for the same product.
    /// </summary>
    void OnClickAlbum()
    {
        ButtonFrame.SetActive(false);
        colliderObj.SetActive(false);

        TakePhotoControl.Instance.SelectFromAlbumHandle(TakePhotoType.ProductEdit, product);
    }
}
