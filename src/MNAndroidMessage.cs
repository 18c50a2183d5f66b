/*
 * Shows a one-button native Android message. Create builds a host GameObject, stores the texts and
 * asks MNAndroidNative to show them. The button callback reports YES for any index and then
 * destroys the host.
 */
using UnityEngine;

public class MNAndroidMessage : MNPopup {
	public string ok;
	public static MNAndroidMessage Create(string title,string message){ return Create(title,message,"Ok");}

	public static MNAndroidMessage Create(string title,string message,string ok){
		
		MNAndroidMessage popup = new GameObject("AndroidPopUp").AddComponent<MNAndroidMessage>();
		popup.title = title;
		popup.message = message;
		popup.ok = ok;
		popup.init ();
		return popup;
	}

	public void init(){
		MNAndroidNative.showMessage (title, message, ok);
	}

	/// <param name="buttonIndex">Button index.</param>
	public void onPopUpCallBack(string buttonIndex){

		OnComplete(MNDialogResult.YES);
		Destroy(gameObject);
	}
}
