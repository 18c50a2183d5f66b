using UnityEngine;

public class DragCase : MonoBehaviour {

	CaseBrowsing productBrowsing;
	
	void Start () {
		productBrowsing = GameObject.FindObjectOfType (typeof(CaseBrowsing)) as CaseBrowsing;
	}

	void OnDrag (Vector2 delta) {
		if (enabled && NGUITools.GetActive (gameObject)) {
			if(delta.x >  12) productBrowsing.LeftButton_onClick();
			else if(delta.x < - 12) productBrowsing.RightButton_onClick();
		}
	}
}
