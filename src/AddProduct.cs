/*
 * Shows a grid of products the user can still add, lets the user tick cards and sends the ticked
 * product IDs to the server. InitData picks the source list, then UpdataServer filters it to
 * products that are neither locked nor added, destroys any old grid and builds the first page of
 * cards; dragging to the bottom appends the next page. The selection is kept as card indices in
 * _checkIDList, which the title, the button state in Update and ConfirmAdd all read. After a
 * successful add the sent products are dropped from data and the whole grid is rebuilt.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class AddProduct : UCView {
	public UIButton BackButton;
	public UIButton CancelButton;
	public GameObject ProductItem;
	public UIScrollView ScrollView;
	public UILabel titleMessage;

	private List<GameObject> _productObjList;
	private List<int> _checkIDList;//保存所有被选中的项，这里用item索引表示
	public GameObject payTips;
	private List<Product> data;
	private List<Product> operationData;//保存可以操作的数据
	public GameObject Loading;
	private int _colCount = 4;
	/// <summary>
	/// Cards created per page, both by the first build and by each InitList call.
	/// </summary>
	private int maxlength = 16;
	
	public override void Start ()
	{
		base.Start ();
	}
	
	public override void InitData ()
	{
		base.InitData ();
		Init ();
		RegisterEvent ();
		FirstUpdataData ();
	}
	
	/// <summary>
	/// Clearing the selection matters whenever the grid is rebuilt, because the stored values are
	/// card indices that would point at different products afterwards.
	/// </summary>
	private void Init ()
	{
		_checkIDList = new List<int> ();
		SetTitle ();
	}
	
	private void RegisterEvent ()
	{
		EventDelegate.Set (BackButton.onClick, OnClickBackButton);
		EventDelegate.Set (CancelButton.onClick, OnClickCancelButton);
	}
	
	private void RemoveEvent ()
	{
		EventDelegate.Remove (BackButton.onClick, OnClickBackButton);
		EventDelegate.Remove (CancelButton.onClick, OnClickCancelButton);
	}
	
	private void UpdateProductList ()
	{
		MonoBehave.UnloadUnusedAssets();
		ScrollView.ResetPosition ();
		Init ();
		
		float objectWidth = 460f;
		float objectHeight = 590f;
		float panelWidth = ScrollView.panel.width;
		// Equal gaps around the columns: with a panel width of 2000, dw = (2000 - 1840) / 5 = 32
		// and the columns are 492 apart.
		float dw = (panelWidth - objectWidth * _colCount) / (_colCount + 1);
		float distance = dw + objectWidth;
		
		// Centre of the first column relative to the panel clip; with width 2000 and a clip x of 0
		// this is -(1000 - 262) = -738, so the columns sit at -738, -246, 246 and 738. Rows start
		// at y 410 and step down by 590.
		float x = -(panelWidth * 0.5f - ScrollView.panel.baseClipRegion.x - (dw * 2 + objectWidth) * 0.5f);
		
		_productObjList = new List<GameObject> ();
		for (int i = 0; i < (operationData.Count > maxlength ? maxlength : operationData.Count); i++) {
			GameObject item = GameObject.Instantiate (ProductItem);
			item.transform.parent = ProductItem.transform.parent;
			item.transform.localScale = Vector3.one;
			item.transform.localPosition = new Vector3 (x + (i % _colCount) * distance, 410f - (i / _colCount) * objectHeight, 0);
			item.name = operationData [i].ID.ToString ();
			_productObjList.Add (item);
			
			// Each click handler gets its own copy of the card index; a for-loop variable is
			// shared by all closures and would hold its final value.
			int index = i;
			UIEventListener.Get(item).onClick+=(GameObject go)=>{
				OnClickProduct(go,index);
			};
		}
		
		// The coroutine activates and fills the cards.
		StartCoroutine (ShowProductList (0));
	}
	
	private void InitList ()
	{
		if (_productObjList == null) {
			return;
		}
		
		float objectWidth = 460f;
		float objectHeight = 590f;
		float panelWidth = ScrollView.panel.width;
		float dw = (panelWidth - objectWidth * _colCount) / (_colCount + 1);
		float distance = dw + objectWidth;
		float x = -(panelWidth * 0.5f - ScrollView.panel.baseClipRegion.x - (dw * 2 + objectWidth) * 0.5f);
		
		// The next page starts after the cards already built, so a card's index always matches its
		// position in operationData. When every product is already shown, the loop runs zero times
		// and the coroutine does nothing.
		int index = _productObjList.Count;
		for (int i = index; i < (operationData.Count > index + maxlength ? index + maxlength : operationData.Count); i++) {
			
			GameObject item = GameObject.Instantiate (ProductItem);
			item.transform.parent = ProductItem.transform.parent;
			item.transform.localScale = Vector3.one;
			item.transform.localPosition = new Vector3 (x + (i % _colCount) * distance, 410f - (i / _colCount) * objectHeight, 0);
			item.name = operationData [i].ID.ToString ();
			_productObjList.Add (item);
			
			int index1 = i;
			UIEventListener.Get(item).onClick+=(GameObject go)=>{
				OnClickProduct(go,index1);
			};
		}
		
		StartCoroutine (ShowProductList (index));
	}
	
	//监听滑动到底部
	private void OnEnable ()
	{
		ScrollView.onDragFinished += OnDragFinished;
	}
	
	private void OnDisable ()
	{
		ScrollView.onDragFinished -= OnDragFinished;
	}
	
	private void OnDragFinished ()
	{
		ScrollView.UpdateScrollbars (true);
		// Asks the panel how far the content's lower bound would have to move to stay in view; a y
		// of zero or less loads the next page.
		Vector3 delta = ScrollView.panel.CalculateConstrainOffset (ScrollView.bounds.min, ScrollView.bounds.min);
		
		if (delta.y <= 0) {
			InitList ();
		}
	}
	
	/// <summary>
	/// Shows the Loading object while it activates the cards from inde to the end, one every 0.05
	/// seconds, giving each card its product; 16 cards take about 0.8 seconds.
	/// </summary>
	private IEnumerator ShowProductList (int inde)
	{
		Loading.SetActive (true);
		for (int i = inde; i < _productObjList.Count; i++) {
			GameObject item = _productObjList [i];
			item.SetActive (true);
			item.GetComponent<ProductDataAdd> ().Init (operationData [i]);
			yield return new WaitForSeconds (0.05f);
		}
		Loading.SetActive (false);
	}
	
	protected override void OnDestroy ()

	{
		base.OnDestroy ();
		RemoveEvent ();
	}
	
	private void SetTitle ()
	{
		if (_checkIDList.Count == 0) {
			if(Language.instance.language==LanguageType.Chinese){
				titleMessage.text = "未选中任何产品！";
			}else{
				titleMessage.text = "No products selected!";
			}
		} else {
			// The localized text is used as a format string, with the selected count as its only
			// argument.
			titleMessage.text = string.Format (Language.GetText ("selectProduct"), _checkIDList.Count);
		}
	}
	
	private void OnClickProduct (GameObject item,int id)
	{
		// The card's check sprite and its index in the selection are toggled together, so they
		// stay in step.
		if (_checkIDList.Contains (id)) {
			item.transform.FindChild ("check").GetComponent<UISprite> ().spriteName = "uncheck";
			_checkIDList.Remove (id);
		} else {
			item.transform.FindChild ("check").GetComponent<UISprite> ().spriteName = "check";
			_checkIDList.Add (id);
		}
		
		SetTitle ();
	}
	
	private void OnClickBackButton ()
	{
		// Shows the product manager page and hides this one.
		PageManage.instance.LoadProductManager (PanelDisplayType.BackShow);
		PageManage.instance.LoadAddProduct(PanelDisplayType.BackHide);
	}
	
	private void OnClickCancelButton ()
	{
		string _title=(Language.instance.language == LanguageType.Chinese) ? "提示" : "Notice";
		string _message=(Language.instance.language == LanguageType.Chinese) ? "确定要添加这些产品？" : "Be sure to add these products?";
		MNP.ShowMultiMessage(_title,_message,() => {
			ConfirmAdd();
		},null,"确定","取消");
	}
	
	private void FirstUpdataData ()
	{
		// Uses the product manager's list when it has one, otherwise the server's built product
		// list.
		if (ProductManagerView._containData == null) {
			data = Server.builtProducts;
		} else {
			data = ProductManagerView._containData;
		}
		UpdataServer ();
	}
	
	private void ConfirmAdd ()
	{		
		string productStr=string.Empty;
		
		// Joins the product IDs in selection order, with a comma between each pair: indices [2, 0]
		// holding IDs 7 and 3 give "7,3".
		for(int i=0;i<_checkIDList.Count;i++){
			if(i<_checkIDList.Count-1){
				productStr=productStr+_productObjList [_checkIDList[i]].GetComponent<ProductDataAdd> ().data.ID+",";
			}
			else{
	productStr+=_productObjList [_checkIDList[i]].GetComponent<ProductDataAdd> ().data.ID;
			}
		}
		
		Server.MoveToMyProduct (productStr, 
			new Action< ResultInfo<string>> ( (result) =>{
				// On success, the sent products leave data, the selection is cleared and the grid
				// is rebuilt from the remaining list.
				for (int i = 0; i < _checkIDList.Count; i++) {
					data.Remove (_productObjList [_checkIDList [i]].GetComponent<ProductDataAdd> ().data);
				}
				
				Init ();
				UpdataServer ();
			}
			),
			new Action< string> ( (fail) => {
				string _title=(Language.instance.language == LanguageType.Chinese) ? "提示" : "Notice";
				MNP.ShowRadioMessage(_title,fail,"确定",null);
			})
		);
	}
	
	private void UpdataServer ()
	{		
		MonoBehave.UnloadUnusedAssets();
		
		payTips.SetActive (false);
		// The old cards are destroyed and the list is set to null, so InitList does nothing until
		// the new grid exists.
		if (_productObjList != null) {
			for (int i = 0; i < _productObjList.Count; i++) {
				GameObject.Destroy (_productObjList [i]);
			}
			_productObjList = null;
			ScrollView.ResetPosition ();
		}
		
		operationData = new List<Product> ();
		for (int i = 0; i < data.Count; i++) {
			if (!data [i].IsLocked && !data [i].IsAdded) {
				operationData.Add (data [i]);
			}
		}
		
		// When nothing can be added, only the pay tip is shown; users at level 0 with Chinese
		// selected also get the pay menu, with lastPay set to this page.
		if (operationData.Count == 0) {
			payTips.SetActive (true);
			
			if (Server.loginInfo.UserLevel == 0 && Language.instance.language == LanguageType.Chinese) {
				PopPayView.lastPay = "AddProduct";
				PopPayView.LoadPayMenu ();
			} 
			
		} else {
			UpdateProductList ();
		}
	}
	
	private void Update()
	{
		// The confirm button is enabled only while at least one card is ticked; the null check
		// covers frames before InitData runs.
		if (_checkIDList != null) {
			if (_checkIDList.Count == 0) {
				CancelButton.isEnabled = false;
			} else {
				CancelButton.isEnabled = true;
			}
		}
	}
}
