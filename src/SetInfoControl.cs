/*
 * Runs the settings side menu: it slides the menu in, lays out the option buttons, and on a click
 * moves a highlight bar to the chosen option and retitles the sub-panel. It then either runs an
 * action (clear cache, check version, open the store page, sign out) or loads that option's page
 * into the sub-panel. The isMoving flag blocks clicks while any of these animations run, and only
 * their completion callbacks clear it. Clicking the settings button or the background slides the
 * menu out and destroys it.
 */
using UnityEngine;
using System.Collections;
public class SetInfoControl : NGUITweener {
	public GameObject[] buttons;
	/// <summary>
	/// Starts true, so clicks are ignored until the slide-in from MoveGround(true) finishes.
	/// </summary>
	private bool isMoving = true;
	public GameObject ground;
	public GameObject selectObj;
	/// <summary>
	/// Index of the highlighted button, or -1 when none is selected.
	/// </summary>
	private int index = -1;
	private GameObject obj;
	private UILabel titleName;
	public GameObject subPanel;
	public GameObject setButton;
	public GameObject bg;
	private bool IsChinese = false;

	void Start () {
		IsChinese = Language.instance.language == LanguageType.Chinese;
		if (setButton != null) {
			UIEventListener.Get (setButton).onClick += delegate(GameObject go) {
				MoveGround (false);
			};
		}
		UIEventListener.Get (bg).onClick += delegate(GameObject go) {
			MoveGround (false);
		};
		Init ();
	}

	void Init(){
		// A MainUserId of 0 means this is the main account, not a sub-account.
		bool isMainAccount = Server.loginInfo.MainUserId == 0;

		titleName = subPanel.transform.FindChild ("title").GetComponent<UILabel> ();
		if (isMainAccount) {
			for (int i = 0; i < buttons.Length; i++) {
				buttons [i].transform.localPosition = new Vector3 (0, 550 - 100 * i, 0);
				// The copy gives each closure its own index; capturing i directly would let every
				// handler see the final loop value.
				int _index = i;
				UIEventListener.Get (buttons [_index]).onClick += delegate(GameObject go) {
					OnClickButton (go, _index);
				};
			}
		} else {
			float offset = 0;
			for (int i = 0; i < buttons.Length; i++) {
				// For a sub-account, button 1 (the sub-accounts page) is hidden and every later
				// button moves up 100 to close the gap: button 2 lands at 550 - 200 + 100 = 450,
				// where button 1 would have been.
				if (i == 1) {
					offset = 100;
					buttons[i].gameObject.SetActive(false);
				}
				buttons [i].transform.localPosition = new Vector3 (0, 550 - 100 * i + offset, 0);
				int _index = i;
				UIEventListener.Get (buttons [_index]).onClick += delegate(GameObject go) {
					OnClickButton (go, _index);
				};
			}
		}
	
		MoveGround (true);
	}

