/*
 * Runs a login flow across four panels (login, register, profile completion, industry selection)
 * kept in views and indexed by State. Start wires each panel's buttons. InitInfo then either logs
 * in automatically with saved credentials or fades in the login panel. A successful login loads
 * user info: an empty Name opens the profile panel, otherwise CheckEnter chooses between the
 * industry panel and EnterMenu. Registration logs in an existing email or registers a new one, and
 * both lead to the profile panel. The profile and industry submits send comma-joined category ids
 * and then call EnterMenu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UCLoginEng : UCLoginBase
{
    /// <summary>
    /// Each value cast to int is used as an index into views, so the panels in views must be
    /// assigned in this same order.
    /// </summary>
    enum State
    {
        Login,              //登陆
        Register,           //注册
        Perfect,            //完善资料
        Categorie,          //选择行业
    }
    public UITexture background;
    /// <summary>
    /// MoveView and the login failure paths index this array by (int)State, so it needs at least
    /// four entries.
    /// </summary>
    public UCView[] views;
    /// <summary>
    /// Set directly by InitInfo and the login failure paths, but by MoveView only inside
    /// ShowPanel's callback, so during a transition it still points at the outgoing panel.
    /// </summary>
    UCView currentView;

    public UILoginE uiLogin;
    /// <summary>
    /// The title is captured once here, so IsChinese must already be set; Start sets it before
    /// calling this method.
    /// </summary>
    void LoginInit()
    {
        string title = IsChinese ? "提示" : "Notice";

        EventDelegate.Add(uiLogin.loginBtn.onClick, () =>
        {
            // Any click that arrives while moving is set returns here, so a rapid second tap does
            // not start a second login.
            if (moving)
                return;
            moving = true;
            StartCoroutine(WaitTimeFalse());

            LoginFun();
        });

        //忘记密码
        EventDelegate.Add(uiLogin.forgetBtn.onClick, () =>
        {
            if (moving)
                return;
            moving = true;
            StartCoroutine(WaitTimeFalse());

            // The email is checked locally before any request. Only an address the server reports
            // as registered triggers EditorPasswordByEmail, and the server's own text is shown in
            // every outcome: success, unregistered or failure.
            string email = uiLogin.emailInput.value;
            if (string.IsNullOrEmpty(email))
            {
                string message = IsChinese ? "请输入邮箱" : "Please enter your email number";
                MNP.ShowRadioMessage(title, message, "确定", null);
                return;
            }
            if (!IsEmail(email))
            {
                string message = IsChinese ? "邮箱格式有误，请重新输入" : "The Email Address is in an invalid format. Re-enter!";
                MNP.ShowRadioMessage(title, message, "确定", null);
                return;
            }
            //验证邮箱名是否已经存在
            Server.CheckResigtrationByEmail(email, _result =>
            {
                if (_result.data.Registered)
                {
                    Server.EditorPasswordByEmail(email, result =>
                    {
                        Debug.Log(result.message);
                        MNP.ShowRadioMessage(title, result.message, "确定", null);
                    }, fail =>
                    {
                        Debug.Log(fail);
                        MNP.ShowRadioMessage(title, fail, "确定", null);
                    });
                }
                else
                {
                    MNP.ShowRadioMessage(title, _result.message, "确定", null);
                }
            }, _fail =>
            {
                MNP.ShowRadioMessage(title, _fail, "确定", null);
            });
        });

        //register
        EventDelegate.Add(uiLogin.registerBtn.onClick, () =>
        {
            MoveView((int)State.Register);
        });
    }

    /// <summary>
    /// Used by the login button and by InitInfo's automatic login. Credentials are saved locally
    /// only after the server accepts them, and the returned data becomes Server.loginInfo before
    /// the user info request.
    /// </summary>
    void LoginFun()
    {
        string title = IsChinese ? "提示" : "Notice";
        string email = uiLogin.emailInput.value;
        string password = uiLogin.passwordInput.value;
        if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(password))
        {
            string message = IsChinese ? "请输入邮箱或密码" : "Please enter your email number or password";
            MNP.ShowRadioMessage(title, message, "确定", null);
            return;
        }
        if (!IsEmail(email))
        {
            string message = IsChinese ? "邮箱格式有误，请重新输入" : "The Email Address is in an invalid format. Re-enter!";
            MNP.ShowRadioMessage(title, message, "确定", null);
            return;
        }
        Server.LoginByEmail(email, password, App.deviceId, result =>
        {
            LocalFile.SaveAcountEnInfo(new AcountInfo() { count = email, pass = password });
            Server.loginInfo = result.data;

            Server.UserInfo(_result =>
            {
                // A non-empty Name means the profile is complete. The user info is saved and
                // CheckEnter decides the next panel.
                if (!string.IsNullOrEmpty(_result.data.Name))
                {
                    LocalFile.SaveUserInfo(_result.data);
                    CheckEnter();
                }
                else
                {
                    // addPerfect marks that the profile panel was reached from login. The email is
                    // copied into the register panel's input because the profile submit reads the
                    // address from there.
                    addPerfect = true;
                    uiRegister.phoneInput.value = email;
                    MoveView((int)State.Perfect);
                }
            }, _fail =>
            {
                MNP.ShowRadioMessage(title, _fail, "确定", null);
                // The login panel is faded in and made current without MoveView, so a failed
                // automatic login from InitInfo still leaves a panel on screen.
                views[(int)State.Login].AlphaTo(0, 1f);
                currentView = views[(int)State.Login];
            }, false);
        }, (fail) =>
        {
            Debug.Log(fail);
            MNP.ShowRadioMessage(title, fail, "确定", null);
            views[(int)State.Login].AlphaTo(0, 1f);
            currentView = views[(int)State.Login];
        }, false);
    }

    /// <summary>
    /// phoneInput holds an email address: it is checked with IsEmail and later sent and saved as
    /// the email.
    /// </summary>
    public UIRegisterE uiRegister;
    void RegisterInit()
    {
        EventDelegate.Add(uiRegister.loginBtn.onClick, () =>
        {
            if (moving)
                return;
            moving = true;
            StartCoroutine(WaitTimeFalse());
            MoveView((int)State.Login);
        });

        EventDelegate.Add(uiRegister.nextBtn.onClick, () =>
        {
            if (moving)
                return;
            moving = true;
            StartCoroutine(WaitTimeFalse());
            string _email = uiRegister.phoneInput.value;
            string _pwd = uiRegister.passwordInput.value;
            string _pwdTwo = uiRegister.comPasswordInput.value;
            string title = IsChinese ? "提示" : "Notice";
            //检查手机号和密码
            if (string.IsNullOrEmpty(_email) || string.IsNullOrEmpty(_pwd) || string.IsNullOrEmpty(_pwdTwo))
            {
                string message = IsChinese ? "请输入手机号码或密码" : "Please enter your phone number or password";
                MNP.ShowRadioMessage(title, message, "确定", null);
                return;
            }
            //检查邮箱格式
            if (!IsEmail(_email))
            {
				string message=IsChinese? "邮箱格式有误，请重新输入!" : "The Email Address is in an invalid format. Re-enter!";
                MNP.ShowRadioMessage(title, message, "确定", null);
                return;
            }
            //确认密码
            if (_pwd != _pwdTwo)
            {
                string message = IsChinese ? "密码和确认密码不一致" : "Passwords do not match!";
                MNP.ShowRadioMessage(title, message, "确定", null);
                return;
            }
            //检查密码的合法性
            if (_pwd.Length < 6 || _pwd.Length > 16)
            {
                string message = IsChinese ? "密码为6-16位数字或字母" : "Password length 6-16 characters!";
                MNP.ShowRadioMessage(title, message, "确定", null);
                return;
            }
            //验证邮箱名是否已经存在
            Server.CheckResigtrationByEmail(_email, _result =>
            {
                // An email that is already registered is logged in with the entered password
                // instead of being registered again. It then goes to the profile panel, leaving
                // addPerfect as it was.
                if (_result.data.Registered)
                {
                    Debug.Log(_result.message);
                    //有账号：用输入的邮箱和密码登录，再跳转到完善资料页面
                    Server.LoginByEmail(_email, _pwd, App.deviceId, login =>
                    {
                        LocalFile.SaveAcountEnInfo(new AcountInfo() { count = _email, pass = _pwd });
                        Server.loginInfo = login.data;
                        MoveView((int)State.Perfect);
                    }, fail => MNP.ShowRadioMessage(title, fail, "确定", null), false);
                }
                else
                {
                    // A new account clears the stored last scene and sets register, so EnterMenu
                    // fetches a default scene. It sets addPerfect to false so the profile panel's
                    // back button returns to registration.
                    Server.RegisterByEmail(_email, _pwd, SystemInfo.deviceUniqueIdentifier, result =>
                    {
                        LocalFile.SaveAcountEnInfo(new AcountInfo() { count = _email, pass = _pwd });
                        //新的账户登陆，清楚本地浏览记录。
                        LocalFile.DeleteLastScene();
                        register = true;
                        Server.loginInfo = result.data;

                        addPerfect = false;
                        MoveView((int)State.Perfect);
                    }, fail =>
                    {
                        Debug.Log(fail);
                        MNP.ShowRadioMessage(title, fail, "确定", null);
                    });
                }
            }, error =>
            {
                Debug.Log("error:" + error);
                MNP.ShowRadioMessage(title, error, "确定", null);
            });
        });
    }

    public UIPerfectE uiPerfect;
    /// <summary>
    /// Decides where the profile panel's back button goes: true returns to login, false returns to
    /// register.
    /// </summary>
    bool addPerfect;

    /// <summary>
    /// Set once in Start from Language.instance and used to pick Chinese or English message text.
    /// </summary>
    bool IsChinese;
    /// <summary>
    /// Builds one selectable item per entry in Server.categories by cloning the template itemObj
    /// under the same parent, then wires the back and complete buttons.
    /// </summary>
    void PerfectInit()
    {
        uiPerfect.categories = new List<UCCategorie>();
        for (int i = 0; i < Server.categories.Count; i++)
        {
            GameObject go = GameObject.Instantiate(uiPerfect.itemObj);
            go.SetActive(true);
            go.transform.parent = uiPerfect.itemObj.transform.parent;
            // Items alternate between x = -165 and x = 165, and each pair drops 100 units from y =
            // -320. For i = 3 this gives x = 165 and y = -420.
            go.transform.localPosition = new Vector3(-165 * (i % 2 == 0 ? 1 : -1), -320 - (i / 2) * 100, 0);
            go.transform.localScale = Vector3.one;
            // The copy gives each click handler its own index; capturing i directly would make
            // every handler see the loop's final value.
            int _index = i;
            UCCategorie categorie = go.GetComponent<UCCategorie>();
            categorie.Init(Server.categories[i]);
            uiPerfect.categories.Add(categorie);
            UIEventListener.Get(go).onClick = (_go) =>
            {
                uiPerfect.categories[_index].ChangeSelect();
            };
        }

        EventDelegate.Add(uiPerfect.backBtn.onClick, () =>
        {
            if (moving)
                return;
            moving = true;
            StartCoroutine(WaitTimeFalse());
            if (addPerfect)
            {
                MoveView((int)State.Login);
            }
            else
            {
                MoveView((int)State.Register);
            }
        });

        EventDelegate.Add(uiPerfect.completeBtn.onClick, () =>
        {
            if (moving)
                return;
            moving = true;
            StartCoroutine(WaitTimeFalse());

            string _name = uiPerfect.usernameInput.value;
            string _com = uiPerfect.companyInput.value;

            string title = IsChinese ? "提示" : "Notice";
            if (string.IsNullOrEmpty(_name))
            {
                string message = IsChinese ? "请输入姓名！" : "Please enter your name! ";
                MNP.ShowRadioMessage(title, message, "确定", null);
                return;
            }
            if (uiPerfect.countryPopList.currentCountry == null)
            {
                string message = IsChinese ? "请选择国家！" : "Please select a countries! ";
                MNP.ShowRadioMessage(title, message, "确定", null);
                return;
            }
            // ID is read only after the null check above has passed.
            int countryID = uiPerfect.countryPopList.currentCountry.ID;

            string categoriesIds = string.Empty;
            List<UCCategorie> selectCategories = uiPerfect.categories.FindAll(c => c.Selected);
            if (selectCategories != null && selectCategories.Count > 0)
            {
                foreach (var sector in selectCategories)
                {
                    // The selected ids are joined with commas and the trailing comma is removed,
                    // so ids 3 and 7 become "3,7".
                    categoriesIds += sector.categories.IndCategoryID + ",";
                }
                categoriesIds = categoriesIds.Remove(categoriesIds.Length - 1);
            }
            else
            {
                string message = "Please Select Industry! ";
                MNP.ShowRadioMessage(title, message, "确定", null);
                return;
            }

            // Sends name, company (an empty string if blank), the email from the register panel,
            // the country id and the category ids. On success the ids are cached in loginInfo, a
            // UserInfo with the email in both Email and Mobile is saved, and register is set, so
            // EnterMenu also requests a default scene.
            Server.EditUserInfoByEmail(_name,
                                        string.IsNullOrEmpty(_com) ? string.Empty : _com,
                                        uiRegister.phoneInput.value,
                                        countryID,
                                        categoriesIds,
                _result =>
                {
                    Server.loginInfo.IndCategoryID = categoriesIds;
                    LocalFile.SaveUserInfo(new UserInfo()
                    {
                        Name = uiPerfect.usernameInput.value,
                        CompanyName = uiPerfect.companyInput.value,
                        Email = uiRegister.phoneInput.value,
                        Mobile = uiRegister.phoneInput.value
                    });
                    register = true;
                    EnterMenu();
                },
                _fail =>
                {
                    MNP.ShowRadioMessage(title, _fail, "确定", null);
                });
        });
    }

    public bool IsEmail(string _input)
    {
        System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"^\s*([A-Za-z0-9_-]+(\.\w+)*@([\w-]+\.)+\w{2,5})\s*$");
        if (regex.IsMatch(_input))
        {
            return true;
        }
        else
        {
            return false;
        }
    }


    public UICategorieE uiCategorie;
    /// <summary>
    /// Builds the same items as PerfectInit, starting at y = -35. CheckEnter opens this panel when
    /// the account has no industry ids, and its commit sends only the categories.
    /// </summary>
    void CategorieInit()
    {
        uiCategorie.categories = new List<UCCategorie>();
        for (int i = 0; i < Server.categories.Count; i++)
        {
            GameObject go = GameObject.Instantiate(uiCategorie.itemObj);
            go.SetActive(true);
            go.transform.parent = uiCategorie.itemObj.transform.parent;
            go.transform.localPosition = new Vector3(-165 * (i % 2 == 0 ? 1 : -1), -35 - (i / 2) * 100, 0);
            go.transform.localScale = Vector3.one;
            int _index = i;
            UCCategorie categorie = go.GetComponent<UCCategorie>();
            categorie.Init(Server.categories[i]);
            uiCategorie.categories.Add(categorie);
            UIEventListener.Get(go).onClick = (_go) =>
            {
                uiCategorie.categories[_index].ChangeSelect();
            };
        }

        EventDelegate.Add(uiCategorie.backBtn.onClick, () =>
        {
            if (moving)
                return;
            moving = true;

            StartCoroutine(WaitTimeFalse());
            MoveView((int)State.Login);
        });

        // Captured once, unlike the handlers above that compute their title on each click.
        string title = IsChinese ? "提示" : "Notice";
        EventDelegate.Add(uiCategorie.commitBtn.onClick, () =>
        {
            if (moving)
                return;
            moving = true;
            StartCoroutine(WaitTimeFalse());

            string categoriesIds = string.Empty;
            List<UCCategorie> selectCategories = uiCategorie.categories.FindAll(c => c.Selected);
            if (selectCategories != null && selectCategories.Count > 0)
            {
                foreach (var sector in selectCategories)
                {
                    categoriesIds += sector.categories.IndCategoryID + ",";
                }
                categoriesIds = categoriesIds.Remove(categoriesIds.Length - 1);
            }
            else
            {
                string message = IsChinese ? "请选择所属行业！" : "Please Select Industry! ";
                MNP.ShowRadioMessage(title, message, "确定", null);
                return;
            }

            // On success the ids are cached in loginInfo, so a later CheckEnter sees a non-empty
            // value and goes straight to the menu.
            Server.EditIndCategories(categoriesIds, result =>
            {
                Server.loginInfo.IndCategoryID = categoriesIds;
                EnterMenu();
            }, fail =>
            {
                MNP.ShowRadioMessage(IsChinese ? "提示" : "Notice", fail, "确定", null);
            });
        });
    }

    /// <summary>
    /// IsChinese must be set before the Init methods capture their titles, and all panels are wired
    /// before InitInfo may start a login. The country list is requested alongside and fills the
    /// profile popup when it arrives; a failure is only logged.
    /// </summary>
    public override void Start()
    {
        base.Start();

        IsChinese = Language.instance.language == LanguageType.Chinese;
        Helper.AdaptiveBackground(background);
        LoginInit();
        RegisterInit();
        PerfectInit();
        CategorieInit();

        StartCoroutine(InitInfo());

        Server.PostCountry(_result =>
        {
            uiPerfect.countryPopList.Init(_result.data);
        }, _fail =>
        {
            Debug.Log(_fail);
        });
    }

    IEnumerator InitInfo()
    {
        // Defers the saved-account check to the end of the frame, after Start has returned.
        yield return new WaitForEndOfFrame();
        AcountInfo _account = LocalFile.GetAcountEnInfo();
        // With a saved account, the fields are filled and login runs only if both values are
        // non-empty, and a panel is faded in only if that login fails. Without a saved account,
        // the login panel is shown directly.
        if (_account != null)
        {
            string email = _account.count;
            string password = _account.pass;
            uiLogin.emailInput.value = email;
            uiLogin.passwordInput.value = password;
            if (!string.IsNullOrEmpty(email) && !string.IsNullOrEmpty(password))
            {
                LoginFun();
            }
        }
        else
        {
            views[(int)State.Login].AlphaTo(0, 1);
            currentView = views[(int)State.Login];
        }
    }

    /// <summary>
    /// Hides the current panel, if any, and shows the panel at index. currentView changes only once
    /// the show completes.
    /// </summary>
    public void MoveView(int index)
    {
        if (currentView != null)
        {
            currentView.AlphaTo(1, 0);
            currentView.HidePanel(() =>
            {
            });
        }

        views[index].AlphaTo(0, 1);
        views[index].ShowPanel(() =>
        {
            currentView = views[index];
        });
    }

    /// <summary>
    /// An empty or whitespace-only IndCategoryID sends the user to industry selection; anything
    /// else goes to the menu. IndCategoryID must be non-null here because Trim is called on it.
    /// </summary>
    void CheckEnter()
    {
        //检验是否第一次登陆此账户
        if (string.IsNullOrEmpty(Server.loginInfo.IndCategoryID.Trim()))
            MoveView((int)State.Categorie);
        else
            EnterMenu();
    }

    /// <summary>
    /// Starts device checking and loads the menu. The if (this) test uses Unity's bool overload,
    /// which is false once the component is destroyed, so the coroutine is only started while it is
    /// alive. When register is set, the stored scene is cleared and a default scene is requested
    /// and downloaded; a failure resets register.
    /// </summary>
    public void EnterMenu()
    {
        //开始检测设备的情况
        App.instance.StartCheckDevice();

        //生成菜单
        PageManage.instance.LoadMenu(PanelDisplayType.Show, true);

        if (this)
        {
            StartCoroutine(WaitFixedUpdate());
        }

        if (register)
        {
            DiyParameter.ClearScene();
            Server.DefaultScene(result =>
            {
                App.instance.DownDefaultScene(result.data);
            }, fail =>
            {
                register = false;
                MNP.ShowRadioMessage("Notice", "Gets the default scene failed!", "确定", null);
            });
        }
    }

    IEnumerator WaitFixedUpdate()
    {
        yield return new WaitForFixedUpdate();
        // The login object is destroyed only in HidePanel's callback, after the panel has been
        // hidden.
        HidePanel(()=> { Destroy(gameObject); });
    }
}

/// <summary>
/// Widget groups assigned in the Inspector for each panel; Serializable lets Unity show and save
/// them as fields of UCLoginEng.
/// </summary>
[Serializable]
public class UILoginE
{
    public UIInput emailInput;
    public UIInput passwordInput;
    public UIButton loginBtn;
    public UIButton forgetBtn;
    public UIButton registerBtn;
}

[Serializable]
public class UIRegisterE
{
    public UIInput phoneInput;
    public UIInput passwordInput;
    public UIInput comPasswordInput;
    public UIButton nextBtn;
    public UIButton loginBtn;
}

[Serializable]
public class UIPerfectE
{
    public UIInput usernameInput;
    public UIInput companyInput;
    public NGUIPopList countryPopList;
    public UIButton backBtn;
    /// <summary>
    /// Template that is cloned for each category item; the clones share its parent.
    /// </summary>
    public GameObject itemObj;
    /// <summary>
    /// Replaced in PerfectInit with the items built at runtime.
    /// </summary>
    public List<UCCategorie> categories;
    public UIButton completeBtn;
}

[Serializable]
public class UICategorieE
{
    public UIButton backBtn;
    public GameObject itemObj;
    public List<UCCategorie> categories;
    public UIButton commitBtn;
}
