/*
 * Drives a share panel for products, pictures and scenes. Init stores the title, content, picture,
 * link and source kind. Start wires the channel, close and submit buttons, then slides the panel
 * in. Clicking a channel fills that channel's form and animates the panel, and only when the
 * animation ends does that channel become the current index used by submit. For scene sources,
 * submit first checks the phone or e-mail and records the share with the server, which may save
 * the scene and upload the JPG, before SubmitButtonOnClick sends it through the chosen channel.
 */
using System.Security.Cryptography;
using UnityEngine;
using System.Text.RegularExpressions;
using SampleData;
using SceneData;

public class ShareControl : MonoBehaviour
{
    public static ShareControl Instance;
    /// <summary>
    /// When true, closing the panel or sharing through channels 0 to 2 calls RestButton on the
    /// ExportSampleView found in the scene before the panel is destroyed.
    /// </summary>
    public bool isCase = false;
    public GameObject GroundObj;
    public GameObject selectObj;//移动选中UI 
    public GameObject closeObj;
    private string shareTitle;
    private string shareContent;
    private Texture shareTexture;
    private string url;
    /// <summary>
    /// Chooses the submit path and the message wording. Product and Case2D go straight to the
    /// channel; Scene2D and Scene3D first record the share with the server.
    /// </summary>
    private ShareSource type;
    /// <summary>
    /// Channel buttons. The array position is the channel index 0 to 7 that OnClickButton and
    /// SubmitButton receive, and SetSceneData sends it as index + 1.
    /// </summary>
    public GameObject[] objs;
    public GameObject baseObj;
    /// <summary>
    /// Per-channel form panels, indexed like objs. Each is searched by the child names company,
    /// describe and lowsource, so those names must match the panel objects.
    /// </summary>
    public GameObject[] weixnQQ;
    /// <summary>
    /// When true, the server's returned link does not replace url and no picture upload follows the
    /// share record.
    /// </summary>
    public bool isCaseShare;
    /// <summary>
    /// A value of -1 means no channel form is shown yet. It is set only when ActiveShareButton's
    /// animation completes, so a submit during the 0.3 s animation still uses the previous channel.
    /// </summary>
    private int index = -1;


    public UIButton Submitbutton;//分享按钮

    /// <summary>
    /// Count inserted into the product wording of the SMS and e-mail bodies.
    /// </summary>
    public int productCount; //产品库分享数量

    /// <summary>
    /// Sent field by field to Server.ShareSample. SetSceneData sets only sharedType, sharedPlatform
    /// and sharedTarget; the other fields are sent as they already stand.
    /// </summary>
    public ShareSampleData senceData;

    public string picToken;
    //按钮列表
    public GameObject bglist;
    /// <summary>
    /// Must run before a channel is clicked or submitted, because the forms and bodies read these
    /// values. SubmitButton and SubmitButtonOnClick cast the texture to Texture2D to encode it as
    /// JPG.
    /// </summary>
    public void Init(ShareSource _type, string _shareTitle, string _shareContent, Texture _shareTexture, string _url = null)
    {
        shareTitle = _shareTitle;
        shareContent = _shareContent; shareTexture = _shareTexture;
        url = _url;
        type = _type;
    }
    void Start()
    {
        // Close goes through MoveGround(false), so it fades, slides out and then destroys the
        // panel.
        UIEventListener.Get(closeObj).onClick = delegate (GameObject go)
        {
            MoveGround(false);
        };

        for (int i = 0; i < objs.Length; i++)
        {
            if (objs[i] != null)
            {
                // A for-loop variable is shared by every iteration. Copying it gives each click
                // handler its own index instead of the final value objs.Length.
                int _index = i;
                UIEventListener.Get(objs[_index]).onClick += delegate (GameObject go)
                {
                    OnClickButton(_index);
                };
            }
        }
        // Set replaces any existing handlers. The lambda reads the field index when clicked, so it
        // submits whichever channel finished animating last.
        EventDelegate.Set(Submitbutton.onClick, delegate
        {
            SubmitButton(index);
        });
        MoveGround(true);
    }

