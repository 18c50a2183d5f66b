/*
 * Sets the attached label once at Start to the Chinese or the English text, by the current
 * language.
 */
using UnityEngine;

public class SetLanguageText : MonoBehaviour {
	public string chinese;
	public string english;

	UILabel text;
	void Start () {
		text = gameObject.GetComponent<UILabel> ();
		bool isChinese = Language.instance.language == LanguageType.Chinese;
		if (isChinese) {
			text.text = chinese;
		}else{
			text.text = english;
		}
	}
}