	public void ReCalculateSize(){
		// Button 3 is the clear-cache entry; its label carries the current cache size, and the
		// title copies it.
		buttons [3].GetComponent<UILabel> ().text = (IsChinese ? "清除缓存" : "Clear up cache") + "(" + ClearCache.GetFileSize () + ")";
		titleName.text = buttons [3].GetComponent<UILabel> ().text;
	}
	void OnClickButton(GameObject go,int _index){
		if(isMoving){
			return;
		}
		// Clicking the option that is already selected does nothing.
		if (index == _index) {
			return;
		}

		isMoving = true;
		if (index != -1) {
			buttons [index].GetComponent<UILabel> ().color = Color.black;
		}
		index = _index;
		buttons [index].GetComponent<UILabel> ().color = Color.white;
		MoveSelect (_index);
		ChangeTitle (_index);
		if (_index == 3) {
			MoveSubPanel (false);
			// On confirm, the cache is cleared, the label is refreshed after a delay and the
			// highlight is removed; on cancel, only the highlight is removed.
			MNP.ShowMultiMessage (IsChinese?"提示":"Notice",IsChinese ? "您确定要清除缓存吗？": "Sure to clear up cache",delegate() {
				FileHelper.ClearCache(CachePath.TexturesCacheFile);
				StartCoroutine(WaitGo());
				CancleSelect();
			},delegate() {
				CancleSelect();
			},"确定","取消");
			Debug.Log ("清楚缓存");
		}
		else if (_index == 5) {
			MoveSubPanel(false);
			App.instance.CheckVersionEx();
			Debug.Log ("检查更新");
			
		}
		else if (_index == 6) {
			MoveSubPanel (false);
			string url = IsChinese ? "https://appsto.re/cn/APP_ID_CN.i" : "https://appsto.re/cn/APP_ID_EN.i";
			Application.OpenURL(url);
			Debug.Log ("给我们打分吧");
		}
		else if (_index == 8) {
			MoveSubPanel (false);
			// On confirm, stored accounts and user info are deleted before the login page is
			// shown.
			MNP.ShowMultiMessage (IsChinese?"退出当前账号":"Sign out", IsChinese ? "确定要退出当前登录的帐号吗？": "Sure to sign out of current account？",delegate() {
				LocalFile.DeleteAccountCn ();
				LocalFile.DeleteAccountEn ();
				LocalFile.DeleteUserInfo ();
				PageManage.instance.LoadLogin (PanelDisplayType.BackShow,true);
				PageManage.instance.LoadSceneMenu (PanelDisplayType.BackHide);
			},delegate() {
				CancleSelect();
			},"确定","取消");
			Debug.Log ("退出帐号");
		}
		else if (index == 2) {
			// index already equals _index here. In Chinese, the password page only opens after an
			// SMS code is sent; other languages load page 22 instead.
			if (IsChinese) {
				MoveSubPanel (false);
				ClickPromptButton (_index);
			} else {
				MoveSubPanel (true);
				LoadGameObject (22);
			}
		} else {
			// Any other option loads the prefab named by its index into the sub-panel.
			MoveSubPanel (true);
			LoadGameObject (_index);
		}
	}

	void ClickPromptButton(int _index){
		UserInfo userInfo = LocalFile.GetUserInfo ();
		bool isChina = Language.instance.language == LanguageType.Chinese;
		string _tip = isChina ? "提示" : "Notice";
		// Assumes a stored user with a mobile number, since userInfo.Mobile is read without a
		// check.
		string _msg = isChina ? "将给手机" + userInfo.Mobile + "发送验证码" : "New verification code will be sent to your current phone." ;
		MNP.ShowMultiMessage(_tip,_msg,delegate() {
			Server.SecurityCode(userInfo.Mobile,UpdateType.修改密码,delegate(ResultInfo<string> result) {
				Debug.Log("发送验证码成功");
				MoveSubPanel (true);
				LoadGameObject (_index);
			},delegate(string fail) {
				// If sending fails, the server's message is shown, and the highlight is removed
				// when it is dismissed.
				MNP.ShowRadioMessage(_tip,fail,"确定",delegate() {
					CancleSelect();
				});
				Debug.Log("发送验证码失败");
			});
		},delegate() {
			CancleSelect();
		},"确定","取消");
	}

	public void CancleSelect() {
		isMoving = true;
		// Slides the highlight bar 520 units left of its current x. Needs index to be a valid
		// button, because that button's label is recoloured to black right away.
		float _distance = selectObj.transform.localPosition.x - 520;
		buttons [index].GetComponent<UILabel> ().color = Color.black;
		FMAnimation.Motion_Update (selectObj.transform.localPosition.x,_distance, 0.3f, EaseType.Spring, delegate(object myvalue) {
			selectObj.transform.localPosition = new Vector3((float)myvalue,selectObj.transform.localPosition.y,selectObj.transform.localPosition.z);
		},delegate() {
			index = -1;
			selectObj.SetActive(false);
			isMoving = false;
		});
	}
	
