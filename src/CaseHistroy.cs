/// <summary>
/// 案例历史
/// </summary>
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Lists the share records of one case, in rows cloned from the obj template. The first 10 rows are
/// built on load and later batches of 10 are added when a scroll drag finishes.
/// </summary>
public class CaseHistroy : MonoBehaviour {

    public UIButton closeBut;
    public GameObject noinfo;
    public GameObject obj;
    List<ShareList>  data;
    public UIScrollView ScrollView;
    public GameObject notiy;
    public GameObject bg;
    List<GameObject> _productObjList;
    /// <summary>
    /// Size of every batch of rows, both in UpdateList and in each InitList call.
    /// </summary>
    int maxlength=10;
    void Start()
    {
        RegisterEvent();
    }
    /// <summary>
    /// 初始化获取数据
    /// </summary>
    /// <param name="caseId"></param>
    public void Init(int caseId)
    {
        Server.SharedList(caseId, (ResultInfo<List<ShareList>> result) =>
        {
            data = result.data;
            // Example: with 25 records, notiy is shown, bg is made 960 high and only the first 10
            // rows are built at this point.
            if (data.Count > maxlength)
            {
                notiy.SetActive(true);
                bg.GetComponent<UISprite>().height = 960;
            }
            if (data.Count == 0)
            {
                noinfo.SetActive(true);
            }
            else
            {
                UpdateList();
            }
        }, (fail) =>
        {
            noinfo.SetActive(true);
            var _title = Language.instance.language == LanguageType.Chinese ? "提示" : "Notice";
            MNP.ShowRadioMessage(_title, fail, "确定", null);
        });
    }
    /// <summary>
    /// 更新UI
    /// </summary>
    void UpdateList()
    {
        ScrollView.ResetPosition();
        // The template is switched on while it is cloned so that the copies start active, then
        // hidden again at the end.
        obj.SetActive(true);
        _productObjList = new List<GameObject>();
        for (int i = 0; i < (data.Count > maxlength ? maxlength : data.Count); i++)
        {
            GameObject newData = GameObject.Instantiate(obj);
            newData.transform.parent = obj.transform.parent;
            newData.transform.localScale = Vector3.one;
            // Rows are spaced 70 units apart starting at y = 350, so row 3 sits at y = 140.
            newData.transform.localPosition = new Vector3(0, 350 - i * 70, 0);
            _productObjList.Add(newData);
            // SetData looks up the row by index in _productObjList, so the row has to be added
            // before this call.
            SetData(i);
        }
        obj.SetActive(false);
    }
    void OnEnable()
    {
        ScrollView.onDragFinished += OnDragFinished;
    }
    void OnDisable()
    {
        ScrollView.onDragFinished -= OnDragFinished;
    }
    void OnDragFinished()
    {
        ScrollView.UpdateScrollbars(true);
        // InitList runs when the y component of the constrain offset is zero or negative.
        Vector3 offset = ScrollView.panel.CalculateConstrainOffset((Vector2)ScrollView.bounds.min, (Vector2)ScrollView.bounds.min);
        if (offset.y <= 0)
        {
            InitList();
        }
    }
    /// <summary>
    /// 加载数据
    /// </summary>
    void InitList()
    {
        // No batch is added until UpdateList has created the list.
        if (_productObjList == null) return;
        obj.SetActive(true);
        int tIndex = _productObjList.Count;
        // The loop continues from the number of rows already built. With 25 records, the first
        // call builds rows 10 to 19, the second builds 20 to 24, and later calls build nothing.
        for (int i = tIndex; i < (data.Count > tIndex + maxlength ? tIndex + maxlength : data.Count); i++)
        {
            GameObject newData = GameObject.Instantiate(obj);
            newData.transform.parent = obj.transform.parent;
            newData.transform.localScale = Vector3.one;
            newData.transform.localPosition = new Vector3(0, 350 - i * 70, 0);
            _productObjList.Add(newData);
            SetData(i);
        }
        obj.SetActive(false);
    }
    
    void SetData(int _index)
    {
        // CreateTime is parsed by DateTime.Parse and shown as year年MM月dd日HH:mm, with month, day,
        // hour and minute padded to two digits.
        DateTime _date = DateTime.Parse(data[_index].CreateTime);
        _productObjList[_index].transform.FindChild("time").GetComponent<UILabel>().text = _date.Year + "年" + _date.Month.ToString("00") + "月" + _date.Day.ToString("00") + "日" + _date.Hour.ToString("00") + ":" + _date.Minute.ToString("00");
        _productObjList[_index].transform.FindChild("path").GetComponent<UILabel>().text = data[_index].Platform;
        _productObjList[_index].transform.FindChild("info").GetComponent<UILabel>().text = data[_index].SharedTarget;
    }
	void RegisterEvent()
	{
		// Set replaces any delegates already on the button; RemoveEvent in OnDestroy takes this
		// one off again.
		EventDelegate.Set(this.closeBut.onClick,OnClickcloseBut);
	}
	void RemoveEvent()
	{
		EventDelegate.Remove(this.closeBut.onClick,OnClickcloseBut);
	}
	
	void OnDestroy()
	{
		RemoveEvent();
	}
	void OnClickcloseBut()
	{
		// Destroying the panel runs OnDisable and OnDestroy, which remove the drag and click
		// handlers.
		GameObject.Destroy(gameObject);
	}
	// Update is called once per frame
	void Update () {
	
	}
}
