/*
 * Builds a two-tier NGUI filter menu from a flat category list and reports the chosen filters to
 * the product and stone views. Init splits the list by level once, and the top row is cloned from
 * the obj template. Clicking an industry rebuilds one cloned row per matching second-level entry,
 * each holding its third-level options and stacked downward by spacing. ClickMenu is the callback
 * from these rows. An industry click starts a first-level search, and an option click gathers
 * every non-zero selection into FilterInfo records for a second-level search. Both kinds of click
 * update the short bracketed label on whichever parent view is assigned, and Claer destroys the
 * clones so the next Init starts over.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClassActionParent : MonoBehaviour {

	/// <summary>
	/// Flat list stored by the last Init; only InitFirstMenu reads it, so a new list takes effect
	/// only when the first menu is rebuilt.
	/// </summary>
	private List<TileClassifyInfo> category;
	public UIWidget bgObj;
	public GameObject obj;
	/// <summary>
	/// Clone holding the top row; its ClassAction supplies the selected industry and the counts
	/// value used for layout.
	/// </summary>
	private GameObject firstObj;	//first menu obj
	/// <summary>
	/// One clone per second-level entry of the selected industry, replaced on every industry click.
	/// </summary>
	private GameObject[] secondObj;	//second menu obj
	/// <summary>
	/// Vertical step in local units; row positions and the background height are multiples of it.
	/// </summary>
	public int spacing = 70;
	public ProductManagerView parentManager;
	public StoneView parentStoneView;
	/// <summary>
	/// Fixed when the first menu is built; picks the Cn or En name fields and the English
	/// truncation rules in ClickMenu.
	/// </summary>
	private bool isChina;
	public GameObject close;

	public void Init(List<TileClassifyInfo> _category)
	{
		bgObj.gameObject.SetActive(true);
		close.gameObject.SetActive(true);
		this.category = _category;
		// The first menu is built only once, so later Init calls just show the existing menus,
		// even with a new list, until Claer destroys firstObj; destroyed Unity objects compare
		// equal to null, so the check then passes.
		if(firstObj == null)
			InitFirstMenu();
		this.gameObject.SetActive(true);

		// The close button only hides the menu, so the cloned rows survive until Claer.
		UIEventListener.Get(close).onClick = (GameObject go)=>
		{
			this.gameObject.SetActive(false);
		};

	}
	/// <summary>
	/// Claer old selection classify.
	/// </summary>
	public void Claer()
	{
		// Destroys the cloned menus and blanks both parent labels; the level lists are left as
		// they are because InitFirstMenu refills them.
		if(firstObj != null)
			Destroy(firstObj);
		if(secondObj != null)
		{
			for(int i = 0;i < secondObj.Length;i++)
				Destroy(secondObj[i]);
		}
		this.gameObject.SetActive(false);
		if(parentManager != null)
			parentManager.SetScreenText(string.Empty);
		if(parentStoneView != null)
		{
			parentStoneView.SetScreenText(string.Empty);
		}
	}

	/// <summary>
	/// Partitions of category by level: level 0 holds industries, level 1 holds entries whose
	/// ParentId is an industry CategoryId, and level 2 holds entries whose ParentId is a level-1
	/// CategoryId; other levels are dropped.
	/// </summary>
	private List<TileClassifyInfo> tileFirstList;
	private List<TileClassifyInfo> tileSecondList;
	private List<TileClassifyInfo> tileThirdList;
	private void InitFirstMenu()
	{
		tileFirstList = new List<TileClassifyInfo>();
		tileSecondList = new List<TileClassifyInfo>();
		tileThirdList = new List<TileClassifyInfo>();
		isChina = Language.instance.language == LanguageType.Chinese;
		for(int i = 0,count = category.Count;i < count;i ++)
		{
			TileClassifyInfo info = category[i];
			if(info.level == 0)
				tileFirstList.Add(info);
			if(info.level == 1)
				tileSecondList.Add(info);
			if(info.level == 2)
				tileThirdList.Add(info);
		}
	
		LoadFirstMenu(tileFirstList);
	}

	/// <summary>
	/// Loads the first menu.
	/// </summary>
	/// <param name="_title">Top menu Title</param>
	public void LoadFirstMenu(List<TileClassifyInfo> _title)
	{
		// The template is switched on only while it is cloned, so the copy starts active and the
		// template stays hidden.
		obj.SetActive(true);
		firstObj = Instantiate(obj);
		firstObj.transform.parent = transform;
		// With exactly two top-level entries the row sits 768 units up; the same two-entry count
		// also drops the industry name from labels and one row from the background height.
		if(_title.Count == 2)
			firstObj.transform.localPosition = new Vector3(0,768,0);
		else
			firstObj.transform.localPosition = Vector3.zero;
		firstObj.transform.localScale = Vector3.one;
		obj.SetActive(false);
		ClassAction action = firstObj.GetComponent<ClassAction>();
		action.Init(ClickType.first,this,isChina ? "行业：" : "Industry：" ,_title);
	}
	/// <summary>
	/// Loads the second menu.
	/// </summary>
	/// <param name="_index">Id of the selected first menu item</param>
	public void LoadSecondMenu(int _index)
	{
		// Second-level entries whose ParentId matches the clicked industry id, in category order.
		List<TileClassifyInfo> str = new List<TileClassifyInfo>();
		for(int i = 0;i < tileSecondList.Count;i++)
		{
			if(tileSecondList[i].ParentId == _index)
				str.Add(tileSecondList[i]);
		}
		// Old option rows are destroyed first, so only the current industry's rows exist.
		if(secondObj != null)
		{
			for(int i = 0;i < secondObj.Length;i++)
				Destroy(secondObj[i]);
			secondObj = null;
		}
		// An industry without second-level entries sizes the background to the top row alone, for
		// example counts 2 gives 2*30+130 = 190.
		if(str.Count == 0)
		{
			bgObj.height = firstObj.GetComponent<ClassAction>().counts * 30 + 130;
			return;
		}
		secondObj = new GameObject[str.Count];
		obj.SetActive(true);
		for(int i = 0;i < secondObj.Length;i++)
		{
			WaitLoad(str[i],i);
		}
		obj.SetActive(false);
	}

	/// <summary>
	/// Places one option row and loads its third-level choices; rows must be created in index order
	/// because each is positioned from the previous one.
	/// </summary>
	private void WaitLoad(TileClassifyInfo str,int i)
	{
		secondObj[i] = Instantiate(obj);
		secondObj[i].transform.parent = transform;
		if(i == 0)
		{
			// For example spacing 70 and a top row with counts 2 gives y = -70 - 140 = -210.
			float h = -spacing - spacing * firstObj.GetComponent<ClassAction>().counts;
			secondObj[i].transform.localPosition = new Vector3(0,h,0);
		}
		else
		{
			// For example a previous row at -210 with counts 3 gives -210 - 70*4 = -490.
			float h = secondObj[i - 1].transform.localPosition.y - spacing * (secondObj[i - 1].GetComponent<ClassAction>().counts + 1);
			secondObj[i].transform.localPosition = new Vector3(0,h,0);
		}
		secondObj[i].transform.localScale = Vector3.one;
		List<TileClassifyInfo> tile = new List<TileClassifyInfo>();
		// Third-level options whose ParentId equals this row's second-level CategoryId.
		for(int n = 0;n < tileThirdList.Count;n++)
		{
			if(tileThirdList[n].ParentId == str.CategoryId)
				tile.Add(tileThirdList[n]);
		}
		ClassAction action = secondObj[i].GetComponent<ClassAction>();
		action.Init(ClickType.second,this,isChina ? str.CategoryNameCn + "：" : str.CategoryNameEn + "：" ,tile);
		// After the last row the background covers everything: count starts at 1 (0 with two
		// top-level entries) and adds counts+1 per row, so counts 3 and 2 give 1+4+3 = 8 and a
		// height of 8*70+30 = 590.
		if(i == secondObj.Length -1)
		{
			int count = 1;
			if(tileFirstList.Count == 2)
				count = 0;
			for(int m = 0;m < secondObj.Length; m++)
				count += secondObj[m].GetComponent<ClassAction>().counts + 1;
			bgObj.height = count * spacing + 30;
		}
	}
	/// <summary>
	/// Clicks the menu.
	/// </summary>
	/// <param name="isFirst">If set to <c>true</c> is first.</param>
	/// <param name="_type">Menu level that was clicked.</param>
	/// <param name="_index">Id of the clicked item.</param>
	public void ClickMenu(bool isFirst,ClickType _type,int _index)
	{
		// An industry click rebuilds the option rows and searches by industry id; id 0 clears the
		// labels instead of naming an industry.
		if(_type == ClickType.first)
		{
			LoadSecondMenu(_index);
			ClickFirstSearch(_index);
			if(_index != 0)
			{
				if(parentManager != null)
				{
					ClassAction action = firstObj.GetComponent<ClassAction>();
					// Chinese shows the full name in full-width brackets; the English text is cut
					// to its first 12 characters plus "..." once it reaches 16 characters,
					// counting the opening bracket.
					string str = "（" + action.GetStrName.CategoryNameCn + "）";
					if(!isChina)
					{
						str = "（" + action.GetStrName.CategoryNameEn;
						if(str.Length >= 16)
						{
							str = str.Remove(12,str.Length - 12);
							str += "...";
						}
						str += "）";
					}
					if(tileFirstList.Count == 2)
						str = string.Empty;
					parentManager.SetScreenText(str);
				}
				if(parentStoneView != null)
				{
					ClassAction action = firstObj.GetComponent<ClassAction>();
					// The stone view uses a tighter limit: 10 characters trigger a cut to 6.
					string str = "（" + action.GetStrName.CategoryNameCn + "）";
					if(!isChina)
					{
						str = "（" + action.GetStrName.CategoryNameEn;
						if(str.Length >= 10)
						{
							str = str.Remove(6,str.Length - 6);
							str += "...";
						}
						str += "）";
					}
					if(tileFirstList.Count == 2)
						str = string.Empty;
					parentStoneView.SetScreenText(str);
				}
			}
			else
			{
				if(parentManager != null)
					parentManager.SetScreenText(string.Empty);
				if(parentStoneView != null)
				{
					parentStoneView.SetScreenText(string.Empty);
				}
			}
		}
		else if(_type == ClickType.second)
		{
			// str takes the name of the first non-zero selection only, and count stops it after
			// one.
			string str = string.Empty;
			int count = 0;
			// With isFirst true no filters are gathered and no search runs, so str stays empty and
			// only the label is refreshed.
			if(!isFirst)
			{
				List<FilterInfo> info = new List<FilterInfo>();
				for(int i = 0;i < secondObj.Length;i++)
				{
					TileClassifyInfo str2 = secondObj[i].GetComponent<ClassAction>().GetStrName;
					TileClassifyInfo str1 = firstObj.GetComponent<ClassAction>().GetStrName;
					// Links the chosen option id with its second-level parent id and the selected
					// industry id.
					FilterInfo inf = new FilterInfo{LevelThirdId = str2.CategoryId,LevelSecondId = str2.ParentId,LevelFirstId = str1.CategoryId};
					// Rows left on id 0 add no filter; an empty list is still passed on to the
					// search.
					if(str2.CategoryId != 0)
					{
						info.Add(inf);
						if(count == 0)
						{
							str += " " + (isChina ? str2.CategoryNameCn : str2.CategoryNameEn);
							count ++;
						}
					}
				}
				ClickSecondSearch(info);
			}
			// The trailing "..." marks that more selections may exist beyond the one named.
			if(str != string.Empty)
				str += "...";
			TileClassifyInfo tile = firstObj.GetComponent<ClassAction>().GetStrName;
			if(parentManager != null)
			{
				// In Chinese the label is the industry name plus the first selection. In English
				// it is the selection alone, cut to 12 characters once it reaches 16 and then
				// closed with "...）".
				string stri = "（" + tile.CategoryNameCn + str + "）";
				if(tileFirstList.Count == 2)
				{
					stri = "（" + str + "）";
					if(str == string.Empty)
						stri = string.Empty;
				}
				if(!isChina)
				{
					if(tileFirstList.Count != 2)
					{
						stri = "（" + str + "）";
						if(str == string.Empty)
							stri = string.Empty;
					}
					if(stri.Length >= 16)
					{
						stri = stri.Remove(12,stri.Length - 12);
						stri += "...）";
					}
				}
				parentManager.SetScreenText(stri);
			}
			if(parentStoneView != null)
			{
				string stri = "（" + tile.CategoryNameCn + str + "）";
				if(tileFirstList.Count == 2)
				{
					stri = "（" + str + "）";
					if(str == string.Empty)
						stri = string.Empty;
				}
				if(!isChina)
				{
					// Unlike the product label, the English stone label keeps the industry's
					// English name before the selection, and it uses the 10-to-6 cut.
					stri = "（" + tile.CategoryNameEn + str + "）";
					if(tileFirstList.Count == 2)
					{
						stri = "（" + str + "）";
						if(str == string.Empty)
							stri = string.Empty;
					}
					if(stri.Length >= 10)
					{
						stri = stri.Remove(6,stri.Length - 6);
						stri += "...）";
					}
				}
				
				parentStoneView.SetScreenText(stri);
			}
		}
	}

	private void ClickFirstSearch(int id)
	{
		// The search goes to whichever ProductManagerView and StoneView FindObjectOfType finds in
		// the scene, regardless of the assigned parent fields; both receive it when both exist.
		ProductManagerView manager = FindObjectOfType(typeof(ProductManagerView)) as ProductManagerView;
		if(manager != null)
		{
			manager.SearchFirst(id);
		}
		StoneView stone = FindObjectOfType(typeof(StoneView)) as StoneView;
		if(stone != null)
		{
			stone.SearchFirst(id);
		}
	}
	private void ClickSecondSearch(List<FilterInfo> info)
	{
		ProductManagerView manager = FindObjectOfType(typeof(ProductManagerView)) as ProductManagerView;
		if(manager != null)
		{
			manager.SearchSecond(info);
		}
		StoneView stone = FindObjectOfType(typeof(StoneView)) as StoneView;
		if(stone != null)
		{
			stone.SearchSecond(info);
		}
	}
	/// <summary>
	/// Fixed sample tree with industries 0 to 4 and level-1 groups under industries 1 and 2;
	/// level-2 groups hang off level-1 ids 0 to 4, and each starts with id 0, which ClickMenu
	/// treats as no filter.
	/// </summary>
	public static List<TileClassifyInfo> GetCategoryInfo()
	{
		List<TileClassifyInfo> tag = new List<TileClassifyInfo>
		{
			//1st menu
			new TileClassifyInfo{CategoryId = 0,CategoryNameCn = "不限",CategoryNameEn = "不限",level = 0,ParentId = 0},
			new TileClassifyInfo{CategoryId = 1,CategoryNameCn = "石材",CategoryNameEn = "石材",level = 0,ParentId = 0},
			new TileClassifyInfo{CategoryId = 2,CategoryNameCn = "瓷砖",CategoryNameEn = "瓷砖",level = 0,ParentId = 0},
			new TileClassifyInfo{CategoryId = 3,CategoryNameCn = "木材",CategoryNameEn = "木材",level = 0,ParentId = 0},
			new TileClassifyInfo{CategoryId = 4,CategoryNameCn = "墙纸",CategoryNameEn = "墙纸",level = 0,ParentId = 0},
			//2nd menu
			new TileClassifyInfo{CategoryId = 0,CategoryNameCn = "类别",CategoryNameEn = "类别",level = 1,ParentId = 1},
			new TileClassifyInfo{CategoryId = 1,CategoryNameCn = "颜色",CategoryNameEn = "颜色",level = 1,ParentId = 1},
			new TileClassifyInfo{CategoryId = 2,CategoryNameCn = "尺寸",CategoryNameEn = "尺寸",level = 1,ParentId = 1},
			new TileClassifyInfo{CategoryId = 3,CategoryNameCn = "类别",CategoryNameEn = "类别",level = 1,ParentId = 2},
			new TileClassifyInfo{CategoryId = 4,CategoryNameCn = "尺寸",CategoryNameEn = "尺寸",level = 1,ParentId = 2},

			//3rd menu
			//种类
			new TileClassifyInfo{CategoryId = 0,CategoryNameCn = "全部",CategoryNameEn = "全部",level = 2,ParentId = 0},
			new TileClassifyInfo{CategoryId = 1,CategoryNameCn = "花岗岩",CategoryNameEn = "瓷砖",level = 2,ParentId = 0},
			new TileClassifyInfo{CategoryId = 2,CategoryNameCn = "大理石",CategoryNameEn = "大理石",level = 2,ParentId = 0},
			new TileClassifyInfo{CategoryId = 3,CategoryNameCn = "石灰石",CategoryNameEn = "示例全抛釉",level = 2,ParentId = 0},
			new TileClassifyInfo{CategoryId = 4,CategoryNameCn = "玄武岩",CategoryNameEn = "示例微晶石",level = 2,ParentId = 0},
			new TileClassifyInfo{CategoryId = 5,CategoryNameCn = "石英岩",CategoryNameEn = "不限",level = 2,ParentId = 0},
			new TileClassifyInfo{CategoryId = 6,CategoryNameCn = "砂岩",CategoryNameEn = "瓷砖",level = 2,ParentId = 0},
			new TileClassifyInfo{CategoryId = 7,CategoryNameCn = "板岩",CategoryNameEn = "大理石",level = 2,ParentId = 0},
			new TileClassifyInfo{CategoryId = 8,CategoryNameCn = "石灰华",CategoryNameEn = "示例全抛釉",level = 2,ParentId = 0},
			new TileClassifyInfo{CategoryId = 9,CategoryNameCn = "皂石",CategoryNameEn = "示例微晶石",level = 2,ParentId = 0},
			new TileClassifyInfo{CategoryId = 10,CategoryNameCn = "玉石",CategoryNameEn = "示例微晶石",level = 2,ParentId = 0},
			new TileClassifyInfo{CategoryId = 11,CategoryNameCn = "雪花石膏",CategoryNameEn = "示例微晶石",level = 2,ParentId = 0},
			new TileClassifyInfo{CategoryId = 12,CategoryNameCn = "青石",CategoryNameEn = "示例微晶石",level = 2,ParentId = 0},
			new TileClassifyInfo{CategoryId = 13,CategoryNameCn = "其他",CategoryNameEn = "示例微晶石",level = 2,ParentId = 0},
			//颜色
			new TileClassifyInfo{CategoryId = 0,CategoryNameCn = "不限",CategoryNameEn = "示例微晶石",level = 2,ParentId = 1},
			new TileClassifyInfo{CategoryId = 1,CategoryNameCn = "浅褐色",CategoryNameEn = "示例微晶石",level = 2,ParentId = 1},
			new TileClassifyInfo{CategoryId = 2,CategoryNameCn = "黑色",CategoryNameEn = "示例微晶石",level = 2,ParentId = 1},
			new TileClassifyInfo{CategoryId = 3,CategoryNameCn = "蓝色",CategoryNameEn = "示例微晶石",level = 2,ParentId = 1},
			new TileClassifyInfo{CategoryId = 4,CategoryNameCn = "棕色",CategoryNameEn = "示例微晶石",level = 2,ParentId = 1},
			new TileClassifyInfo{CategoryId = 5,CategoryNameCn = "白色",CategoryNameEn = "示例微晶石",level = 2,ParentId = 1},
			new TileClassifyInfo{CategoryId = 6,CategoryNameCn = "红色",CategoryNameEn = "示例微晶石",level = 2,ParentId = 1},
			new TileClassifyInfo{CategoryId = 7,CategoryNameCn = "绿色",CategoryNameEn = "示例微晶石",level = 2,ParentId = 1},
			new TileClassifyInfo{CategoryId = 8,CategoryNameCn = "灰色",CategoryNameEn = "示例微晶石",level = 2,ParentId = 1},
			new TileClassifyInfo{CategoryId = 9,CategoryNameCn = "淡紫色",CategoryNameEn = "示例微晶石",level = 2,ParentId = 1},
			new TileClassifyInfo{CategoryId = 10,CategoryNameCn = "粉红色",CategoryNameEn = "示例微晶石",level = 2,ParentId = 1},
			new TileClassifyInfo{CategoryId = 11,CategoryNameCn = "黄色",CategoryNameEn = "示例微晶石",level = 2,ParentId = 1},
			new TileClassifyInfo{CategoryId = 12,CategoryNameCn = "混合",CategoryNameEn = "示例微晶石",level = 2,ParentId = 1},
			new TileClassifyInfo{CategoryId = 13,CategoryNameCn = "其他",CategoryNameEn = "示例微晶石",level = 2,ParentId = 1},
			//石材尺寸
			new TileClassifyInfo{CategoryId = 0,CategoryNameCn = "不限",CategoryNameEn = "示例微晶石",level = 2,ParentId = 2},
			new TileClassifyInfo{CategoryId = 1,CategoryNameCn = "400x400",CategoryNameEn = "示例微晶石",level = 2,ParentId = 2},
			new TileClassifyInfo{CategoryId = 2,CategoryNameCn = "600x600",CategoryNameEn = "示例微晶石",level = 2,ParentId = 2},
			new TileClassifyInfo{CategoryId = 3,CategoryNameCn = "800x800",CategoryNameEn = "示例微晶石",level = 2,ParentId = 2},

			//瓷砖种类
			new TileClassifyInfo{CategoryId = 0,CategoryNameCn = "全部",CategoryNameEn = "不限",level = 2,ParentId = 3},
			new TileClassifyInfo{CategoryId = 1,CategoryNameCn = "抛光砖",CategoryNameEn = "瓷砖",level = 2,ParentId = 3},
			new TileClassifyInfo{CategoryId = 2,CategoryNameCn = "抛釉砖",CategoryNameEn = "大理石",level = 2,ParentId = 3},
			new TileClassifyInfo{CategoryId = 3,CategoryNameCn = "木纹砖",CategoryNameEn = "示例全抛釉",level = 2,ParentId = 3},
			new TileClassifyInfo{CategoryId = 4,CategoryNameCn = "拼花砖",CategoryNameEn = "示例微晶石",level = 2,ParentId = 3},
			new TileClassifyInfo{CategoryId = 5,CategoryNameCn = "仿古砖",CategoryNameEn = "不限",level = 2,ParentId = 3},
			new TileClassifyInfo{CategoryId = 6,CategoryNameCn = "马赛克",CategoryNameEn = "瓷砖",level = 2,ParentId = 3},
			new TileClassifyInfo{CategoryId = 7,CategoryNameCn = "玻化砖",CategoryNameEn = "大理石",level = 2,ParentId = 3},
			new TileClassifyInfo{CategoryId = 8,CategoryNameCn = "水磨石",CategoryNameEn = "示例全抛釉",level = 2,ParentId = 3},
			new TileClassifyInfo{CategoryId = 9,CategoryNameCn = "其他",CategoryNameEn = "示例微晶石",level = 2,ParentId = 3},
			//瓷砖尺寸
			new TileClassifyInfo{CategoryId = 0,CategoryNameCn = "不限",CategoryNameEn = "示例微晶石",level = 2,ParentId = 4},
			new TileClassifyInfo{CategoryId = 1,CategoryNameCn = "400x400",CategoryNameEn = "示例微晶石",level = 2,ParentId = 4},
			new TileClassifyInfo{CategoryId = 2,CategoryNameCn = "600x600",CategoryNameEn = "示例微晶石",level = 2,ParentId = 4},
			new TileClassifyInfo{CategoryId = 3,CategoryNameCn = "800x800",CategoryNameEn = "示例微晶石",level = 2,ParentId = 4},
		};
		return tag;
	}
	// Update is called once per frame
	void Update () {
	
	}
}
