/*
 * Full-screen view of one sample case. The caller first passes the thumbnail texture and its
 * SampleEx to Init, which shows the thumbnail at once. InitData then downloads a larger image
 * through TextureLoader and replaces the thumbnail when it arrives. The buttons close the view,
 * delete the case on the server after confirmation, open a share panel, or open the case's share
 * history, all using the stored data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 案例大图类
/// </summary>
public class CaseViewBigPic : UCView
{
    [SerializeField]
    /// <summary>
    /// 大图上的关闭按钮
    /// </summary>
    public UIButton btnClose;
    [SerializeField]
    /// <summary>
    /// 删除按钮
    /// </summary>
    public UIButton btnDelete;
    [SerializeField]
    /// <summary>
    /// 历史分享按钮
    /// </summary>
    public UIButton btnshare;
    [SerializeField]
    /// <summary>
    /// 分享按钮
    /// </summary>
    public UIButton share;
    /// <summary>
    /// Set by Init and read by InitData and every button handler, so Init must run before any of
    /// them.
    /// </summary>
    private SampleEx data;
    [SerializeField]
    /// <summary>
    /// 案例大图贴图
    /// </summary>
    public UITexture texture;
    private TextureLoader textureLoader;       //纹理加载器

    public override void Start()
    {
        base.Start();

    }

    public void Init(Texture tex , SampleEx _data)
    {
        data = _data;
        // The cast requires the passed texture to be a Texture2D. The image is scaled to fit a
        // 2048 x 1536 box.
        Helper.AdaptiveImageWH(texture, (Texture2D)tex, 2048, 1536);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public override void InitData()
    {
        base.InitData();
        RegisterEvent();
        textureLoader = new TextureLoader(CachePath.TexturesCacheFile);
        string ImageData = data.CaseImage;
        // Builds the large image's path by replacing the character just before the last dot with
        // B, so 'cases/123S.jpg' becomes 'cases/123B.jpg'. A path with no dot, or with its only
        // dot at index 0, gives a negative index, and Remove throws.
        string strBigData = ImageData.Remove(ImageData.LastIndexOf('.') - 1, 1).Insert(ImageData.LastIndexOf('.') - 1, "B");
        textureLoader.DownTexture(strBigData, ((t) =>
        {
            Helper.AdaptiveImageWH(texture, t, 2048, 1536);
        }));

    }

    /// <summary>
    /// 注册事件
    /// </summary>
    private void RegisterEvent()
    {
        EventDelegate.Set(btnClose.onClick, OnClickBackButton);
        EventDelegate.Set(btnDelete.onClick, OnClickDeleteButton);
        EventDelegate.Set(btnshare.onClick, OnClickShareHistoryButton);
        EventDelegate.Set(share.onClick, OnClickShare);
    }

    /// <summary>
    /// 移除事件
    /// </summary>
    private void RemoveEvent()
    {
        EventDelegate.Remove(btnClose.onClick, OnClickBackButton);
        EventDelegate.Remove(btnDelete.onClick, OnClickDeleteButton);
        EventDelegate.Remove(btnshare.onClick, OnClickShareHistoryButton);
        EventDelegate.Remove(share.onClick, OnClickShare);
    }

    /// <summary>
    /// 点击分享
    /// </summary>
    void OnClickShare()
    {
        GameObject _share = new ResourceLocal("Prefabs/Share").Load<GameObject>("Share");
        _share = GameObject.Instantiate(_share);
        _share.transform.parent = gameObject.transform.parent;
        _share.transform.localPosition = Vector3.zero;
        _share.transform.localScale = Vector3.one;

        // The share title uses the company name when one is set, otherwise the user's name.
        string name = (string.IsNullOrEmpty(LocalFile.GetUserInfo().CompanyName) ? LocalFile.GetUserInfo().Name : LocalFile.GetUserInfo().CompanyName) + "的石材应用案例";
        string desc = "分享场景案例";

        ShareControl share = _share.GetComponent<ShareControl>();
        share.Init(ShareSource.Scene2D, name, desc, texture.mainTexture);

        share.senceData = new ShareSampleData();
        share.senceData.isAutoSaved = 0;
        // The share payload points back to this case through its scene ID and sample ID.
        share.senceData.sceneId = data.SceneId;
        share.senceData.sampleId = data.ID;
        share.senceData.sceneName = string.Empty;
        share.senceData.verticalRange = (",");
        share.senceData.horizontalRange = (",");
    }

    /// <summary>
    /// 点击按钮后执行的方法
    /// </summary>
    void OnClickBackButton()
    {
        PageManage.instance.LoadCaseView(PanelDisplayType.BackShow);
        PageManage.instance.LoadCaseViewBigPic(PanelDisplayType.BackHide, texture.mainTexture, data);
    }

    /// <summary>
    /// Deletion runs only after the user confirms. On success the view closes the same way as the
    /// close button. On failure a message is shown and the view stays open.
    /// </summary>
    void OnClickDeleteButton()
    {
        MNP.ShowMultiMessage(Language.instance.language == LanguageType.Chinese ? "提示" : "Notice", Language.instance.language == LanguageType.Chinese ? "确定要删除该案例?" : "Are you sure to delete this case?",
            () =>
            {
                //删除案例
                Server.DeleteSamples(data.ID.ToString(), result =>
                {
                    OnClickBackButton();
                }, fail =>
                {
                    MNP.ShowRadioMessage(Language.instance.language == LanguageType.Chinese ? "提示" : "Notice", Language.instance.language == LanguageType.Chinese ? "删除案例失败!" : "Delete case failed!", "确定");
                });
            }, null, "确定", "取消");
    }

    void OnClickShareHistoryButton()
    {
        GameObject GameObjectCaseHistory = new ResourceLocal("Prefabs/MyCase/common").Load<GameObject>("History");
        GameObjectCaseHistory = GameObject.Instantiate(GameObjectCaseHistory);
        // The history panel is parented to this view rather than to its parent, so it is destroyed
        // along with this view's object.
        GameObjectCaseHistory.transform.parent = gameObject.transform;
        GameObjectCaseHistory.transform.localPosition = Vector3.zero;
        GameObjectCaseHistory.transform.localScale = Vector3.one;
        CaseHistroy CaseHistroy = GameObjectCaseHistory.GetComponent<CaseHistroy>();

        CaseHistroy.Init(data.ID);
    }
}
