/*
 * Keeps one lazily created instance of each full-screen view and drives the slide transitions
 * between them. Each public Load method calls its private Load…Obj helper, which builds the prefab
 * on first use (offset by InitPos) or returns the cached one. It then starts WaitFixedUpdate,
 * which after one fixed-update step passes the view to MovementMode to run the show, hide or back
 * animation. Hidden views are destroyed, so their cached fields read as null and the next load
 * rebuilds them; the DIY menu is the exception and is kept alive. ReturnLogin tears down the open
 * views and brings back the login page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class PageManage : MonoBehaviour
{
	/// <summary>
	/// Set in Awake so other components reach the scene's instance through it; a second PageManage
	/// would overwrite it.
	/// </summary>
	public static PageManage instance;

	/// <summary>
	/// Cached views; each is null until its Load…Obj helper first runs, and reads as null again
	/// once that view's GameObject has been destroyed.
	/// </summary>
	private UCLoginBase login;
	private Menu menuManager;
	private ProductShowView productDisplay;
	private ProductManagerView productManager;
	private DeleteProductLibrary deleteProduct;
	private AddProduct addProduct;
	/// <summary>
	/// Public so other components can fill the publish page after LoadPublishProduct, as
	/// ProductBigPic does with InitEx.
	/// </summary>
	public  UCPublishProduct publishProduct;
	public UCCropPicture CropPicture;
	private UCDIYMenu diyMenu;
	private CaseViewEx caseView;
	private DeleteCase deleteCase;
	/// <summary>
	/// The single product or case big-picture overlay; while it is alive, LoadBigPic and
	/// LoadCaseBigPic do nothing.
	/// </summary>
	private GameObject bigPic;
	private CaseViewBigPic caseBigPic;

	private void Awake()
	{
		instance = this;
	}


	/// <summary>
	/// 退出账号回到登陆页面
	/// </summary>
	public void ReturnLogin()
	{
		// Destroys every open view except login and the case big picture, then clears DIY scene
		// state, so pages are rebuilt fresh after the next login.
		if (bigPic != null)
		{
			Destroy(bigPic);
		}
		if (menuManager != null)
		{
			Destroy(menuManager.gameObject);
		}
		if (productDisplay != null)
		{
			Destroy(productDisplay.gameObject);
		}
		if (productManager != null)
		{
			Destroy(productManager.gameObject);
		}
		if (deleteProduct != null)
		{
			Destroy(deleteProduct.gameObject);
		}
		if (addProduct != null)
		{
			Destroy(addProduct.gameObject);
		}
		if (publishProduct != null)
		{
			Destroy(publishProduct.gameObject);
		}
		if (CropPicture != null)
		{
			Destroy(CropPicture.gameObject);
		}
		if (diyMenu != null)
		{
			Destroy(diyMenu.gameObject);
		}
		if (caseView != null)
		{
			Destroy(caseView.gameObject);
		}
		if (deleteCase != null)
		{
			Destroy(deleteCase.gameObject);
		}
		// The progress view is not cached here, so it is looked up in the scene instead.
		UCProgress progress = FindObjectOfType(typeof(UCProgress)) as UCProgress;
		if (progress != null)
		{
			Destroy(progress.gameObject);
		}
		DiyParameter.ClearScene();
		// With isAnim false, a newly built login view is placed at the origin and MovementMode
		// skips ShowPanel (and so InitData), so the page appears without a slide.
		LoadLogin(PanelDisplayType.Show, false);
	}


	/// <summary>
	/// 登陆页面
	/// </summary>
	/// <returns>The login.</returns>
	private UCLoginBase LoadLoginObj(PanelDisplayType type, bool isAnim = true)
	{
		if (login == null)
		{
			// The English layout is a separate prefab, chosen only when the view is first built;
			// an existing login view is not swapped on a later language change.
			string LoginStr = Language.instance.language == LanguageType.Chinese ? "Login" : "LoginE";
			login = UIManager.LoadLargeView("SignIn/" + LoginStr, isAnim?InitPos(type) : Vector3.zero).GetComponent<UCLoginBase>();
		}
		return login;
	}

	public void LoadLogin(PanelDisplayType type, bool isAnim = true)
	{
		// The Obj helper is evaluated right here, so the prefab loads during this call; only the
		// transition waits for the coroutine.
		StartCoroutine(WaitFixedUpdate(LoadLoginObj(type, isAnim), type, isAnim));
	}


	/// <summary>
	/// 主菜单页面
	/// </summary>
	/// <returns>The menu.</returns>
	private Menu LoadMenuObj(PanelDisplayType type, bool isAnim)
	{
		if (menuManager == null)
		{
			menuManager = UIManager.LoadLargeView("HomePage/MainMenu", isAnim?InitPos(type) : Vector3.zero).GetComponent<Menu>();
		}
		return menuManager;
	}
	public void LoadMenu(PanelDisplayType type, bool isAnim = true)
	{
		StartCoroutine(WaitFixedUpdate(LoadMenuObj(type, isAnim), type, isAnim));
	}


	/// <summary>
	/// 系统产品库
	/// </summary>
	/// <returns>The product display.</returns>
	private ProductShowView LoadProductDisplayObj(PanelDisplayType type)
	{
		if (productDisplay == null)
		{
			productDisplay = UIManager.LoadLargeView("ProductDisplay/ProductDisplay", InitPos(type)).GetComponent<ProductShowView>();
		}
		return productDisplay;
	}

	public void LoadProductDisplay(PanelDisplayType type)
	{
		StartCoroutine(WaitFixedUpdate(LoadProductDisplayObj(type), type));
	}


	/// <summary>
	/// 我的产品库控制页面
	/// </summary>
	/// <returns>The product manager.</returns>
	private ProductManagerView LoadProductManagerObj(PanelDisplayType type)
	{
		if (productManager == null)
		{
			productManager = UIManager.LoadLargeView("ProductDisplay/ProductManagement/ProductManager", InitPos(type)).GetComponent<ProductManagerView>();
		}
		return productManager;
	}

	public void LoadProductManager(PanelDisplayType type)
	{
		StartCoroutine(WaitFixedUpdate(LoadProductManagerObj(type), type));
	}


	/// <summary>
	/// 删除产品库的产品页面
	/// </summary>
	/// <returns>The delete product.</returns>
	private DeleteProductLibrary LoadDeleteProductObj(PanelDisplayType type)
	{
		if (deleteProduct == null)
		{
			deleteProduct = UIManager.LoadLargeView("ProductDisplay/ProductManagement/DeleteProductLibrary", InitPos(type)).GetComponent<DeleteProductLibrary>();
		}
		return deleteProduct;
	}

	public void LoadDeleteProduct(PanelDisplayType type)
	{
		StartCoroutine(WaitFixedUpdate(LoadDeleteProductObj(type), type));
	}


	/// <summary>
	/// 加载上传产品的片片
	/// </summary>
	/// <returns>The add product.</returns>
	private AddProduct LoadAddProductObj(PanelDisplayType type)
	{
		if (addProduct == null)
		{
			addProduct = UIManager.LoadLargeView("ProductDisplay/ProductManagement/AddProduct", InitPos(type)).GetComponent<AddProduct>();
		}
		return addProduct;
	}

	public void LoadAddProduct(PanelDisplayType type)
	{
		StartCoroutine(WaitFixedUpdate(LoadAddProductObj(type), type));
	}


	/// <summary>
	/// 发布产品页面
	/// </summary>
	/// <returns>The publish product.</returns>
	private UCPublishProduct LoadPublishProductObj(PanelDisplayType type)
	{
		if (publishProduct == null)
		{
			publishProduct = UIManager.LoadLargeView("ProductDisplay/ProductManagement/publishProduct", InitPos(type)).GetComponent<UCPublishProduct>();
		}
		return publishProduct;
	}

	public void LoadPublishProduct(PanelDisplayType type)
	{
		StartCoroutine(WaitFixedUpdate(LoadPublishProductObj(type), type));
	}


	/// <summary>
	/// 加载裁切产品页面
	/// </summary>
	/// <returns>The crop picture.</returns>
	private UCCropPicture LoadCropPictureObj(PanelDisplayType type)
	{
		if (CropPicture == null)
		{
			CropPicture = UIManager.LoadLargeView("ProductDisplay/ProductManagement/CropPicture", InitPos(type)).GetComponent<UCCropPicture>();
		}
		return CropPicture;
	}

	public void LoadCropPicture(PanelDisplayType type)
	{
		StartCoroutine(WaitFixedUpdate(LoadCropPictureObj(type), type));
	}


	/// <summary>
	/// 加载自定义工具菜单
	/// </summary>
	/// <returns>The scene menu.</returns>
	/// <param name="type">Type.</param>
	private UCDIYMenu LoadSceneMenuObj(PanelDisplayType type)
	{
		if (diyMenu == null)
		{
			diyMenu = UIManager.LoadLargeView("DIYScene/DIYMenu", InitPos(type)).GetComponent<UCDIYMenu>();
		}
		return diyMenu;
	}

	public void LoadSceneMenu(PanelDisplayType type)
	{
		// The DIY menu survives hides because MovementMode skips destroying it, so an existing one
		// gets ShowScene before the transition runs.
		if (type == PanelDisplayType.Show || type == PanelDisplayType.BackShow)
		{
			if (diyMenu != null)
			{
				diyMenu.ShowScene();
			}
		}
		StartCoroutine(WaitFixedUpdate(LoadSceneMenuObj(type), type));
	}


	/// <summary>
	/// 加载我的案例库页面
	/// </summary>
	/// <returns>The case view obj.</returns>
	/// <param name="type">Type.</param>
	private CaseViewEx LoadCaseViewObj(PanelDisplayType type)
	{
		if (caseView == null)
		{
			caseView = UIManager.LoadLargeView("MyCase/CaseViewEx", InitPos(type)).GetComponent<CaseViewEx>();
		}
		return caseView;
	}

	public void LoadCaseView(PanelDisplayType type)
	{
		StartCoroutine(WaitFixedUpdate(LoadCaseViewObj(type), type));
	}


	/// <summary>
	/// 删除案例库页面
	/// </summary>
	/// <returns>The delete case obj.</returns>
	/// <param name="type">Type.</param>
	private DeleteCase LoadDeleteCaseObj(PanelDisplayType type)
	{
		if (deleteCase == null)
		{
			deleteCase = UIManager.LoadLargeView("MyCase/DeleteCase", InitPos(type)).GetComponent<DeleteCase>();
		}
		return deleteCase;
	}

	public void LoadDeleteCase(PanelDisplayType type)
	{
		StartCoroutine(WaitFixedUpdate(LoadDeleteCaseObj(type), type));
	}


	/// <summary>
	/// 加载产品库查看大图
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="tex">Tex.</param>
	/// <param name="data">Data.</param>
	public void LoadBigPic(BigPicShowType type, Texture tex, Product data)
	{
		// Only one big picture at a time: repeated taps are ignored until the open overlay
		// destroys itself.
		if (bigPic != null)
		{
			return;
		}

		// Loaded at the origin with no slide; ProductBigPic fades itself in from its own Start.
		bigPic = UIManager.LoadLargeView("ProductDisplay/common/ProductBigPic", Vector3.zero);
		bigPic.GetComponent<ProductBigPic>().Init(type, tex, data);
	}

	public void LoadCaseBigPic(Texture tex, SampleEx _dataPath)
	{
		if (bigPic != null)
		{
			return;
		}
		
		bigPic = UIManager.LoadLargeView("ProductDisplay/common/ProductBigPic", Vector3.zero);
		bigPic.GetComponent<ProductBigPic>().InitCase(tex, _dataPath);
	}


	/// <summary>
	/// 加载案例查看大图
	/// </summary>
	/// <returns>The case view big pic obj.</returns>
	private CaseViewBigPic LoadCaseViewBigPicObj(PanelDisplayType type, Texture tex, SampleEx _data)
	{
		if (caseBigPic == null)
		{
			caseBigPic = UIManager.LoadLargeView("MyCase/CaseViewBigPic", InitPos(type)).GetComponent<CaseViewBigPic>();
		}
		// Init runs on every call, so a reused case big picture is refilled with the new texture
		// and sample.
		caseBigPic.Init(tex, _data);
		return caseBigPic;
	}

	public void LoadCaseViewBigPic(PanelDisplayType type, Texture tex, SampleEx _data)
	{
		StartCoroutine(WaitFixedUpdate(LoadCaseViewBigPicObj(type, tex, _data), type));
	}

	private IEnumerator WaitFixedUpdate(UCView parent, PanelDisplayType type, bool startShow = true)
	{
		// Defers the transition by one fixed-update step instead of starting it in the same call
		// that loaded the view.
		yield return new WaitForFixedUpdate();
		MovementMode(parent, type, startShow);
	}

	private void MovementMode(UCView parent, PanelDisplayType type, bool startShow = true)
	{
		switch (type)
		{
		case PanelDisplayType.Show:
			// startShow is false only when LoadLogin or LoadMenu got isAnim false; the view then
			// stays where it is, with no ShowPanel and no InitData.
			if (startShow)
			{
				parent.ShowPanel(delegate 
					{
						parent.InitData();
					});
			}
			break;
		case PanelDisplayType.Hide:
			parent.HidePanel(delegate 
					{
						parent.BackHide();
					// Every hidden view except the DIY menu is destroyed. Its cached field then
					// compares equal to null under Unity's destroyed-object rule, so the next Load
					// call instantiates the prefab again.
					if (parent != diyMenu)
					{
						Destroy(parent.gameObject);
						parent = null;
					}
						MonoBehave.UnloadUnusedAssets();
				});
			break;
		case PanelDisplayType.BackShow:
			parent.BackPanel(true, delegate 
					{
						parent.InitData();
					// A back transition onto the login page also clears the DIY scene and destroys
					// the kept-alive DIY menu, the one place in this class besides ReturnLogin
					// that removes it.
					if (parent == login)
					{
						DiyParameter.ClearScene();
						if (diyMenu != null)
						{
							Destroy(diyMenu.gameObject);
						}
					}
				});
			break;
		case PanelDisplayType.BackHide:
			// Same teardown as Hide, but after the panel's backward animation (BackPanel with
			// false).
			parent.BackPanel(false, delegate 
			    {
					parent.BackHide();
					if (parent != diyMenu)
					{
						Destroy(parent.gameObject);
						parent = null;
					}
						MonoBehave.UnloadUnusedAssets();
				});
			break;
		}
	}

	private Vector3 InitPos(PanelDisplayType type)
	{
		Vector3 initPos = Vector3.zero;
		if (type == PanelDisplayType.Show)
		{
			// Show starts one screen width to the right and BackShow one width to the left, for
			// example x = 1920 and x = -1920 on a 1920-wide screen; Hide and BackHide keep the
			// origin.
			initPos = new Vector3(Helper.GetScreenWidth(), 0, 0);
		}
		else if (type == PanelDisplayType.BackShow)
		{
			initPos = new Vector3(-Helper.GetScreenWidth(), 0, 0);
		}
		return initPos;
	}
}
