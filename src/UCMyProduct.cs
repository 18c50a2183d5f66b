/*
 * Shows the user's product images as a 4-column grid inside an NGUI scroll view and keeps only a
 * sliding window of item objects alive. Init fetches the list through Server.MyProducts, falling
 * back to Server.myProducts on failure, and UpdateProductList builds the first block of 16 items.
 * Dragging past an edge runs InitListDown or InitListUp. These add a block, drop the farthest
 * block once the window spans three blocks, and move the TopObj/DownObj markers. The isMoving flag
 * set by a page step is cleared only when the ShowProductList or ShowProductListEx coroutine
 * finishes, and the code keeps slot i of _productObjList paired with productList[i]. The upload
 * menu routes to photo capture, album or puzzle pickers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class UCMyProduct : MonoBehaviour
{
    public UIButton UploadButton, ShareButton;
    public GameObject ButtonMenu, colliderObj;
    public GameObject ProductItem;
    public UIScrollView ScrollView;
    /// <summary>
    /// One slot per product index, in productList order; slots above the live window hold null
    /// rather than being removed, so index arithmetic stays valid.
    /// </summary>
    private List<GameObject> _productObjList;
    public GameObject explainButton, explain;
    public GameObject NoInfo;//没有图片的提示
    public GameObject NoInfoData;
    /// <summary>
    /// Local positions of the first and last live items; TopObj sits 180 units above upPos and
    /// DownObj is placed at downPos.
    /// </summary>
    Vector3 upPos, downPos;
    public GameObject TopObj, DownObj;
    /// <summary>
    /// Block size: each load or trim step adds or removes 16 items, which is four rows of the
    /// 4-column grid.
    /// </summary>
    int maxlength = 16;
    /// <summary>
    /// Index of the first live item; it is set to 0 and only moves by maxlength, so it stays a
    /// multiple of 16.
    /// </summary>
    private int currUpIndex = 0;
    /// <summary>
    /// Index of the last item actually created in the window.
    /// </summary>
    private int currDownIndex = 0;
    /// <summary>
    /// End of the current block as if it were full, e.g. 31 when only items 16..19 exist;
    /// InitListDown compares it with productList.Count - 1 to stop paging, and the three-block trim
    /// test uses it.
    /// </summary>
    private int currDownIndexEx = 0;
    public UIButton upBtn;
    public GameObject Loading;

    public List<Product> productList = new List<Product>();

    /// <summary>
    /// Set when a page step starts and cleared at the end of ShowProductList/ShowProductListEx, so
    /// drags that finish during a step are ignored.
    /// </summary>
    bool isMoving = false;

    private TextureLoader textureLoader;

    public void Init()
    {

        bool isCh = Language.instance.language == LanguageType.Chinese;

        if (textureLoader == null)
        {
            // Created once and reused across list reloads; DestroyList(true) and OnDestroy release
            // it, and a later Init creates a new one.
            textureLoader = new TextureLoader(CachePath.TexturesCacheFile);
        }


        // A non-zero MainUserId or a non-Chinese language hides the Share button; Upload is
        // centered and the menu moved to match.
        if (Server.loginInfo.MainUserId != 0 || !isCh)
        {
            ShareButton.gameObject.SetActive(false);
            UploadButton.transform.localPosition = new Vector3(0, 0);
            ButtonMenu.transform.localPosition = new Vector3(0, -491);
        }

        // The "collider" sibling catches clicks outside the open menu and closes both.
        colliderObj = ButtonMenu.transform.parent.FindChild("collider").gameObject;
        colliderObj.SetActive(false);
        ButtonMenu.SetActive(false);

        UIEventListener.Get(colliderObj).onClick = delegate (GameObject go) {
            if (ButtonMenu.activeInHierarchy)
            {
                ButtonMenu.SetActive(false);
                colliderObj.SetActive(false);
            }
        };

        // The up button stays hidden until InitListDown has paged past two blocks.
        upBtn.gameObject.SetActive(false);
        EventDelegate.Set(upBtn.onClick, UpbuttonDown);
        RegisterEvent();
        IsUpadteProductList();
    }
    /// <summary>
    /// Jumps back to the top by rebuilding the first block from productList, discarding the current
    /// window.
    /// </summary>
    void UpbuttonDown()
    {
        upBtn.gameObject.SetActive(false);
        UpdateProductList();
    }

    public void IsUpadteProductList()
    {
        ConfirmData();
    }

    /// <summary>
    /// Destroys every item but keeps the list's slots, set to null, so Count is unchanged; only
    /// isTrue also frees the loaded textures. It then resets the markers and scroll position.
    /// </summary>
    public void DestroyList(bool isTrue = true)
    {
        if (_productObjList != null)
        {
            for (int i = 0; i < _productObjList.Count; i++)
            {
                Destroy(_productObjList[i]);
                _productObjList[i] = null;
            }
        }

        if (isTrue && textureLoader != null)
        {
            textureLoader.DestroyTexture();
            textureLoader = null;
        }

        TopObj.transform.localPosition = new Vector3(0, 533);
        DownObj.transform.localPosition = new Vector3(0, -656);
        ScrollView.ResetPosition();
        MonoBehave.UnloadUnusedAssets();
    }

    /// <summary>
    /// Clears the grid without freeing the texture cache, then asks the server for products; both
    /// callbacks fill productList, then either show NoInfo or rebuild the grid, and report the
    /// count to the ProductManagerView found in the scene.
    /// </summary>
    void ConfirmData()
    {
        DestroyList(false);
        NoInfo.SetActive(false);
        NoInfoData.SetActive(false);
        Server.MyProducts(string.Empty, 0, 0, 0, 0,
        delegate (ResultInfo<List<Product>> result)
        {
            productList = result.data;
            if (productList.Count == 0)
            {
                NoInfo.SetActive(true);
                ScrollView.ResetPosition();
            }
            else
            {
                UpdateProductList();
            }
            ProductManagerView view = FindObjectOfType(typeof(ProductManagerView)) as ProductManagerView;
            view.SetProductCount(productList.Count);
        },
        (string fail) =>
        {
            MNP.ShowRadioMessage(Language.instance.language == LanguageType.Chinese ? "提示" : "Notice", fail, "确定");
            // On failure the list in Server.myProducts is used instead, so the grid can still show
            // data.
            productList = Server.myProducts;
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
                ScrollView.ResetPosition();
            }
            else
            {
                UpdateProductList();
            }
            ProductManagerView view = FindObjectOfType(typeof(ProductManagerView)) as ProductManagerView;
            view.SetProductCount(productList.Count);
        });
    }

    /// <summary>
    /// Menu buttons are found by child name under ButtonMenu; EventDelegate.Set replaces any
    /// earlier handler, so repeated Init calls do not stack them.
    /// </summary>
    void RegisterEvent()
    {
        UIButton buttonTakePhoto = ButtonMenu.transform.FindChild("takephoto").GetComponent<UIButton>();
        UIButton buttonAlbum = ButtonMenu.transform.FindChild("album").GetComponent<UIButton>();
        UIButton buttonPuzzle = ButtonMenu.transform.FindChild("Puzzle").GetComponent<UIButton>();
        EventDelegate.Set(UploadButton.onClick, OnClickUploadButton);
        EventDelegate.Set(ShareButton.onClick, OnClickShareButton);
        EventDelegate.Set(buttonTakePhoto.onClick, OnClickTakePhoto);
        EventDelegate.Set(buttonAlbum.onClick, OnClickAlbum);
        EventDelegate.Set(buttonPuzzle.onClick, PuzzleClick);
    }

    /// <summary>
    /// Mirrors RegisterEvent so OnDestroy detaches the same handlers.
    /// </summary>
    void RemoveEvent()
    {
        UIButton buttonTakePhoto = ButtonMenu.transform.FindChild("takephoto").GetComponent<UIButton>();
        UIButton buttonAlbum = ButtonMenu.transform.FindChild("album").GetComponent<UIButton>();
        UIButton buttonPuzzle = ButtonMenu.transform.FindChild("Puzzle").GetComponent<UIButton>();
        EventDelegate.Remove(UploadButton.onClick, OnClickUploadButton);
        EventDelegate.Remove(ShareButton.onClick, OnClickShareButton);
        EventDelegate.Remove(buttonTakePhoto.onClick, OnClickTakePhoto);
        EventDelegate.Remove(buttonAlbum.onClick, OnClickAlbum);
        EventDelegate.Remove(buttonPuzzle.onClick, PuzzleClick);
    }

    /// <summary>
    /// Rebuilds the grid from index 0: destroys current items, creates up to maxlength new ones,
    /// sets currUpIndex to 0 and the down indexes for the first block, then shows and textures them
    /// via ShowProductList.
    /// </summary>
    public void UpdateProductList()
    {
        // NoInfoData, not NoInfo, is the message shown when this rebuild finds no products.
        if (productList.Count != 0)
        {
            NoInfo.SetActive(false);
            NoInfoData.SetActive(false);
        }
        else
        {
            NoInfo.SetActive(false);
            NoInfoData.SetActive(true);
            ScrollView.ResetPosition();
        }

        if (_productObjList != null)
        {
            for (int i = 0; i < _productObjList.Count; i++)
            {
                Destroy(_productObjList[i]);
            }
        }

        MonoBehave.UnloadUnusedAssets();
        // A fresh list replaces the old one, dropping any null slots left by trimming.
        _productObjList = new List<GameObject>();

        for (int i = 0; i < (productList.Count > maxlength ? maxlength : productList.Count); i++)
        {
            GameObject item = Instantiate(ProductItem);
            item.transform.parent = ProductItem.transform.parent;
            item.transform.localScale = Vector3.one;
            // Grid placement used throughout: column i % 4 steps 512 units from x = -768, row i /
            // 4 steps 590 units down from y = 350. Example: i = 5 gives column 1, row 1, so (-256,
            // -240).
            item.transform.localPosition = new Vector3(-768 + i % 4 * 512, 350 - i / 4 * 590, 0);
            item.name = productList[i].ID.ToString();
            _productObjList.Add(item);

            if (i == 0)
            {
                currUpIndex = i;
                upPos = item.transform.localPosition;
                TopObj.transform.localPosition = new Vector3(upPos.x, upPos.y + 180, upPos.z);
            }
            // For the last created item, currDownIndexEx is set to 15 even with fewer items, so
            // InitListDown stops at once when productList has 16 or fewer entries.
            if (i == (productList.Count > maxlength ? maxlength - 1 : productList.Count - 1))
            {
                currDownIndex = i;
                currDownIndexEx = maxlength - 1;
                // DownObj goes to a fixed spot here rather than to the last item.
                downPos = new Vector3(0, -656);
                DownObj.transform.localPosition = downPos;
            }
            // Copy of i so each click closure keeps its own index instead of the loop variable's
            // final value.
            int index = i;
            UIEventListener.Get(item).onClick += delegate (GameObject go) {
                OnClickProduct(index);
            };

        }
        // ShowProductList(0, 0) covers the whole list, since an end of 0 stands for
        // _productObjList.Count.
        StartCoroutine(ShowProductList(0, 0));
        ScrollView.ResetPosition();
    }

    /// <summary>
    /// Appends the next up to 16 items after the current last slot and shows only the new ones; the
    /// window indexes and markers are left unchanged.
    /// </summary>
    void InitList()//list增加
    {
        if (_productObjList == null) return;
        int count = _productObjList.Count;
        for (int i = _productObjList.Count; i < (productList.Count > count + maxlength ? count + maxlength : productList.Count); i++)
        {
            GameObject item = Instantiate(ProductItem);
            item.transform.parent = ProductItem.transform.parent;
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = new Vector3(-768 + i % 4 * 512, 350 - i / 4 * 590, 0);
            item.name = productList[i].ID.ToString();
            _productObjList.Add(item);
            int index = i;
            UIEventListener.Get(item).onClick += delegate (GameObject go) {
                OnClickProduct(index);
            };
        }
        StartCoroutine(ShowProductList(count, 0));
    }

    void OnEnable()
    {
        // Paired with OnDisable so a disabled panel ignores drags and re-enabling does not add a
        // second handler.
        ScrollView.onDragFinished += OnDragFinished;
    }

    void OnDisable()
    {
        ScrollView.onDragFinished -= OnDragFinished;
    }

    void OnDragFinished()
    {
        //判断是上拉还是下拉
        ScrollView.UpdateScrollbars(true);
        if (isMoving) return;
        // RestrictWithinBounds reports whether the content had to be pulled back inside the panel,
        // i.e. the drag went past an end; only then is the offset checked.
        bool restrictive = ScrollView.RestrictWithinBounds(false);
        Vector3 positionOffset = ScrollView.panel.CalculateConstrainOffset(ScrollView.bounds.min, ScrollView.bounds.min);
        if (restrictive)
        {
            if (positionOffset.y > 2000)   //最上面
            {
                InitListUp();
            }

            if (positionOffset.y <= 1)   //最下面
            {
                InitListDown();
            }
        }
    }

    /// <summary>
    /// Restores the 16 items just above currUpIndex, re-creating only null slots, then moves
    /// currUpIndex and TopObj up and shows them in reverse order. Once the window spans three
    /// blocks, it trims the bottom block by removing its slots from the list end.
    /// </summary>
    void InitListUp()  //列表上移
    {
        if (_productObjList == null)
        {
            isMoving = false;
            return;
        }
        if (currUpIndex == 0)
        {
            isMoving = false;
            return;
        }
        if (isMoving) return;
        isMoving = true;

        // When currUpIndex is 16, this step reaches index 0, so the up button is no longer needed.
        if (currUpIndex <= maxlength)
        {
            upBtn.gameObject.SetActive(false);
        }

        // Because currUpIndex is a non-zero multiple of maxlength here, i never drops below 0.
        for (int i = currUpIndex - 1; i >= currUpIndex - maxlength; i--)
        {
            if (_productObjList[i] == null)
            {
                GameObject item = Instantiate(ProductItem);
                item.transform.parent = ProductItem.transform.parent;
                item.transform.localScale = Vector3.one;
                item.transform.localPosition = new Vector3(-768 + i % 4 * 512, 350 - i / 4 * 590, 0);
                item.name = productList[i].ID.ToString();
                _productObjList[i] = item;
                int _index = i;
                UIEventListener.Get(item).onClick += delegate (GameObject go) {
                    OnClickProduct(_index);
                };
            }
        }

        currUpIndex -= maxlength;
        upPos = _productObjList[currUpIndex].transform.localPosition;
        TopObj.transform.localPosition = new Vector3(upPos.x, upPos.y + 180, upPos.z);
        StartCoroutine(ShowProductListEx(currUpIndex, currUpIndex + maxlength));

        // Worked case: three downward steps leave items 16..63; going up restores 0..15, the span
        // 63 - 0 = 63 is at least 48, so index = 48, items 63 down to 48 are removed, and
        // currDownIndex = currDownIndexEx = 47.
        if (currDownIndexEx - currUpIndex >= maxlength * 3)
        {
            int index = currDownIndexEx + 1 - maxlength;
            // Removing from the tail downward leaves lower indexes unchanged, so slots still match
            // productList; each removed item's texture is also released from the loader.
            for (int i = currDownIndex; i >= index; i--)   //销毁下面的
            {
                if (_productObjList[i] != null)
                {
                    Destroy(_productObjList[i]);
                    if (textureLoader != null)
                    {
                        string serverPath = productList[i].ImageData;
                        textureLoader.RemoveUrl(serverPath);
                        textureLoader.DestroyTexture(serverPath);
                    }
                    _productObjList.Remove(_productObjList[i]);
                }
            }
            currDownIndex = index - 1;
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
    /// Appends the next block after currDownIndexEx, moves DownObj to its last item and shows it.
    /// When the window spans three blocks, it destroys the top block but leaves those slots as
    /// nulls so later indexes do not shift.
    /// </summary>
    void InitListDown()//列表下移
    {
        if (_productObjList == null)
        {
            isMoving = false;
            return;
        }
        // currDownIndexEx can point past the list end, which is what stops paging after a partial
        // last block.
        if (currDownIndexEx >= productList.Count - 1)
        {
            isMoving = false;
            return;
        }
        if (isMoving) return;
        isMoving = true;

        int index = currDownIndexEx + 1;
        // The up button appears from the fourth block on, when the new block starts at index 48.
        if (index > maxlength * 2)
        {
            upBtn.gameObject.SetActive(true);
        }

        for (int i = index; i < (productList.Count > index + maxlength ? index + maxlength : productList.Count); i++)
        {
            GameObject item = Instantiate(ProductItem);
            item.transform.parent = ProductItem.transform.parent;
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = new Vector3(-768 + i % 4 * 512, 350 - i / 4 * 590, 0);
            item.name = productList[i].ID.ToString();
            _productObjList.Add(item);

            if (i == (productList.Count > index + maxlength ? index + maxlength - 1 : productList.Count - 1))
            {
                currDownIndex = productList.Count > index + maxlength ? index + maxlength - 1 : productList.Count - 1;
                // As in UpdateProductList, currDownIndexEx assumes a full block: index 16 with 20
                // products gives currDownIndex 19 but currDownIndexEx 31.
                currDownIndexEx = index + maxlength - 1;
                downPos = item.transform.localPosition;
                DownObj.transform.localPosition = downPos;
            }
            int _index = i;
            UIEventListener.Get(item).onClick += delegate (GameObject go) {
                OnClickProduct(_index);
            };
        }
        // Only the new items, from index to the end of the list, are shown and textured.
        StartCoroutine(ShowProductList(index));

        // Example: after the third step (index 48, currDownIndexEx 63, currUpIndex 0) the span is
        // 63, so items 0..15 are destroyed and currUpIndex becomes 16.
        if (currDownIndexEx - currUpIndex >= maxlength * 3)
        {
            for (int i = currUpIndex; i < currUpIndex + maxlength; i++)
            {
                if (_productObjList[i] != null)
                {
                    Destroy(_productObjList[i]);

                    if (textureLoader != null)
                    {
                        string serverPath = productList[i].ImageData;
                        textureLoader.RemoveUrl(serverPath);
                        textureLoader.DestroyTexture(serverPath);
                    }

                    _productObjList[i] = null;
                }
            }

            currUpIndex += maxlength;
            if (_productObjList[currUpIndex] != null)
            {
                upPos = _productObjList[currUpIndex].transform.localPosition;
            }
            TopObj.transform.localPosition = new Vector3(upPos.x, upPos.y + 180, upPos.z);
            MonoBehave.UnloadUnusedAssets();
        }

    }

    /// <summary>
    /// Activates slots in [inde, end), where end 0 means the list end, and starts their texture
    /// loads. After one fixed-update step it hides Loading and clears isMoving, ending the page
    /// step.
    /// </summary>
    IEnumerator ShowProductList(int inde, int end = 0)//遮住，防止花屏
    {
        int _count = end == 0 ? _productObjList.Count : end;
        Loading.SetActive(true);
        for (int i = inde; i < _count; i++)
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
    /// For each live item in the range, requests its image by the ImageData path and fills the
    /// item's ProductDataAdd with its product record; null slots from trimming are skipped.
    /// </summary>
    void LoadTexture(int inde, int end = 0)
    {
        int _count = end == 0 ? _productObjList.Count : end;
        for (int i = inde; i < _count; i++)
        {
            int index = i;
            GameObject item = _productObjList[index];
            if (item != null)
            {
                item.SetActive(true);
                string serverPath = productList[index].ImageData;

                textureLoader.DownTexture(serverPath,
                (k) =>
                {
                    // Unity's overloaded null check is false for an item destroyed by trimming
                    // before its download finished, so that texture is not applied.
                    if (item != null)
                    {
                        item.GetComponent<ProductDataAdd>().SetTexture(k);
                    }
                });
                item.GetComponent<ProductDataAdd>().Init(productList[index]);
            }
        }
    }

    /// <summary>
    /// Same as LoadTexture but walks from the last index down, so in an upward step the rows next
    /// to the block already on screen are requested first.
    /// </summary>
    void LoadTextureEx(int inde, int end = 0)
    {
        int _count = end == 0 ? _productObjList.Count : end;
        for (int i = _count - 1; i >= inde; i--)
        {
            int index = i;
            GameObject item = _productObjList[index];
            if (item != null)
            {
                item.SetActive(true);
                string serverPath = productList[index].ImageData;

                textureLoader.DownTexture(serverPath,
                (k) =>
                {
                    if (item != null)
                    {
                        item.GetComponent<ProductDataAdd>().SetTexture(k);
                    }
                });
                item.GetComponent<ProductDataAdd>().Init(productList[index]);
            }
        }
    }

    /// <summary>
    /// Reverse-order counterpart of ShowProductList used by InitListUp; it also clears isMoving.
    /// </summary>
    IEnumerator ShowProductListEx(int inde, int end = 0)
    {
        int _count = end == 0 ? _productObjList.Count : end;
        Loading.SetActive(true);
        for (int i = _count - 1; i >= inde; i--)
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
    /// id is the position in productList/_productObjList, not the product's ID; the already shown
    /// texture and the item's product data go to the big-picture page, and clicks are ignored while
    /// a search is active.
    /// </summary>
    void OnClickProduct(int id)
    {
        if (ProductManagerView.isSearchActive) return;
        ProductDataAdd data = _productObjList[id].GetComponent<ProductDataAdd>();
        PageManage.instance.LoadBigPic(BigPicShowType.MyProductLibrary, data.image.mainTexture, data.data);
    }
    /// <summary>
    /// Toggles the menu and its click-catcher together.
    /// </summary>
    void OnClickUploadButton()
    {
        bool isActive = !ButtonMenu.activeSelf;
        ButtonMenu.SetActive(isActive);
        colliderObj.SetActive(isActive);
    }
    /// <summary>
    /// Switches to the delete-product panel and hides the product manager.
    /// </summary>
    void OnClickShareButton()
    {
        PageManage.instance.LoadDeleteProduct(PanelDisplayType.Show);
        PageManage.instance.LoadProductManager(PanelDisplayType.Hide);
    }
    void OnClickTakePhoto()
    {
        ButtonMenu.SetActive(false);
        colliderObj.SetActive(false);
        TakePhotoControl.Instance.TakePhotoHandle(TakePhotoType.ProductAdd);
    }

    void OnClickAlbum()
    {
        ButtonMenu.SetActive(false);
        colliderObj.SetActive(false);
        // Helper.PlatformJudge chooses between the single album picker and the multi picker; only
        // the multi-picker path shows a preloader.
        if (Helper.PlatformJudge())
        {
            TakePhotoControl.Instance.SelectFromAlbumHandle(TakePhotoType.ProductAdd);
        }
        else
        {
            TakePhotoControl.Instance.PhotoPickerMultHandle(2, 1);
            string msg = Language.GetText("loding");
            string msg1 = Language.GetText("uploadImage");
            MNP.ShowPreloader(msg, msg1);
        }
    }
    /// <summary>
    /// The first use shows the explanation and saves the flag at once, so later clicks go straight
    /// to the picker; for that first use, the picker opens from WaitInit after the explanation is
    /// closed.
    /// </summary>
    void PuzzleClick()
    {
        ButtonMenu.SetActive(false);
        colliderObj.SetActive(false);
        IsFirstExplain isFirst = LocalFile.GetIsFirstExplain();
        if (!isFirst.IsFirst)
        {
            explain.SetActive(true);
            isFirst.IsFirst = true;
            LocalFile.SaveIsFirstExplain(isFirst);
            UIEventListener.Get(explainButton).onClick = delegate (GameObject go) {
                Destroy(explain);
                StartCoroutine(WaitInit());
            };
        }
        else
        {
            if (Helper.PlatformJudge())
            {
                TakePhotoControl.Instance.SelectFromAlbumHandle(TakePhotoType.Puzzle);
            }
            else
            {
                TakePhotoControl.Instance.PhotoPickerMultHandle(0, 5);
                string msg = Language.GetText("loding");
                string msg1 = Language.GetText("uploadImage");
                MNP.ShowPreloader(msg, msg1);
            }
        }

    }
    /// <summary>
    /// Waits 0.1 s after the explanation is destroyed, since Destroy takes effect at the end of the
    /// frame, then opens the puzzle picker the same way PuzzleClick's else branch does.
    /// </summary>
    IEnumerator WaitInit()
    {
        yield return new WaitForSeconds(0.1f);
        if (Helper.PlatformJudge())
        {
            TakePhotoControl.Instance.SelectFromAlbumHandle(TakePhotoType.Puzzle);
        }
        else
        {
            TakePhotoControl.Instance.PhotoPickerMultHandle(0, 5);
            string msg = Language.GetText("loding");
            string msg1 = Language.GetText("uploadImage");
            MNP.ShowPreloader(msg, msg1);
        }

    }
}
