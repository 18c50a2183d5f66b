/*
 * Base for settings sub-pages: Start runs InitData, which fades the panel from alpha 0 to 1 and
 * slides it up from 300 units below to its origin.
 */
using UnityEngine;

public class SetInfoBase : NGUITweener {

	public virtual void Start(){
		InitData ();
	}

	public virtual void InitData(){
		AlphaTo (0f, 1f);
		ShowPanel ();
	}

	public void AlphaTo(float from,float to){
		StartTweenerAlpha (UITweener.Style.Once, from, to, 0.4f, 0.1f);
	}


	public virtual void ShowPanel(){
		StartTweenerPosition (UITweener.Style.Once, new Vector3 (0f, -300, 0f), new Vector3 (0f, 0f, 0f), 0.3f, 0.1f);
	}
}