    /// <summary>
    /// 分享数据设置和下一步操作
    /// </summary>
    /// <param name="_index"></param>
    private void SubmitButton(int _index)
    {       
        // The prompt is used only by the server failure callback below.
        bool isChinese = Language.instance.language == LanguageType.Chinese;
        string prompt = isChinese ? "提示" : "Notice";
        // These sources skip the server record. Their phone and e-mail checks happen later, in
        // SubmitButtonOnClick.
        if (type == ShareSource.product || type == ShareSource.Case2D)
        {
            SubmitButtonOnClick(_index);
        }
        else
        {
            //获取各类telephone index=3  email index=4
            // The phone or address is checked before the server call, so the share is not recorded
            // with a bad target.
            if (_index == 3)
            {
                string inputcontent = weixnQQ[_index].transform.FindChild("company").FindChild("Label").GetComponent<UIInput>().value;
                if (string.IsNullOrEmpty(inputcontent))
                {
                    MNP.ShowRadioMessage(isChinese ? "提示" : "Notice", isChinese ? "请输入手机号" : "Enter phone number", "确定");
                    return;
                }
                if (!IsMobilePhone(inputcontent))
                {
                    MNP.ShowRadioMessage(isChinese ? "提示" : "Notice", isChinese ? "请输入正确的手机号码！" : "Please enter the correct cell phone number!", "确定");
                    return;
                }
            }
            else if (_index == 4)
            {
                string inputcontent = weixnQQ[_index].transform.FindChild("company").FindChild("Label").GetComponent<UIInput>().value;
                if (string.IsNullOrEmpty(inputcontent))
                {
                    MNP.ShowRadioMessage(Language.instance.language == LanguageType.Chinese ? "提示" : "Notice", Language.instance.language == LanguageType.Chinese ? "请输入邮箱" : "Enter email ", "确定");
                    return;
                }
                if (!IsEmail(inputcontent))
                {
                    MNP.ShowRadioMessage(Language.instance.language == LanguageType.Chinese ? "提示" : "Notice", Language.instance.language == LanguageType.Chinese ? "邮箱格式有误，请重新输入" : "The Email Address is in an invalid format. Re-enter!", "确定");
                    return;
                }
            }
            // Must run before ShareSample reads senceData.
            SetSceneData(_index);

            // The texture must be a readable Texture2D. These bytes give both the file name sent
            // with the share and the data that may be uploaded.
            Texture2D imageTemp = (Texture2D)shareTexture;
            byte[] _bytes = imageTemp.EncodeToJPG();

            ExampleScene _data = DiyParameter.ExportExampleScene();
            bool isUnchanged = DiyParameter.CompareCurrentSample(_data);
            // The scene is saved only when it differs from the stored sample and auto-save is on.
            // For example, isAutoSaved 1 with an edited scene makes save true, so 1 is sent and
            // the stored scene is replaced on success.
            bool save = !isUnchanged && senceData.isAutoSaved == 1;

            Debug.Log("分享到各个平台的picToken：" + picToken);
            // The picture name sent is Md5Hash.GetMd5Hash of the JPG bytes followed by ".jpg".
            Server.ShareSample(senceData.sampleId
                , senceData.sharedType
                , senceData.sharedPlatform
                , senceData.sharedTarget
                , (save) ? 1 : 0
                , senceData.clientInfo, senceData.sceneId, Md5Hash.GetMd5Hash(_bytes) + ".jpg"
                , senceData.sceneName, senceData.horizontalRange
                , senceData.verticalRange, senceData.sceneDescription
                , picToken
                , (result) =>
                {
                    if (save)
                    {
                        // Copies the exported id, sceneInfo and titlePlanes as the stored scene,
                        // so the next CompareCurrentSample measures from what was just saved.
                        DiyParameter.exampleScene = new ExampleScene()
                        {
                            id = _data.id,
                            sceneInfo = _data.sceneInfo,
                            titlePlanes = new System.Collections.Generic.List<TitlePlane>(_data.titlePlanes)
                        };
                    }
                    // The server link replaces url, so the channel share and the SMS or e-mail
                    // body point at it.
                    if (!isCaseShare)
                    {
                        url = result.data.Url;
                        // The picture is uploaded when auto-save is on, or for Scene2D when it is
                        // off. A Scene3D share with auto-save off uploads nothing. Upload failures
                        // are ignored.
                        if (senceData.isAutoSaved == 1)
                        {
                            Server.UploadSample(result.data.SampleToken, _bytes, (_result) =>
                            {
                                Debug.Log("上传成功");
                            }, (fail) =>
                            {
                            });
                        }
                        if (type == ShareSource.Scene2D && senceData.isAutoSaved == 0)
                        {
                            Server.UploadSample(result.data.SampleToken, _bytes, (_result) =>
                            {
                                Debug.Log("上传成功");
                            }, (fail) =>
                            {
                            });
                        }
                    }
                    Debug.Log("分享成功");
                    // The channel share runs only after the server succeeds. On failure the
                    // message is shown and the panel stays open.
                    SubmitButtonOnClick(_index);

                }, (fail) =>
                {
                    MNP.ShowRadioMessage(prompt, fail, "确定");
                });
        }
    }
    /// <summary>
    /// 数据设置
    /// </summary>
    /// <param name="_index"></param>
    private void SetSceneData(int _index)
    {
        if (type == ShareSource.Scene2D)
        {
            // Scene2D is sent as share type 2 and Scene3D as 1.
            senceData.sharedType = 2;
        }
        else if (type == ShareSource.Scene3D)
        {
            senceData.sharedType = 1;
        }
        // Example: the SMS channel at index 3 is sent as platform 4.
        senceData.sharedPlatform = _index + 1;
        // Only SMS and e-mail have a target, which is the text typed in the form; other channels
        // send an empty target.
        if (_index == 3)
        {
            senceData.sharedTarget = weixnQQ[_index].transform.FindChild("company").FindChild("Label").GetComponent<UIInput>().value;           
        }
        else if (_index == 4)
        {
            senceData.sharedTarget = weixnQQ[_index].transform.FindChild("company").FindChild("Label").GetComponent<UIInput>().value;
        }
        else
        {
            senceData.sharedTarget = string.Empty;
        }
    }
    /// <summary>
    /// 分享操作
    /// </summary>
    /// <param name="_index"></param>
    private void SubmitButtonOnClick(int _index)
    {
        // Each share overwrites the same cache file, and its path is what AppShare receives.
        string path = CachePath.TexturesCacheFile + ("ShareImage.jpg");
        FileHandle.Save(((Texture2D)shareTexture).EncodeToJPG(), path);
        switch (_index)
        {
            ///qq好友
            case 0:
                // The title and content come from the form, falling back to the Init values when
                // the field is empty.
                AppShare.Share(ShareType.QQ, ReturnShareTitle(_index), ReturnShareContent(_index), path, url);
                if (isCase)
                {
                    ExportSampleView exportView = FindObjectOfType(typeof(ExportSampleView)) as ExportSampleView;
                    exportView.RestButton();
                }
                // The panel is destroyed at once, without the slide-out animation.
                Destroy(gameObject);
                break;
            ///微信好友
            case 1:
                AppShare.Share(ShareType.Wechat, ReturnShareTitle(_index), ReturnShareContent(_index), path, url);
                if (isCase)
                {
                    ExportSampleView exportView = FindObjectOfType(typeof(ExportSampleView)) as ExportSampleView;
                    exportView.RestButton();
                }
                Destroy(gameObject);
                break;
            ///朋友圈
            case 2:
                // Moments is sent without content text; its form has no describe field to read.
                AppShare.Share(ShareType.WechatTimeline, ReturnShareTitle(_index), "", path, url);
                if (isCase)
                {
                    ExportSampleView exportView = FindObjectOfType(typeof(ExportSampleView)) as ExportSampleView;
                    exportView.RestButton();
                }
                Destroy(gameObject);
                break;
            ///第三方短信
            case 3:
                string inputcontent = weixnQQ[_index].transform.FindChild("company").FindChild("Label").GetComponent<UIInput>().value;
                bool isChinese = Language.instance.language == LanguageType.Chinese;
                // The check is repeated here because product and Case2D reach this method without
                // passing through SubmitButton's checks. On success, MoveGround(false) closes the
                // panel; on failure it stays open.
                if (IsMobilePhone(inputcontent) && !string.IsNullOrEmpty(inputcontent))
                {
                    Server.ShareDuanXin(inputcontent, ReturnDuanXinBody(), (result) =>
                    {
                        MNP.ShowRadioMessage(Language.instance.language == LanguageType.Chinese ? "提示" : "Notice", Language.instance.language == LanguageType.Chinese ? "分享成功！" : "Share success!", "确定");
                        MoveGround(false);
                    }, (fail) =>
                    {
                        MNP.ShowRadioMessage(Language.instance.language == LanguageType.Chinese ? "提示" : "Notice", fail, "确定");
                    });
                }
                else if (string.IsNullOrEmpty(inputcontent))
                {
                    MNP.ShowRadioMessage(isChinese ? "提示" : "Notice", isChinese ? "请输入手机号" : "Enter phone number", "确定");
                }
                else
                {
                    MNP.ShowRadioMessage(isChinese ? "提示" : "Notice", isChinese ? "请输入正确的手机号码！" : "Please enter the correct cell phone number!", "确定");
                }
                break;
            ///第三方邮箱
            case 4:
                string inputcontent1 = weixnQQ[_index].transform.FindChild("company").FindChild("Label").GetComponent<UIInput>().value;
                // Same flow as SMS, and the e-mail subject is shareTitle.
                if (IsEmail(inputcontent1) && !string.IsNullOrEmpty(inputcontent1))
                {
                    Server.ShareYouXiang(inputcontent1, ReturnYouXiangBody(), shareTitle, (result) =>
                    {
                        MNP.ShowRadioMessage(Language.instance.language == LanguageType.Chinese ? "提示" : "Notice", Language.instance.language == LanguageType.Chinese ? "分享成功！" : "Share success!", "确定");
                        MoveGround(false);
                    }, (fail) =>
                    {
                        MNP.ShowRadioMessage(Language.instance.language == LanguageType.Chinese ? "提示" : "Notice", fail, "确定");
                    });

                }
                else if (string.IsNullOrEmpty(inputcontent1))
                {
                    MNP.ShowRadioMessage(Language.instance.language == LanguageType.Chinese ? "提示" : "Notice", Language.instance.language == LanguageType.Chinese ? "请输入邮箱" : "Enter email ", "确定");
                }
                else
                {
                    MNP.ShowRadioMessage(Language.instance.language == LanguageType.Chinese ? "提示" : "Notice", Language.instance.language == LanguageType.Chinese ? "邮箱格式有误，请重新输入" : "The Email Address is in an invalid format. Re-enter!", "确定");
                }
                break;
            ///URL地址
            case 5:

                break;
            ///复制连接
            case 6:

                break;
            ///二维码
            case 7:
                break;
        }
    }
    //返回标题
    private string ReturnShareTitle(int _index)
    {
        // Only an exactly empty field falls back; whitespace is kept as the title.
        string str = weixnQQ[_index].transform.FindChild("company").FindChild("Label").GetComponent<UIInput>().value;
        if (str == string.Empty)
        {
            str = shareTitle;
        }
        return str;
    }
    //分享的时候返回Content
    private string ReturnShareContent(int _index)
    {
        string str = weixnQQ[_index].transform.FindChild("describe").FindChild("Label").GetComponent<UIInput>().value;
        if (str == string.Empty)
        {
            str = shareContent;
        }
        return str;
    }
    /// <summary>
    /// 返回短信body
    /// </summary>
    /// <returns></returns>
    private string ReturnDuanXinBody()
    {

        string body = string.Empty;
        switch (type)
        {
            case ShareSource.product:
                // The sender is the company name, or the user name when the company name is empty.
                // For example, with productCount 3 the text reads "<name>的产品库新增了3个产品，请点击链接查看<url>"
                // followed by the opt-out suffix.
                body = (string.IsNullOrEmpty(LocalFile.GetUserInfo().CompanyName) ? LocalFile.GetUserInfo().Name : LocalFile.GetUserInfo().CompanyName)
                    + "的产品库新增了" + productCount + "个产品，请点击链接查看" + url
                    + " 退订回TD【velvoza】";
                break;
            case ShareSource.Case2D:
                body = (string.IsNullOrEmpty(LocalFile.GetUserInfo().CompanyName) ? LocalFile.GetUserInfo().Name : LocalFile.GetUserInfo().CompanyName)
                + "通过石博士展示系统向你分享了石材应用图片，请点击链接查看" + url
                + " 退订回TD【velvoza】";
                break;
            case ShareSource.Scene2D:
                body = (string.IsNullOrEmpty(LocalFile.GetUserInfo().CompanyName) ? LocalFile.GetUserInfo().Name : LocalFile.GetUserInfo().CompanyName)
                + "通过石博士展示系统向你分享了石材应用图片，请点击链接查看" + url
                + " 退订回TD【velvoza】";
                break;
            case ShareSource.Scene3D:
                body = (string.IsNullOrEmpty(LocalFile.GetUserInfo().CompanyName) ? LocalFile.GetUserInfo().Name : LocalFile.GetUserInfo().CompanyName)
                + "通过石博士展示系统向你分享了石材应用场景，请点击链接查看" + url
                + " 退订回TD【velvoza】";
                break;

        }
        // Source kinds without a case here return an empty body.
        return body;
    }
    /// <summary>
    /// 返回邮箱body
    /// </summary>
    /// <returns></returns>
    private string ReturnYouXiangBody()
    {
        string body = string.Empty;
        switch (type)
        {
            case ShareSource.product:
                // Same wording as the SMS body but without the trailing opt-out suffix.
                body = (string.IsNullOrEmpty(LocalFile.GetUserInfo().CompanyName) ? LocalFile.GetUserInfo().Name : LocalFile.GetUserInfo().CompanyName)
                + "的产品库新增了" + productCount + "个产品，请点击链接查看" + url;
                break;
            case ShareSource.Case2D:
                body = (string.IsNullOrEmpty(LocalFile.GetUserInfo().CompanyName) ? LocalFile.GetUserInfo().Name : LocalFile.GetUserInfo().CompanyName)
              + "通过石博士展示系统向你分享了石材应用图片，请点击链接查看" + url;
                break;
            case ShareSource.Scene2D:
                body = (string.IsNullOrEmpty(LocalFile.GetUserInfo().CompanyName) ? LocalFile.GetUserInfo().Name : LocalFile.GetUserInfo().CompanyName)
              + "通过石博士展示系统向你分享了石材应用图片，请点击链接查看" + url;
                break;
            case ShareSource.Scene3D:
                body = (string.IsNullOrEmpty(LocalFile.GetUserInfo().CompanyName) ? LocalFile.GetUserInfo().Name : LocalFile.GetUserInfo().CompanyName)
               + "通过石博士展示系统向你分享了石材应用场景，请点击链接查看" + url;
                break;
        }
        return body;
    }
    //判断手机号
    public bool IsMobilePhone(string _input)
    {
        /********电信号段**
     　　133,149,153,173,177,180,181,189
     　 ****/
        string dianxin = @"^1[356789][01379]\d{8}$";

        // Each pattern is anchored to exactly 11 digits starting with 1. Example: "13312345678"
        // matches the first pattern because its second digit, 3, is in [356789] and its third, 3, is
        // in [01379], followed by eight digits.
        Regex re1 = new Regex(dianxin);

        /********联通号段**
     *        130,131,132,145,155,156,166,175,176,185,186
     * ****/
        string liantong = @"^1[3456789][01256]\d{8}$";

        Regex re2 = new Regex(liantong);

        /********移动号段**
     *        134,135,136,137,138,139,147,150,151,152,157,158,159,178,182,183,184,187,188
     * ****/
        string yidong = @"^(134[012345678]\d{7}|1[3456789][012356789]\d{8})$";

        Regex re3 = new Regex(yidong);

        // A number passes if any one of the three patterns matches. The input must not be null,
        // because Regex.IsMatch throws on null.
        if (re1.IsMatch(_input) || re2.IsMatch(_input) || re3.IsMatch(_input))
        {
            return true;
        }

        //手机号码不匹配不符合格式
        return false;
    }

