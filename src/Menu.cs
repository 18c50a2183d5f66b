/*
 * Main menu page. Its three buttons each hide the menu through PageManage and then show one target
 * page. The settings button opens a SetInfo panel inside this menu. The WeChat object is switched
 * on only when Language.instance.language is Chinese; otherwise it keeps its scene state.
 */
using UnityEngine;

public class Menu : UCView
{
	public UIButton productButton;
	public UIButton diyButton;
	public UIButton myCaseButton;

	public UITexture background;
	public GameObject WeChat;

	public GameObject setButton;
	public override void Start()
	{
		base.Start();
		if (Language.instance.language == LanguageType.Chinese) {
			WeChat.SetActive(true);
		}

		// Each callback hides the menu before showing its target page, and the callbacks are
		// registered on the buttons only at the end of Start.
		EventDelegate.Callback showProducts = new EventDelegate.Callback(() => {
			
			PageManage.instance.LoadMenu(PanelDisplayType.Hide, true);
			PageManage.instance.LoadProductDisplay(PanelDisplayType.Show);

		});

		EventDelegate.Callback showScenes = new EventDelegate.Callback(() => {
			
			PageManage.instance.LoadMenu(PanelDisplayType.Hide, true);
			PageManage.instance.LoadSceneMenu(PanelDisplayType.Show);

		});
		
		EventDelegate.Callback showCases = new EventDelegate.Callback(() => {

			PageManage.instance.LoadMenu(PanelDisplayType.Hide, true);
			PageManage.instance.LoadCaseView(PanelDisplayType.Show);
		});

		UIEventListener.Get (setButton).onClick += delegate(GameObject go) {
			// Every click creates a new SetInfo copy, and earlier copies are not removed here.
			GameObject setInfo = new ResourceLocal("Prefabs/SetInfo").Load<GameObject>("SetInfo");
			//加载 SetInfo 预设物，并克隆实例化一个 GameObject
			setInfo = GameObject.Instantiate(setInfo);
			//设置实例化对象的父节点
			setInfo.transform.parent = transform;
			//重置实例化对象的坐标 
			setInfo.transform.localPosition = Vector3.zero;
			//重置实例化对象的大小
			setInfo.transform.localScale = Vector3.one;
		};

		Helper.AdaptiveBackground(background);
		
		EventDelegate.Add(productButton.onClick, showProducts);
		EventDelegate.Add(diyButton.onClick, showScenes);
		EventDelegate.Add(myCaseButton.onClick, showCases);

	}
}
