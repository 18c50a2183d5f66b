/*
 * Fills the attached label with the localized text for key and, when non-zero, its font size; with
 * isReceiveEvent set, it repeats this on each language change and unsubscribes when destroyed.
 */
using UnityEngine;

public class SetLanguageLabel : MonoBehaviour {
	public string key;	//该对象头部 ID
	public bool isReceiveEvent;	//是否接收语言改变事件
	
	private UILabel uiLabel;	//Label 组件

	private void Start () {
		uiLabel = gameObject.GetComponent<UILabel>();
		SetLanguage ();
		//是否接收语言改变事件
		if(isReceiveEvent){
			Language.instance.ChangeLanguageEvent+=SetLanguage;
		}
	}
	//设置语言
	void SetLanguage(){
		uiLabel.text = Language.GetText (key);
		int fontSize = Language.GetFontSize (key);
		if (fontSize != 0) {
			uiLabel.fontSize = fontSize;
		}
	}
	private void OnDestroy(){
		if (isReceiveEvent&&Language.instance!=null) {
			Language.instance.ChangeLanguageEvent-=SetLanguage;
		}
	}
}
