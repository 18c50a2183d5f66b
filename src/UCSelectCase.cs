/*
 * Builds a two-column grid of _caseCount copies of a template item and lets the user toggle each
 * one as checked. The title shows how many are checked. Update compares the scroll position with
 * _curfreshIndex and asks ShowTexture for the next group of items; LoadTexture only waits 0.1 s.
 * Start runs Init, RegisterEvent and UpdateCaseList in that order, because the title needs the
 * check list and ShowTexture needs _caseObjList.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UCSelectCase : MonoBehaviour {

    public UIButton DeleteButton;
    public UIButton CancelButton;

    public GameObject CaseItem;
    public UIScrollView ScrollView;
    public UILabel title;

    private List<GameObject> _caseObjList;
    private List<int> _checkIDList;
    /// <summary>
    /// Last item index already passed to ShowTexture.
    /// </summary>
    private int _curfreshIndex;

    private int _spaceY=700;
    private int _caseCount=20;
    private int _colCount=2;
    private int _rowCount=2;

    void Start()
    {
        Init();
        RegisterEvent();
        UpdateCaseList();
    }

    void Init()
    {
        _checkIDList = new List<int>();
        SetTitle();
    }

    void Update () {
        // Turns scroll height into a row count, e.g. y=1400 gives 2 rows; 2*2+2*2=8 is above
        // _curfreshIndex=3, so items from 4 are requested.
        int mayShowItem = (int)(ScrollView.transform.localPosition.y / _spaceY);
        if ((mayShowItem * _colCount + _colCount * _rowCount) > _curfreshIndex)
        {
                ShowTexture(_curfreshIndex + 1);
        }
	}

    void ShowTexture(int startIndex)
    {
        for (int i = startIndex; i < startIndex + _colCount * _rowCount && i < _caseObjList.Count;i++ )
        {
            StartCoroutine(LoadTexture(_caseObjList[i], string.Empty));
        }
        // The next group ends here, e.g. startIndex 0 gives 3; Update then asks for index 4.
        _curfreshIndex = startIndex + _colCount * _rowCount-1;
        Debug.Log(_curfreshIndex);
    }

    IEnumerator LoadTexture(GameObject item, string imageUrl)
    {
        yield return new WaitForSeconds(0.1f);
    }

    void RegisterEvent()
    {	
		EventDelegate.Set(DeleteButton.onClick, OnClickDeleteButton);
		EventDelegate.Set(CancelButton.onClick, OnClickCancelButton);
	}

	void RemoveEvent()
	{
		EventDelegate.Remove(DeleteButton.onClick, OnClickDeleteButton);
		EventDelegate.Remove(CancelButton.onClick, OnClickCancelButton);
	}

    void UpdateCaseList()
    {
        float panelW = ScrollView.panel.width;
        // Splits the spare width into equal gaps around 900-wide items, e.g. panel 2000 gives gaps
        // of about 66.7, step 966.7 and startX about -483.3.
        float spaceX=(panelW-900*_colCount)/(_colCount+1);
        float offsetX = spaceX + 900;
        float startX = -(panelW*0.5f-(spaceX*2+900)*0.5f );
        _caseObjList = new List<GameObject>();
        for (int i = 0; i < _caseCount;i++ )
        {
            GameObject item = Instantiate(CaseItem);
            item.transform.parent = CaseItem.transform.parent;
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = new Vector3(startX+(i%_colCount)*offsetX, 300-(i/_colCount)*_spaceY,0);
            _caseObjList.Add(item);

            // Copying i gives each click handler its own index instead of the loop's final value.
            int index = i;
            UIEventListener.Get(item).onClick += delegate(GameObject go)
            {
                OnClickCase(go,index);
            };
        }
        StartCoroutine(ShowCaseList());

        ShowTexture(0);
    }

    IEnumerator ShowCaseList()
    {
        for (int i = 0; i < _caseObjList.Count;i++ )
        {
            GameObject item = _caseObjList[i];
            item.SetActive(true);
            yield return new WaitForSeconds(0.05f);
        }
    }

    /// <summary>
    /// Undoes the button delegates added by RegisterEvent.
    /// </summary>
    void OnDestroy()
    {
        RemoveEvent();
    }

    /// <summary>
    /// Toggles the id in _checkIDList and swaps the sprite on the item's "check" child to match.
    /// </summary>
    void OnClickCase(GameObject item,int id)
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

    void SetTitle()
    {
        // The localized "selectCase" text is used as a format string with the checked count as its
        // argument.
        title.text = string.Format(Language.GetText("selectCase"), _checkIDList.Count);
    }

    void OnClickDeleteButton()
    {

    }

    void OnClickCancelButton()
    {

    }
}
