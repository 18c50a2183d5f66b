/*
 * Drives one handle of a crop frame, chosen by type: a corner, an edge, or the frame itself.
 * OnDragStart turns the frame's current position and size into an allowed x range (LeftClamp) and
 * y range (UpClamp). OnDrag moves the handle or its linked edge object by the drag delta, clamps
 * it to those ranges and asks the parent UCCropPicture to rebuild the frame. The ranges are kept
 * between calls, so OnDragStart must run before OnDrag. ClampPos reruns OnDragStart before it
 * reclamps, and SetPos puts corner handles back on the frame's corners.
 */
using UnityEngine;

public class DragCropPicture : MonoBehaviour {
	public DragType type;
	UCCropPicture parent;
	public GameObject up;
	public GameObject down;
	public GameObject left;
	public GameObject right;

	/// <summary>
	/// Allowed x range for the moved object, filled by OnDragStart: x is the minimum and y the
	/// maximum.
	/// </summary>
	Vector2 LeftClamp;
	/// <summary>
	/// Allowed y range with the same layout: x is the minimum and y the maximum.
	/// </summary>
	Vector2 UpClamp;
	void Awake () {
		// This handle must be a grandchild of the UCCropPicture object, since the lookup goes
		// exactly two parents up.
		parent = gameObject.transform.parent.parent.GetComponent<UCCropPicture>();
	}
	
