/*
 * Runs the same flow on iOS. Create makes a host GameObject with this component, stores the texts
 * and calls MNIOSNative.showMessage. The callback reports YES whatever the button index, then
 * destroys the host.
 */
using UnityEngine;

public class MNIOSMessage : MNPopup {
	public string ok;
	public static MNIOSMessage Create(string title, string message ){ return Create (title, message, "Ok");	}
	
	public static MNIOSMessage Create(string title, string message, string ok ){
		
		MNIOSMessage popup = new GameObject( "IOSPopUp" ).AddComponent<MNIOSMessage>();
		popup.title = title;
		popup.message = message;
		popup.ok = ok;
		popup.init();
		return popup;
	}
	
	public void init() {
		MNIOSNative.showMessage(title, message, ok );
	}

	/// <param name="buttonIndex">Button index.</param>
	public void onPopUpCallBack(string buttonIndex){
		
		OnComplete( MNDialogResult.YES );
		Destroy(gameObject);
	}
}
