/*
 * Two-button popup host. OnOkDel reports YES and OnCancelDel reports NO, and each then destroys
 * its GameObject, giving one result per popup.
 */
using UnityEngine;

public class MNWP8Dialog : MNPopup {
	public static MNWP8Dialog Create(string title,string message){
		MNWP8Dialog popup = new GameObject("WP8Dialog").AddComponent<MNWP8Dialog>();
		popup.title = title;
		popup.message = message;
		popup.init();
		return popup;
	}


	public void init(){

	}

	
	public void OnOkDel() { OnComplete( MNDialogResult.YES ); Destroy(gameObject); }
	public void OnCancelDel() { OnComplete( MNDialogResult.NO  ); Destroy(gameObject); }
}
