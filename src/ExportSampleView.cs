/*
 * Preview-and-share dialog for the current designed scene. InitData renders a sample image from
 * DiyParameter and shows it. The two action buttons each highlight themselves and call
 * AddShareHistory, one with Scene3D and one with Scene2D, and do nothing until an image exists.
 * AddShareHistory builds a title and description from the products on the scene's planes and fills
 * a ShareSampleData with the serialized scene and its ranges. It then opens a ShareControl panel
 * beside this view. RestButton returns both buttons to grey.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 导出样品界面
/// </summary>
public class ExportSampleView : UCView
{
    [SerializeField]
    public UITexture sampleImage;
    [SerializeField]
    public UIToggle toggle;
    [SerializeField]
    public GameObject saveObj;
    [SerializeField]
    public GameObject cancelObj;

    private Texture2D _image;

    /// <summary>
    /// 启动方法
    /// </summary>
    public override void Start()
    {
        base.Start();
        // The texture is cleared on close only if CloseEvent already has a handler when Start
        // runs.
        if (CloseEvent != null)
        {
            CloseEvent += (() =>
            {
                sampleImage.mainTexture = null;
            });
        }
        // Assigned with = rather than +=, so it replaces any earlier click handler on the object.
        UIEventListener.Get(saveObj).onClick = (go) =>
        {
            if (_image != null)
            {
                // A brown fill with white text marks the chosen button. RestButton restores the
                // grey fill and brown text.
                saveObj.GetComponent<UISprite>().color = new Color(68f / 255, 40f / 255, 18f / 255, 1);
                saveObj.transform.FindChild("Label").GetComponent<UILabel>().color = Color.white;
                AddShareHistory(ShareSource.Scene3D);
            }
        };

        UIEventListener.Get(cancelObj).onClick = (go) =>
        {
            if (_image != null)
            {
                cancelObj.GetComponent<UISprite>().color = new Color(68f / 255, 40f / 255, 18f / 255, 1);
                cancelObj.transform.FindChild("Label").GetComponent<UILabel>().color = Color.white;
                AddShareHistory(ShareSource.Scene2D);
            }
        };


        EventDelegate.Set(toggle.onChange, () =>
        {
        });
    }

    /// <summary>
    /// 恢复按钮状态
    /// </summary>
    public void RestButton()
    {
        saveObj.GetComponent<UISprite>().color = new Color(200f / 255, 200f / 255, 200f / 255, 1);
        saveObj.transform.FindChild("Label").GetComponent<UILabel>().color = new Color(68f / 255, 40f / 255, 18f / 255, 1);
        cancelObj.GetComponent<UISprite>().color = new Color(200f / 255, 200f / 255, 200f / 255, 1);
        cancelObj.transform.FindChild("Label").GetComponent<UILabel>().color = new Color(68f / 255, 40f / 255, 18f / 255, 1);
    }

    /// <summary>
    /// 添加分享历史
    /// </summary>
    /// <param name="type"></param>
    public void AddShareHistory(ShareSource type)
    {
        GameObject _share = new ResourceLocal("Prefabs/Share").Load<GameObject>("Share");
        _share = GameObject.Instantiate(_share);
        _share.transform.parent = gameObject.transform.parent;
        _share.transform.localPosition = Vector3.zero;
        _share.transform.localScale = Vector3.one;

        ExampleScene tileScene = DiyParameter.ExportExampleScene();
        List<string> productNames = new List<string>();
        // Collects distinct product names across all planes in first-seen order, skipping empty
        // slots.
        for (int i = 0; i < tileScene.titlePlanes.Count; i++)
        {
            TitlePlane plane = tileScene.titlePlanes[i];
            for (int j = 0; j < plane.products.Length; j++)
            {
                if (plane.products[j] != null && !productNames.Contains(plane.products[j].Name))
                {
                    productNames.Add(plane.products[j].Name);
                }
            }
        }
        string name = string.Empty;
        for (int i = 0; i < productNames.Count; i++)
        {
            // Joins the names with '、', and the final separator is trimmed below. Products A, B, A
            // give 'A、B' with prodName 'A'. With no products the length is 0, so the fixed
            // fallback texts are used.
            name = name + productNames[i] + "、";
        }
        string prodName = string.Empty;

        if (name.Length > 1)
        {
            name = name.Remove(name.Length - 1);
            prodName = productNames[0];
        }
        else
        {
            name = "分享场景案例";
            prodName = "石材";
        }

        SceneInfo senceInfo = tileScene.sceneInfo;

        int style = senceInfo.Style;
        int space = senceInfo.Space;
        string sceneName = SceneMenu.GetAplaySceneName(style, space);

        string strName = (string.IsNullOrEmpty(LocalFile.GetUserInfo().CompanyName) ? "我" : LocalFile.GetUserInfo().CompanyName) + "的" + prodName + "应用到" + sceneName + "中，效果太赞了！";
        string desc = name;

        ShareControl share = _share.GetComponent<ShareControl>();
        share.senceData = new ShareSampleData();
        // A timestamp down to milliseconds serves as the picture token, so two shares within one
        // second still differ. Only Scene3D also uploads the scene under that token.
        share.picToken = System.DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss_fff");
        if (type == ShareSource.Scene3D)
        {
            DiyParameter.UploadShareScene(share.picToken);
        }
        // Falls back to -1 when DiyParameter.exampleScene is null.
        share.senceData.sampleId = DiyParameter.exampleScene != null ? DiyParameter.exampleScene.id : -1;
        Debug.Log("Scene Id:" + share.senceData.sampleId);
        share.senceData.isAutoSaved = 0;
        // The whole exported scene is stored as LitJson JSON in clientInfo.
        share.senceData.clientInfo = LitJson.JsonMapper.ToJson(tileScene);
        share.senceData.sceneId = senceInfo.ID;
        share.senceData.sceneName = senceInfo.Name;
        share.senceData.verticalRange = (DiyParameter.landScape.GetVerticalRange());
        share.senceData.horizontalRange = (DiyParameter.landScape.GetHorizontalRange());
        share.senceData.sceneDescription = DiyParameter.GetAplayTileInfo();
        share.isCase = true;
        // Init runs last, after every senceData field and isCase are set.
        share.Init(type, strName, desc, _image);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public override void InitData()
    {
        base.InitData();
        _image = DiyParameter.CreateSampleImage();
        InitTexture(_image);
    }

    /// <summary>
    /// 初始化图片
    /// </summary>
    /// <param name="_image"></param>
    public void InitTexture(Texture2D _image)
    {
        sampleImage.mainTexture = _image;
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    public override void Close_OnClick()
    {
        base.Close_OnClick();
    }

    /// <summary>
    /// 展示界面
    /// </summary>
    public override void ShowPanel(Action complete = null)
    {
        base.ShowPanel(complete);
        StartTweenerAlpha(UITweener.Style.Once, 0, 1, 0.6f, 0.1f, null);
    }

    /// <summary>
    /// 隐藏界面
    /// </summary>
    /// <param name="complete"></param>
    public override void HidePanel(Action complete = null)
    {
        base.HidePanel(complete);
        StartTweenerAlpha(UITweener.Style.Once, 1, 0, 0.5f, 0.1f, null);
    }
}
