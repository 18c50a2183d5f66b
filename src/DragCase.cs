/*
 * Turns horizontal drags over 12 units into CaseBrowsing page changes: a rightward drag calls the
 * left button handler and a leftward drag calls the right one.
 */
using UnityEngine;

public class DragCase : MonoBehaviour {

	CaseBrowsing caseBrowsing;
	
	void Start () {
		caseBrowsing = GameObject.FindObjectOfType (typeof(CaseBrowsing)) as CaseBrowsing;
	}

	void OnDrag (Vector2 delta) {
		if (enabled && NGUITools.GetActive (gameObject)) {
			if(delta.x >  12) caseBrowsing.LeftButton_onClick();
			else if(delta.x < - 12) caseBrowsing.RightButton_onClick();
		}
	}
}
