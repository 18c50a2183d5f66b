/*
 * Shows products as pages of eight tiles (four by two) on a strip that Update slides toward
 * targetX. Buttons or horizontal swipes change the page. StartLoadTile creates a page's tiles
 * lazily, one every 0.1 s, and keeps them keyed by product index for reuse. Each tile downloads
 * its image, keeps its aspect ratio, and on click raises OnTileClick with its texture and product
 * and moves the highlight.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class UCStoneList : MonoBehaviour {

    public GameObject tileItem;
    public NGUIButton leftButton;
    public NGUIButton rightButton;
	public GameObject dragBg;

    /// <summary>
    /// Keyed by index in _productList, so a page that was already built is not created again.
    /// </summary>
    Dictionary<int,GameObject> _productObjList =new Dictionary<int, GameObject>();
	private TextureLoader loader;

    int totalPage=1;
    int curPage=1;
    /// <summary>
    /// Replaced in Awake by the panel width; one page is this wide.
    /// </summary>
    float width=1580;
    private int selectIndex=-1;

    public Action<Texture, Product> OnTileClick;

    private List<Product> _productList;
    private Transform parent;
	private float targetX;
    private GameObject selectObj;
    /// <summary>
    /// Holds the button colour from before the last highlight, so it can be restored on unselect.
    /// </summary>
    private Color defaultColor;

    void Awake(){
        loader= new TextureLoader(CachePath.TexturesCacheFile);
        leftButton.OnClick += LeftButtonClick;
        rightButton.OnClick += RightButtonClick;
        DisablePageButton();

        parent = tileItem.transform.parent;
		UIEventListener.Get (dragBg).onDrag += DragEventHandle;
		width = parent.GetComponentInParent<UIPanel> ().width;
    }

    private void RightButtonClick()
    {
        if (curPage >= totalPage)
            return;
        UpdateTileList(curPage + 1);
        StartCoroutine(StartLoadTile(curPage));
    }

    private void LeftButtonClick()
    {
        if (curPage == 1)
            return;
        UpdateTileList(curPage - 1);
        StartCoroutine(StartLoadTile(curPage));
    }

    public void Init(List<Product> productList)
    {
        ShowTileList(productList);
    }

    public void ShowTileList(List<Product> productList,int index=0)
    {
        ClearTileList();
        if (productList == null)
            return;
        _productList = productList;
        int listCount = productList.Count;
        // Rounds up to whole pages, e.g. 17 products give 16/8+1 = 3; an empty list gives -1/8+1 =
        // 1, since integer division truncates toward zero.
        totalPage = (listCount - 1) / 8 + 1;
        selectIndex = index;
        // Opens on the page that holds the selected index, e.g. index 9 is on page 2.
        curPage = selectIndex / 8 + 1;

        UpdateTileList(curPage);
        StartCoroutine(StartLoadTile(curPage));
    }

    private void UpdateTileList(int page)
    {
        curPage = page;
        // Page 3 with width 1580 slides the strip to -3160.
        targetX = (page - 1) * -width;
		SetPageButton();
    }

    IEnumerator StartLoadTile(int page)
    {
        float posX = -510;
        float posY = 300;
        float spaceX = 340;
        float spaceY = 380;
        int startIndex = ((page - 1) * 8);
        // Tiles are placed at page offsets inside the strip, so after the strip slides by
        // -(page-1)*width they land at posX on screen.
        float startX = posX + (curPage - 1) * width;
        for (int i = 0; i < 8; i++)
        {
            int listIndex = i + startIndex;
            // Finding an existing tile means the page was already built, so the coroutine ends.
            if (_productObjList.ContainsKey(listIndex))
            {
                yield break;
            }
            if (_productList.Count - 1 < listIndex)
            {           
                break;
            }

            GameObject obj = Instantiate(tileItem);
            obj.SetActive(true);
            obj.transform.parent = parent;
            // i%4 picks the column and i/4 the row, e.g. i=5 sits at (startX+340, 300-380).
            obj.transform.localPosition = new Vector3(startX + (i % 4) * spaceX, posY - (i / 4) * spaceY, 0);
            obj.transform.localScale = Vector3.one;
            Product data = _productList[listIndex];
            obj.GetComponentInChildren<UILabel>().text = data.Name + "(" + data.Width + "*" + data.Height + ")";
            obj.GetComponent<UITexture>().color=Color.white;

            SetTileObjClickEvent(obj, listIndex);
            LoadTexture(listIndex, obj);

			// Restores the highlight when the selected product's tile is created later.
			if (listIndex == selectIndex) {
				selectObj=obj;
                SetButtonSelectState(obj, true);
			}

            _productObjList.Add(listIndex,obj);

            yield return new WaitForSeconds(0.1f);
        }
    }

    private void LoadTexture(int index, GameObject obj)
    {
        Product info = _productList[index];
        loader.DownTexture(info.ImageData, image =>
        {
            // Skips the update if the list or the tile was destroyed before the download finished.
            if (this && obj != null)
            {
                UITexture uitex = obj.GetComponent<UITexture>();
                if (uitex != null)
                {
                    AdaptiveUITexture(uitex, image);
                }
            }
        });
    }

    private void SetTileObjClickEvent(GameObject obj, int index)
    {
        Action clickAction = () =>
        {
            // Raises the callback before the selection fields change; it reads the tile's current
            // texture through _productObjList.
            ClickTileHandle(index);
			selectIndex = index;
            SetButtonSelectState(selectObj, false);
            SetButtonSelectState(obj, true);
            selectObj = obj;
        };
        NGUIButton button = obj.GetComponentInChildren<NGUIButton>();
        button.OnClick += clickAction;
		UIEventListener.Get(button.gameObject).onDrag+= DragEventHandle;
    }

	void DragEventHandle(GameObject obj, Vector2 delta)
    {
        // isMove is static, so it is shared by every instance; swipes are ignored while any strip
        // is still sliding.
        if (isMove)
            return;
		// Only a mainly horizontal drag of at least 6 units changes the page; a negative x goes to
		// the next page.
		if (Mathf.Abs (delta.y) > Mathf.Abs (delta.x))
			return;
		if (Mathf.Abs (delta.x) < 6f)
			return;
        if (delta.x<0)
            RightButtonClick();
        else
            LeftButtonClick();
	}

    private void SetButtonSelectState(GameObject obj,bool status)
    {
        if (obj == null)
            return;
        NGUIButton button = obj.GetComponentInChildren<NGUIButton>();
        if (status)
        {
            // Highlights by copying the pressed colour into defaultColor and saves the old value
            // in the shared defaultColor field.
            defaultColor = button.UIButton.defaultColor;
            button.UIButton.defaultColor = button.UIButton.pressed;
        }
        else
        {
            button.UIButton.defaultColor = defaultColor;
        }
    }

    private void ClickTileHandle(int index)
    {
        if (OnTileClick != null)
            OnTileClick(_productObjList[index].GetComponent<UITexture>().mainTexture, _productList[index]);
    }

    private void ClearTileList()
    {
        foreach (GameObject obj in _productObjList.Values)
        {
            Destroy(obj);
        }
        _productObjList.Clear();
        DisablePageButton();
    }

    private void AdaptiveUITexture(UITexture uitex, Texture2D image)
    {
        uitex.mainTexture=image;
        // Shrinks the shorter side so the widget matches the image aspect, e.g. a 300x300 widget
        // with a 400x200 image becomes 300x150.
        if (image.width > image.height)
        {
            uitex.height = (int)(image.height * uitex.width * 1f / image.width);
        }
        else
        {
            uitex.width = (int)(image.width * uitex.height * 1f / image.height);
        }
    }

	void DisablePageButton()
	{
		SetButtonActive (leftButton.gameObject, false);
		SetButtonActive (rightButton.gameObject, false);
	}

	void SetPageButton()
	{
		// Hides the left button on page 1 and the right button on the last page.
		SetButtonActive (leftButton.gameObject, (curPage != 1));
		SetButtonActive (rightButton.gameObject, (curPage != totalPage));
	}

	void SetButtonActive(GameObject obj,bool value)
	{
        obj.SetActive(value);
	}

    void Update()
    {
        // Moves 8*deltaTime of the remaining distance each frame and snaps to the target within
        // 0.1, so isMove becomes false.
        float lerpX = Mathf.Lerp(parent.localPosition.x, targetX, (Time.deltaTime) * 8);
        if (Mathf.Abs(lerpX - targetX) < 0.1f)
        {
            lerpX = targetX;
        }
        isMove= lerpX != targetX;
        // Only x is kept; the strip's y and z are always reset to 0.
        parent.localPosition = new Vector3(lerpX,0,0);
    }
    static bool isMove=false;
}
