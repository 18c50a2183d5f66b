/*
 * Fills the about page after the base fade and slide-in start: by UI language it picks tex[0] for
 * Chinese or tex[1] otherwise, and builds a title line ending in the app version.
 */
using UnityEngine;
public class AboutUs : SetInfoBase {
	public Texture[] tex;
	public UITexture texture;
	public UILabel gallafen;
	public UILabel mobile;
	public UILabel addir;

	private bool isChina;

	public override void InitData(){
		base.InitData ();
		isChina = Language.instance.language == LanguageType.Chinese;
		texture.mainTexture = isChina ? tex [0] : tex [1];
		gallafen.text = isChina ? "Lumen3D展示系统 "+ App.instance.versionNo : "Lumen 3D "+ App.instance.versionNo;
		mobile.text = "13000000000";
		addir.text = isChina ? "官方地址：www.lumen.example" : "www.lumen.example Official Website";
	}
}
