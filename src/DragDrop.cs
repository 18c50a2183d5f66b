/*
 * NGUI drag-drop item that finds the scene's UCCropPicture on Awake and makes it run
 * UpdateObjList before the base release handling.
 */
using UnityEngine;

public class DragDrop : UIDragDropItem {
	public UCCropPicture parent;

	protected override void Awake () {
		parent = UnityEngine.Object.FindObjectOfType(typeof(UCCropPicture)) as UCCropPicture;
		base.Awake();
	}
	//**更改顺序
	protected override void OnDragDropRelease(GameObject surface) {
		parent.UpdateObjList();
		base.OnDragDropRelease(surface);
	}
}
