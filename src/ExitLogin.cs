/*
 * When OK is clicked, deletes both stored accounts and the user info, shows the login page and
 * hides the menu.
 */
using UnityEngine;

public class ExitLogin : SetInfoBase {
	public GameObject OKButton;
	private UIEventListener.VoidDelegate okClick = delegate(GameObject go) {
		LocalFile.DeleteAccountCn ();
		LocalFile.DeleteAccountEn ();
		LocalFile.DeleteUserInfo ();
		PageManage.instance.LoadLogin (PanelDisplayType.BackShow,true);
		PageManage.instance.LoadMenu(PanelDisplayType.BackHide,true);
	};

	public override void InitData ()
	{
		base.InitData ();
		UIEventListener.Get (OKButton).onClick += this.okClick;
	}
}
