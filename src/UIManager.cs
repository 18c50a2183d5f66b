/*
 * Loads prefabs from Resources under "Prefabs/" and instantiates them at unit scale, under a given
 * parent or under the scene's AnchorCenter.
 */
using UnityEngine;

//UI加载管理
//如果发现这个脚本使用无效（loadView 总是会被挂载到 AnchorCenter 身上）需要重新绑定关系 与 修改 viewParent 的Transform 的搜索路径
public class UIManager {

	private static string Path;//UI静态资源加载路径
	private static Transform viewParent;//全屏显示控制器
	static int width;//屏幕宽度

	/// <summary>
	/// Runs on first use of the class, so an object named AnchorCenter must exist by then.
	/// </summary>
	static UIManager(){
		Path = "Prefabs/";
		viewParent = GameObject.Find ("AnchorCenter").transform;
	}

	//加载大图
	public static GameObject LoadLargeView(string name,Vector3 pos, Transform parent = null)
	{
		GameObject loadView = Resources.Load<GameObject>(Path+name);
		loadView = GameObject.Instantiate (loadView);
		loadView.transform.parent = parent == null ? viewParent : parent;
		// Only the placement differs from LoadPrefab, which puts the view at the parent's origin.
		loadView.transform.localPosition = pos;
		loadView.transform.localScale = Vector3.one;
		return loadView;
	}

	//加载预设
	public static GameObject LoadPrefab(string name,  Transform parent = null)
	{
		GameObject loadView = Resources.Load<GameObject>(Path+name);
		loadView = GameObject.Instantiate (loadView);
		loadView.transform.parent = parent == null ? viewParent : parent;
		loadView.transform.localPosition = Vector3.zero;
		loadView.transform.localScale = Vector3.one;
		return loadView;
	}
}