	void MoveSubPanel(bool isTrue){
		// The sub-panel sits at x 805 when shown and -400 when hidden; both moves start from the
		// current x and alpha, so an interrupted move continues from where it was.
		float _distance = isTrue ? 805 : -400;
		Vector3 _pos = subPanel.transform.localPosition;
		FMAnimation.Motion_Update (subPanel.transform.localPosition.x,_distance, 0.5f, EaseType.EaseOutQuad, delegate(object myvalue) {
			subPanel.transform.localPosition = new Vector3((float)myvalue,_pos.y,_pos.z);
		});
		FMAnimation.Motion_Update (subPanel.GetComponent<UIPanel>().alpha,isTrue ? 1 : 0, 0.3f, EaseType.Linear, delegate(object myvalue) {
			subPanel.GetComponent<UIPanel>().alpha = (float)myvalue;
		});
	}

	void MoveGround(bool istrue){
		isMoving = true;
		if (!istrue) {
			// This only runs when hiding, so the alpha always goes from 1 to 0.
			StartTweenerAlpha (UITweener.Style.Once, istrue ? 0 : 1, istrue ? 1 : 0, 0.3f, 0.1f);
		}
		// The start and end values are measured from the left screen edge: with a screen width of
		// 1000, the menu slides in from -800 to -244, and out in reverse.
		float _distance = -Helper.GetScreenWidth () * 0.5f;
		FMAnimation.Motion_Update (istrue ? _distance - 300 : _distance + 256,istrue ? _distance + 256 : _distance - 300, 0.3f, EaseType.Linear, delegate(object myvalue) {
			ground.transform.localPosition = new Vector3((float)myvalue,ground.transform.localPosition.y,ground.transform.localPosition.z);
		},delegate() {
			if(istrue){
				StartCoroutine(WaitGo());
				isMoving = false;
			}else{
				// After sliding out, the whole menu is destroyed, together with any loaded
				// sub-page.
				Destroy(this.gameObject);
			}
		});
	}

	IEnumerator WaitGo() {
		yield return new WaitForSeconds (0.5f);
		buttons[3].GetComponent<UILabel> ().text = (IsChinese ? "清除缓存" : "Clear up cache") + "(" + ClearCache.GetFileSize ()  + ")";
	}

	public void LoadGameObject(int _index){
		if (obj != null) {
			Destroy (obj);
		}
		// obj briefly holds the prefab asset, or null if the load fails, before it is replaced by
		// the instance.
		obj = new ResourceLocal ("Prefabs/SetInfo").Load<GameObject> (_index.ToString());
		if (obj != null) {
			obj = Instantiate (obj);
			// Parenting under the sub-panel and resetting position and scale makes the page fill
			// the sub-panel's own space.
			obj.transform.parent = subPanel.transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			if(_index == 2){
				// The password page needs StartInit called once it is placed.
				obj.GetComponent<xiugaimima>().StartInit();
			}
		}
	}

	void ChangeTitle(int _index){
		titleName.text = buttons[_index].GetComponent<UILabel>().text;
		Color _col = titleName.color;
		// The title fades in from alpha 0 to 1 while keeping its colour.
		FMAnimation.Motion_Update (0, 1, 0.3f, EaseType.Linear, delegate(object myvalue) {
			titleName.color = new Color(_col.r,_col.g,_col.b,(float)myvalue);
		});
	}

	void MoveSelect(int _index){
		selectObj.SetActive (true);
		// The bar snaps to x 0 and then springs vertically to the selected button; reaching that
		// position is what re-enables clicks.
		selectObj.transform.localPosition = new Vector3 (0, selectObj.transform.localPosition.y, 0);
		FMAnimation.Motion_Update (selectObj.transform.localPosition.y,buttons [index].transform.localPosition.y, 0.3f, EaseType.Spring, delegate(object myvalue) {
			selectObj.transform.localPosition = new Vector3(selectObj.transform.localPosition.x,(float)myvalue,selectObj.transform.localPosition.z);
		},delegate() {
			isMoving = false;
		});
	}
}
