/*
 * Shows the built-in product catalogue as a four-column grid of tiles inside an NGUI scroll view,
 * creating at most one page of sixteen tiles at a time. Init decides whether the upgrade strip is
 * shown, sizes the clip area, then fetches the list. The fetched list, or the held list if the
 * fetch fails, goes to UpdateProductList, which builds the first page. Drags that end past the
 * content edge call InitListDown or InitListUp to add the next or previous page, and free the page
 * at the far end once the window spans three pages. _productObjList shares indices with
 * productList, and isMoving blocks a new page load until the show coroutine finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UCSystemProduct : MonoBehaviour
{
    public UIButton UpgradeButton;
    public GameObject ProductItem;
    public GameObject UpgradeParent;

    public UIScrollView ScrollView;
    public GameObject TopObj;
    public GameObject DownObj;

    public UILabel UpgradeMessage;
    /// <summary>
    /// One tile per product, at the same index as in productList. Entries above the window are set
    /// to null when freed and entries below it are removed, so the list always ends at the last
    /// created tile.
    /// </summary>
    private List<GameObject> _productObjList;

    public List<Product> productList = new List<Product>();
    /// <summary>
    /// True only for Chinese-language main accounts at user level 0 (see Init). It also moves the
    /// grid's first row from y 410 down to 280 to leave room for the upgrade strip.
    /// </summary>
    bool isNeedUpgrade = true;
    /// <summary>
    /// Index of the first live tile. It starts at 0 and only moves in steps of maxlength, so it is
    /// always a page boundary and stepping back a page never goes below 0.
    /// </summary>
    int currUpIndex;
    /// <summary>
    /// Index of the last tile actually created.
    /// </summary>
    int currDownIndex;
    /// <summary>
    /// Page-aligned end of the loaded range, which may pass the product count on the last page;
    /// InitListDown stops once it reaches the last product.
    /// </summary>
    int currDownIndexEx;
    /// <summary>
    /// Page size: four rows of four tiles.
    /// </summary>
    int maxlength = 16; //最大多少个
    public GameObject NoInfo;
    public GameObject NoInfoData;
    Vector3 upPos;
    Vector3 downPos;
    public UIButton upBtn;
    public GameObject Loading;
    /// <summary>
    /// Set while a page is being added and cleared at the end of ShowProductList or
    /// ShowProductListEx, so further drags are ignored until that coroutine finishes.
    /// </summary>
    private bool isMoving;

    /// <summary>
    /// Downloads and caches tile pictures keyed by the ImageData url; created in Init, freed by
    /// DestroyList(true) and OnDestroy.
    /// </summary>
    private TextureLoader textureLoader;

    /// <summary>
    /// Must run before the screen is used: it hooks the buttons, decides the upgrade state, sizes
    /// the scroll panel's clip rectangle to match and starts the fetch.
    /// </summary>
    public void Init()
    {
        RegisterEvent();

        // The upgrade strip only appears for Chinese-language main accounts (MainUserId 0) whose
        // UserLevel is 0; every other account gets the taller list area.
        if (Language.instance.language == LanguageType.Chinese
            && Server.loginInfo.MainUserId == 0)
        {
            isNeedUpgrade = Server.loginInfo.UserLevel == 0;
        }
        else
        {
            isNeedUpgrade = false;
        }

        if (isNeedUpgrade)
        {
            ScrollView.GetComponent<UIPanel>().SetRect(0, -120, 2048, 1280);
        }
        else
        {
            ScrollView.GetComponent<UIPanel>().SetRect(0, -59, 2018, 1424);
        }
        // Kept across refreshes because DestroyList(false) leaves it alive; it is only null on
        // first use or after DestroyList(true).
        if (textureLoader == null)
        {
            textureLoader = new TextureLoader(CachePath.TexturesCacheFile);
        }

        UpgradeParent.SetActive(isNeedUpgrade);

        IsUpadteProductList();
        // The jump-to-top button starts hidden; InitListDown shows it once the first page has been
        // freed.
        upBtn.gameObject.SetActive(false);

        EventDelegate.Set(upBtn.onClick, new EventDelegate.Callback(UpbuttonDown));
    }

    /// <summary>
    /// Rebuilds the list from product 0, which recreates the first page and resets all window
    /// indices, instead of scrolling back page by page.
    /// </summary>
    void UpbuttonDown()
    {
        upBtn.gameObject.SetActive(false);
        UpdateProductList();
    }

    void RegisterEvent()
    {
        EventDelegate.Set(UpgradeButton.onClick, OnClickUpgradeButton);
    }

    void RemoveEvent()
    {
        EventDelegate.Remove(UpgradeButton.onClick, OnClickUpgradeButton);
    }

    /// <summary>
    /// Always refetches the catalogue and rebuilds the grid; no check is made before the request.
    /// </summary>
    public void IsUpadteProductList()
    {
        ConfirmData();
    }

    /// <summary>
    /// 销毁列表
    /// </summary>
    public void DestroyList(bool isTrue = true)
    {
        // Tile entries are nulled rather than removed, so the list keeps its length until
        // UpdateProductList replaces it.
        if (_productObjList != null)
        {
            for (int i = 0; i < _productObjList.Count; i++)
            {
                Destroy(_productObjList[i]);
                _productObjList[i] = null;
            }
        }

        // isTrue also releases every downloaded texture and drops the loader; ConfirmData passes
        // false so cached pictures survive a refresh.
        if (isTrue && textureLoader != null)
        {
            textureLoader.DestroyTexture();
            textureLoader = null;
        }

        TopObj.transform.localPosition = new Vector3(0, 587, 0);
        DownObj.transform.localPosition = new Vector3(0, -699, 0);
        ScrollView.ResetPosition();
        MonoBehave.UnloadUnusedAssets();
    }

    /// <summary>
    /// Destroys the tiles but keeps the texture cache, then requests the catalogue. Success and
    /// failure take the same path, except that failure first shows the error message and falls back
    /// to the list held in Server.builtProducts.
    /// </summary>
    void ConfirmData()
    {
        DestroyList(false);
        Server.BuiltProducts(string.Empty, 0, 0, 0, 0, result =>
        {
            productList = result.data;
            // An empty result destroys any remaining tiles and shows the no-data marker instead of
            // building the grid.
            if (productList.Count == 0)
            {
                if (_productObjList != null)
                {
                    for (int i = 0; i < _productObjList.Count; i++)
                    {
                        Destroy(_productObjList[i]);
                    }
                }
                NoInfo.SetActive(true);
            }
            else
            {
                UpdateProductList();
            }

            // Both outcomes report the product count to the surrounding ProductManagerView.
            ProductManagerView view = FindObjectOfType(typeof(ProductManagerView)) as ProductManagerView;
            view.SetSystemCount(productList.Count);

        }, fail =>
        {
            MNP.ShowRadioMessage((Language.instance.language == LanguageType.Chinese) ? "提示" : "Notice", fail, "确定", null);

            productList = Server.builtProducts;
            if (productList.Count == 0)
            {
                if (_productObjList != null)
                {
                    for (int i = 0; i < _productObjList.Count; i++)
                    {
                        Destroy(_productObjList[i]);
                    }
                }
                NoInfo.SetActive(true);
            }
            else
            {
                UpdateProductList();
            }

            ProductManagerView view = FindObjectOfType(typeof(ProductManagerView)) as ProductManagerView;
            view.SetSystemCount(productList.Count);
        });
    }


    /// <summary>
    /// 更新产品列表
    /// </summary>
    public void UpdateProductList()
    {
        // Shows the empty-list marker when there is nothing to list; otherwise hides both empty
        // markers.
        if (productList.Count == 0)
        {
            NoInfoData.SetActive(true);
            ScrollView.ResetPosition();
        }
        else
        {
            NoInfo.SetActive(false);
            NoInfoData.SetActive(false);
        }

        // Destroys every tile left from the previous window before the list is replaced, so this
        // can run at any scroll position.
        if (_productObjList != null)
        {
            for (int i = 0; i < _productObjList.Count; i++)
            {
                Destroy(_productObjList[i]);
            }
        }
        MonoBehave.UnloadUnusedAssets();
        _productObjList = new List<GameObject>();
        float topY = isNeedUpgrade ? 280 : 410;
        for (int i = 0; i < (productList.Count > maxlength ? maxlength : productList.Count); i++)
        {
            GameObject productGoodObj = Instantiate(ProductItem);
            productGoodObj.transform.parent = ProductItem.transform.parent;
            productGoodObj.transform.localScale = Vector3.one;
            // Column i % 4 gives x of -768, -256, 256 or 768, and row i / 4 steps y down by 590
            // from topY. Example: i = 5 with the upgrade strip gives (-256, 280 - 590) = (-256,
            // -310). The same formula is used everywhere, so a recreated tile lands in its old
            // spot.
            productGoodObj.transform.localPosition = new Vector3(-768 + i % 4 * 512, topY - i / 4 * 590, 0);
            // The tile is named by product ID, while its click handler receives the list index.
            productGoodObj.name = productList[i].ID.ToString();
            _productObjList.Add(productGoodObj);
            if (i == 0)
            {
                currUpIndex = i;
                upPos = productGoodObj.transform.localPosition;
                TopObj.transform.localPosition = new Vector3(upPos.x, upPos.y + 180, upPos.z);
            }
            // On the first page's last tile, currDownIndexEx is set to 15 even with fewer
            // products, which makes InitListDown return at once (for 10 products, 15 >= 10).
            if (i == (productList.Count > maxlength ? maxlength - 1 : productList.Count - 1))
            {
                currDownIndex = i;
                currDownIndexEx = maxlength - 1;
                downPos = new Vector3(0, -699, 0);
                DownObj.transform.localPosition = downPos;
            }
            // Copied so each closure keeps its own index rather than the loop variable's final
            // value.
            int index = i;
            UIEventListener.Get(productGoodObj).onClick += go =>
            {
                OnClickProduct(index);
            };
        }
        ScrollView.ResetPosition();
        StartCoroutine(ShowProductList(0));
    }

    private void OnEnable()
    {
        // Subscribed while enabled and unsubscribed in OnDisable, so the handler is attached once
        // and never fires on an inactive screen.
        ScrollView.onDragFinished += this.OnDragFinished;
    }
    private void OnDisable()
    {
        ScrollView.onDragFinished -= this.OnDragFinished;
    }
    /// <summary>
    /// Acts only when a drag ended outside the content bounds and no page load is running.
    /// RestrictWithinBounds(false) reports whether the view had to be pulled back; the y constraint
    /// offset then picks the direction: above 2000 loads the previous page, 1 or less loads the
    /// next page, anything between does nothing.
    /// </summary>
    void OnDragFinished()
    {
        ScrollView.UpdateScrollbars(true);

        if (isMoving)
        {
            return;
        }

        bool movedBack = ScrollView.RestrictWithinBounds(false);
        Vector3 offset = ScrollView.panel.CalculateConstrainOffset(ScrollView.bounds.min, ScrollView.bounds.min);
        if (movedBack)
        {
            if (offset.y > 2000)
            {
                InitListUp();
            }
            if (offset.y <= 1)
            {
                InitListDown();
            }
        }
    }

    /// <summary>
    /// Restores the page above the window and, when the loaded range then spans three pages or
    /// more, frees the bottom page.
    /// </summary>
    void InitListUp()
    {
        if (_productObjList == null)
        {
            isMoving = false;
            return;
        }
        float topY = isNeedUpgrade ? 280 : 410;

        if (currUpIndex == 0)
        {
            isMoving = false;
            return;
        }
        if (isMoving)
        {
            return;
        }
        isMoving = true;
        // Mirrors InitListDown's rule: when the window starts at index 16 or less before this
        // step, the first page comes back, so the jump button is hidden.
        if (currUpIndex <= maxlength)
        {
            upBtn.gameObject.SetActive(false);
        }
        // Recreates only the tiles freed earlier for indices currUpIndex - 16 to currUpIndex - 1.
        // currUpIndex is a positive multiple of maxlength here, so the range never goes below 0.
        for (int i = currUpIndex - 1; i >= currUpIndex - maxlength; i--)
        {
            if (_productObjList[i] == null)
            {
                GameObject productGoodObj = Instantiate(ProductItem);
                productGoodObj.transform.parent = ProductItem.transform.parent;
                productGoodObj.transform.localScale = Vector3.one;
                productGoodObj.transform.localPosition = new Vector3(-768 + i % 4 * 512, topY - i / 4 * 590, 0);
                productGoodObj.name = productList[i].ID.ToString();
                _productObjList[i] = productGoodObj;
                int _index = i;
                UIEventListener.Get(productGoodObj).onClick += go =>
                {
                    OnClickProduct(_index);
                };
            }
        }
        currUpIndex = currUpIndex - maxlength;
        upPos = _productObjList[currUpIndex].transform.localPosition;
        TopObj.transform.localPosition = new Vector3(upPos.x, upPos.y + 180, upPos.z);
        // Shows the restored page from its last tile back to its first.
        StartCoroutine(ShowProductListEx(currUpIndex, currUpIndex + maxlength));

        // Once the range from currUpIndex to currDownIndexEx covers 48 or more indices, the last
        // page is freed. Example: currUpIndex moving from 16 to 0 with currDownIndexEx 63 gives
        // endIndex 48; tiles 48 to currDownIndex are destroyed and the bottom becomes 47.
        if ((currDownIndexEx - currUpIndex) >= maxlength * 3)
        {
            int endIndex = (currDownIndexEx + 1) - maxlength;
            for (int i = currDownIndex; i >= endIndex; i--)
            {
                if (_productObjList[i] != null)
                {
                    Destroy(_productObjList[i]);
                    if (textureLoader != null)
                    {
                        string key = productList[i].ImageData;

                        // Drops both the cached url entry and its texture, so the picture is
                        // downloaded again if the page comes back.
                        textureLoader.RemoveUrl(key);
                        textureLoader.DestroyTexture(key);
                    }
                    // Removing from the tail keeps the remaining entries at their product indices
                    // and leaves the list length at endIndex, which is where InitListDown's Add
                    // calls expect the next page to start.
                    _productObjList.Remove(_productObjList[i]);
                }
            }
            currDownIndex = endIndex - 1;
            currDownIndexEx = currDownIndex;
            if (_productObjList[currDownIndex] != null)
            {
                downPos = _productObjList[currDownIndex].transform.localPosition;
            }
            DownObj.transform.localPosition = downPos;
            MonoBehave.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// Appends the page after currDownIndexEx and, when the loaded range then spans three pages or
    /// more, frees the top page.
    /// </summary>
    void InitListDown()
    {
        if (_productObjList == null)
        {
            isMoving = false;
            return;
        }
        float topY = isNeedUpgrade ? 280 : 410;

        // Reaching the list end means the last page is already loaded.
        if (currDownIndexEx >= productList.Count - 1)
        {
            isMoving = false;
            return;
        }
        if (isMoving)
        {
            return;
        }
        isMoving = true;
        int beginIndex = currDownIndexEx + 1;
        // From the fourth page on (begin index above 32) the first page gets freed, so the
        // jump-to-top button is shown.
        if (beginIndex > maxlength * 2)
        {
            upBtn.gameObject.SetActive(true);
        }
        // Creates up to maxlength tiles from beginIndex, stopping at the list end. Add places them
        // at their product indices because the list length equals beginIndex here.
        for (int i = beginIndex; i < (productList.Count > beginIndex + maxlength ? beginIndex + maxlength : productList.Count); i++)
        {
            GameObject productGoodObj = Instantiate(ProductItem);
            productGoodObj.transform.parent = ProductItem.transform.parent;
            productGoodObj.transform.localScale = Vector3.one;
            productGoodObj.transform.localPosition = new Vector3(-768 + i % 4 * 512, topY - i / 4 * 590, 0);
            productGoodObj.name = productList[i].ID.ToString();
            _productObjList.Add(productGoodObj);
            // On the page's last created tile, currDownIndex takes the real last index while
            // currDownIndexEx takes the full page end. Example: 40 products with beginIndex 32
            // give 39 and 47.
            if (i == (productList.Count > beginIndex + maxlength ? beginIndex + maxlength - 1 : productList.Count - 1))
            {
                currDownIndex = productList.Count > beginIndex + maxlength ? beginIndex + maxlength - 1 : productList.Count - 1;
                currDownIndexEx = beginIndex + maxlength - 1;
                downPos = productGoodObj.transform.localPosition;
                DownObj.transform.localPosition = downPos;
            }
            int _index = i;
            UIEventListener.Get(productGoodObj).onClick += go =>
            {
                OnClickProduct(_index);
            };
        }
        StartCoroutine(ShowProductList(beginIndex));

        // Example: loads starting at 16, 32 and 48 raise currDownIndexEx to 31, 47 and 63; only
        // the third gives 63 - 0 >= 48, so tiles 0 to 15 are freed and currUpIndex becomes 16.
        if ((currDownIndexEx - currUpIndex) >= maxlength * 3)
        {
            for (int i = currUpIndex; i < currUpIndex + maxlength; i++)
            {
                if (_productObjList[i] != null)
                {
                    Destroy(_productObjList[i]);
                    if (textureLoader != null)
                    {
                        string key = productList[i].ImageData;

                        textureLoader.RemoveUrl(key);
                        textureLoader.DestroyTexture(key);
                    }
                    // Top entries are nulled, not removed, so later indices keep matching
                    // productList and InitListUp can refill them in place.
                    _productObjList[i] = null;
                }
            }
            currUpIndex = currUpIndex + maxlength;
            if (_productObjList[currUpIndex] != null)
            {
                upPos = _productObjList[currUpIndex].transform.localPosition;
            }
            TopObj.transform.localPosition = new Vector3(upPos.x, upPos.y + 180, upPos.z);
            MonoBehave.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// Activates tiles from inde up to end (0 means the end of the list) and starts their picture
    /// downloads. After one fixed update it unloads unused assets, hides the spinner and clears
    /// isMoving, which lets OnDragFinished act again.
    /// </summary>
    IEnumerator ShowProductList(int inde, int end = 0)
    {
        int count = end == 0 ? _productObjList.Count : end;
        Loading.SetActive(true);
        for (int i = inde; i < count; i++)
        {
            int index = i;
            GameObject item = _productObjList[index];
            if (item != null)
            {
                item.SetActive(true);
            }
        }
        LoadTexture(inde, end);
        yield return new WaitForFixedUpdate();

        MonoBehave.UnloadUnusedAssets();
        Loading.SetActive(false);
        isMoving = false;
    }

    /// <summary>
    /// Requests each live tile's picture by its ImageData url and fills in the tile's product data;
    /// null entries from freed pages are skipped.
    /// </summary>
    void LoadTexture(int inde, int end = 0)
    {
        int count = end == 0 ? _productObjList.Count : end;
        for (int i = inde; i < count; i++)
        {
            int index = i;
            GameObject item = _productObjList[index];
            if (item != null)
            {
                item.SetActive(true);
                string key = productList[index].ImageData;
                textureLoader.DownTexture(key, t =>
                    {
                        // A download can finish after a page trim destroyed the tile; Unity's null
                        // check on the destroyed object then skips it.
                        if (item != null)
                        {
                            item.GetComponent<ProductDataAdd>().SetTexture(t);
                        }
                    });

                item.GetComponent<ProductDataAdd>().Init(productList[index]);
            }
        }
    }

    /// <summary>
    /// Same as LoadTexture but walks the range from its end back to its start, so when paging
    /// upward the rows next to the tiles already shown are requested first.
    /// </summary>
    void LoadTextureEx(int inde, int end = 0)
    {
        int count = end == 0 ? _productObjList.Count : end;
        for (int i = count - 1; i >= inde; i--)
        {
            int index = i;
            GameObject item = _productObjList[index];
            if (item != null)
            {
                item.SetActive(true);
                string key = productList[index].ImageData;
                textureLoader.DownTexture(key, t =>
                    {
                        if (item != null)
                        {
                            item.GetComponent<ProductDataAdd>().SetTexture(t);
                        }
                    });

                item.GetComponent<ProductDataAdd>().Init(productList[index]);
            }
        }
    }

    /// <summary>
    /// Reverse-order counterpart of ShowProductList used by InitListUp; it likewise clears isMoving
    /// after one fixed update.
    /// </summary>
    IEnumerator ShowProductListEx(int inde, int end = 0)
    {
        int count = end == 0 ? _productObjList.Count : end;
        Loading.SetActive(true);
        for (int i = count - 1; i >= inde; i--)
        {
            int index = i;
            GameObject item = _productObjList[index];
            if (item != null)
            {
                item.SetActive(true);
            }
        }
        LoadTextureEx(inde, end);
        yield return new WaitForFixedUpdate();

        MonoBehave.UnloadUnusedAssets();
        Loading.SetActive(false);
        isMoving = false;
    }

    /// <summary>
    /// Frees all cached textures and unhooks the upgrade button.
    /// </summary>
    void OnDestroy()
    {
        if (textureLoader != null)
        {
            textureLoader.DestroyTexture();
            textureLoader = null;
        }
        RemoveEvent();
    }

    /// <summary>
    /// id is a position in _productObjList, not a product ID. Clicks are ignored while a search is
    /// active; otherwise the big-picture view gets the tile's current texture and its product data.
    /// </summary>
    void OnClickProduct(int id)
    {
        if (ProductManagerView.isSearchActive)
        {
            return;
        }
        ProductDataAdd tile = _productObjList[id].GetComponent<ProductDataAdd>();
        PageManage.instance.LoadBigPic(BigPicShowType.SystemProductLibrary, tile.image.mainTexture, tile.data);
    }

    void OnClickUpgradeButton()
    {
        // Records where the pay menu was opened from before showing it.
        PopPayView.lastPay = "SystemProduct";
        PopPayView.LoadPayMenu();
    }
}
