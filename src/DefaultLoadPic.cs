using UnityEngine;

public class DefaultLoadPic :  MonoBehaviour{
		
		UITexture _texture;
	
	
		void Awake ()
		{
		_texture = gameObject.GetComponent<UITexture>();
		bool flag = Language.instance.language ==  LanguageType.Chinese ? true : false;
		_texture.mainTexture = new ResourceLocal ("Common").Load<Texture> (flag ? "NoDataC" : "NoDataE");
		}
}