	/// <summary>
	/// Puts a corner handle on the matching corner of the frame, at the centre plus or minus half
	/// the width and height. For example, a 400x300 frame centred at (0,0) puts leftUp at
	/// (-200,150). Edge and frame handles are not moved.
	/// </summary>
	public void SetPos () {
		Vector2 kuang = parent.kuang.transform.localPosition;
		switch (type) {
		case DragType.leftUp:
			gameObject.transform.localPosition = new Vector3( kuang.x - parent.kuang.width * 0.5f, kuang.y + parent.kuang.height * 0.5f, 0);
			break;
		case DragType.leftDown:
			gameObject.transform.localPosition = new Vector3( kuang.x - parent.kuang.width * 0.5f, kuang.y - parent.kuang.height * 0.5f, 0);
			break;
		case DragType.rightUp:
			gameObject.transform.localPosition = new Vector3( kuang.x + parent.kuang.width * 0.5f, kuang.y + parent.kuang.height * 0.5f, 0);
			break;
		case DragType.rightDown:
			gameObject.transform.localPosition = new Vector3( kuang.x + parent.kuang.width * 0.5f, kuang.y - parent.kuang.height * 0.5f, 0);
			break;
		}
	}
	public void OnDragStart () {
		// While parent.isControl is set, the ranges are not recomputed, so any later clamp uses
		// the previous ones.
		if (parent.isControl)
			return;
		Vector2 kuang = parent.kuang.transform.localPosition;
		// minWidth is how close a handle may come to the opposite edge, and it is applied on both
		// axes.
		float minWidth = parent.minValue * parent.scal;

		// Travel is limited to half the image size, capped at 800 by 600. An image 2000 wide gives
		// maxw 800, and one 1200 wide gives 600.
		float maxw = parent.image.width * 0.5f > 800 ? 800 : parent.image.width * 0.5f;
		float maxh = parent.image.height * 0.5f > 600 ? 600 : parent.image.height * 0.5f;

		float ww = parent.image.width * 0.5f;
		float hh = parent.image.height * 0.5f;
		//按比例限制
		switch (type) {
		case DragType.leftUp:
			if(parent.toggle.value) {
				// With the ratio lock on, the corner must move equally far on both axes, so the
				// shorter distance limits both: room to the left (x + ww) or room above (hh - y).
				// For example, with the frame centred at (0,0), ww 500 and hh 300, 500 > 300, so
				// the left limit becomes 0 - 300 = -300 and the top limit stays maxh.
				if( parent.kuang.transform.localPosition.x + ww > hh - parent.kuang.transform.localPosition.y) {
					LeftClamp.x = parent.kuang.transform.localPosition.x - (hh - parent.kuang.transform.localPosition.y);
						// Each inner bound is the opposite frame edge offset by minWidth, so the
						// frame cannot shrink below that size.
						LeftClamp.y = kuang.x + parent.kuang.width * 0.5f - minWidth;

					UpClamp.x = kuang.y - parent.kuang.height * 0.5f + minWidth;
					UpClamp.y = maxh;
				}
				else {
					LeftClamp.x = -maxw;
					LeftClamp.y = kuang.x + parent.kuang.width * 0.5f - minWidth;

					UpClamp.x = kuang.y - parent.kuang.height * 0.5f + minWidth;
					UpClamp.y = parent.kuang.transform.localPosition.y + parent.kuang.transform.localPosition.x + ww;
				}

			}
			else {
				LeftClamp.x = -maxw;
				LeftClamp.y = kuang.x + parent.kuang.width * 0.5f - minWidth;

				UpClamp.x = kuang.y - parent.kuang.height * 0.5f + minWidth;
				UpClamp.y = maxh;
			}

			break;
		case DragType.leftDown:
			//**左下是正负  右上是负正
			if(parent.toggle.value) {
				// This is the same test for the lower-left corner, comparing room to the left with
				// room below (y + hh).
				if( parent.kuang.transform.localPosition.x + ww > parent.kuang.transform.localPosition.y + hh ) {
			    	LeftClamp.x = parent.kuang.transform.localPosition.x - (parent.kuang.transform.localPosition.y + hh);
			    	LeftClamp.y = kuang.x + parent.kuang.width * 0.5f - minWidth;

			    	UpClamp.x = -maxh;
			    	UpClamp.y = kuang.y + parent.kuang.height * 0.5f - minWidth;
				}
				else {
			    	LeftClamp.x = -maxw;
			    	LeftClamp.y = kuang.x + parent.kuang.width * 0.5f - minWidth;

			    	UpClamp.x = parent.kuang.transform.localPosition.y - (parent.kuang.transform.localPosition.x + ww);
			    	UpClamp.y = kuang.y + parent.kuang.height * 0.5f - minWidth;
				}
			}
			else {
				LeftClamp.x = -maxw;
				LeftClamp.y = kuang.x + parent.kuang.width * 0.5f - minWidth;

				UpClamp.x = -maxh;
				UpClamp.y = kuang.y + parent.kuang.height * 0.5f - minWidth;
			}
			break;
		case DragType.rightUp:

			if(parent.toggle.value) {
				// Upper-right corner: room to the right (ww - x) is compared with room above.
				if( ww - parent.kuang.transform.localPosition.x > hh - parent.kuang.transform.localPosition.y) {
			    	LeftClamp.x = kuang.x - parent.kuang.width * 0.5f + minWidth;
			    	LeftClamp.y = parent.kuang.transform.localPosition.x + (hh - parent.kuang.transform.localPosition.y);

			    	UpClamp.x = kuang.y - parent.kuang.height * 0.5f + minWidth;
			    	UpClamp.y = maxh;
				}
				else {
			    	LeftClamp.x = kuang.x - parent.kuang.width * 0.5f + minWidth;
			    	LeftClamp.y = maxw;

			    	UpClamp.x = kuang.y - parent.kuang.height * 0.5f + minWidth;
			    	UpClamp.y = parent.kuang.transform.localPosition.y + (ww - parent.kuang.transform.localPosition.x);
				}

			}
			else {
				LeftClamp.x = kuang.x - parent.kuang.width * 0.5f + minWidth;
				LeftClamp.y = maxw;

				UpClamp.x = kuang.y - parent.kuang.height * 0.5f + minWidth;
				UpClamp.y = maxh;
			}
			break;
		case DragType.rightDown:
			if(parent.toggle.value) {
				// Lower-right corner: room to the right is compared with room below.
				if( ww - parent.kuang.transform.localPosition.x > hh + parent.kuang.transform.localPosition.y) {
			    	LeftClamp.x = kuang.x - parent.kuang.width * 0.5f + minWidth;
			    	LeftClamp.y = parent.kuang.transform.localPosition.x + (hh + parent.kuang.transform.localPosition.y);

			    	UpClamp.x = -maxh;
			    	UpClamp.y = kuang.y + parent.kuang.height * 0.5f - minWidth;
				}
				else {
			    	LeftClamp.x = kuang.x - parent.kuang.width * 0.5f + minWidth;
			    	LeftClamp.y = maxw;

			    	UpClamp.x = parent.kuang.transform.localPosition.y - (ww - parent.kuang.transform.localPosition.x);
			    	UpClamp.y = kuang.y + parent.kuang.height * 0.5f - minWidth;
				}
			}
			else {
				LeftClamp.x = kuang.x - parent.kuang.width * 0.5f + minWidth;
				LeftClamp.y = maxw;

				UpClamp.x = -maxh;
				UpClamp.y = kuang.y + parent.kuang.height * 0.5f - minWidth;
			}
			break;
		case DragType.kuang:
			//**中心限制
			LeftClamp.x = -maxw + parent.kuang.width * 0.5f;
			LeftClamp.y = maxw - parent.kuang.width * 0.5f;
			
			UpClamp.x = -maxh + parent.kuang.height * 0.5f;
			UpClamp.y = maxh - parent.kuang.height * 0.5f;
			break;
		// Each edge handle gets the same ranges as the unlocked corner it reports as in OnDrag: up
		// as leftUp, down as rightDown, left as leftDown, right as rightUp.
		case DragType.up:
			LeftClamp.x = -maxw;
			LeftClamp.y = kuang.x + parent.kuang.width * 0.5f - minWidth;

			UpClamp.x = kuang.y - parent.kuang.height * 0.5f + minWidth;
			UpClamp.y = maxh;
			break;
		case DragType.down:
			LeftClamp.x = kuang.x - parent.kuang.width * 0.5f + minWidth;
			LeftClamp.y = maxw;
			
			UpClamp.x = -maxh;
			UpClamp.y = kuang.y + parent.kuang.height * 0.5f - minWidth;
			break;
		case DragType.left:
			LeftClamp.x = -maxw;
			LeftClamp.y = kuang.x + parent.kuang.width * 0.5f - minWidth;
			
			UpClamp.x = -maxh;
			UpClamp.y = kuang.y + parent.kuang.height * 0.5f - minWidth;
			break;
		case DragType.right:
			LeftClamp.x = kuang.x - parent.kuang.width * 0.5f + minWidth;
			LeftClamp.y = maxw;
			
			UpClamp.x = kuang.y - parent.kuang.height * 0.5f + minWidth;
			UpClamp.y = maxh;
			break;
		}
	}
	/// <summary>
	/// Rebuilds the ranges from the frame's current state, moves this handle inside them and pushes
	/// the result to the parent, as the end of OnDrag does, but with no drag delta.
	/// </summary>
	public void ClampPos () {
		//**根据按比例 重新计算范围
		OnDragStart();
		float x = Mathf.Clamp(gameObject.transform.localPosition.x, LeftClamp.x, LeftClamp.y);
		float y = Mathf.Clamp(gameObject.transform.localPosition.y, UpClamp.x, UpClamp.y);
		gameObject.transform.localPosition = new Vector3(x ,y , 0);

		if (type == DragType.kuang) {
			parent.SetkuangWidthAndheight(parent.kuang.localSize, gameObject.transform.localPosition, -1);
		}
		else {
			parent.SetKuangChange(type);
		}
	}
	void OnDrag (Vector2 delta) {
		if (parent.isControl)
			return;
		// When Helper.PlatformJudge returns false, any event with more than one touch is dropped,
		// so only single-finger drags move handles.
		if( !Helper.PlatformJudge() ) {
			//**防止多指 导致错乱
			if(Input.touchCount > 1) {
				return ;
			}
		}
		// Edge handles move the linked up, down, left or right object along one axis, not
		// themselves, and the parent rebuilds the frame as if a corner had moved.
		GameObject go = gameObject;
		DragType type2 = type;
		//** 左 右 中心 不加比例限制
		if (type == DragType.up) {
			delta.x = 0;
			go = up;
			type2 = DragType.leftUp;
		}
		else if(type == DragType.down) {
			delta.x = 0;
			go = down;
			type2 = DragType.rightDown;
		}
		else if (type == DragType.left) {
			delta.y = 0;
			go = left;
			type2 = DragType.leftDown;
		}
		else if (type == DragType.right) {
			delta.y = 0;
			go = right;
			type2 = DragType.rightUp;
		}
		//**按比例计算

		if (type != DragType.kuang && parent.toggle.value) {
			//**左下

			if (type == DragType.leftDown) {
				// The ratio lock makes the delta diagonal by copying the larger signed component
				// into the other one. For example, leftDown with delta (3, -5) gives 3 > -5, so y
				// becomes 3 and the move is (3, 3).
				if (delta.x > delta.y) {
					delta.y = delta.x;
				}
				else {
					delta.x = delta.y;
				}
			}
			//**右下
			else if (type == DragType.rightDown) {
				// For rightDown and leftUp the diagonal runs the other way, so the copy takes the
				// opposite sign: delta (3, -5) becomes (3, -3).
				if( delta.x > delta.y) {
					delta.y = -delta.x;
				}
				else {
					delta.x = -delta.y;
				}
			}//**左上
			else if (type == DragType.leftUp) {
				if( delta.x > delta.y) {
					delta.y = -delta.x;
				}
				else {
					delta.x = -delta.y;
				}
			}
			//**右上
			else if (type == DragType.rightUp) {
				if (delta.x > delta.y) {
					delta.y = delta.x;
				}
				else {
					delta.x = delta.y;
				}
			}
		}
		//**移动
		go.transform.localPosition += new Vector3(delta.x, delta.y, 0);
		//**限制范围
		float x = Mathf.Clamp(go.transform.localPosition.x, LeftClamp.x, LeftClamp.y);
		// The clamp after the move stops a large step at the bound set by OnDragStart instead of
		// letting it pass.
		float y = Mathf.Clamp(go.transform.localPosition.y, UpClamp.x, UpClamp.y);
		go.transform.localPosition = new Vector3(x ,y , 0);

		//**改变框大小

		if (type == DragType.kuang) {
			parent.SetkuangWidthAndheight(parent.kuang.localSize, go.transform.localPosition, -1);
		}
		else {
			parent.SetKuangChange(type2);
		}
	}
}
