/*
 * Drives the slide-in menu bar of a DIY scene editor and the submenu views it opens. Start wires
 * the show, back and save-case buttons, hooks each entry of buttons to Buttons_OnClick by its
 * index, and prebuilds the view for slot 2. It then either opens slot 0 after a registration or
 * shows slot 4 when there is no last scene. Submenu views are built from prefabs the first time
 * they are needed and kept in menuViews by button index; currentView holds the one shown, and each
 * view's CloseEvent clears it. The moving flag, reset a moment later by waitFalse, blocks repeated
 * save and case-view clicks while a transition runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UCDIYMenu : UCView
{
	/// <summary>
	/// Shown only while menuGround sits exactly at y 0; ShowMainMenu treats y -220 as fully hidden,
	/// so positions in between count as neither.
	/// </summary>
	public bool isShow
	{
		get
		{
			return (menuGround.transform.localPosition.y == 0);
		}
	}
    public static UCDIYMenu instance;

    /// <summary>
    /// Guards InitMainMenu so its show-and-reveal runs only once per instance.
    /// </summary>
    private bool isFirst = false;

	public MenuGround menuGround;
	public UISprite background;
	/// <summary>
	/// Indexed the same as buttons; a slot stays null until a view has been built for that index.
	/// </summary>
	private UCView[] menuViews;
	/// <summary>
	/// The submenu view now shown, or null; Buttons_OnClick compares against it to choose between
	/// closing and switching.
	/// </summary>
	private UCView currentView;

	public UIButton showBtn;
	public UIButton backBtn;
    public UIButton saveCaseBtn;

	public NGUIButton[] buttons;

    /// <summary>
    /// True while a save, a case-view switch or a submenu show is in progress; waitFalse clears it.
    /// </summary>
    public bool moving = false;

    public override void Start()
	{
        base.Start();
		// Static handle to this menu; it is set here in Start, so it is null before Start runs.
		instance = this;
		background.width = (int)Helper.GetScreenWidth();

		EventDelegate.Set(showBtn.onClick, new EventDelegate.Callback(delegate()
		{
			ShowMainMenu();
        }));

        // -width/2 + 75 places the back button 75 units inside the left screen edge when the
        // parent is centred.
        backBtn.transform.localPosition = new Vector3(-Helper.GetScreenWidth() / 2 + 75, 695, 0);
        EventDelegate.Set(saveCaseBtn.onClick, new EventDelegate.Callback(delegate()
        {
            // Clicks are ignored until waitFalse has reset moving, so one press stores one sample
            // scene.
            if (!moving)
            {
                moving = true;
                DiyParameter.AddSampleScene();
                StartCoroutine(waitFalse());
            }
        }));
        // The back button does not navigate; it adds a SetInfo prefab as a child of this menu at
        // its origin.
        EventDelegate.Set(backBtn.onClick, new EventDelegate.Callback(delegate()
        {
            GameObject go = new ResourceLocal("Prefabs/SetInfo").Load<GameObject>("SetInfo");
            go = GameObject.Instantiate(go);
            go.transform.parent = transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
        }));

		int length = buttons.Length;
		
		menuViews = new UCView[length];
		for (int i = 0; i < length; i++)
		{
			// Copy the loop variable so each closure captures its own index rather than the last
			// value.
			var index = i;
			System.Action btnClick = delegate ()
			{
				Buttons_OnClick(index);
			};
			buttons[index].OnClick += btnClick;
		}

		// Slot 2 is built up front, parked one screen width to the right, so SetPutieMenu and
		// InitData can reach it before the user opens it.
		if (menuViews[2] == null)
		{
			GameObject go = new ResourceLocal("Prefabs/DIYScene/SceneMenu").Load<GameObject>("putieMenu");
			go = GameObject.Instantiate(go);
			go.transform.parent = transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = new Vector3(Helper.GetScreenWidth(), 0, 0);
			menuViews[2] = go.GetComponent<UCView>();
			menuViews[2].CloseEvent += Submenu_OnClose;
		}
        // After a registration, open slot 0 and clear the flag so this happens only once.
        if (UCLoginBase.register)
        {
            Buttons_OnClick(0);
            UCLoginBase.register = false;
        }
        else if (App.lastSceneInfo == null)
        {
            // With no last scene, build slot 4 at the origin and show it at once, making it
            // currentView when the show completes.
            GameObject go = new ResourceLocal("Prefabs/DIYScene/SceneMenu").Load<GameObject>("SceneMenuEx");
            go = GameObject.Instantiate(go);
            go.transform.parent = transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            menuViews[4] = go.GetComponent<UCView>();
            menuViews[4].CloseEvent += Submenu_OnClose;
            // 没有场景时不能返回到场景。
            if (DiyParameter.sceneObj == null)
            {
                menuViews[4].close.gameObject.SetActive(false);
            }
            menuViews[4].ShowPanel(delegate()
            {
                StartCoroutine(waitFalse());

                currentView = menuViews[4];
                currentView.InitData();
            });
        }
        // In English the sixth button (index 5) is hidden.
        if (Language.instance.language == LanguageType.English)
        {
            this.buttons[5].gameObject.SetActive(false);
        }
    }

    public void ShowScene()
    {
        DiyParameter.SetActiveScene(true);
        
        // Activate the scene, then re-initialise slot 0 if it has been built.
        if (menuViews[0] != null)
        {
            menuViews[0].StartInit();
        }
    }
	public override void InitData()
	{
		base.InitData();
		// Re-initialise slot 2, then reload the last scene unless DiyParameter.reNew is set.
		if (menuViews[2] != null)
		{
			menuViews[2].StartInit();
		}

        if (App.lastSceneInfo != null && !DiyParameter.reNew)
        {
            App.instance.LoadLastScene();
        }
    }

	public void InitMainMenu()
	{
        if (isFirst) return;
        isFirst = true;
		ShowMainMenu();
		if (menuViews[4] != null)
			menuViews[4].close.gameObject.SetActive(true);
		showBtn.gameObject.SetActive(true);
	}

	public void SetPutieMenu(string[] args)
	{
		// Relies on slot 2 having been built in Start and carrying a PutieMenu component.
		menuViews[2].GetComponent<PutieMenu>().InitParamet(args);
	}

	public void ShowMainMenu()
	{
		// When shown, hide the bar, buttons and save button and close the open submenu; when
		// exactly at -220, show them; at any position in between the call does nothing, so a click
		// mid-slide is ignored.
		if (isShow)
		{
			menuGround.StartHide();
			showBtn.GetComponent<MenuGround>().StartHidebutton();
			backBtn.GetComponent<MenuGround>().StartBackHide();
            isSaveCaseShow(false);
			if (currentView != null)
			{
				currentView.Close_OnClick();
			}
		}
		else if (menuGround.transform.localPosition.y == -220)
		{
			menuGround.StartShow();
			showBtn.GetComponent<MenuGround>().StartShowbutton();
			backBtn.GetComponent<MenuGround>().StartBackShow();
            isSaveCaseShow(true);
        }
	}

    void isSaveCaseShow(bool isT)
    {
        Motion_UpdateDelegate del = delegate (System.Object myvalue)
        {
            saveCaseBtn.GetComponent<UISprite>().color = new Color(1, 1, 1, (float)myvalue);
        };
        // Fades the save button's alpha from 0 to 1 when showing, or 1 to 0 when hiding, linearly
        // over 0.5 seconds.
        FMAnimation.Motion_Update(isT ? 0 : 1, isT ? 1 : 0, 0.5f, EaseType.Linear, del);
    }

    protected override void OnDestroy()
    {
    }

    public void Buttons_OnClick(int _index)
    {
		// Slot 2 falls back to slot 0 while PutieMenu has no first image.
		if(_index == 2 && PutieMenu.instance.images[0] == null)
		{
			_index = 0;
		}
		//切换手绘
		if (_index == 1)
		{
			DiyParameter.SwitchTexture();
			return;
		}
		// Index 3 swaps pages to the case view instead of opening a submenu, guarded by moving
		// like the save button.
		if(_index == 3)
		{
            if (!moving)
            {
                moving = true;
                PageManage.instance.LoadCaseView(PanelDisplayType.BackShow);
                PageManage.instance.LoadSceneMenu(PanelDisplayType.BackHide);
                StartCoroutine(waitFalse());
            }
            return;
		}
		// Build the view on first use, parked one screen width to the right like slot 2.
		if (menuViews[_index] == null)
		{
			GameObject go = null;
			switch (_index)
			{
				case 0:
					go = new ResourceLocal("Prefabs/DIYScene/SceneMenu").Load<GameObject>("StoneView");
					break;
				case 2:
					go = new ResourceLocal("Prefabs/DIYScene/SceneMenu").Load<GameObject>("putieMenu");
					break;
				case 3:
					break;
				case 4:
					go = new ResourceLocal("Prefabs/DIYScene/SceneMenu").Load<GameObject>("SceneMenuEx");
					break;
				case 5:
					go = new ResourceLocal("Prefabs/DIYScene/SceneMenu").Load<GameObject>("ExportSample");
					break;
				default:
					break;
			}
			go = GameObject.Instantiate(go);
			go.transform.parent = transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = new Vector3(Helper.GetScreenWidth(), 0, 0);
			menuViews[_index] = go.GetComponent<UCView>();
			menuViews[_index].CloseEvent += Submenu_OnClose;

		}
        if (menuViews[_index] == null)
        {
            return;
        }
        // Each click on index 4 shows its close button again; each click on index 5 resets its
        // toggle to true.
        if (_index == 4)
        {
            menuViews[4].close.gameObject.SetActive(true);
        }
        else if (_index == 5)
        {
            menuViews[5].GetComponent<ExportSampleView>().toggle.value = true;
        }
        // Clicking the button of the open view closes it; for example, with slot 0 open, clicking
        // 0 closes it while clicking 4 runs ShowHide(4).
        if (currentView == menuViews[_index])
        {
            currentView.Close_OnClick();
        }
        else
		{
			StartCoroutine(ShowHide(_index));
		}
	}

    //设置精剪按钮是否显示
    //true 为可显示
    //false 不可显示
    public void SetJingJianBtn(bool canClick)
    {
        // Button 1 is the one Buttons_OnClick routes to SwitchTexture.
        buttons[1].UIButton.isEnabled = canClick;
    }

	IEnumerator ShowHide(int _index)
	{
		// Waits until the end of the frame before hiding the old view and showing the new one.
		yield return new WaitForEndOfFrame();
        if (currentView != null)
        { 
            currentView.HidePanel(null);
        }
		menuViews[_index].ShowPanel(() =>
        {
            StartCoroutine(waitFalse());

            // currentView changes, and InitData runs, only once the show completes, inside its
            // callback.
            currentView = menuViews[_index];
			menuViews[_index].InitData();
		});
        if (currentView != null)
        {
            currentView.HidePanel(null);
        }
	}

    /// <summary>
    /// 铺贴切换至地砖
    /// </summary>
	public void PutieToTileView(int _index)
	{
		// Goes through Buttons_OnClick(0), so a call while slot 0 is already open closes it.
		Buttons_OnClick(0);
	}

    public void CloseCurrentView()
    {
        // Clears currentView straight after asking the view to close.
        currentView.Close_OnClick();
        currentView = null;
    }
	/// <summary>
	/// 子菜单关闭时的回掉
	/// </summary>
	private void Submenu_OnClose()
	{
		// Attached to every built view's CloseEvent; clearing currentView lets the next click on
		// that button reopen its view rather than close it.
		currentView = null;
        StartCoroutine(waitFalse());
    }

    IEnumerator waitFalse()
    {
        // Releases moving 0.01 seconds later.
        yield return new WaitForSeconds(0.01f);
        moving = false;
    }

	public override void BackHide()
	{
		base.BackHide();
		// Hiding the menu also deactivates the DIY scene, the reverse of ShowScene.
		DiyParameter.SetActiveScene(false);
	}
}
