/*
 * Sets this object's UITexture from the Common/UI resources by textureName, adding an E suffix
 * when Language.instance.language is not Chinese.
 */
using UnityEngine;

public class LoadUITexture : MonoBehaviour {

	public string textureName;
	UITexture _UItexture;
	// Use this for initialization
	void Start () {
		_UItexture = gameObject.GetComponent<UITexture>();

		if (Language.instance.language == LanguageType.Chinese) {
			_UItexture.mainTexture = new ResourceLocal("Common/UI").Load<Texture>(textureName);
		}
		else {
			_UItexture.mainTexture = new ResourceLocal("Common/UI").Load<Texture>(textureName + "E");
		}
	}
}
