/*
 * Fills one case tile: Init stores the case record, wires the tile's delete and history buttons,
 * and asks the TextureLoader made in Awake to fetch the case image, fitting it to the given size
 * when it arrives. Deleting asks for confirmation and calls the server, and on success the scene's
 * CaseViewEx refreshes its list. The history button opens a History panel for this case's ID.
 */
using UnityEngine;

public class CaseViewSetData : MonoBehaviour {
		public UITexture image;
		TextureLoader textureLoader;
		public UIButton delete;
		public GameObject SharedHistoryButton;
		public SampleEx data;
		GameObject histroyObj;
		void Awake ()
		{
				// Awake runs before Init, so the loader exists by the time Init calls DownTexture.
				textureLoader = new TextureLoader (CachePath.TexturesCacheFile);
		}

		public void Init (SampleEx _data,Vector2 size)
		{
				data = _data;
				if (delete != null) {
						// EventDelegate.Set replaces any earlier onClick handlers, so calling Init
						// again leaves a single delete handler.
						EventDelegate.Set (delete.onClick, () => {
								DeleteProduct (data);
						});
				}
				if (SharedHistoryButton != null) {
						UIEventListener.Get (SharedHistoryButton).onClick += (go) => {
								OnSharedHistoryButton(go);
						};
				}
				textureLoader.DownTexture (data.CaseImage, (t) => {
						if (t != null) {
								Helper.AdaptiveImageWH (image, t, size.x, size.y);
						}
				});
		}

		void OnSharedHistoryButton(GameObject go)
		{
				Debug.Log ("历史记录");
				// A tile opens one history panel at a time; while that object exists, further
				// clicks return here.
				if (histroyObj != null)
						return;
				histroyObj = new ResourceLocal ("Prefabs/MyCase/common").Load<GameObject> ("History");
				histroyObj = Instantiate (histroyObj);
				histroyObj.transform.parent = gameObject.transform.parent.transform.parent;
				histroyObj.transform.localPosition = Vector3.zero;
				histroyObj.transform.localScale = Vector3.one;
				CaseHistroy cs = histroyObj.GetComponent<CaseHistroy> ();
				cs.Init(data.ID);
		}

		void DeleteProduct (SampleEx data)
		{
				MNP.ShowMultiMessage (Language.instance.language==LanguageType.Chinese?"提示":"Notice", Language.instance.language==LanguageType.Chinese?"确定要删除该案例?":"Are you sure to delete this case?", () => {
						Server.DeleteSamples (data.ID.ToString (), (ResultInfo<string> result) => {
								CaseViewEx cv = GameObject.FindObjectOfType<CaseViewEx>();
								cv.IsUpadteProductList();
						}, (string fail) => {
								MNP.ShowRadioMessage (Language.instance.language==LanguageType.Chinese?"提示":"Notice", Language.instance.language==LanguageType.Chinese?"删除案例失败!":"Delete case failed!", "确定", null);
						});
				}, null, "确定", "取消");
		}

}
