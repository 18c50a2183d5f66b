/*
 * Runs the scene list panel: it fetches the scene catalogue from the server, filters it by style
 * and space chosen in the drop-down, and passes the result to the list view. When the fetch fails,
 * it falls back to the cached Server.sceneList. The upgrade button appears only for the account
 * state and language checked in Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SceneMenu : UCView
{

    public UISprite background;
    public Transform topTran;
    public GameObject dropObj;
     public UCDropDown dropDown;

    public UCSceneList sceneList;

    public Transform scrollViewTran;

    List<SceneInfo> sceneInfos;

    public GameObject noInfo;

    public GameObject upgradeObj;

    public override void Start()
    {
        base.Start();

        sceneList.Init(this);
        dropDown.Init(this);

        // The upgrade entry is shown only when MainUserId and UserLevel are both 0 and the
        // language is Chinese; otherwise it is hidden and the drop-down and list shift left into
        // its space.
        if(Server.loginInfo.MainUserId == 0 && Server.loginInfo.UserLevel == 0 && Language.instance.language == LanguageType.Chinese)
        {
            this.upgradeObj.transform.parent.gameObject.SetActive(true);
            UIEventListener.Get(upgradeObj).onClick = delegate (GameObject go) {
                // Records this panel as the origin of the pay menu before opening it.
                PopPayView.lastPay = "SceneMenu";
                PopPayView.LoadPayMenu();
            };
        }
        else
        {
            this.upgradeObj.transform.parent.gameObject.SetActive(false);
            this.dropObj.transform.localPosition = new Vector3(-582, 50, 0);
            this.sceneList.transform.localPosition = new Vector3(-23, 50, 0);
        }
    }

    public override void InitData()
    {
        base.InitData();

        Server.Scenes((result)=>{
            this.sceneInfos = result.data;
                this.ReInit();
        }, (fail)=>{
            MNP.ShowRadioMessage(Language.instance.language == LanguageType.Chinese ? "提示" : "Notice", fail, "确定", null);
            // On failure the message is shown and the cached list is used instead.
            this.sceneInfos = Server.sceneList;
                            
                this.ReInit();

        });
    }

    public void ReInit()
    {
    }

    public void ReListMenu(int style, int space)
    {
        Server.Scenes((result) => {
            this.sceneInfos = result.data;
            // Both the success path and the failure path start the filter, so the list is rebuilt
            // either way.
            StartCoroutine(WaitLoading(style, space));
            this.ReInit();
        }, (fail) => {
            this.sceneInfos = Server.sceneList;
            StartCoroutine(WaitLoading(style, space));
            this.ReInit();

        });
    }

    IEnumerator WaitLoading(int style, int space)
    {
        // Polls once per frame until a scene list exists, since the cached fallback may still be
        // null.
        while(this.sceneInfos == null)
        {
            yield return new WaitForEndOfFrame();
        }
        List<SceneInfo> result = new List<SceneInfo>();
        // A space of 0 means any space within the style; for example, style 1 with space 0 returns
        // every style 1 scene.
        if (space == 0)
        {
            result = this.sceneInfos.FindAll(m => m.Style == style);
        }
        else
        {
            result = this.sceneInfos.FindAll(m => m.Style == style && m.Space == space);
        }
        this.noInfo.SetActive(false);
        if (result.Count == 0)
        {
            // The empty-result placeholder appears only when no scene matches.
            this.noInfo.SetActive(true);
        }
        this.sceneList.ReInit(result);
    }

    public override void Close_OnClick()
    {
        base.Close_OnClick();
    }

    #region AnimShow
    public override void ShowPanel(System.Action complete = null)
    {
        base.ShowPanel(complete);
        this.StartTweenerAlpha(UITweener.Style.Once, 0, 1, 0.6f, 0.1f, null);
    }

    public override void HidePanel(System.Action complete = null)
    {
        base.HidePanel(complete);
        this.StartTweenerAlpha(UITweener.Style.Once, 1, 0, 0.5f, 0.1f, null);
    }

    public static string GetAplaySceneName(int style, int space)
    {
        string[][] sceneType = { new string[] {Language.GetText( "All"), Language.GetText("LivingRoom"), Language.GetText("kitchen"), Language.GetText("Bathroom") },
            new string[] {Language.GetText("All"), Language.GetText("Hall"), Language.GetText("Market"), Language.GetText("Dining"), Language.GetText("Reception"), Language.GetText("Office") } };

        // Style 1 or 2 picks the row and space indexes it: style 1 accepts 0 to 3 and style 2
        // accepts 0 to 5, and other values throw. For example, style 2 with space 3 gives the
        // Dining text.
        return sceneType[style - 1][space];
    }

    #endregion
}
