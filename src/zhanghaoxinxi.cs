/*
 * Shows the user's account details and lets each one be edited in a slide-in view. Start ties the
 * name, company and industry rows, and for Chinese also the mobile row, to MoveView with a State
 * index into views. It then builds the industry choices, fills the labels from Server.userInfo and
 * Server.loginInfo, and shows the account version. Each edit view's commit calls Server and, on
 * success, stores the new values through LocalFile.SaveUserInfo or Server.loginInfo, refreshes the
 * labels and closes the open view. canSendCode and CalculateCodeTime throttle verification codes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class zhanghaoxinxi : SetInfoBase
{
    bool IsChinese ;
    /// <summary>
    /// Shared by the first send, the resend button and the countdown. It is false from the moment a
    /// request goes out until the countdown ends or the request fails.
    /// </summary>
    bool canSendCode = true;
    public GameObject mobileObj;
    public GameObject nameObj;
    public GameObject companyObj;
    public GameObject hangyeObj;

    public UILabel mobileLabel;
    public UILabel nameLabel;
    public UILabel companyLabel;
    public UILabel hangyeLabel;

    public UILabel versionTip;
    public UILabel describeLabel;
    public GameObject upgradObj;

    public UIEditMobile editMobile;
    public UIEditVerCode editVerCode;
    public UIEditName editName;
    public UIEditCompany editCompany;
    public UIEditHangye editHangye;

    /// <summary>
    /// Edit views indexed by State, so their order in this array must match that enum.
    /// </summary>
    public UCView[] views;
    /// <summary>
    /// The view currently shown. It is set only when a view finishes showing and cleared by that
    /// view's CloseEvent.
    /// </summary>
    UCView currentView;
    /// <summary>
    /// EditHangyeInit must run before ResetLoginInfoValue, because the latter marks items in the
    /// list the former builds.
    /// </summary>
    public override void Start()
    {
        base.Start();

		IsChinese = Language.instance.language == LanguageType.Chinese;
        if (!IsChinese)
        {
            // Outside Chinese, the mobile row gets no click handler and its icon is hidden, since
            // the row shows the email instead.
            mobileObj.transform.FindChild("icon").gameObject.SetActive(false);
        } else {
			UIEventListener.Get(mobileObj).onClick=delegate(GameObject go){
				MoveView ((int)State.EditMobile);
			};
		}

		UIEventListener.Get (nameObj).onClick=delegate(GameObject go){
			MoveView((int)State.EditName);
		};
		UIEventListener.Get (companyObj).onClick=delegate(GameObject go){
			MoveView((int)State.EditCompany);
		};
		UIEventListener.Get (hangyeObj).onClick=delegate(GameObject go){
			MoveView((int)State.EditHangye);
		};


		for (int i = 0; i < views.Length; i++)
        {
            // Clearing currentView on close keeps MoveView from fading out a view that is already
            // closed.
            views[i].CloseEvent += delegate {
                currentView = null;
            };
        }

		if (!IsChinese) {
			upgradObj.SetActive (false);
		}
		EditMobileInit();
        EditVerCodeInit();

        EditNameInit();
        EditCompanyInit();

        EditHangyeInit();

        ResetUserInfoValue();
        ResetLoginInfoValue();

        ResetVersion();
    }

    private void ResetVersion()
    {
		// Non-Chinese users get no version information at all.
		if (!IsChinese) {
			versionTip.gameObject.SetActive (false);
			describeLabel.gameObject.SetActive (false);

			return;
		}

        var loginInfo = Server.loginInfo;
        // A nonzero MainUserId hides the version labels and the upgrade button.
        if (loginInfo.MainUserId != 0)
        {
            versionTip.gameObject.SetActive(false);
            describeLabel.gameObject.SetActive(false);
            upgradObj.SetActive(false);

            
            return;
        }
        // The parsed end date is shown below as year-month-day with a two-digit month and day, so
        // month 3 becomes "03".
        System.DateTime date = System.DateTime.Now;
		System.DateTime.TryParse (Server.loginInfo.ServiceEndTime, out date);

        string tip = string.Empty;
        string des = string.Empty;

        switch (loginInfo.UserLevel)
        {
            case 0:
                if (IsChinese)
                {
                    tip = "帐号版本：免费版本";
                    des = "升级帐号版本，可解锁剩余产品和装修场景";
                }
                else
                {
                    tip = "Account Version: Free Version";
                    des = "Upgrade to paid version to access the remaining products and scenes";
                }
			if(IsChinese){
				upgradObj.SetActive(true);
			}
                break;
            case 1:
                if (IsChinese)
                {
                    tip = "帐号版本：付费版本";
                    des = "有效期至：" + string.Format("{0}-{1}-{2}", date.Year, date.Month.ToString("D2"), date.Day.ToString("D2"));
                }
                else
                {
                    tip = "Account Version: Paid Version";
                    des = "Expiry Date ：" + string.Format("{0}-{1}-{2}", date.Year, date.Month.ToString("D2"), date.Day.ToString("D2"));
                }
			upgradObj.SetActive(false);
                break;
            // Any other level shows only a generic tip with an empty description.
            default:
                tip = "帐号版本";
                break;
        }

        versionTip.gameObject.SetActive(true);
        describeLabel.gameObject.SetActive(true);

        versionTip.text = tip;
        describeLabel.text = des;

        // Assigned with = rather than +=, so repeated calls replace the handler instead of
        // stacking it.
        UIEventListener.Get(upgradObj).onClick = delegate (GameObject go) {
            PopPayView.LoadPayMenu();
        };
    }

    /// <summary>
    /// Null or empty fields become empty strings. Both the input value and its label text are set
    /// so the edit views open prefilled, and the mobile row shows the email outside Chinese.
    /// </summary>
    private void ResetUserInfoValue()
    {
        var userInfo = Server.userInfo;

        Debug.Log(userInfo.Mobile);
        string mobile = string.IsNullOrEmpty(userInfo.Mobile) ? string.Empty : userInfo.Mobile;
        string email = string.IsNullOrEmpty(userInfo.Email) ? string.Empty : userInfo.Email;
        string name = string.IsNullOrEmpty(userInfo.Name) ? string.Empty : userInfo.Name;
        string company = string.IsNullOrEmpty(userInfo.CompanyName) ? string.Empty : userInfo.CompanyName;
        editName.nameInput.value = name;
        editName.nameInput.label.text = name;

        editCompany.nameInput.value = company;
        editCompany.nameInput.label.text = company;

        mobileLabel.text = IsChinese?mobile:email;
        nameLabel.text = name;
        companyLabel.text = company;
    }

    /// <summary>
    /// IndCategoryID is a comma-separated id list such as "3,7". Each id found in Server.categories
    /// adds its localized name plus "、", and the trailing "、" is trimmed, giving "A、B". The
    /// matching industry item is also marked selected, and unknown ids are skipped.
    /// </summary>
    private void ResetLoginInfoValue()
    {//行业
        var loginInfo = Server.loginInfo;
        string hangye = string.IsNullOrEmpty(loginInfo.IndCategoryID) ? string.Empty : loginInfo.IndCategoryID;
        string[] hangyes = hangye.Split(',');
        string label = string.Empty;
        // An empty string splits into one empty id, so the check on hangye is what skips the loop.
        if (!string.IsNullOrEmpty(hangye) && hangyes.Length > 0)
        {
            for (int i = 0; i < hangyes.Length; i++)
            {
                Categories categorie = Server.categories.Find(delegate (Categories c) { return c.IndCategoryID.ToString() == hangyes[i]; });
                if (categorie == null) continue;

                label += (IsChinese?categorie.IndCategoryCnName:categorie.IndCategoryEnName) + "、";

                // Items are built from the same Server.categories list, so a category found above
                // has a matching item.
                UCCategorie item = editHangye.categories.Find(delegate (UCCategorie c) { return c.categories.IndCategoryID.ToString() == hangyes[i]; });
                item.Selected = true;
            }
            label = label.TrimEnd('、');
        }

        hangyeLabel.text = label;
    }



    /// <summary>
    /// Mobile editing exists only in Chinese. Tapping next checks that the trimmed number is
    /// present, passes UCLogin.IsMobilePhone and differs from the current one, then requests a code
    /// and moves to the verification step on success.
    /// </summary>
    private void EditMobileInit()
    {
		if (!IsChinese)
			return;
        // The reference is taken once at setup, and the equality check below compares against it.
        var userInfo = Server.userInfo;
        UIEventListener.Get(editMobile.nextBtn).onClick = delegate (GameObject go) {

			string title = IsChinese ? "提示" : "Notice";

            string mobile = editMobile.mobileInput.value.Trim();

			if (string.IsNullOrEmpty(mobile))
            {
                string tip1 = IsChinese ? "请输入新手机号码" : "Please enter your phone number";
				MNP.ShowRadioMessage(title, tip1, "确定", null);
                return;
            }

            if (!UCLogin.IsMobilePhone(mobile))
            {

				MNP.ShowRadioMessage(title, IsChinese?"请输入正确的手机号码！":"Please enter the correct cell phone number!", "确定", null);
                return;
            }
            if (string.Equals(editMobile.mobileInput.value.Trim(), userInfo.Mobile))
            {
				MNP.ShowRadioMessage(title, "该手机号与当前手机号相同！", "确定", null);
                return;
            }

            // Cleared before the request and restored on failure. On success it stays false until
            // the countdown ends.
            canSendCode = false;
			Server.SecurityCode(editMobile.mobileInput.value.Trim(), UpdateType.绑定账户类型, delegate (ResultInfo<string> _code)
			{
                editVerCode.codeTip.text =(IsChinese?"验证码已发送到": "Verification code has been sent to") + editMobile.mobileInput.value;
                StartCoroutine(CalculateCodeTime());
                MoveView((int)State.EditVerCode);
            },
            delegate (string _fail)
            {
                canSendCode = true;
				MNP.ShowRadioMessage(title, _fail, "确定", null);
            });
        };
    }
    private void EditVerCodeInit()
    {
		// title is computed once here, after Start has set IsChinese.
		string title = IsChinese ? "提示" : "Notice";

        UIEventListener.Get(editVerCode.preBtn).onClick = delegate (GameObject go) {
            MoveView((int)State.EditMobile);
        };

        // Resending uses the same throttle as the first send, and during the countdown it shows a
        // try-later message instead.
        EventDelegate.Add(editVerCode.getCodeBtn.onClick, delegate
        {

            if (!canSendCode)
            {

				MNP.ShowRadioMessage(title, IsChinese ? "请稍后再试！" : "Please try again later!", "确定", null);
                return;
            }
            canSendCode = false;
			Server.SecurityCode(editMobile.mobileInput.value.Trim(), UpdateType.绑定账户类型, delegate (ResultInfo<string> _code)
			{
                editVerCode.codeTip.text =(IsChinese? "验证码已发送到": "Verification code has been sent to") + editMobile.mobileInput.value;
                StartCoroutine(CalculateCodeTime());
            },
            delegate (string _fail)
            {
                canSendCode = true;
				MNP.ShowRadioMessage(title, _fail, "确定", null);
            });
        });

        UIEventListener.Get(editVerCode.nextBtn).onClick = delegate (GameObject go) {

            string verCode = editVerCode.codeInput.value.Trim();
            if (string.IsNullOrEmpty(verCode))
            {
                string tip = IsChinese?"请输入验证码":"Please enter code";
				MNP.ShowRadioMessage(title, tip, "确定", null);
                return;
            }

			// The number is read again from the mobile step's input, since this view has no number
			// field of its own.
			string _mobile = editMobile.mobileInput.value.Trim();
			Server.EditMobile(_mobile, verCode, delegate (ResultInfo<string> result)
			{
				MNP.ShowRadioMessage(title, result.message, "确定", null);
              
                // Only the mobile number changes. Name, company and email are copied from
                // Server.userInfo, with company and email trimmed and null treated as empty.
                LocalFile.SaveUserInfo(
              new UserInfo
              {
					Mobile = _mobile,
					  Name = Server.userInfo.Name,
					  CompanyName = (Server.userInfo.CompanyName ?? string.Empty).Trim(),
					  Email = (Server.userInfo.Email ?? string.Empty).Trim()
              });
                ResetUserInfoValue();
                if (currentView != null) currentView.Close_OnClick();
            }, delegate (string fail)
            {
				MNP.ShowRadioMessage(title, fail, "确定", null);
            });

        };

    }
    /// <summary>
    /// The name is sent untrimmed, and only an empty value is rejected. On success it is saved with
    /// the other fields copied from Server.userInfo.
    /// </summary>
    private void EditNameInit()
    {
        UIEventListener.Get(editName.commitBtn).onClick = delegate (GameObject go)
        {
            string _name = editName.nameInput.value;
			string title = IsChinese ? "提示" : "Notice";

			if (string.IsNullOrEmpty(_name))
            {
                string tip = IsChinese ? "请输入姓名" : "Please enter your name";
				MNP.ShowRadioMessage(title, tip, "确定", null);
                return;
            }

            Server.EditName(_name, delegate (ResultInfo<string> result)
			{
				MNP.ShowRadioMessage(title, result.message, "确定", null);
                LocalFile.SaveUserInfo(
               new UserInfo
               {
					Mobile = Server.userInfo.Mobile,
					Name = _name,
					CompanyName = Server.userInfo.CompanyName,
					Email = Server.userInfo.Email
			      });
                ResetUserInfoValue();
                if (currentView != null) currentView.Close_OnClick();
            }, delegate (string fail)
            {
				MNP.ShowRadioMessage(title, fail, "确定", null);
            });
        };
    }

    /// <summary>
    /// Same flow as the name edit. When saving, email is trimmed and null is treated as empty,
    /// while the mobile and name are copied as they are.
    /// </summary>
    private void EditCompanyInit()
    {
        UIEventListener.Get(editCompany.commitBtn).onClick = delegate (GameObject go)
        {
            string _name = editCompany.nameInput.value;
			string title = IsChinese ? "提示" : "Notice";

			if (string.IsNullOrEmpty(_name))
			{
				string tip = IsChinese? "请输入公司/店铺名" : "Please enter your company name";
				MNP.ShowRadioMessage(title, tip, "确定", null);
				return;
			}

			Server.EditCompanyName(_name, delegate (ResultInfo<string> result)
			{
				MNP.ShowRadioMessage(title, result.message, "确定", null);
                LocalFile.SaveUserInfo(
               new UserInfo
               {
                   Mobile = Server.userInfo.Mobile,
                   Name = Server.userInfo.Name,
                   CompanyName = _name,
					Email = (Server.userInfo.Email ?? string.Empty).Trim()
				  });
                ResetUserInfoValue();
                if (currentView != null) currentView.Close_OnClick();
            }, delegate (string fail)
            {
				MNP.ShowRadioMessage(title, fail, "确定", null);
            });
        };
    }

    /// <summary>
    /// Clones itemObj once per category into two columns: even i at x = -165, odd i at x = 165,
    /// with rows 100 apart starting at y = 77. Example: i = 3 gives (165, -23) and i = 4 gives
    /// (-165, -123).
    /// </summary>
    private void EditHangyeInit()
    {
        editHangye.categories = new List<UCCategorie>();
        for (int i = 0; i < Server.categories.Count; i++)
        {
            GameObject go = Instantiate<GameObject>(editHangye.itemObj);
            go.SetActive(true);
            go.transform.parent = editHangye.itemObj.transform.parent;
            go.transform.localPosition = new Vector3(-165 * (i % 2 == 0 ? 1 : -1), 77 - (i / 2) * (100), 0);
            go.transform.localScale = Vector3.one;
            // Copy of i, so each click handler toggles its own item rather than reading the loop
            // variable.
            int index = i;
            UCCategorie ucCategorie = go.GetComponent<UCCategorie>();
            ucCategorie.Init(Server.categories[i]);
            editHangye.categories.Add(ucCategorie);

            UIEventListener.Get(go).onClick = delegate (GameObject _go) {
                editHangye.categories[index].ChangeSelect();
            };
        }

        UIEventListener.Get(editHangye.commitBtn).onClick = delegate (GameObject go)
        {
			string title = IsChinese ? "提示" : "Notice";
            string categoriesIds = string.Empty;
            List<UCCategorie> chooseCategories = editHangye.categories.FindAll(delegate (UCCategorie c) { return c.Selected; });

            // With nothing selected the commit is refused with a prompt and no request is sent.
            if (chooseCategories != null && chooseCategories.Count > 0)
            {
                foreach (var item in chooseCategories)
                {
                    categoriesIds += item.categories.IndCategoryID + ",";
                }
                // Ids are joined with commas and the trailing comma is removed, so selecting 2 and
                // 5 gives "2,5".
                categoriesIds = categoriesIds.Remove(categoriesIds.Length - 1);
            }
            else
            {
                string tip = IsChinese ? "请选择所属行业！" : "Please Select Industry! ";
				MNP.ShowRadioMessage(title, tip, "确定", null);
                return;
            }

            Server.EditIndCategories(categoriesIds, delegate (ResultInfo<string> result)
            {
                // The local login info is updated from the sent ids, and the labels are then
                // rebuilt from it.
                Server.loginInfo.IndCategoryID = categoriesIds;

                ResetLoginInfoValue();
                views[(int)State.EditHangye].Close_OnClick();

				string msg = IsChinese ? "编辑行业类别成功" : "Industries changed successfully";
				MNP.ShowRadioMessage(title, msg, "确定", null);
            }, delegate (string fail)
            {
				MNP.ShowRadioMessage(title, fail, "确定", null);
            });
        };
    }

    /// <summary>
    /// Fades out and hides the open view, then fades in views[index] shifted by the offset.
    /// currentView becomes the new view only when its show completes. The offset's x is half the
    /// screen width minus 1061, so a width of 1920 gives 960 - 1061 = -101.
    /// </summary>
    public void MoveView(int index)
    {
        if (currentView != null)
            {
                currentView.AlphaTo(1, 0);
            currentView.HidePanel(delegate () { });
        }
        Vector3 offset = new Vector3((Helper.GetScreenWidth() * 0.5f - 256 - 805), 0, 0);
        views[index].AlphaTo(0, 1);
        views[index].ShowPanelOffset(offset, delegate {
            currentView = views[index];
        });
    }

    /// <summary>
    /// Disables the resend button and counts down on its label about once per second. Once more
    /// than 60 s have passed, it re-enables the button and sets canSendCode back to true.
    /// </summary>
    public System.Collections.IEnumerator CalculateCodeTime()
    {
        canSendCode = false;
        UILabel label = editVerCode.getCodeBtn.transform.FindChild("Label").GetComponent<UILabel>();
        label.text = "重新获取验证码";
        editVerCode.getCodeBtn.isEnabled = false;
        float currentTime = Time.time;
        while (!canSendCode)
        {
            yield return new WaitForSeconds(1f);
            label.text = (60 - (int)(Time.time - currentTime)) + (IsChinese?"秒后":"Seconds later");
            if (Time.time - currentTime > 60)
            {
                canSendCode = true;
                label.text = "重新获取验证码";
                editVerCode.getCodeBtn.isEnabled = true;
            }
        }
    }

    /// <summary>
    /// Ordinals are used as indices into views.
    /// </summary>
    enum State
    {//views的对应排序
        EditMobile,
        EditVerCode,
        EditName,
        EditCompany,
        EditHangye
    }
}

/// <summary>
/// Serializable, so Unity shows these widget groups in the inspector. Each holds the inputs and
/// buttons that one edit view's handlers read.
/// </summary>
[Serializable]
public class UIEditMobile
{
    public UIInput mobileInput;
    public GameObject nextBtn;
}

[Serializable]
public class UIEditVerCode
{
    public UIInput codeInput;
    public UILabel codeTip;
    public GameObject preBtn;
    public UIButton getCodeBtn;
    public GameObject nextBtn;
}
[Serializable]
public class UIEditName
{
    public UIInput nameInput;
    public GameObject commitBtn;
}

[Serializable]
public class UIEditCompany
{
    public UIInput nameInput;
    public GameObject commitBtn;
}
[Serializable]
public class UIEditHangye
{
    public GameObject itemObj;
    /// <summary>
    /// Replaced in EditHangyeInit with one UCCategorie per Server.categories entry, in the same
    /// order.
    /// </summary>
    public List<UCCategorie> categories;
    public GameObject commitBtn;
}
