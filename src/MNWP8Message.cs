/*
 * One-button popup host. Its callback reports YES, then destroys the GameObject that Create made
 * for it.
 */
using UnityEngine;

public class MNWP8Message : MNPopup {
	public static MNWP8Message Create(string title,string message){
		MNWP8Message popup = new GameObject("WP8Message").AddComponent<MNWP8Message>();
		popup.title = title;
		popup.message = message;
		popup.init();
		return popup;
	}
	
	
	public void init(){
		
	}

	public void onPopUpCallBack(){
		OnComplete( MNDialogResult.YES );
		Destroy(gameObject);
	}
}
