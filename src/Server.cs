/*
 * Static client for the app's HTTP API. Each request method packs its arguments into a WWWForm,
 * posts it through NetWorkControl.Instance.Send to a URL template from URL, and reports back
 * through a success callback or a fail callback that takes a string. Templates get "{0}" replaced
 * by App.instance.versionNo, and session calls also get "{token}" replaced by loginInfo.Token, so
 * those calls need loginInfo set first. JsonToObject turns every reply into a ResultInfo<T>. A
 * false success flag goes to fail with the server message, a transport error goes to fail with the
 * error text, and only a successful reply reaches success. Most calls show an MNP preloader and
 * hide it on both completion paths, and the scene, product, sample and country fetches also write
 * their data to the LocalFile cache.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class Server
{
    /// <summary>
    /// Static fields, so one copy is shared by every caller for the life of the app. No method in
    /// this class assigns any of them.
    /// </summary>
    public static AcountInfo acountInfo;
    /// <summary>
    /// Read by most requests for UserId, MainUserId and Token. Nothing here sets it, so it must be
    /// filled before any call that reads it. Otherwise that call throws NullReferenceException
    /// while it builds the form or the URL, before any request is sent.
    /// </summary>
    public static LoginInfo loginInfo;
    public static UserInfo userInfo;
    public static List<Categories> categories;
    public static List<SceneInfo> sceneList;
    public static List<Product> builtProducts;
    public static List<Product> myProducts;
    public static List<SampleEx> sampleList;
    public static List<Country> countryList;
    public static List<ExampleScene> exampleSceneList;
    public static List<UploadFile> uploadFileList;

    /// <summary>
    /// Runs once, before the first use of any Server member. It asks LocalFile to load cached
    /// scene, built-product, my-product and sample data. These are the same four kinds that Scenes,
    /// BuiltProducts, MyProducts and Samples save after a successful fetch, so the cache can be
    /// read before the first network round trip.
    /// </summary>
    static Server()
    {
        LocalFile.GetSceneInfo();
        LocalFile.GetBuiltProductInfo();
        LocalFile.GetMyProductInfo();
        LocalFile.GetSampleInfo();
    }

    /// <summary>
    /// Converts the raw reply envelope, which has success, message and data keys, into a typed
    /// ResultInfo&lt;T&gt;. Every completion handler in this class calls it before deciding between
    /// the success and fail callbacks.
    /// </summary>
    public static ResultInfo<T> JsonToObject<T>(JsonData result)
    {
        ResultInfo<T> resultInfo;
        // A null data value is handled by hand. Success and message are cast straight out of the
        // JsonData and data becomes default(T). For example,
        // {"success":false,"message":"x","data":null} yields success false, message "x", and data
        // null for a class or list T, or 0 for int.
        if (result["data"] == null)
        {
            resultInfo = new ResultInfo<T>
            {
                success = (bool)result["success"],
                message = (string)result["message"],
                data = default(T)
            };
        }
        else
        {
            // When data is present, the whole envelope is written back to JSON text and mapped by
            // JsonMapper. This means the ResultInfo<T> field names must match the reply keys, and
            // T must match the shape of the data value.
            resultInfo = JsonMapper.ToObject<ResultInfo<T>>(result.ToJson());
        }
        return resultInfo;

    }

    /// <summary>
    /// 用户登录接口
    /// </summary>
    public static void Login(string mobile, string password, string deviceId, Action<ResultInfo<LoginInfo>> success, Action<string> fail, bool show = true)
    {
        // Sends mobile, password and device id to the login endpoint. Only the mobile is trimmed
        // of surrounding whitespace; the password goes exactly as typed. The parsed LoginInfo is
        // handed to success and is not stored in the static loginInfo field here.
        WWWForm form = new WWWForm();
        form.AddField("mobile", mobile.Trim());
        form.AddField("pwd", password);
        form.AddField("deviceId", deviceId);

        // The same show flag is checked again in both completion handlers. The preloader is
        // therefore hidden only if it was shown here, and a quiet login leaves any other preloader
        // alone.
        if (show)
        {
            string str1 = Language.GetText("loding");
            string str2 = Language.GetText("serverLogin");
            MNP.ShowPreloader(str1, str2);
        }
        // Runs when a reply arrives. A false success flag sends the server's message to fail, and
        // a true one sends the whole ResultInfo to success. Either callback may be null, in which
        // case that outcome is dropped silently.
        CompleteConnect successAction = result =>
        {
            if (show)
            {
                MNP.HidePreloader();
            }
            ResultInfo<LoginInfo> resultInfo = JsonToObject<LoginInfo>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };

        // Login needs no session, so only "{0}" is filled. The trailing lambda handles transport
        // errors: it hides the preloader under the same show rule and passes the error text to
        // fail unchanged.
        NetWorkControl.Instance.Send(URL.Login.Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            if (show)
            {
                MNP.HidePreloader();
            }
            if (fail != null)
            {
                fail(error);
            }
        }
        ); 

    }

    /// <summary>
    /// 用户登录接口
    /// </summary>
    public static void LoginByEmail(string email, string password, string deviceId, Action<ResultInfo<LoginInfo>> success, Action<string> fail, bool show = true)
    {
        // Email counterpart of Login with identical show handling and callback routing. The email
        // is trimmed before sending, the password is not, and the request goes to
        // URL.LoginByEmail.
        WWWForm form = new WWWForm();
        form.AddField("email", email.Trim());
        form.AddField("pwd", password);
        form.AddField("deviceId", deviceId);

        if (show)
        {
            string str1 = Language.GetText("loding");
            string str2 = Language.GetText("serverLogin");
            MNP.ShowPreloader(str1, str2);
        }
        CompleteConnect successAction = result =>
        {
            if (show)
            {
                MNP.HidePreloader();
            }
            ResultInfo<LoginInfo> resultInfo = JsonToObject<LoginInfo>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };

        NetWorkControl.Instance.Send(URL.LoginByEmail.Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            if (show)
            {
                MNP.HidePreloader();
            }
            if (fail != null)
            {
                fail(error);
            }
        }
        );

    }

    /// <summary>
    /// 验证该手机是否已经被注册
    /// </summary>
    public static void CheckResigtration(string mobile, Action<ResultInfo<ValidatePhone>> success, Action<string> fail)
    {
        // Asks the server about a mobile number before registration. Unlike Login there is no show
        // flag, so the preloader is always shown and is hidden in both completion paths. The
        // answer comes back as ResultInfo<ValidatePhone>.
        WWWForm form = new WWWForm();
        form.AddField("mobile", mobile);
        string str1 = Language.GetText("loding");
        string str2 = Language.GetText("serverVerifying");
        MNP.ShowPreloader(str1, str2);
        CompleteConnect successAction = result =>
        {
            MNP.HidePreloader();
            ResultInfo<ValidatePhone> resultInfo = JsonToObject<ValidatePhone>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        // Only the version placeholder is filled and no loginInfo is read, so this check works
        // before anyone is logged in.
        NetWorkControl.Instance.Send(URL.CheckResigtration.Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            MNP.HidePreloader();
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }

    /// 验证该邮箱是否已经被注册
    public static void CheckResigtrationByEmail(string email, Action<ResultInfo<ValidatePhone>> success, Action<string> fail)
    {
        // Same flow as CheckResigtration but keyed by email and posted to
        // URL.CheckResigtrationByEmail. The reply is still parsed as ValidatePhone.
        WWWForm form = new WWWForm();
        form.AddField("email", email);
        string str1 = Language.GetText("loding");
        string str2 = Language.GetText("serverVerifying");
        MNP.ShowPreloader(str1, str2);
        CompleteConnect successAction = result =>
        {
            MNP.HidePreloader();
            ResultInfo<ValidatePhone> resultInfo = JsonToObject<ValidatePhone>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        NetWorkControl.Instance.Send(URL.CheckResigtrationByEmail.Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            MNP.HidePreloader();
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }

    /// <summary>
    /// 验证验证码 type 验证类型0=手机验证，1=注册，2=忘记密码
    /// </summary>
    public static void Validate(string mobile, string code, int type, Action<ResultInfo<ValidateInfo>> success, Action<string> fail)
    {
        // Sends mobile, code and the numeric type as three form fields. AddField with an int sends
        // its decimal text, so type 2 travels as "2". The reply is parsed as ValidateInfo.
        WWWForm form = new WWWForm();
        form.AddField("mobile", mobile);
        form.AddField("code", code);
        form.AddField("type", type);
        string str1 = Language.GetText("loding");
        string str2 = Language.GetText("serverRetrieve");
        MNP.ShowPreloader(str1, str2);
        CompleteConnect successAction = result =>
        {
            MNP.HidePreloader();
            ResultInfo<ValidateInfo> resultInfo = JsonToObject<ValidateInfo>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        NetWorkControl.Instance.Send(URL.Validate.Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            MNP.HidePreloader();
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }

    /// <summary>
    /// 获取验证码 type 短信类型0=手机验证，1=注册，2=忘记密码
    /// </summary>
    public static void SecurityCode(string mobile, int type, Action<ResultInfo<string>> success, Action<string> fail)
    {
        // Requests a code for the given mobile and type. No session is needed. The reply data is a
        // plain string, which JsonToObject leaves null when the server sends null data.
        WWWForm form = new WWWForm();
        form.AddField("mobile", mobile);
        form.AddField("type", type);
        string str2 = Language.GetText("serverCode");
        // The preloader title here is fixed text rather than a Language lookup, so only the second
        // line follows the app language.
        MNP.ShowPreloader("发送验证码...", str2);
        CompleteConnect successAction = result =>
        {
            MNP.HidePreloader();
            ResultInfo<string> resultInfo = JsonToObject<string>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        NetWorkControl.Instance.Send(URL.SecurityCode.Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            MNP.HidePreloader();
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }

    /// <summary>
    /// 登录时修改手机密码
    /// </summary>
    public static void EditPassword(string pwd, Action<ResultInfo<string>> success, Action<string> fail)
    {
        // Changes the password of the logged-in user, identified by loginInfo.UserId in the form.
        // The URL fills only "{0}" and carries no token.
        if (loginInfo == null)
        {
            Debug.Log("loginInfo is null");
        }
        WWWForm form = new WWWForm();
        form.AddField("userId", loginInfo.UserId);
        form.AddField("pwd", pwd);
        Debug.Log("userId:" + loginInfo.UserId);
        string str1 = Language.GetText("loding");
        string str2 = Language.GetText("serverPassword");
        MNP.ShowPreloader(str1, str2);
        CompleteConnect successAction = result =>
        {
            MNP.HidePreloader();
            ResultInfo<string> resultInfo = JsonToObject<string>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        NetWorkControl.Instance.Send(URL.EditPassword.Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            MNP.HidePreloader();
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }

    /// <summary>
    /// 登录邮箱修改密码
    /// </summary>
    public static void EditPasswordEmail(string email, string oldPwd, string pwd, Action<ResultInfo<string>> success, Action<string> fail)
    {
        if (loginInfo == null)
        {
            Debug.Log("loginInfo is null");
        }
        // Sends email, new password and old password. Like the other password methods it posts to
        // URL.EditPassword and fills only the version placeholder.
        WWWForm form = new WWWForm();
        form.AddField("email", email);
        form.AddField("pwd", pwd);
        form.AddField("oldPwd", oldPwd);
        string str1 = Language.GetText("loding");
        string str2 = Language.GetText("serverPassword");
        MNP.ShowPreloader(str1, str2);
        CompleteConnect successAction = result =>
        {
            MNP.HidePreloader();
            ResultInfo<string> resultInfo = JsonToObject<string>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        NetWorkControl.Instance.Send(URL.EditPassword.Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            MNP.HidePreloader();
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }

    /// <summary>
    /// 根据验证码修改密码，每次验证码执行完毕都会被清空
    /// 用户需要先执行验证码验证的接口。
    /// </summary>
    public static void EditPassword(string mobile, string pwd, string code, Action<ResultInfo<string>> success, Action<string> fail)
    {
        // Password change for a user identified only by mobile and code. Nothing from loginInfo is
        // read, so this overload can run before login.
        WWWForm form = new WWWForm();
        form.AddField("mobile", mobile);
        form.AddField("pwd", pwd);
        form.AddField("code", code);
        // Logs the mobile and the code, but not the new password.
        Debug.Log("mobile:" + mobile + ",code:" + code);
        string str1 = Language.GetText("loding");
        string str2 = Language.GetText("serverPassword");
        MNP.ShowPreloader(str1, str2);
        CompleteConnect successAction = result =>
        {
            MNP.HidePreloader();
            ResultInfo<string> resultInfo = JsonToObject<string>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        NetWorkControl.Instance.Send(URL.EditPassword.Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            MNP.HidePreloader();
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }

    /// <summary>
    /// 邮箱修改密码
    /// </summary>
    public static void EditorPasswordByEmail(string email, Action<ResultInfo<string>> success, Action<string> fail)
    {
        // Only the email address is sent; the form carries no password field. The reply data is a
        // string.
        WWWForm form = new WWWForm();
        form.AddField("email", email);
        string str1 = Language.GetText("loding");
        string str2 = Language.GetText("serverPassword");
        MNP.ShowPreloader(str1, str2);
        CompleteConnect successAction = result =>
        {
            MNP.HidePreloader();
            ResultInfo<string> resultInfo = JsonToObject<string>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        NetWorkControl.Instance.Send(URL.EditorPasswordByEmail.Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            MNP.HidePreloader();
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }

    /// <summary>
    /// 用户注册
    /// </summary>
    public static void Register(string mobile, string pwd, string code, string deviceId, Action<ResultInfo<LoginInfo>> success, Action<string> fail)
    {
        // The mobile number is sent under the field name account, the same key RegisterByEmail
        // uses for an email. The reply is parsed as LoginInfo, like a login, and is only passed to
        // success.
        WWWForm form = new WWWForm();
        form.AddField("account", mobile);
        form.AddField("pwd", pwd);
        form.AddField("code", code);
        form.AddField("deviceId", deviceId);
        Debug.Log("account:" + mobile + ",deviceId:" + deviceId);
        string str1 = Language.GetText("loding");
        string str2 = Language.GetText("serverRegistered");
        MNP.ShowPreloader(str1, str2);
        CompleteConnect successAction = result =>
        {
            MNP.HidePreloader();
            ResultInfo<LoginInfo> resultInfo = JsonToObject<LoginInfo>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        NetWorkControl.Instance.Send(URL.Register.Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            MNP.HidePreloader();
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }

    /// <summary>
    /// 邮箱用户注册
    /// </summary>
    public static void RegisterByEmail(string account, string pwd, string deviceId, Action<ResultInfo<LoginInfo>> success, Action<string> fail)
    {
        // Email registration sends account, password and device id but no code field, unlike
        // Register. The account value is the email address.
        Debug.Log("account:" + account);
        WWWForm form = new WWWForm();
        form.AddField("account", account);
        form.AddField("pwd", pwd);
        form.AddField("deviceId", deviceId);
        string str1 = Language.GetText("loding");
        string str2 = Language.GetText("serverRegistered");
        MNP.ShowPreloader(str1, str2);
        CompleteConnect successAction = result =>
        {
            MNP.HidePreloader();
            ResultInfo<LoginInfo> resultInfo = JsonToObject<LoginInfo>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        NetWorkControl.Instance.Send(URL.RegisterByEmail.Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            MNP.HidePreloader();
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }

    /// <summary>
    /// 完善资料
    /// </summary>
    public static void EditUserInfo(string name, string companyName, string mobile, string categoriesIds, Action<ResultInfo<LoginInfo>> success, Action<string> fail)
    {
        // Profile completion. The user is named by the mobile in the form and authorised by the
        // token in the URL. categoriesIds is one preformatted string and is sent unchanged under
        // indCategoryId.
        WWWForm form = new WWWForm();
        form.AddField("mobile", mobile);
        form.AddField("name", name);
        form.AddField("companyName", companyName);
        form.AddField("indCategoryId", categoriesIds);
        Debug.Log("mobile:" + mobile + ",name:" + name + ",indCategoryId:" + categoriesIds);
        string str1 = Language.GetText("loding");
        string str2 = Language.GetText("serverUserData");
        MNP.ShowPreloader(str1, str2);
        CompleteConnect successAction = result =>
        {
            MNP.HidePreloader();
            ResultInfo<LoginInfo> resultInfo = JsonToObject<LoginInfo>(result);
            if (!resultInfo.success)
            {
                Debug.Log(resultInfo.message);
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        // Both placeholders are filled, so loginInfo must hold a token by now. The token is
        // substituted before the version number.
        NetWorkControl.Instance.Send(URL.EditUserInfo.Replace("{token}", loginInfo.Token).Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            MNP.HidePreloader();
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }

    /// <summary>
    /// 完善资料
    /// </summary>
    public static void EditUserInfoByEmail(string name, string companyName, string email, int countryId, string indCategoryId, Action<ResultInfo<LoginInfo>> success, Action<string> fail)
    {
        // Email variant of EditUserInfo. It sends email, name and company, the numeric country id
        // under the key CountryId, and the category string under indCategoryId.
        WWWForm form = new WWWForm();
        form.AddField("email", email);
        form.AddField("name", name);
        form.AddField("companyName", companyName);
        form.AddField("CountryId", countryId);
        form.AddField("indCategoryId", indCategoryId);
        // Logs only whether loginInfo is null. The URL line below still reads loginInfo.Token
        // either way.
        Debug.Log(loginInfo == null);
        string str1 = Language.GetText("loding");
        string str2 = Language.GetText("serverUserData");
        MNP.ShowPreloader(str1, str2);
        CompleteConnect successAction = result =>
        {
            MNP.HidePreloader();
            ResultInfo<LoginInfo> resultInfo = JsonToObject<LoginInfo>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        NetWorkControl.Instance.Send(URL.EditUserInfoByEmail.Replace("{token}", loginInfo.Token).Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            MNP.HidePreloader();
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }

    /// <summary>
    /// type 上传类型，0是系统商品，1是我的商品，默认0为添加商品
    /// ?add 添加商品时必须为0，修改商品时为你修改商品的id
    /// ?name 商品的名称
    /// ?indCategoryId 行业分类
    /// ?Catalog 商品分类
    /// ?width 宽
    /// ?height 高
    /// ?color 颜色
    /// ?realImageUrl 切割后的图片
    /// ?imageUrl 原图地址
    /// ?price 但价
    /// ?place 产地
    /// ?isSdImage 是否是标准图
    /// ?x 开始绘制 x
    /// ?y 绘制开始  y
    /// ?cropWidth 裁剪区域宽
    /// ?cropHeight 裁剪区域高    
    /// </summary>
    public static void SaveProduct(int type, int id, string name, string realImageUrl, int width, int height, int price, string place, int x, int y, int cropWidth, int cropHeight, string percentage, int isSdImage, int indCategoryId, int color, int catalog, Action<ResultInfo<string>> success, Action<string> fail)
    {
        // One call serves both adding and editing a product. All eighteen values go out as
        // separate fields together with the current UserId. Numbers are sent as decimal text, and
        // percentage is passed through as the string the caller built.
        WWWForm form = new WWWForm();
        form.AddField("userId", loginInfo.UserId);
        form.AddField("type", type);
        form.AddField("id", id);
        form.AddField("name", name);
        form.AddField("realImageUrl", realImageUrl);
        form.AddField("width", width);
        form.AddField("height", height);
        form.AddField("price", price);
        form.AddField("place", place);
        form.AddField("x", x);
        form.AddField("y", y);
        form.AddField("cropWidth", cropWidth);
        form.AddField("cropHeight", cropHeight);
        form.AddField("percentage", percentage);
        form.AddField("isSdImage", isSdImage);
        form.AddField("indCategoryId", indCategoryId);
        form.AddField("color", color);
        form.AddField("catalog", catalog);
        string str1 = Language.GetText("loding");
        // Only the preloader text depends on type. Type 0 shows the serverAddProduct text; any
        // other value, such as 1, shows the serverEditorProduct text.
        string str2 = type == 0 ? Language.GetText("serverAddProduct") : Language.GetText("serverEditorProduct");
        MNP.ShowPreloader(str1, str2);
        CompleteConnect successAction = result =>
        {
            MNP.HidePreloader();
            ResultInfo<string> resultInfo = JsonToObject<string>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        NetWorkControl.Instance.Send(URL.SaveProduct.Replace("{token}", loginInfo.Token).Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            MNP.HidePreloader();
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }

    /// <summary>
    /// productIds 要删除的商品id，以?为分隔符，example:61?62
    /// </summary>
    public static void DeleteProducts(string productIds, Action<ResultInfo<string>> success, Action<string> fail)
    {
        // The ids string is passed through untouched, so the client does no splitting, checking or
        // de-duplication. An empty string is sent as an empty field. No userId is added; the
        // session comes only from the token in the URL.
        WWWForm form = new WWWForm();
        form.AddField("productIds", productIds);
        string str1 = Language.GetText("loding");
        string str2 = Language.GetText("serverDeleteProduct");
        MNP.ShowPreloader(str1, str2);
        CompleteConnect successAction = result =>
        {
            MNP.HidePreloader();
            ResultInfo<string> resultInfo = JsonToObject<string>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        NetWorkControl.Instance.Send(URL.DeleteProducts.Replace("{token}", loginInfo.Token).Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            MNP.HidePreloader();
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }

    /// <summary>
    /// 将商品放入分享区
    /// productIds 要分享的商品id，以?为分隔符，example:61?62
    /// </summary>
    public static void ShareProduct(string productIds, Action<ResultInfo<ShareProduct>> success, Action<string> fail)
    {
        // Sends the ids string together with the current UserId and expects a ShareProduct object
        // as data.
        WWWForm form = new WWWForm();
        form.AddField("productIds", productIds);
        form.AddField("userId", loginInfo.UserId);
        string str1 = Language.GetText("loding");
        string str2 = Language.GetText("serverShareProduct");
        MNP.ShowPreloader(str1, str2);
        CompleteConnect successAction = result =>
        {
            MNP.HidePreloader();
            ResultInfo<ShareProduct> resultInfo = JsonToObject<ShareProduct>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        NetWorkControl.Instance.Send(URL.ShareProduct.Replace("{token}", loginInfo.Token).Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            MNP.HidePreloader();
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }

    /// <summary>
    /// 将案例分享
    /// sampleId			案例ID
    /// sharedType			分享的类型 允许值=0,1。 0=微信，1=微博。
    /// sharedPlatform		分享平台 允许值=0,1。 0=android，1=ios
    /// sharedTarget		分享的目标地址。这里传客户端所分享的地址
    /// isAutoSaved			是否为自动分享。这里要传bool值 true=自动分享， false=用户手动点击分享按钮进行的分享
    /// clientInfo			客户端自定义数据。IOS这里请传泰国语的string类型字符串，中文为了保留语言。完整传值。
    /// sceneId             场景id
    /// fileName            场景图片名称
    /// sceneName           首页截图
    /// horizontalRange     横向视角范围
    /// verticalRange       纵向视角范围
    /// sceneDescription    描述
    /// picToken            分享图片的接口返回的字符串                        
    /// </summary>
    public static void ShareSample(int sampleId, int sharedType, int sharedPlatform, string sharedTarget, int isAutoSaved, string clientInfo, int sceneId, string fileName, string sceneName, string horizontalRange, string verticalRange, string sceneDescription, string picToken, Action<ResultInfo<ShareSceneEx>> success, Action<string> fail)
    {
        // Posts every sharing detail as its own field, along with the current UserId. isAutoSaved
        // is an int here, so it travels as "0" or "1" rather than a bool. The reply is parsed as
        // ShareSceneEx, and the preloader reuses the serverShareProduct text.
        WWWForm form = new WWWForm();
        form.AddField("userId", loginInfo.UserId);
        form.AddField("sampleId", sampleId);
        form.AddField("sharedType", sharedType);
        form.AddField("sharedPlatform", sharedPlatform);
        form.AddField("sharedTarget", sharedTarget);
        form.AddField("isAutoSaved", isAutoSaved);
        form.AddField("clientInfo", clientInfo);
        form.AddField("sceneId", sceneId);
        form.AddField("fileName", fileName);
        form.AddField("sceneName", sceneName);
        form.AddField("horizontalRange", horizontalRange);
        form.AddField("verticalRange", verticalRange);
        form.AddField("sceneDescription", sceneDescription);
        form.AddField("picToken", picToken);
        string str1 = Language.GetText("loding");
        string str2 = Language.GetText("serverShareProduct");
        MNP.ShowPreloader(str1, str2);
        CompleteConnect successAction = result =>
        {
            MNP.HidePreloader();
            ResultInfo<ShareSceneEx> resultInfo = JsonToObject<ShareSceneEx>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        NetWorkControl.Instance.Send(URL.ShareSample.Replace("{token}", loginInfo.Token).Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            MNP.HidePreloader();
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }		

    /// <summary>
    /// 将商品放入我的商品
    /// productIds 
    /// </summary>
    public static void MoveToMyProduct(string productIds, Action<ResultInfo<string>> success, Action<string> fail)
    {
        // Sends the current UserId and the ids string. The reply carries only a string as data.
        WWWForm form = new WWWForm();
        form.AddField("userId", loginInfo.UserId);
        form.AddField("productIds", productIds);
        string str1 = Language.GetText("loding");
        string str2 = Language.GetText("serverAddToMy");
        MNP.ShowPreloader(str1, str2);
        CompleteConnect successAction = result =>
        {
            MNP.HidePreloader();
            ResultInfo<string> resultInfo = JsonToObject<string>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        NetWorkControl.Instance.Send(URL.MoveToMyProduct.Replace("{token}", loginInfo.Token).Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            MNP.HidePreloader();
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }

    /// <summary>
    /// 添加案例
    /// sceneId     sceneId
    /// json        拼贴方案json字符串
    /// caseImage	案例效果截图的byte数组
    /// </summary>
    public static void AddSampleScene(int sceneId, string json, byte[] caseImage, Action<ResultInfo<ShareProduct>> success, Action<string> fail)
    {
        // The file name is derived from the image bytes: their MD5 hash followed by .jpg. The same
        // screenshot therefore always yields the same name, and the name can be computed again on
        // the client for the later upload.
        string fileName = Md5Hash.GetMd5Hash(caseImage) + ".jpg";
        WWWForm form = new WWWForm();
        form.AddField("userId", loginInfo.UserId);
        form.AddField("sceneId", sceneId);
        // The layout JSON travels under the clientInfo key.
        form.AddField("clientInfo", json);
        form.AddField("fileName", fileName);
        string str1 = Language.GetText("loding");
        string str2 = Language.GetText("serverAddCase");
        MNP.ShowPreloader(str1, str2);
        CompleteConnect successAction = result =>
        {
            MNP.HidePreloader();
            ResultInfo<ShareProduct> resultInfo = JsonToObject<ShareProduct>(result);
            if (!resultInfo.success)
            {
                MNP.HidePreloader();
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        NetWorkControl.Instance.Send(URL.AddSample.Replace("{token}", loginInfo.Token).Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            MNP.HidePreloader();
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }

    /// <summary>
    /// 取消分享
    /// caseIds   案例ID 用?分隔
    /// </summary>
    public static void DeleteSamples(string caseIds, Action<ResultInfo<string>> success, Action<string> fail)
    {
        // Sends the current UserId with the case ids string unchanged. The reply data is a string.
        WWWForm form = new WWWForm();
        form.AddField("userId", loginInfo.UserId);
        form.AddField("caseIds", caseIds);
        string str1 = Language.GetText("loding");
        string str2 = Language.GetText("serverDelCase");
        MNP.ShowPreloader(str1, str2);
        CompleteConnect successAction = result =>
        {
            MNP.HidePreloader();
            ResultInfo<string> resultInfo = JsonToObject<string>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        NetWorkControl.Instance.Send(URL.DeleteSamples.Replace("{token}", loginInfo.Token).Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            MNP.HidePreloader();
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }

    /// <summary>
    /// 已分享列表
    /// sampleId 样本ID
    /// </summary>
    public static void SharedList(int sampleId, Action<ResultInfo<List<ShareList>>> success, Action<string> fail)
    {
        // Fetches the share records for one sample, with no userId in the form. If the server
        // sends null data, resultInfo.data is null rather than an empty list, so success handlers
        // should check it before iterating.
        WWWForm form = new WWWForm();
        form.AddField("sampleId", sampleId);
        string str1 = Language.GetText("loding");
        string str2 = Language.GetText("serverDelCase");
        MNP.ShowPreloader(str1, str2);
        CompleteConnect successAction = result =>
        {
            MNP.HidePreloader();
            ResultInfo<List<ShareList>> resultInfo = JsonToObject<List<ShareList>>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        NetWorkControl.Instance.Send(URL.SharedList.Replace("{token}", loginInfo.Token).Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            MNP.HidePreloader();
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }

    /// <summary>
    /// 获取用户信息
    /// </summary>
    public static void UserInfo(Action<ResultInfo<UserInfo>> success, Action<string> fail, bool show = true)
    {
        // Fetches the current user's profile by UserId. The show flag gates both showing and
        // hiding the preloader, as in Login. The parsed UserInfo is only passed to success; the
        // static userInfo field is not updated here.
        WWWForm form = new WWWForm();
        form.AddField("userId", loginInfo.UserId);
        if (show)
        {
            string str1 = Language.GetText("loding");
            string str2 = Language.GetText("serverGetUserInfo");
            MNP.ShowPreloader(str1, str2);
        }
        CompleteConnect successAction = result =>
        {
            if (show)
            {
                MNP.HidePreloader();
            }
            ResultInfo<UserInfo> resultInfo = JsonToObject<UserInfo>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        NetWorkControl.Instance.Send(URL.UserInfo.Replace("{token}", loginInfo.Token).Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            if (show)
            {
                MNP.HidePreloader();
            }
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }

    /// <summary>
    /// 编辑手机
    /// </summary>
    /// <param name="mobile">手机号</param>
    /// <param name="code">验证码</param>
    public static void EditMobile(string mobile, string code, Action<ResultInfo<string>> success, Action<string> fail)
    {
        // Sends the current UserId, the new mobile and its code.
        WWWForm form = new WWWForm();
        form.AddField("userId", loginInfo.UserId);
        form.AddField("mobile", mobile);
        form.AddField("code", code);
        // Logs the user id, mobile and code.
        Debug.Log("userId:" + loginInfo.UserId + "," + mobile + "," + code);
        // The title and the message here are fixed text rather than Language lookups.
        MNP.ShowPreloader("提示", "编辑手机号");
        CompleteConnect successAction = result =>
        {
            MNP.HidePreloader();
            ResultInfo<string> resultInfo = JsonToObject<string>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        NetWorkControl.Instance.Send(URL.EditorMobile.Replace("{token}", loginInfo.Token).Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            MNP.HidePreloader();
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }

    /// <summary>
    /// 编辑邮箱验证码 完毕后需要重新启动app
    /// </summary>
    public static void EditEmail(string email, Action<ResultInfo<string>> success, Action<string> fail)
    {
        // Sends the current UserId and the new email.
        WWWForm form = new WWWForm();
        form.AddField("userId", loginInfo.UserId);
        form.AddField("email", email);
        MNP.ShowPreloader("提示", "编辑邮箱");
        CompleteConnect successAction = result =>
        {
            MNP.HidePreloader();
            // Logs the raw reply before it is parsed.
            Debug.Log(result.ToJson());
            ResultInfo<string> resultInfo = JsonToObject<string>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        NetWorkControl.Instance.Send(URL.EditorEmail.Replace("{token}", loginInfo.Token).Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            MNP.HidePreloader();
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }


    /// <summary>
    /// 编辑姓名
    /// </summary>
    public static void EditName(string name, Action<ResultInfo<string>> success, Action<string> fail)
    {
        // Sends the current UserId and the new name. The preloader texts are fixed strings.
        WWWForm form = new WWWForm();
        form.AddField("userId", loginInfo.UserId);
        form.AddField("name", name);
        MNP.ShowPreloader("提示", "编辑姓名");
        CompleteConnect successAction = result =>
        {
            MNP.HidePreloader();
            ResultInfo<string> resultInfo = JsonToObject<string>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        NetWorkControl.Instance.Send(URL.EditorName.Replace("{token}", loginInfo.Token).Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            MNP.HidePreloader();
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }

    /// <summary>
    /// 编辑公司名称
    /// </summary>
    /// <param name="companyName">公司名称</param>
    public static void EditCompanyName(string companyName, Action<ResultInfo<string>> success, Action<string> fail)
    {
        // Sends the current UserId and the company name under companyName.
        WWWForm form = new WWWForm();
        form.AddField("userId", loginInfo.UserId);
        form.AddField("companyName", companyName);
        // The preloader text is the same fixed string that EditName uses.
        MNP.ShowPreloader("提示", "编辑姓名");
        CompleteConnect successAction = result =>
        {
            MNP.HidePreloader();
            ResultInfo<string> resultInfo = JsonToObject<string>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        NetWorkControl.Instance.Send(URL.EditorCompanyName.Replace("{token}", loginInfo.Token).Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            MNP.HidePreloader();
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }

    /// <summary>
    /// 编辑行业类别
    /// indCategoryId 行业分类 多选的以?分割，exmaple:1?2
    /// </summary>
    public static void EditIndCategories(string indCategoryId, Action<ResultInfo<string>> success, Action<string> fail)
    {
        // Sends the current UserId with the category string unchanged.
        WWWForm form = new WWWForm();
        form.AddField("userId", loginInfo.UserId);
        form.AddField("indCategoryId", indCategoryId);
        string str1 = Language.GetText("loding");
        // Shows the loading title with an empty message line.
        MNP.ShowPreloader(str1, string.Empty);
        CompleteConnect successAction = result =>
        {
            MNP.HidePreloader();
            ResultInfo<string> resultInfo = JsonToObject<string>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        NetWorkControl.Instance.Send(URL.EditIndCategories.Replace("{token}", loginInfo.Token).Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            MNP.HidePreloader();
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }

    /// <summary>
    /// 获取子帐号
    /// </summary>
    public static void SubUsers(Action<ResultInfo<List<SubUsersInfo>>> success, Action<string> fail)
    {
        // Lists sub-accounts for the current UserId. A null data value gives a null list, not an
        // empty one.
        WWWForm form = new WWWForm();
        form.AddField("userId", loginInfo.UserId);
        string str1 = Language.GetText("loding");
        MNP.ShowPreloader(str1, string.Empty);
        CompleteConnect successAction = result =>
        {
            MNP.HidePreloader();
            ResultInfo<List<SubUsersInfo>> resultInfo = JsonToObject<List<SubUsersInfo>>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        NetWorkControl.Instance.Send(URL.SubUsers.Replace("{token}", loginInfo.Token).Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            MNP.HidePreloader();
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }

    /// <summary>
    /// 添加二级账户
    /// mobile		手机号码
    /// userName	二级账户的子账号
    /// originPwd	原始密码
    /// </summary>
    public static void AddSubUser(string mobile, string userName, string originPwd, Action<ResultInfo<string>> success, Action<string> fail)
    {
        // Creates a sub-account under the logged-in user: UserId names the parent, and mobile,
        // userName and originPwd describe the new account. The raw reply is logged before it is
        // parsed.
        WWWForm form = new WWWForm();
        form.AddField("userId", loginInfo.UserId);
        form.AddField("mobile", mobile);
        form.AddField("userName", userName);
        form.AddField("originPwd", originPwd);
        MNP.ShowPreloader("提示", "添加子帐号");
        CompleteConnect successAction = result =>
        {
            MNP.HidePreloader();
            Debug.Log(result.ToJson());
            ResultInfo<string> resultInfo = JsonToObject<string>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        NetWorkControl.Instance.Send(URL.AddSubUser.Replace("{token}", loginInfo.Token).Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            MNP.HidePreloader();
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }

    /// <summary>
    /// 创建下级用户-邮箱
    /// </summary>
    public static void AddSubUserByEmail(string email, string userName, string originPwd, Action<ResultInfo<string>> success, Action<string> fail)
    {
        // Email variant of AddSubUser. The fields are the same except that email replaces mobile,
        // and it posts to URL.AddSubUserByEmail.
        WWWForm form = new WWWForm();
        form.AddField("userId", loginInfo.UserId);
        form.AddField("email", email);
        form.AddField("userName", userName);
        form.AddField("originPwd", originPwd);
        MNP.ShowPreloader("提示", "添加子帐号");
        CompleteConnect successAction = result =>
        {
            MNP.HidePreloader();
            Debug.Log(result.ToJson());
            ResultInfo<string> resultInfo = JsonToObject<string>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        NetWorkControl.Instance.Send(URL.AddSubUserByEmail.Replace("{token}", loginInfo.Token).Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            MNP.HidePreloader();
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }

    /// <summary>
    /// 编辑二级账户
    /// mobile		手机号码
    /// userName	二级账户的子账号
    /// originPwd    原始密码
    /// </summary>
    public static void EditSubUser(string mobile, string userName, string originPwd, Action<ResultInfo<string>> success, Action<string> fail)
    {
        // Edits a sub-account using the same four fields as AddSubUser, posted to URL.EditSubUser.
        WWWForm form = new WWWForm();
        form.AddField("userId", loginInfo.UserId);
        form.AddField("mobile", mobile);
        form.AddField("userName", userName);
        form.AddField("originPwd", originPwd);
        MNP.ShowPreloader("提示", "编辑子帐号");
        CompleteConnect successAction = result =>
        {
            MNP.HidePreloader();
            Debug.Log(result.ToJson());
            ResultInfo<string> resultInfo = JsonToObject<string>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        NetWorkControl.Instance.Send(URL.EditSubUser.Replace("{token}", loginInfo.Token).Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            MNP.HidePreloader();
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }

    /// <summary>
    /// 编辑二级账户
    /// email		邮箱
    /// userName	二级账户的子账号
    /// originPwd    原始密码
    /// </summary>
    public static void EditSubUserByEmail(string email, string userName, string originPwd, Action<ResultInfo<string>> success, Action<string> fail)
    {
        // Email variant of EditSubUser, posted to URL.EditSubUserByEmail.
        WWWForm form = new WWWForm();
        form.AddField("userId", loginInfo.UserId);
        form.AddField("email", email);
        form.AddField("userName", userName);
        form.AddField("originPwd", originPwd);
        MNP.ShowPreloader("提示", "编辑子帐号");
        CompleteConnect successAction = result =>
        {
            MNP.HidePreloader();
            Debug.Log(result.ToJson());
            ResultInfo<string> resultInfo = JsonToObject<string>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        NetWorkControl.Instance.Send(URL.EditSubUserByEmail.Replace("{token}", loginInfo.Token).Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            MNP.HidePreloader();
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }

    /// <summary>
    /// 删除二级用户
    /// </summary>
    public static void DeleteSubUser(Action<ResultInfo<string>> success, Action<string> fail)
    {
        // Only the logged-in UserId is sent; no field names a particular sub-account. The raw
        // reply is logged before parsing.
        WWWForm form = new WWWForm();
        form.AddField("userId", loginInfo.UserId);
        MNP.ShowPreloader("提示", "删除子帐号");
        CompleteConnect successAction = result =>
        {
            MNP.HidePreloader();
            Debug.Log(result.ToJson());
            ResultInfo<string> resultInfo = JsonToObject<string>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        NetWorkControl.Instance.Send(URL.DeleteSubUser.Replace("{token}", loginInfo.Token).Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            MNP.HidePreloader();
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }

    /// <summary>
    /// 默认场景获取
    /// </summary>
    public static void DefaultScene(Action<ResultInfo<SceneInfo>> success, Action<string> fail)
    {
        // Platform code sent to the server: 0 when running on iPhone, and 1 on every other runtime
        // platform, including Android, desktop and the editor.
        int platform = 0;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            platform = 0;
        }
        else
        {
            platform = 1;
        }
        WWWForm form = new WWWForm();
        form.AddField("platform", platform);
        // No preloader is shown here, so the handler only parses the reply and routes it. The call
        // can run in the background without touching the UI.
        CompleteConnect successAction = result =>
        {
            ResultInfo<SceneInfo> resultInfo = JsonToObject<SceneInfo>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        // Needs a token even though no userId is sent, so loginInfo must already be set.
        NetWorkControl.Instance.Send(URL.DefaultScene.Replace("{token}", loginInfo.Token).Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }

    /// <summary>
    /// 获取行业类别
    /// </summary>
    public static void IndCategories(Action<ResultInfo<List<Categories>>> success, Action<string> fail)
    {
        // Sends an empty version field. No token is needed, so category data can load before
        // login. A null data value gives a null list.
        WWWForm form = new WWWForm();
        form.AddField("version", string.Empty);
        CompleteConnect successAction = result =>
        {
            ResultInfo<List<Categories>> resultInfo = JsonToObject<List<Categories>>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        NetWorkControl.Instance.Send(URL.IndCategories.Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }

    /// <summary>
    /// 获取分类
    /// </summary>
    public static void Categories(Action<ResultInfo<List<TwoCategories>>> success, Action<string> fail)
    {
        // Posts an empty form to URL.IndCategories, the same endpoint IndCategories uses, but
        // parses data as a list of TwoCategories instead.
        WWWForm form = new WWWForm();
        CompleteConnect successAction = result =>
        {
            ResultInfo<List<TwoCategories>> resultInfo = JsonToObject<List<TwoCategories>>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        NetWorkControl.Instance.Send(URL.IndCategories.Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }

    /// <summary>
    /// 检测是否有更新
    /// </summary>
    public static void CheckVersion(string version, Action<ResultInfo<string>> success, Action<string> fail)
    {
        // Sends the given version string and the platform code, 0 for iPhone and 1 otherwise. No
        // preloader is shown and no token is used.
        int platform = 0;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            platform = 0;
        }
        else
        {
            platform = 1;
        }
        WWWForm form = new WWWForm();
        form.AddField("version", version);
        form.AddField("platform", platform);
        Debug.Log(version);
        CompleteConnect successAction = result =>
        {
            ResultInfo<string> resultInfo = JsonToObject<string>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        NetWorkControl.Instance.Send(URL.CheckVersion.Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }

    /// <summary>
    /// 检测是否有更新
    /// </summary>
    public static void CurVersion(Action<ResultInfo<NewVesion>> success, Action<string> fail)
    {
        // Sends only the platform code, 0 for iPhone and 1 otherwise, and parses the reply as
        // NewVesion. It needs no session and shows no preloader.
        int platform = 0;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            platform = 0;
        }
        else
        {
            platform = 1;
        }
        WWWForm form = new WWWForm();
        form.AddField("platform", platform);
        CompleteConnect successAction = result =>
        {
            ResultInfo<NewVesion> resultInfo = JsonToObject<NewVesion>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        NetWorkControl.Instance.Send(URL.CurVersion.Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }

    /// <summary>
    /// 获取devceid
    /// </summary>
    public static void DeviceId(string account, Action<ResultInfo<string>> success, Action<string> fail)
    {
        // Asks for the device id tied to an account. It needs no token and shows no preloader, and
        // the id comes back as the string data.
        WWWForm form = new WWWForm();
        form.AddField("account", account);
        CompleteConnect successAction = result =>
        {
            ResultInfo<string> resultInfo = JsonToObject<string>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        NetWorkControl.Instance.Send(URL.DeviceId.Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }

    /// <summary>
    /// 分享到短信
    /// </summary>
    public static void ShareDuanXin(string mobile, string sendBody, Action<ResultInfo<string>> success, Action<string> fail)
    {
        // Sends a mobile number and message body under the session token. The preloader reuses the
        // serverUpdataMycase text.
        WWWForm form = new WWWForm();
        form.AddField("mobile", mobile);
        form.AddField("sendBody", sendBody);
        string str1 = Language.GetText("loding");
        string str2 = Language.GetText("serverUpdataMycase");
        MNP.ShowPreloader(str1, str2);
        CompleteConnect successAction = result =>
        {
            MNP.HidePreloader();
            ResultInfo<string> resultInfo = JsonToObject<string>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        NetWorkControl.Instance.Send(URL.ShareDuanXin.Replace("{token}", loginInfo.Token).Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            MNP.HidePreloader();
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }

    /// <summary>
    /// 分享到邮箱
    /// </summary>
    public static void ShareYouXiang(string email, string sendBody, string sendSubject, Action<ResultInfo<string>> success, Action<string> fail)
    {
        // Sends email, body and subject under the session token. It uses the same preloader text
        // as ShareDuanXin.
        WWWForm form = new WWWForm();
        form.AddField("email", email);
        form.AddField("sendBody", sendBody);
        form.AddField("sendSubject", sendSubject);
        string str1 = Language.GetText("loding");
        string str2 = Language.GetText("serverUpdataMycase");
        MNP.ShowPreloader(str1, str2);
        CompleteConnect successAction = result =>
        {
            MNP.HidePreloader();
            ResultInfo<string> resultInfo = JsonToObject<string>(result);
            Debug.Log(result["data"].ToJson());
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        NetWorkControl.Instance.Send(URL.ShareYouXiang.Replace("{token}", loginInfo.Token).Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            MNP.HidePreloader();
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }		

    /// <summary>
    /// 获取全部场景
    /// </summary>
    public static void Scenes(Action<ResultInfo<List<SceneInfo>>> success, Action<string> fail)
    {
        // Fetches every scene for the account that owns the data.
        WWWForm form = new WWWForm();
        // Sub-accounts read their main account's scenes. MainUserId 0 means this is a main
        // account, so its own UserId is used. For example, UserId 42 with MainUserId 0 sends 42,
        // while MainUserId 7 sends 7.
        int userId = loginInfo.MainUserId == 0 ? loginInfo.UserId : loginInfo.MainUserId;
        form.AddField("userId", userId);
        string str1 = Language.GetText("loding");
        string str2 = Language.GetText("serverUpdataScene");
        MNP.ShowPreloader(str1, str2);
        CompleteConnect successAction = result =>
        {
            MNP.HidePreloader();
            ResultInfo<List<SceneInfo>> resultInfo = JsonToObject<List<SceneInfo>>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    // The list is cached through LocalFile before the caller sees it. Because this
                    // sits inside the null check, a call without a success callback does not
                    // refresh the cache.
                    LocalFile.SaveSceneInfo(resultInfo.data);
                    success(resultInfo);
                }
            }
        };
        NetWorkControl.Instance.Send(URL.Scenes.Replace("{token}", loginInfo.Token).Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            MNP.HidePreloader();
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }

    /// <summary>
    /// Filters built-in products by keyword and four numeric ids, always under the logged-in user's
    /// own UserId. In contrast, MyProducts switches to the main account.
    /// </summary>
    public static void BuiltProducts(string keyword, int indCategoryId, int catalogId, int colorId, int sizeId, Action<ResultInfo<List<Product>>> success, Action<string> fail)
    {
        WWWForm form = new WWWForm();
        form.AddField("userId", loginInfo.UserId);
        form.AddField("keyword", keyword);
        form.AddField("indCategoryId", indCategoryId);
        form.AddField("catalogId", catalogId);
        form.AddField("colorId", colorId);
        form.AddField("sizeId", sizeId);
        string str1 = Language.GetText("loding");
        string str2 = Language.GetText("serverUpdataSysProduct");
        MNP.ShowPreloader(str1, str2);
        CompleteConnect successAction = result =>
        {
            MNP.HidePreloader();
            ResultInfo<List<Product>> resultInfo = JsonToObject<List<Product>>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    // Cached through LocalFile before success runs, and only when a success
                    // callback is given.
                    LocalFile.SaveBuiltProductInfo(resultInfo.data);
                    success(resultInfo);
                }
            }
        };
        NetWorkControl.Instance.Send(URL.BuiltProducts.Replace("{token}", loginInfo.Token).Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            MNP.HidePreloader();
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }

    /// <summary>
    /// Same filters as BuiltProducts, but for the account's own products.
    /// </summary>
    public static void MyProducts(string keyword, int indCategoryId, int catalogId, int colorId, int sizeId, Action<ResultInfo<List<Product>>> success, Action<string> fail)
    {
        WWWForm form = new WWWForm();
        // Same main-account rule as Scenes: a nonzero MainUserId replaces the user's own id.
        int userId = loginInfo.MainUserId == 0 ? loginInfo.UserId : loginInfo.MainUserId;
        form.AddField("userId", userId);
        form.AddField("keyword", keyword);
        form.AddField("indCategoryId", indCategoryId);
        form.AddField("catalogId", catalogId);
        form.AddField("colorId", colorId);
        form.AddField("sizeId", sizeId);
        string str1 = Language.GetText("loding");
        string str2 = Language.GetText("serverUpdataMyProduct");
        MNP.ShowPreloader(str1, str2);
        CompleteConnect successAction = result =>
        {
            MNP.HidePreloader();
            ResultInfo<List<Product>> resultInfo = JsonToObject<List<Product>>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    // Cached through LocalFile only when a success callback is supplied.
                    LocalFile.SaveMyProductInfo(resultInfo.data);
                    success(resultInfo);
                }
            }
        };
        NetWorkControl.Instance.Send(URL.MyProducts.Replace("{token}", loginInfo.Token).Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            MNP.HidePreloader();
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }

    /// <summary>
    /// Lists the logged-in user's samples by UserId, not by main account.
    /// </summary>
    public static void Samples(Action<ResultInfo<List<SampleEx>>> success, Action<string> fail)
    {
        WWWForm form = new WWWForm();
        form.AddField("userId", loginInfo.UserId);
        string str1 = Language.GetText("loding");
        string str2 = Language.GetText("serverUpdataMycase");
        MNP.ShowPreloader(str1, str2);
        CompleteConnect successAction = result =>
        {
            MNP.HidePreloader();
            ResultInfo<List<SampleEx>> resultInfo = JsonToObject<List<SampleEx>>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    // Cached through LocalFile before success runs, and skipped when there is no
                    // success callback.
                    LocalFile.SaveSampleInfo(resultInfo.data);
                    success(resultInfo);
                }
            }
        };
        NetWorkControl.Instance.Send(URL.Samples.Replace("{token}", loginInfo.Token).Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            MNP.HidePreloader();
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }

    /// <summary>
    /// 获取案例的铺贴信息
    /// sampleId    案例sampleId
    /// </summary>
    public static void SampleInfo(int sampleId, Action<ResultInfo<string>> success, Action<string> fail)
    {
        // Fetches the layout data for one sample as a single string. The preloader texts are fixed
        // strings.
        WWWForm form = new WWWForm();
        form.AddField("sampleId", sampleId);
        MNP.ShowPreloader("提示", "获取案例的铺贴信息");
        CompleteConnect successAction = result =>
        {
            MNP.HidePreloader();
            ResultInfo<string> resultInfo = JsonToObject<string>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        NetWorkControl.Instance.Send(URL.SampleInfo.Replace("{token}", loginInfo.Token).Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            MNP.HidePreloader();
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }

    /// <summary>
    /// 统一下单接口
    /// </summary>
    public static void UnifiedOrder(Action<ResultInfo<UOrder>> success, Action<string> fail)
    {
        // Creates an order for the current UserId and returns it as UOrder.
        WWWForm form = new WWWForm();
        form.AddField("userId", loginInfo.UserId);
        string str1 = Language.GetText("loding") ;
        string str2 = Language.GetText("order");
        MNP.ShowPreloader(str1, str2);
        CompleteConnect successAction = result =>
        {
            MNP.HidePreloader();
            ResultInfo<UOrder> resultInfo = JsonToObject<UOrder>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        NetWorkControl.Instance.Send(URL.UnifiedOrder.Replace("{token}", loginInfo.Token).Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            MNP.HidePreloader();
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }

    /// <summary>
    /// 支付宝下单接口
    /// </summary>
    public static void AliPayOrder(Action<ResultInfo<AOrder>> success, Action<string> fail)
    {
        // Same request shape as UnifiedOrder, but posted to URL.AliPayOrder with the reply parsed
        // as AOrder.
        WWWForm form = new WWWForm();
        form.AddField("userId", loginInfo.UserId);
        string str1 = Language.GetText("loding") ;
        string str2 = Language.GetText("order");
        MNP.ShowPreloader(str1, str2);
        CompleteConnect successAction = result =>
        {
            MNP.HidePreloader();
            ResultInfo<AOrder> resultInfo = JsonToObject<AOrder>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        NetWorkControl.Instance.Send(URL.AliPayOrder.Replace("{token}", loginInfo.Token).Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            MNP.HidePreloader();
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }

    /// <summary>
    /// 查询微信或支付宝下单情况
    /// </summary>
    public static void QueryOrder(string out_trade_no, Action<ResultInfo<int>> success, Action<string> fail)
    {
        // Looks up an order by its out_trade_no. Data is an int, so a null data value reaches
        // success as 0 rather than failing.
        WWWForm form = new WWWForm();
        form.AddField("out_trade_no", out_trade_no);
        string str1 = Language.GetText("loding");
        string str2 = Language.GetText("query");
        MNP.ShowPreloader(str1, str2);
        CompleteConnect successAction = result =>
        {
            MNP.HidePreloader();
            ResultInfo<int> resultInfo = JsonToObject<int>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        NetWorkControl.Instance.Send(URL.QueryOrder.Replace("{token}", loginInfo.Token).Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            MNP.HidePreloader();
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }

    public static void ShareScene(string sceneName, string horizontalRange, string verticalRange, Action<ResultInfo<ShareScene>> success, Action<string> fail)
    {
        // Sends the current UserId, the scene name and the two range strings, and parses the reply
        // as ShareScene.
        WWWForm form = new WWWForm();
        form.AddField("userId", loginInfo.UserId);
        form.AddField("sceneName", sceneName);
        form.AddField("horizontalRange", horizontalRange);
        form.AddField("verticalRange", verticalRange);
        string str1 = Language.GetText("loding");
        string str2 = Language.GetText("serverUpdataMycase");
        MNP.ShowPreloader(str1, str2);
        CompleteConnect successAction = result =>
        {
            MNP.HidePreloader();
            ResultInfo<ShareScene> resultInfo = JsonToObject<ShareScene>(result);
            if (!resultInfo.success)
            {

                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        NetWorkControl.Instance.Send(URL.ShareScene.Replace("{token}", loginInfo.Token).Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            MNP.HidePreloader();
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }

    /// <summary>
    /// 分享案例素材上传(1-6张图片)
    /// </summary>
    /// <param name="urlToken">腾讯云服务器分享案例原图的服务器路径</param>
    public static void UploadShareScene(string urlToken, List<byte[]> images, Action<ResultInfo<string>> success, Action<string> fail)
    {
        // Uploads six face images in one multipart request, without a preloader. images must hold
        // at least six entries or indexing throws ArgumentOutOfRangeException before anything is
        // sent. Entries beyond index 5 are ignored.
        WWWForm form = new WWWForm();
        form.AddField("userId", loginInfo.UserId);
        form.AddField("urlToken", urlToken);
        // Index order is fixed: 0 BK, 1 RT, 2 FR, 3 LF, 4 DN, 5 UP. Each goes under its own field
        // with a matching .jpg file name.
        form.AddBinaryData("BK", images[0], "BK.jpg");
        form.AddBinaryData("RT", images[1], "RT.jpg");
        form.AddBinaryData("FR", images[2], "FR.jpg");
        form.AddBinaryData("LF", images[3], "LF.jpg");
        form.AddBinaryData("DN", images[4], "DN.jpg");
        form.AddBinaryData("UP", images[5], "UP.jpg");
        CompleteConnect successAction = result =>
        {
            ResultInfo<string> resultInfo = JsonToObject<string>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        NetWorkControl.Instance.Send(URL.UploadShareScene.Replace("{token}", loginInfo.Token).Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }		

    /// <summary>
    /// Uploads one image, without a preloader. Its MD5 hash is used both as the file name and as a
    /// separate hash field.
    /// </summary>
    public static void UploadSample(string urlToken, byte[] images, Action<ResultInfo<string>> success, Action<string> fail)
    {
        // Hashing the bytes lets both sides name the file the same way without further
        // coordination.
        string md5 = Md5Hash.GetMd5Hash(images);
        WWWForm form = new WWWForm();
        form.AddField("userId", loginInfo.UserId);
        form.AddField("urlToken", urlToken);
        form.AddBinaryData("images", images, md5 + ".jpg");
        form.AddField("hash", md5);
        CompleteConnect successAction = result =>
        {
            ResultInfo<string> resultInfo = JsonToObject<string>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        NetWorkControl.Instance.Send(URL.UploadSample.Replace("{token}", loginInfo.Token).Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }

    /// <summary>
    /// 获取国家地区信息
    /// </summary>
    public static void PostCountry(Action<ResultInfo<List<Country>>> success, Action<string> fail)
    {
        // Fetches the country list without a token or a preloader.
        WWWForm form = new WWWForm();
        // The form carries a single fixed test field, so the POST body is never empty.
        form.AddField("test", "test");
        CompleteConnect successAction = result =>
        {
            MNP.HidePreloader();
            ResultInfo<List<Country>> resultInfo = JsonToObject<List<Country>>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    // Cached through LocalFile only when a success callback is supplied.
                    LocalFile.SaveCountryInfo(resultInfo.data);
                    success(resultInfo);
                }
            }
        };
        NetWorkControl.Instance.Send(URL.Country.Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }

    #region Patchwork
    /// <summary>
    /// 图片整张拼接 filePaths=图片路径以?分割  上传案例接口
    /// </summary>
    public static void PatchworkPicture(string filePaths, Action<ResultInfo<Patchwork>> success, Action<string> fail)
    {
        // Sends the current UserId and the path string unchanged, and returns a Patchwork result.
        WWWForm form = new WWWForm();
        form.AddField("userId", loginInfo.UserId);
        form.AddField("filePaths", filePaths);
        // The text is chosen from Language.instance.language, Chinese or otherwise English, and
        // the same string fills both preloader lines.
        string str1 = Language.instance.language == LanguageType.Chinese ? "正在努力为您拼接图片..." : "Images Fitting ...";
        MNP.ShowPreloader(str1, str1);
        CompleteConnect successAction = result =>
        {
            MNP.HidePreloader();
            ResultInfo<Patchwork> resultInfo = JsonToObject<Patchwork>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        NetWorkControl.Instance.Send(URL.PatchworkPicture.Replace("{token}", loginInfo.Token).Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            MNP.HidePreloader();
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }

    /// <summary>
    /// 图片整张拼接之上传图片 上传案例接口
    /// </summary>
    public static void UploadPatchwork(string md5, string contentRange, byte[] images, Dictionary<string, string> headers, Action<ResultInfo<Cropping>> success, Action<string> fail)
    {
        // Uploads one chunk for the patchwork step. It sends the chunk, its hash and its
        // Content-Range value, and returns a Cropping result.
        WWWForm form = new WWWForm();
        form.AddField("userId", loginInfo.UserId);
        // The binary field name is the hash itself, and the file name is the hash plus .jpg.
        form.AddBinaryData(md5, images, md5 + ".jpg");
        form.AddField("hash", md5);
        form.AddField("Content-Range", contentRange);
        CompleteConnect successAction = result =>
        {
            ResultInfo<Cropping> resultInfo = JsonToObject<Cropping>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        // Unlike most calls, this passes the caller's headers dictionary to Send instead of null.
        NetWorkControl.Instance.Send(URL.UploadPatchwork.Replace("{token}", loginInfo.Token).Replace("{0}", App.instance.versionNo), form, headers, successAction, error =>
        {
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }

    #endregion

    #region Cropping
    /// <summary>
    /// 图片裁剪   上传商品
    /// </summary>
    public static void UploadCropping(byte[] images, Action<ResultInfo<Cropping>> success, Action<string> fail)
    {
        // Uploads a whole image in one request under the field image with file name image.jpg. It
        // sends no hash or range and shows no preloader.
        WWWForm form = new WWWForm();
        form.AddField("userId", loginInfo.UserId);
        form.AddBinaryData("image", images, "image.jpg");
        CompleteConnect successAction = result =>
        {
            ResultInfo<Cropping> resultInfo = JsonToObject<Cropping>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        NetWorkControl.Instance.Send(URL.UploadCropping.Replace("{token}", loginInfo.Token).Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }

    /// <summary>
    /// 图片裁剪之上传图片   上传商品
    /// </summary>
    public static void UploadCropping(string md5, string contentRange, byte[] images, Dictionary<string, string> headers, Action<ResultInfo<Cropping>> success, Action<string> fail)
    {
        // Chunked overload of UploadCropping. It has the same field layout as UploadPatchwork but
        // posts to URL.UploadCropping.
        WWWForm form = new WWWForm();
        form.AddField("userId", loginInfo.UserId);
        form.AddBinaryData(md5, images, md5 + ".jpg");
        form.AddField("hash", md5);
        form.AddField("Content-Range", contentRange);
        CompleteConnect successAction = result =>
        {
            ResultInfo<Cropping> resultInfo = JsonToObject<Cropping>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        // Passes the caller's headers to Send for this chunk.
        NetWorkControl.Instance.Send(URL.UploadCropping.Replace("{token}", loginInfo.Token).Replace("{0}", App.instance.versionNo), form, headers, successAction, error =>
        {
            MNP.HidePreloader();
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }

    /// <summary>
    /// 获取上传的原图后，在原图上裁剪帖图
    /// </summary>
    public static void Cropping(int x, int y, int width, int height, string path, Action<ResultInfo<string>> success, Action<string> fail)
    {
        // Sends the crop rectangle as four integer fields, x, y, width and height. The result is a
        // string.
        WWWForm form = new WWWForm();
        form.AddField("x", x);
        form.AddField("y", y);
        form.AddField("width", width);
        form.AddField("height", height);
        string str1 = Language.GetText("loding");
        string str2 = Language.GetText("uploadImage");
        MNP.ShowPreloader(str1, str2);
        CompleteConnect successAction = result =>
        {
            MNP.HidePreloader();
            ResultInfo<string> resultInfo = JsonToObject<string>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        NetWorkControl.Instance.Send(URL.Cropping.Replace("{token}", loginInfo.Token).Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            MNP.HidePreloader();
            if (fail != null)
            {
                fail(error);
            }
        }
        );

    }
    #endregion

    #region Upgrade
    /// <summary>
    /// 上传访问级别
    /// level=1 高级客户 2=vip客户 3=普通客户
    ///  我的案例
    /// </summary>
    public static void Upgrade(Action<ResultInfo<string>> success, Action<string> fail)
    {
        // Sends the current UserId with level fixed at 1, so every call asks for the same level
        // whatever the caller wants.
        WWWForm form = new WWWForm();
        form.AddField("userId", loginInfo.UserId);
        form.AddField("level", 1);
        string str1 = Language.GetText("servertip");
        string str2 = Language.GetText("upgradeTip");
        MNP.ShowPreloader(str1, str2);
        CompleteConnect successAction = result =>
        {
            MNP.HidePreloader();
            ResultInfo<string> resultInfo = JsonToObject<string>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        NetWorkControl.Instance.Send(URL.Upgrade.Replace("{token}", loginInfo.Token).Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            MNP.HidePreloader();
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }
    #endregion

    #region UploadGeneral
    /// <summary>
    /// 文件上传全部支持
    /// type=0 商品预览图上传保存至腾讯云 1 我的商品大图上传 后台写入表 file_product_big
    /// </summary>
    public static void UploadGeneral(byte[] images, string hash, string contentRange, int imgType, string clientId, Action<ResultInfo<General>> success, Action<string> fail)
    {
        // Uploads one chunk of an image together with its hash, Content-Range, imgType and
        // clientId. imgType selects the storage purpose described above.
        WWWForm form = new WWWForm();
        form.AddField("userId", loginInfo.UserId);
        // As in the other chunk uploads, the hash serves as both the binary field name and the
        // file name stem.
        form.AddBinaryData(hash, images, hash + ".jpg");
        form.AddField("hash", hash);
        form.AddField("Content-Range", contentRange);
        form.AddField("imgType", imgType);
        form.AddField("clientId", clientId);
        // Logs the hash, the range and the chunk length, which helps match server-side chunks to
        // client calls.
        Debug.Log("md5:" + hash + ",Content-Range：" + contentRange + ",byte length:" + images.Length);
        CompleteConnect successAction = result =>
        {
            ResultInfo<General> resultInfo = JsonToObject<General>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        // Unlike the other chunk uploads, this one passes null headers, so the range travels only
        // as a form field.
        NetWorkControl.Instance.Send(URL.UploadGeneral.Replace("{token}", loginInfo.Token).Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }
    #endregion

    #region Feedback
    /// <summary>
    /// 增加用户反馈   我的案例
    /// </summary>
    /// <param name="content">内容</param>
    public static void AddFeedback(string content, string clientId, Action<ResultInfo<string>> success, Action<string> fail)
    {
        // Sends the current UserId, the feedback text and the clientId, without a preloader.
        WWWForm form = new WWWForm();
        form.AddField("userId", loginInfo.UserId);
        form.AddField("content", content);
        form.AddField("clientId", clientId);
        CompleteConnect successAction = result =>
        {
            ResultInfo<string> resultInfo = JsonToObject<string>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        NetWorkControl.Instance.Send(URL.AddFeedback.Replace("{token}", loginInfo.Token).Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }
    #endregion

    #region TileClassify
    /// <summary>
    /// 铺贴分类信息的访问
    /// indCategoryId=indCategoryId这个是行业分类ID 0是整体对应的关键字为%% 访问时 乱码传拼音集合
    ///              访问时 乱码传拼音集合
    /// userIndCategoryId=当你点击了某个图片进入二级后需要更大条件的查询userIndCategoryId=行业分类列表
    ///                   123?456 以？进行分割
    ///                    访问时 乱码传拼音集合                  
    /// </summary>
    public static void Filters(string userIndCategoryId, Action<ResultInfo<List<TileClassifyInfo>>> success, Action<string> fail)
    {
        // Loads tile classification data for the given category string under the session token.
        WWWForm form = new WWWForm();
        // indCategoryId is fixed at 0 for every call; only userIndCategoryId varies.
        form.AddField("indCategoryId", 0);
        form.AddField("userIndCategoryId", userIndCategoryId);
        string str1 = Language.GetText("loding");
        string str2 = Language.GetText("uploadImage");
        MNP.ShowPreloader(str1, str2);
        CompleteConnect successAction = result =>
        {
            MNP.HidePreloader();
            ResultInfo<List<TileClassifyInfo>> resultInfo = JsonToObject<List<TileClassifyInfo>>(result);
            if (!resultInfo.success)
            {
                if (fail != null)
                {
                    fail(resultInfo.message);
                }
            }
            else
            {
                if (success != null)
                {
                    success(resultInfo);
                }
            }
        };
        NetWorkControl.Instance.Send(URL.Filters.Replace("{token}", loginInfo.Token).Replace("{0}", App.instance.versionNo), form, null, successAction, error =>
        {
            MNP.HidePreloader();
            if (fail != null)
            {
                fail(error);
            }
        }
        );
    }
    #endregion
}
