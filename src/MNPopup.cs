/*
 * Shared popup text plus a completion callback that defaults to a no-op.
 */
using UnityEngine;

public class MNPopup : MonoBehaviour {
	public string title;
	public string message;

	public System.Action<MNDialogResult> OnComplete = delegate(MNDialogResult obj) {};

}
