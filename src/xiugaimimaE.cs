/*
 * Changes the password of an email account. The submit handler checks that both fields are
 * non-empty, sends the stored email with the old and new passwords through
 * Server.EditPasswordEmail, and on success deletes the saved accounts and returns to the login
 * page.
 */
using UnityEngine;

public class xiugaimimaE : SetInfoBase
{

    public UIInput old;
    public UIInput newPass;
    public GameObject Submit;
    public override void InitData()
    {
        base.InitData();
        UIEventListener.Get(Submit).onClick += delegate(GameObject go)
        {
			string title = Language.instance.language == LanguageType.Chinese ? "提示" : "Notice";
            // Only emptiness is checked, and the values are sent as entered, without trimming.
            if (string.IsNullOrEmpty(old.value))
            {
                string warn1 = "Old password can not be empty";
				MNP.ShowRadioMessage(title, warn1, "确定", null);
                return;
            }
            if (string.IsNullOrEmpty(newPass.value))
            {
                string warn = "New password can not be empty";
				MNP.ShowRadioMessage(title, warn, "确定", null);
                return;
            }
			// Language is read again on each click here.
			bool IsChinese = Language.instance.language == LanguageType.Chinese;
            //发请求到服务器修改密码
            UserInfo userinfo = LocalFile.GetUserInfo();
            Debug.Log(userinfo.Email);
            Server.EditPasswordEmail(userinfo.Email, old.value, newPass.value, delegate(ResultInfo<string> _result)
            {
                Debug.Log(_result.message);
                LocalFile.DeleteAccountCn();
                LocalFile.DeleteAccountEn();

				MNP.ShowRadioMessage(IsChinese ? "提示":"Notice", _result.message, "确定", null);

                PageManage.instance.LoadLogin(PanelDisplayType.BackShow, true);
                PageManage.instance.LoadSceneMenu(PanelDisplayType.BackHide);
                Debug.Log("123456");
            }, delegate(string _fail)
            {
				// Every failure shows the same fixed message, and the _fail text is not displayed.
				MNP.ShowRadioMessage(IsChinese ? "提示":"Notice", "invalid old password", "确定", null);

            });


            Debug.Log("修改密码");

        };
    }
}
