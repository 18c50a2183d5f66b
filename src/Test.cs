/*
 * Debug harness that draws one IMGUI button per Server call; a click fires that request with fixed
 * arguments, and each callback logs either the LitJson-serialized ResultInfo or the failure
 * string.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;

public class Test : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnGUI () {
		// GUILayout.Button returns true only while handling the click event, so each press sends
		// one request even though OnGUI runs several times a frame.
		if(GUILayout.Button("BuiltProducts")) {
			BuiltProducts ();
		}

		if(GUILayout.Button("MyProducts")) {
			MyProducts ();
		}

		if(GUILayout.Button("MoveToMyProduct")) {
			// Server takes the id as text, so MoveToMyProduct converts the int before calling it.
			MoveToMyProduct (1);
		}


		if(GUILayout.Button("EditUserInfo")) {
			EditUserInfo ();
		}

		if(GUILayout.Button("PostUserInfo")) {
			PostUserInfo ();
		}

		if(GUILayout.Button("DeleteProducts")) {
			// Several ids travel as one comma-separated string, here ids 1 and 2.
			DeleteProducts("1,2");
		}


	}

	public void BuiltProducts () {
		
		// BuiltProducts and MyProducts pass the same empty string and four zeros straight through
		// to Server.
		Server.BuiltProducts (string.Empty, 0, 0, 0, 0, (ResultInfo<List<Product>> result) => {
			
			Debug.Log (JsonMapper.ToJson (result));
			
		}, (string fail) => {
			
			Debug.Log (fail);
			
		});
		
	}

	public void MyProducts () {

		Server.MyProducts (string.Empty, 0, 0, 0, 0, (ResultInfo<List<Product>> result) => {

			Debug.Log (JsonMapper.ToJson (result));

		}, (string fail) => {

			Debug.Log (fail);

		});

	}

	public void MoveToMyProduct (int productId) {

		Server.MoveToMyProduct (productId.ToString (), (ResultInfo<string> result) => {

			Debug.Log (JsonMapper.ToJson (result));

		}, (string fail) => {

			Debug.Log (fail);

		});
		
	}

	public void EditUserInfo () {

		Server.EditUserInfo ("测试用户", "testuser", "13000000000", string.Empty, (ResultInfo<LoginInfo> result) => {

			Debug.Log (JsonMapper.ToJson (result));

		}, (string fail) => {

			Debug.Log (fail);

		});

	}

	public void PostUserInfo () {

		Server.UserInfo ((ResultInfo<UserInfo> result) => {
			
			Debug.Log (JsonMapper.ToJson (result));
			
		}, (string fail) => {
			
			Debug.Log (fail);
			
		},true);
		
	}

	public void PostSaveProduct () {
	}

	public void DeleteProducts (string ids) {

		Server.DeleteProducts (ids, (ResultInfo<string> result) => {
			
			Debug.Log (JsonMapper.ToJson (result));
			
		}, (string fail) => {
			
			Debug.Log (fail);
			
		});

	}

}
