/*
 * Fills one product view from a Product through localized templates, hiding price when zero and
 * place when empty, and downloads a medium-size image over the loader's default texture.
 */
using UnityEngine;

public class productBrowsingSetData : MonoBehaviour {

	#region Private Value
	public UITexture image;
	public UILabel titleName;
	public UILabel size;
	public UILabel price;
	public UILabel place;
	private TextureLoader textureLoader;

	#endregion
	
	#region Awake
	void Awake(){
		
		textureLoader = new TextureLoader (CachePath.TexturesCacheFile);

		image.mainTexture = textureLoader.defaultTex;

	}
	#endregion
	/// <summary>
	/// 接收数据，修改界面.
	/// </summary>
	/// <param name="data">Data.</param>
	public void Init(Product data)
	{
		titleName.text = data.Name;

		if(data.Price == 0) {
			price.gameObject.SetActive(false);
		}

		if(string.IsNullOrEmpty(data.Place)) {
			place.gameObject.SetActive(false);
		}
		
		size.text = string.Format (Language.GetText ("Product_Size"), data.Width + "*" + data.Height + " mm");

		price.text = string.Format (Language.GetText ("Product_Price"), data.Price);
		
		place.text = string.Format (Language.GetText ("Product_Production"), data.Place);
		
		string url = data.ImageData;

		// Replaces the character just before the last dot with M, e.g. a_L.jpg becomes a_M.jpg;
		// the URL needs a dot after its first character, or Remove throws.
		string mediumUrl = url.Remove(url.LastIndexOf('.') -1,1).Insert(url.LastIndexOf('.')-1 ,"M" );

		textureLoader.DownTexture(mediumUrl,(t)=>{

			Helper.AdaptiveImageWH(image,t,920,920);

        });
      
	}
}
