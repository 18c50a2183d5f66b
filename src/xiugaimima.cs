/*
 * Resets the password with an SMS verification code sent to the stored mobile number. InitData
 * wires the prompt and submit buttons and calls ClickPromptButton at once, so the send-code
 * confirmation opens as soon as the panel initializes. canSendCode blocks resending while the
 * CalculateCodeTime coroutine counts down on promptLabel, and the countdown starts only after the
 * server accepts the send request. Submit checks the trimmed code and password, calls
 * Server.EditPassword, and on success deletes the stored accounts and loads the login and menu
 * pages.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class xiugaimima : SetInfoBase
{

    public UIInput verificationCodeTitle;
    public UIInput passwordTitle;
    public GameObject promptButton;
    UILabel promptLabel;
    public GameObject submitButton;
    



    public bool canSendCode = true;
    bool IsChinese;
    public override void InitData()
    {
        base.InitData();

		IsChinese = Language.instance.language == LanguageType.Chinese;

        // promptLabel must be set before any countdown runs, because CalculateCodeTime writes to
        // it.
        promptLabel = promptButton.transform.FindChild("title").GetComponent<UILabel>();
        UIEventListener.Get(promptButton).onClick += delegate(GameObject go)
        {
            ClickPromptButton();
        };
        UIEventListener.Get(submitButton).onClick += delegate(GameObject go)
        {
            
                ClickSubmitButton();
            
        };

        ClickPromptButton();
    }

    private void ClickPromptButton()
    {
        // A tap during the countdown is ignored, with no message shown.
        if (!canSendCode)
        {
            return;
        }

        UserInfo userInfo = LocalFile.GetUserInfo();
		string title = Language.instance.language == LanguageType.Chinese ? "提示" : "Notice";
		string message = IsChinese ? "将给手机" + userInfo.Mobile + "发送验证码" : "New verification code will be sent to your current phone.";

		MNP.ShowMultiMessage(title, message, delegate
        {


            Server.SecurityCode(userInfo.Mobile, UpdateType.修改密码,
                delegate (ResultInfo<string> result)
                {
                    Debug.Log("发送验证码成功");
                    // If sending fails, canSendCode stays true, so the user can ask again right
                    // away.
                    StartCoroutine(CalculateCodeTime());
                },
                delegate (string fail)
                {
                    Debug.Log("发送验证码失败");
                });


        }, delegate
        {

        }, "确定", "取消");



    }
    /// <summary>
    /// Starts the countdown without sending a code.
    /// </summary>
    public void StartInit()
    {
        StartCoroutine(CalculateCodeTime());
    }

    /// <summary>
    /// Rewrites the label about once per second with the seconds left (10.4 s elapsed shows 60 - 10
    /// = 50) and allows sending again once more than 60 s have passed.
    /// </summary>
    System.Collections.IEnumerator CalculateCodeTime()
    {
        canSendCode = false;
        float currentTime = Time.time;
        while (!canSendCode)
        {
            yield return new WaitForSeconds(1f);
			promptLabel.text = 60 - (int)(Time.time - currentTime) + "秒后重发";
            if (Time.time - currentTime > 60)
            {
                canSendCode = true;
				promptLabel.text = IsChinese ? "获取验证码" : "Getting authentication code"; 
            }
        }
    }

    private void ClickSubmitButton()
    {
		string title = IsChinese ? "提示" : "Notice";

        string verCode = verificationCodeTitle.value.Trim();
        if (string.IsNullOrEmpty(verCode))
        {
			string message = IsChinese ? "请输入验证码" : "Please enter the verification code";

			MNP.ShowRadioMessage(title, message, "确定", null);
            return;
        }
        string pwdInput = passwordTitle.value.Trim();
        if (string.IsNullOrEmpty(pwdInput))
        {
			string message = IsChinese ? "请输入密码" : "Password";

			MNP.ShowRadioMessage(title, message, "确定", null);
            return;
        }

        UserInfo userinfo = LocalFile.GetUserInfo();
        Server.EditPassword(userinfo.Mobile, pwdInput, verCode,
            delegate(ResultInfo<string> _result)
            {
                Debug.Log(_result.message);
                // After a password change, LocalFile.DeleteAccountCn and DeleteAccountEn run
                // before the user is sent back to the login page.
                LocalFile.DeleteAccountCn();
                LocalFile.DeleteAccountEn();

                MNP.ShowRadioMessage(title, _result.message, "确定", null);


                PageManage.instance.LoadLogin(PanelDisplayType.BackShow, true);
                PageManage.instance.LoadSceneMenu(PanelDisplayType.BackHide);

        }, 
            delegate(string _fail)
			{
				
				MNP.ShowRadioMessage(title, _fail, "确定", null);
            
        });
        
    }

   


}