    /// <summary>
    /// 判断是否为一个合法的Email
    /// </summary>
    /// <param name="_input"></param>
    /// <returns></returns>
    public bool IsEmail(string _input)
    {

        Regex re = new Regex(@"^\s*([A-Za-z0-9_-]+(\.\w+)*@([\w-]+\.)+\w{2,5})\s*$");
        if (re.IsMatch(_input))
        {
            return true;
        }
        //邮箱格式不匹配不符合格式
        return false;
    }
    private void OnClickButton(int _index)
    {

        switch (_index)
        {

            case 0:
                // Channels 0 to 2 return here off mobile platforms, so the selection highlight and
                // the form do not change.
                if (!Helper.IsMobilePlatform())
                {
                    MNP.ShowRadioMessage("提示", "非移动平台 暂时不提供分享功能", "确定");
                    Debug.Log("非移动平台 暂时不提供分享功能");
                    return;
                }
                // Prefills the form from Init. This also runs on a re-click, so any text the user
                // edited is reset.
                weixnQQ[_index].transform.FindChild("company").FindChild("Label").GetComponent<UIInput>().value = shareTitle;
                weixnQQ[_index].transform.FindChild("describe").FindChild("Label").GetComponent<UIInput>().value = shareContent;
                if (shareTexture != null)
                {
                    weixnQQ[_index].transform.FindChild("lowsource").FindChild("Texture").GetComponent<UITexture>().mainTexture = shareTexture;
                }
                break;
            case 1:
                if (!Helper.IsMobilePlatform())
                {
                    MNP.ShowRadioMessage("提示", "非移动平台 暂时不提供分享功能", "确定");
                    Debug.Log("非移动平台 暂时不提供分享功能");
                    return;
                }
                weixnQQ[_index].transform.FindChild("company").FindChild("Label").GetComponent<UIInput>().value = shareTitle;
                weixnQQ[_index].transform.FindChild("describe").FindChild("Label").GetComponent<UIInput>().value = shareContent;
                if (shareTexture != null)
                {
                    weixnQQ[_index].transform.FindChild("lowsource").FindChild("Texture").GetComponent<UITexture>().mainTexture = shareTexture;
                }
                break;
            case 2:
                if (!Helper.IsMobilePlatform())
                {
                    MNP.ShowRadioMessage("提示", "非移动平台 暂时不提供分享功能", "确定");
                    Debug.Log("非移动平台 暂时不提供分享功能");
                    return;
                }
                weixnQQ[_index].transform.FindChild("company").FindChild("Label").GetComponent<UIInput>().value = shareTitle;
                if (shareTexture != null)
                {
                    // The Moments picture sits under company, not lowsource as in channels 0 and
                    // 1.
                    weixnQQ[_index].transform.FindChild("company").FindChild("Texture").GetComponent<UITexture>().mainTexture = shareTexture;
                }
                break;
            case 3:
                // Sets the label's shown text, then clears the input value, so the form starts
                // empty.
                weixnQQ[_index].transform.FindChild("company").FindChild("Label").GetComponent<UILabel>().text = "请输入被分享人的手机号码";
                weixnQQ[_index].transform.FindChild("company").FindChild("Label").GetComponent<UIInput>().value = string.Empty;

                break;
            case 4:
                weixnQQ[_index].transform.FindChild("company").FindChild("Label").GetComponent<UILabel>().text = "请输入被分享人的邮箱地址";
                weixnQQ[_index].transform.FindChild("company").FindChild("Label").GetComponent<UIInput>().value = string.Empty;
                break;
            case 5:

                break;
            case 6:

                break;
            case 7:

                break;
        }
        // Re-clicking the channel that is already shown skips the highlight move and the
        // animation.
        if (index == _index)
        {
            return;
        }
        selectObj.SetActive(true);
        selectObj.transform.localPosition = objs[_index].transform.localPosition;
        ActiveShareButton(_index);
    }
    private void ActiveShareButton(int _index)
    {
        MoveGroundBGEx(_index);
        // Hides the previous form and the submit button before the new animation, so the submit
        // button stays hidden until the new form shows.
        if (index != -1)
        {
            weixnQQ[index].SetActive(false);
            Submitbutton.gameObject.SetActive(false);
        }
        // Target Y scale of the button list: 2.9 for QQ and WeChat, 2.4 for Moments, 2.1 for SMS
        // and e-mail, and 1 for the others.
        float value = 1f;
        baseObj.SetActive(true);
        if (_index == 0 || _index == 1)
        {
            value = 2.9f;
        }
        else if (_index == 2)
        {
            value = 2.4f;
        }
        else if (_index == 3 || _index == 4)
        {
            value = 2.1f;
        }
        // Scales from the current height over 0.3 s, so a switch between channels grows or shrinks
        // from where the list is now.
        FMAnimation.Motion_Update(bglist.transform.localScale.y, value, 0.3f, EaseType.Linear, delegate (object myvalue)
        {
            bglist.transform.localScale = new Vector3(1, (float)myvalue, 1);
        }, delegate ()
        {
            // The submit button is placed at a Y value for each form height. Channels 5 to 7 show
            // no submit button.
            weixnQQ[_index].SetActive(true);
            if (_index == 0 || _index == 1)
            {
                Submitbutton.transform.localPosition = new Vector3(0, -556, 0);
                Submitbutton.gameObject.SetActive(true);
            }
            else if (_index == 2)
            {
                Submitbutton.transform.localPosition = new Vector3(0, -414, 0);
                Submitbutton.gameObject.SetActive(true);
            }
            //短信 邮箱
            else if (_index == 3 || _index == 4)
            {
                Submitbutton.transform.localPosition = new Vector3(0, -333, 0);
                Submitbutton.gameObject.SetActive(true);
            }
            index = _index;
        });
    }
    private void MoveGroundBGEx(int _index)
    {
        // Target Y of the panel: 260, 200 or 180 by form size, and 0 for other channels.
        float value = 0;
        if (_index == 0 || _index == 1)
        {
            value = 260;
        }
        else if (_index == 2)
        {
            value = 200;
        }
        else if (_index == 3 || _index == 4)
        {
            value = 180;
        }
        FMAnimation.Motion_Update(GroundObj.transform.localPosition.y, value, 0.3f, EaseType.Linear, delegate (object myvalue)
        {
            GroundObj.transform.localPosition = new Vector3(0, (float)myvalue, 0);
        });
    }
    private void MoveGround(bool isTrue)
    {
        // RestButton runs only when closing.
        if (!isTrue && isCase)
        {
            ExportSampleView exportView = FindObjectOfType(typeof(ExportSampleView)) as ExportSampleView;
            exportView.RestButton();
        }
        var sprite = transform.FindChild("BG").gameObject.GetComponent<UISprite>();
        // The backdrop alpha runs from 0 to 0.6 when opening and from 0.6 to 0 when closing, over
        // 0.5 s.
        FMAnimation.Motion_Update(isTrue ? 0f : 0.6f, isTrue ? 0.6f : 0f, 0.5f, EaseType.Linear, delegate (object myvalue)
        {
            sprite.color = new Color(0, 0, 0, (float)myvalue);
        });
        // Opening slides the panel from Y 1200 to 0. Closing slides it from its current Y to
        // -1200, and only after that finishes is the object destroyed.
        FMAnimation.Motion_Update(isTrue ? 1200f : GroundObj.transform.localPosition.y, isTrue ? 0 : -1200, 0.5f, EaseType.Linear, delegate (object myvalue)
        {
            GroundObj.transform.localPosition = new Vector3(0, (float)myvalue, 0);
        }, delegate ()
        {
            if (!isTrue)
            {
                Destroy(gameObject);
            }
        });
    }
}
