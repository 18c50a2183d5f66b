/*
 * Turns horizontal drags into product paging: each drag step beyond 12 units right calls
 * LeftButton_onClick, and beyond 12 left calls RightButton_onClick, so one long drag can page more
 * than once.
 */
using UnityEngine;

public class DragProduct : MonoBehaviour {
	private ProductBrowsing productBrowsing;
	// Use this for initialization
	void Start () {
		productBrowsing = FindObjectOfType(typeof(ProductBrowsing)) as ProductBrowsing;
	}

	void OnDrag(Vector2 delta) {
		if(enabled && NGUITools.GetActive(gameObject)) {
			if(delta.x>12f)
				productBrowsing.LeftButton_onClick();
			else if(delta.x<-12f)
				productBrowsing.RightButton_onClick();
		}
	}
}
