/*
 * On Awake, shows the Chinese or English no-data picture from Common resources in this object's
 * UITexture.
 */
using UnityEngine;

public class DefaultLoadPic :  MonoBehaviour{
		
		UITexture _texture;
	
	
		void Awake ()
		{
		_texture = gameObject.GetComponent<UITexture>();
		bool isChinese = Language.instance.language == LanguageType.Chinese;
		_texture.mainTexture = new ResourceLocal ("Common").Load<Texture> (isChinese ? "NoDataC" : "NoDataE");
		}
}
