/*
 * Builds a scroll list of scene tiles in batches of up to maxlength. ReInit clears the old tiles
 * and creates the first batch. Each drag that ends with the constrain offset at zero or below
 * appends the next batch. A coroutine then activates and fills the new tiles one by one, so
 * sceneList and data must stay index-aligned.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class UCSceneList : MonoBehaviour
{
	public SceneMenu parent;
	List<GameObject> sceneList;
	List<SceneInfo> data;
	public UIScrollView ScrollView;
	public GameObject Loading;
	/// <summary>
	/// Batch size: how many tiles each load step adds.
	/// </summary>
	int maxlength=6;
	public void Init (SceneMenu _parent)
	{
		parent = _parent;
	}
	
	public void ReInit (List<SceneInfo> _scenes)
	{
		ClearObjs ();
		data = _scenes;
		UpdateProductList ();
	}
	
	public void UpdateProductList ()
	{
		MonoBehave.UnloadUnusedAssets ();
		ResourceLocal loader = new ResourceLocal ("UI/UC");
		GameObject SceneItem = loader.Load<GameObject> ("Scene/SceneItem");
		
		RestScrollPos ();
		sceneList = new List<GameObject> ();

		for (int i = 0; i < (data.Count>maxlength?maxlength:data.Count); i++) {

			GameObject go = Instantiate (SceneItem);
			go.transform.parent = transform;
			// Two columns 530 apart and rows 410 apart, e.g. i=0 at (-150,220), i=1 at (380,220),
			// i=2 at (-150,-190).
			go.transform.localPosition = new Vector3 (-150+530*(i%2), 220-410*(i/2), 0);
			go.transform.localScale = new Vector3 (0.6f, 0.6f, 1f);

			sceneList.Add (go);
		}
		StartCoroutine (ShowProductList (0));
	}


	
	void OnEnable ()
	{
		ScrollView.onDragFinished += OnDragFinished;
	}

	void OnDisable ()
	{
		ScrollView.onDragFinished -= OnDragFinished;
	}
	
	void OnDragFinished ()
	{
		ScrollView.UpdateScrollbars (true);
		// InitList adds more tiles only when the y part of this offset is zero or negative.
		Vector3 constraintOffset = ScrollView.panel.CalculateConstrainOffset (ScrollView.bounds.min, ScrollView.bounds.min);
		if (constraintOffset.y <= 0) {
			InitList ();
		}
	}

	void InitList ()
	{
		if (sceneList == null)
			return;
		ResourceLocal loader = new ResourceLocal ("UI/UC");
		GameObject SceneItem = loader.Load<GameObject> ("Scene/SceneItem");
		int startCount = sceneList.Count;
		// Adds at most maxlength tiles after the existing ones, e.g. 6 built and 10 scenes gives
		// indices 6 to 9.
		for (int i = startCount; i < (data.Count>startCount+maxlength ? startCount+maxlength : data.Count); i++) {
			GameObject go = Instantiate (SceneItem);
			go.transform.parent = transform;
			go.transform.localPosition = new Vector3 (-150+530*(i%2), 220-410*(i/2), 0);
			go.transform.localScale = new Vector3 (0.6f, 0.6f, 1f);
			// New tiles stay hidden until ShowProductList reaches them.
			go.SetActive (false);
			sceneList.Add (go);
		}
		StartCoroutine (ShowProductList (startCount));
	}
	/// <summary>
	/// Activates and binds tiles from index inde on, pausing 0.05 s between them; the Loading
	/// object shows for the whole pass.
	/// </summary>
	IEnumerator ShowProductList (int inde)
	{
		Loading.SetActive (true);
		for (int i = inde; i < sceneList.Count; i++) {
			GameObject item = sceneList [i];
			item.SetActive (true);
			UCSceneItem _sceneItem = sceneList [i].GetComponent<UCSceneItem> ();
			_sceneItem.ReInit(data[i]);
			yield return new WaitForSeconds (0.05f);
		}
		Loading.SetActive (false);
	}
	public void RestScrollPos(){
		// Needs a UIScrollView on this same GameObject.
		gameObject.GetComponent<UIScrollView>().ResetPosition();
	}
	/// <summary>
	/// Destroys every tile and empties the list, but keeps the list object, so InitList still works
	/// after it.
	/// </summary>
	public void ClearObjs ()
	{
		if (sceneList == null)
			return;
		
		for (int i = 0; i < sceneList.Count; i++) {
			Destroy (sceneList [i].gameObject);
		}
		sceneList.Clear ();
	}
}
