/*
 * Runs a phone-number login flow made of several panels: sign in, password recovery by SMS code,
 * registration with code verification, a profile-completion panel and an industry-category picker.
 * Start attaches handlers to every panel's buttons once. InitInfo then either logs in
 * automatically with stored credentials or fades in the login panel. Each panel is an entry of
 * views, indexed by the State enum, and MoveView switches between them. Most handlers use the
 * inherited moving flag as a one-second click debounce, while canSendCode and codeTime limit how
 * often a verification code can be requested. A completed path ends in EnterMenu, which loads the
 * menu scene and destroys this object.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;
using System.Collections.Generic;

public class UCLogin : UCLoginBase {

 
	public UITexture background;
	/// <summary>
	/// Indexed by (int)State, so the element order must match the State enum, from Login at 0 to
	/// Categorie at 6.
	/// </summary>
	public UCView[] views;

	/// <summary>
	/// The panel now shown; MoveView fades it out before showing another. It is set in the
	/// ShowPanel callback or directly by the login fallback paths.
	/// </summary>
	private UCView currentView;


	public UILogin uiLogin;
	public UIForgate uiForgate;
	public UIResetPsw uiResetPsw;
	public UIRegister uiRegister;
	public UIVerCode uiVerCode;
	public UIPerfect uiPerfect;
	public UICategorie uiCategorie;


	/// <summary>
	/// Cleared when a code request goes out. It is set again by a countdown coroutine after 60
	/// seconds or by a failed request. The registration and forgot-password countdowns both read
	/// and write this one flag.
	/// </summary>
	public bool canSendCode = true;

	/// <summary>
	/// True when Perfect was reached from a login whose account has no name. Perfect's back button
	/// then returns to Login instead of VerCode.
	/// </summary>
	private bool addPerfect = false;

	private bool IsChinese = false;

	/// <summary>
	/// Handle of the running registration countdown, kept so a new registration request can stop it
	/// before starting another.
	/// </summary>
	private IEnumerator codeTime;

	/// <summary>
	/// The values double as indices into views.
	/// </summary>
	enum State
	{
		Login,
		Forgate,
		Reset,
		Register,
		VerCode,
		Perfect,
		Categorie
	}


	public override void Start ()
	{
		base.Start ();

		// Read once here; every later message chooses Chinese or English text from this flag.
		IsChinese = Language.instance.language == LanguageType.Chinese;
		Helper.AdaptiveBackground (background);

		// Each Init call only attaches handlers or builds items; none of them shows a panel.
		LoginInit ();
		ForgateInit ();
		ResetPswInit ();
		RegisterInit ();
		VerCodeInit ();
		PerfectInit ();
		CategorieInit ();

		// Runs after the end of the current frame.
		StartCoroutine (InitInfo ());
	}

	IEnumerator InitInfo()
	{
		yield return new WaitForEndOfFrame ();
		// With a saved account, the login inputs are filled from it and LoginFun runs only if both
		// fields are non-empty. The login panel appears only if that login fails. If a record
		// exists but a field is empty, this method shows no panel.
		AcountInfo _acount = LocalFile.GetAcountCnInfo ();
		if (_acount != null) {
			string _name = _acount.count;
			string _pass = _acount.pass;
			uiLogin.phoneInput.value = _name;
			uiLogin.passwordInput.value = _pass;
			if (!string.IsNullOrEmpty (_name) && !string.IsNullOrEmpty (_pass)) {
				LoginFun ();
			}
		} else {
			views[(int)State.Login].AlphaTo(0f,1f);
			currentView = views [(int)State.Login];
		}
	}

	#region Login

	void LoginInit()
	{
		// Each guarded handler ignores clicks while moving is set. WaitTimeFalse clears the flag
		// one second later, so repeated taps within that window are dropped.
		EventDelegate.Add (uiLogin.loginBtn.onClick, delegate() {
			if (moving) {
				return;
			}
			moving = true;
			StartCoroutine(WaitTimeFalse());
			LoginFun ();
		});

		EventDelegate.Add (uiLogin.forgetBtn.onClick, delegate() {
			if (moving) {
				return;
			}
			moving = true;
			StartCoroutine(WaitTimeFalse());
			MoveView ((int)State.Forgate);
		});

		EventDelegate.Add (uiLogin.registerBtn.onClick, delegate() {
			if (moving) {
				return;
			}
			moving = true;
			StartCoroutine(WaitTimeFalse());
			MoveView ((int)State.Register);
		});

	}

	/// <summary>
	/// Reads the login inputs rather than taking parameters, so InitInfo can call it after filling
	/// them from storage.
	/// </summary>
	void LoginFun()
	{
		string _name = uiLogin.phoneInput.value;
		string _pass = uiLogin.passwordInput.value;	
		string _title = IsChinese ? "提示" : "Notice";

		if (string.IsNullOrEmpty (_name) || string.IsNullOrEmpty (_pass)) {
			string _msg = IsChinese ? "请输入手机号码或密码" : "Please enter your phone number or password";
			MNP.ShowRadioMessage(_title, _msg,"确定",null);
			return;
		}
		// Login stores the session and the credentials, then UserInfo decides the next panel. An
		// empty Name leads to Perfect with addPerfect set. Otherwise the profile is saved and
		// CheckEnter picks between Categorie and the menu. Either failure shows the message and
		// fades in the login panel.
		Server.Login (_name, _pass, App.deviceId, delegate(ResultInfo<LoginInfo> result) {
			Server.loginInfo = result.data;
			LocalFile.SaveAcountCnInfo(new AcountInfo(){count = _name, pass = _pass});
			Server.UserInfo(delegate(ResultInfo<UserInfo> _result) {
				if (string.IsNullOrEmpty(_result.data.Name)) {
					addPerfect = true;
					// Perfect's complete button sends uiRegister.phoneInput as the mobile number,
					// so the field is filled here from Server.acountInfo.
					uiRegister.phoneInput.value = Server.acountInfo.count;
					MoveView((int)State.Perfect);
				}else {
					LocalFile.SaveUserInfo(_result.data);
					CheckEnter();
				}

			}, delegate(string _fail) {
				MNP.ShowRadioMessage(_title, _fail,"确定",null);
				views[(int)State.Login].AlphaTo(0f,1f);
				currentView = views [(int)State.Login];
			},false);
		}, delegate(string fail) {
			MNP.ShowRadioMessage(_title, fail,"确定",null);
			views[(int)State.Login].AlphaTo(0f,1f);
			currentView = views [(int)State.Login];
		},false);
	}

	#endregion

	#region Forgate

	void ForgateInit()
	{
		// Requests a password-change code only for numbers the server reports as registered. The
		// countdown starts before the code request returns.
		EventDelegate.Add (uiForgate.codeBtn.onClick, delegate() {
			if (moving) {
				return;
			}
			moving = true;
			StartCoroutine(WaitTimeFalse());
			string _phone = uiForgate.phoneInput.value.Trim();
			string _title = IsChinese ? "提示" : "Notice";
			if (string.IsNullOrEmpty(_phone)) {
				string _msg = IsChinese ? "请输入手机号码" : "Please enter your mobile phone number";
				MNP.ShowRadioMessage(_title, _msg,"确定",null);
				return;
			}
			if (!IsMobilePhone (_phone)) {
				MNP.ShowRadioMessage(_title, IsChinese ? "请输入正确的手机号码！" : "Please enter the correct cell phone number!","确定",null);
				return;
			}
			Server.CheckResigtration(_phone, delegate(ResultInfo<ValidatePhone> _result) {
				if (_result.data.Registered) {
					StartCoroutine(CalculateForgateTime());
					Server.SecurityCode (_phone, UpdateType.修改密码, delegate(ResultInfo<string> _code) {
						Debug.Log(_code.message);
					}, delegate(string _fail) {
						MNP.ShowRadioMessage(IsChinese ? "提示" : "Notice", _fail,"确定",null);
					});
				}else {
					MNP.ShowRadioMessage(IsChinese ? "提示" : "Notice", _result.message,"确定",null);
				}
			}, delegate(string error) {
				MNP.ShowRadioMessage(IsChinese ? "提示" : "Notice", error,"确定",null);
			});
		});

		// Checks registration again, then validates the code. On success it moves to Reset and
		// stores a LoginInfo holding the returned UserId and an empty Token.
		EventDelegate.Add (uiForgate.nextBtn.onClick, delegate() {
			if (moving) {
				return;
			}
			moving = true;
			StartCoroutine(WaitTimeFalse());
			string _phone = uiForgate.phoneInput.value.Trim();
			string _code = uiForgate.codeInput.value.Trim();
			if (!IsMobilePhone (_phone)) {
				MNP.ShowRadioMessage(IsChinese ? "提示" : "Notice", IsChinese ? "请输入正确的手机号码！" : "Please enter the correct cell phone number!","确定",null);
				return;
			}
			if (string.IsNullOrEmpty(_code)) {
				string _title = IsChinese ? "提示" : "Notice";
				string _msg = IsChinese ? "请输入验证码" : "Please enter the verification code";
				MNP.ShowRadioMessage(_title, _msg,"确定",null);
				return;
			}
			Server.CheckResigtration(_phone, delegate(ResultInfo<ValidatePhone> result) {
				if (result.data.Registered) {
					Server.Validate(_phone, _code, UpdateType.修改密码, delegate(ResultInfo<ValidateInfo> _result) {
						Debug.Log(_result.message);
						MoveView((int)State.Reset);
						Server.loginInfo = new LoginInfo(){UserId = _result.data.UserId, Token = string.Empty};
					}, delegate(string _fail) {
						MNP.ShowRadioMessage(IsChinese ? "提示" : "Notice", _fail,"确定",null);
					});
				}else {
					MNP.ShowRadioMessage(IsChinese ? "提示" : "Notice", IsChinese ? "手机号码暂未注册" : "No registered mobile phone number","确定",null);
				}

			}, delegate(string fail) {
				MNP.ShowRadioMessage(IsChinese ? "提示" : "Notice", fail,"确定",null);
			});
		});

		EventDelegate.Add (uiForgate.backBtn.onClick, delegate() {
			MoveView((int)State.Login);
		});
	}

	#endregion

	#region Reset

	void ResetPswInit()
	{
		EventDelegate.Add (uiResetPsw.resetBtn.onClick, delegate() {
			if (moving) {
				return;
			}
			moving = true;
			StartCoroutine(WaitTimeFalse());
			string _pass = uiResetPsw.passwordInput.value;
			if (string.IsNullOrEmpty(_pass)) {
				string _title = IsChinese ? "提示" : "Notice";
				string _msg = IsChinese ? "请输入密码" : "Password";
				MNP.ShowRadioMessage(_title, _msg,"确定",null);
				return;
			}
			// Phone and code are read from the Forgate panel, so the reset depends on those inputs
			// still holding the validated values.
			string _phone = uiForgate.phoneInput.value;
			string _code = uiForgate.codeInput.value.Trim();
			Server.EditPassword(_phone, _pass, _code, delegate(ResultInfo<string> _result) {
				Debug.Log(_result.message);
				MNP.ShowRadioMessage(IsChinese ? "提示" : "Notice", _result.message,"确定",null);
				MoveView((int)State.Login);
			}, delegate(string _fail) {
				Debug.Log(_fail);
				MNP.ShowRadioMessage(IsChinese ? "提示" : "Notice", _fail,"确定",null);
			});		
		});

		EventDelegate.Add (uiResetPsw.backBtn.onClick, delegate() {
			MoveView((int)State.Forgate);
		});
	}

	#endregion

	#region Register

	void RegisterInit()
	{
		EventDelegate.Add (uiRegister.loginBtn.onClick, delegate() {
			if (moving) {
				return;
			}
			moving = true;
			StartCoroutine(WaitTimeFalse());
			MoveView((int)State.Login);
		});

		EventDelegate.Add (uiRegister.nextBtn.onClick, delegate() {
			if (moving) {
				return;
			}
			moving = true;
			StartCoroutine(WaitTimeFalse());
			string _phone = uiRegister.phoneInput.value.Trim();
			string _pass = uiRegister.passwordInput.value.Trim();
			if (string.IsNullOrEmpty(_phone) || string.IsNullOrEmpty(_pass)) {
				string _title = IsChinese ? "提示" : "Notice";
				string _msg = IsChinese ? "请输入手机号码或密码" : "Please enter your phone number or password";
				MNP.ShowRadioMessage(_title, _msg,"确定",null);
				return;
			}
			if (!IsMobilePhone(_phone)) {
				MNP.ShowRadioMessage(IsChinese ? "提示" : "Notice", IsChinese ? "请输入正确的手机号码！" : "Please enter the correct cell phone number!","确定",null);
				return;
			}
			// A registered number only gets the server's message. An unregistered one gets a code
			// of type 1 and moves to VerCode once the code is sent.
			Server.CheckResigtration(_phone, delegate(ResultInfo<ValidatePhone> _result) {
				if (_result.data.Registered) {
					MNP.ShowRadioMessage(IsChinese ? "提示" : "Notice", _result.message,"确定",null);
				}else {
					// Stops any earlier countdown and blocks resends before the request; the
					// failure callback releases canSendCode again.
					if (codeTime != null) StopCoroutine(codeTime);
					canSendCode = false;
					Server.SecurityCode(uiRegister.phoneInput.value.Trim(), 1, delegate(ResultInfo<string> _code) {
						uiVerCode.codeTip.text = (IsChinese ? "验证码已发送到" : "Verification code has been sent to") + uiRegister.phoneInput.value;
						MoveView((int)State.VerCode);
						// Stored in codeTime so a later registration attempt can stop this
						// countdown.
						StartCoroutine(codeTime = CalculateCodeTime());
					}, delegate(string _fail) {
						canSendCode = true;
						MNP.ShowRadioMessage(IsChinese ? "提示" : "Notice", _fail,"确定",null);
					});
				}
			},delegate(string error) {
				MNP.ShowRadioMessage(IsChinese ? "提示" : "Notice", error,"确定",null);
			});
		});
	}

	#endregion

	#region VerCode

	void VerCodeInit()
	{
		EventDelegate.Add (uiVerCode.backBtn.onClick, delegate() {
			if (moving) {
				return;
			}
			moving = true;
			StartCoroutine(WaitTimeFalse());
			MoveView((int)State.Register);
		});

		EventDelegate.Add (uiVerCode.getCodeBtn.onClick, delegate() {
			if (moving) {
				return;
			}
			moving = true;
			StartCoroutine(WaitTimeFalse());
			// canSendCode stays false until CalculateCodeTime's 60 seconds pass or a request
			// fails.
			if (!canSendCode) {
				MNP.ShowRadioMessage(IsChinese ? "提示" : "Notice", IsChinese ? "请稍后再试！" : "Please try again later!","确定",null);
				return;
			}
			canSendCode = false;
			Server.SecurityCode(uiRegister.phoneInput.value.Trim(), 1, delegate(ResultInfo<string> _code) {
				uiVerCode.codeTip.text = (IsChinese ? "验证码已发送到" : "Verification code has been sent to" )+ uiRegister.phoneInput.value;
				StartCoroutine(codeTime = CalculateCodeTime());
			}, delegate(string _fail) {
				canSendCode = true;
				MNP.ShowRadioMessage(IsChinese ? "提示" : "Notice", _fail,"确定",null);
			});
		});

		EventDelegate.Add (uiVerCode.nextBtn.onClick, delegate() {
			if (moving) {
				return;
			}
			moving = true;
			StartCoroutine(WaitTimeFalse());
			string _code = uiVerCode.codeInput.value.Trim();
			if (string.IsNullOrEmpty(_code)) {
				string _title = IsChinese ? "提示" : "Notice";
				string _msg = IsChinese ? "请输入验证码" : "Please enter the verification code";
				MNP.ShowRadioMessage(_title, _msg,"确定",null);
				return;
			}
			// If the number is already registered, the register inputs are used to log in instead
			// of registering; otherwise Register is sent with the code. Both paths save the
			// credentials and move to Perfect.
			Server.CheckResigtration(uiRegister.phoneInput.value.Trim(), delegate(ResultInfo<ValidatePhone> result) {
				if (result.data.Registered) {
					Server.Login(uiRegister.phoneInput.value.Trim(), uiRegister.passwordInput.value.Trim(), App.deviceId, delegate(ResultInfo<LoginInfo> _login) {
						LocalFile.SaveAcountCnInfo(new AcountInfo(){count = uiRegister.phoneInput.value.Trim(), pass = uiRegister.passwordInput.value.Trim()});
						Server.loginInfo = _login.data;
						MoveView((int)State.Perfect);
					}, delegate(string _fail) {
						MNP.ShowRadioMessage(IsChinese ? "提示" : "Notice", _fail,"确定",null);
					},false);
				}else {
					Server.Register(uiRegister.phoneInput.value.Trim(), uiRegister.passwordInput.value.Trim(), uiVerCode.codeInput.value.Trim(), App.deviceId, delegate(ResultInfo<LoginInfo> _result) {
						LocalFile.SaveAcountCnInfo(new AcountInfo(){count = uiRegister.phoneInput.value.Trim(), pass = uiRegister.passwordInput.value.Trim()});
						// Only the Register path clears the saved last scene and resets
						// addPerfect, so Perfect's back button then returns to VerCode.
						LocalFile.DeleteLastScene();
						Server.loginInfo = _result.data;
						addPerfect = false;
						MoveView((int)State.Perfect);
					}, delegate(string _fail) {
						MNP.ShowRadioMessage(IsChinese ? "提示" : "Notice", _fail,"确定",null);
					});
				}

			}, delegate(string fail) {
				MNP.ShowRadioMessage(IsChinese ? "提示" : "Notice", fail,"确定",null);
			});
		});
	}

	#endregion

	#region Perfect

	void PerfectInit()
	{
		// Builds one selectable item per server category by cloning the template itemObj under its
		// parent.
		uiPerfect.categories = new List<UCCategorie>();
		for (int i = 0; i < Server.categories.Count; i++) {
			GameObject _obj = Object.Instantiate(uiPerfect.itemObj);
			_obj.SetActive(true);
			_obj.transform.parent = uiPerfect.itemObj.transform.parent;
			// Two columns: even indices sit at x = -165 and odd ones at x = 165, and each row is
			// 100 lower, starting at y = -238. For example, i = 3 gives (165, -338).
			_obj.transform.localPosition = new Vector3(-165*((i % 2) == 0 ? 1 : -1), -238 - (i / 2)*100, 0);
			_obj.transform.localScale = Vector3.one;
			// Copied on each iteration so every click closure toggles its own item rather than the
			// final value of i.
			int _index = i;
			UCCategorie _Categorie = _obj.GetComponent<UCCategorie>();
			_Categorie.Init(Server.categories[i]);
			uiPerfect.categories.Add(_Categorie);
			UIEventListener.Get (_obj).onClick = delegate(GameObject go) {
				uiPerfect.categories[_index].ChangeSelect();
			};
		}

		EventDelegate.Add (uiPerfect.backBtn.onClick, delegate() {
			if (moving) {
				return;
			}
			moving = true;
			StartCoroutine(WaitTimeFalse());
			if (addPerfect) {
				MoveView((int)State.Login);
			}else {
				MoveView((int)State.VerCode);
			}
			
		});

		EventDelegate.Add (uiPerfect.completeBtn.onClick, delegate() {
			if (moving) {
				return;
			}
			moving = true;
			StartCoroutine(WaitTimeFalse());
			// Requires a name and at least one selected category before calling the server.
			string _userName = uiPerfect.usernameInput.value.Trim();
            string _title = IsChinese ? "提示" : "Notice";
            if (string.IsNullOrEmpty(_userName)) {
                string _msg = IsChinese ? "请输入姓名！" : "Please enter your name! ";
                MNP.ShowRadioMessage(_title, _msg,"确定",null);
                return;
            }
			
            // Selected IDs are joined with commas and the trailing comma is removed; for example,
            // IDs 2 and 5 build "2,5," and end as "2,5".
            string categoriesIds = string.Empty;
            List<UCCategorie> _List = uiPerfect.categories.FindAll(c => c.Selected);
			if ((_List!= null) && (_List.Count>0)) {
				foreach (UCCategorie _c in _List) {
					categoriesIds += _c.categories.IndCategoryID + ",";
				}
				categoriesIds = categoriesIds.Remove(categoriesIds.Length-1);
			}else {
                string _msg = IsChinese ? "请选择所属行业！" : "Please Select Industry! ";
                MNP.ShowRadioMessage(_title, _msg,"确定",null);
                return;
			}
			// The register phone input supplies the mobile number. On success the IDs are copied
			// into loginInfo, and the profile is saved locally with that number as both Mobile and
			// Email.
			Server.EditUserInfo(uiPerfect.usernameInput.value.Trim(), uiPerfect.companyInput.value.Trim(), uiRegister.phoneInput.value.Trim(), categoriesIds, delegate(ResultInfo<LoginInfo> _result) {
				Server.loginInfo.IndCategoryID = categoriesIds;
				LocalFile.SaveUserInfo(new UserInfo(){Name=uiPerfect.usernameInput.value.Trim(),CompanyName = uiPerfect.companyInput.value.Trim(),Mobile = uiRegister.phoneInput.value.Trim(),Email = uiRegister.phoneInput.value.Trim()});
				// Makes EnterMenu reset the saved scene state and request the default scene.
				register = true;
				EnterMenu();
			}, delegate(string _fail) {
				MNP.ShowRadioMessage(IsChinese ? "提示" : "Notice", _fail,"确定",null);
			});
		});
	}

	#endregion

	#region Categorie

	void CategorieInit()
	{
		// Same two-column layout as PerfectInit, with the first row at y = -35.
		uiCategorie.categories = new List<UCCategorie>();
		for (int i = 0; i < Server.categories.Count; i++) {
			GameObject _obj = Object.Instantiate(uiCategorie.itemObj);
			_obj.SetActive(true);
			_obj.transform.parent = uiCategorie.itemObj.transform.parent;
			_obj.transform.localPosition = new Vector3(-165*((i % 2) == 0 ? 1 : -1), -35 - (i / 2)*100, 0);
			_obj.transform.localScale = Vector3.one;
			int _index = i;
			UCCategorie _Categorie = _obj.GetComponent<UCCategorie>();
			_Categorie.Init(Server.categories[i]);
			uiCategorie.categories.Add(_Categorie);
			UIEventListener.Get (_obj).onClick = delegate(GameObject go) {
				uiCategorie.categories[_index].ChangeSelect();
			};
		}

		EventDelegate.Add (uiCategorie.backBtn.onClick, delegate() {
			MoveView((int)State.Login);
		});
		// The title is chosen once during setup and captured by the commit handler.
		string _title = IsChinese ? "提示" : "Notice";
		EventDelegate.Add (uiCategorie.commitBtn.onClick, delegate() {
			if (moving) {
				return;
			}
			moving = true;
			StartCoroutine(WaitTimeFalse());
			string categoriesIds = string.Empty;
			List<UCCategorie> _List = uiCategorie.categories.FindAll(c => c.Selected);
			if ((_List!= null) && (_List.Count>0)) {
				foreach (UCCategorie _c in _List) {
					categoriesIds += _c.categories.IndCategoryID + ",";
				}
				categoriesIds = categoriesIds.Remove(categoriesIds.Length-1);
			}else {
				string _msg = IsChinese ? "请选择所属行业！" : "Please Select Industry! ";
				MNP.ShowRadioMessage(_title, _msg,"确定",null);
				return;
			}
			// On success the IDs are stored on loginInfo before the menu loads, so the session
			// reflects the new categories.
			Server.EditIndCategories(categoriesIds, delegate(ResultInfo<string> result) {
				Server.loginInfo.IndCategoryID = categoriesIds;
				EnterMenu();
			},delegate(string fail) {
				MNP.ShowRadioMessage(IsChinese ? "提示" : "Notice", fail,"确定",null);
			});
		});
	}

	#endregion


	/// <summary>
	/// Fades out the current panel, if any, and fades in views[index]. currentView changes only
	/// when ShowPanel invokes its callback.
	/// </summary>
	public void MoveView(int index)
	{
		if (currentView != null) {
			currentView.AlphaTo(1f,0f);
			currentView.HidePanel(delegate() {
				
			});
		}
		views [index].AlphaTo (0f, 1f);
		views [index].ShowPanel (delegate() {
			currentView = views [index];
		});
	}

	/// <summary>
	/// Counts down in one-second steps. The tip shows 60 minus the whole seconds elapsed, for
	/// example 59 after the first tick. Once more than 60 seconds have passed, it sets canSendCode,
	/// clears the tip and re-enables the button, which ends the loop. The loop also exits if other
	/// code sets canSendCode.
	/// </summary>
	public IEnumerator CalculateCodeTime()
	{
		canSendCode = false;
		uiVerCode.getCodeBtn.transform.FindChild ("Label").GetComponent<UILabel> ().text = "重新获取验证码";
		uiVerCode.getCodeBtn.isEnabled = false;
		float currentTime = Time.time;
		float time = 0;
		while (!canSendCode) {
			yield return new WaitForSeconds (1f);
			time = Time.time;
			uiVerCode.timeTip.text = (60 - (int)(time - currentTime)) + (IsChinese ? "秒后" : "Seconds later");
			if ((time - currentTime) > 60) {
				canSendCode = true;
				uiVerCode.timeTip.text = string.Empty;
				uiVerCode.getCodeBtn.isEnabled = true;
			}
		}
	}

	/// <summary>
	/// The same countdown for the forgot-password button. It writes to that button's own label and
	/// uses the shared canSendCode flag.
	/// </summary>
	public IEnumerator CalculateForgateTime()
	{
		canSendCode = false;
		UILabel _label = uiForgate.codeBtn.transform.FindChild ("Label").GetComponent<UILabel> ();
		_label.text = "60秒后重发";
		uiForgate.codeBtn.isEnabled = false;
		float currentTime = Time.time;
		float time = 0;
		while (!canSendCode) {
			yield return new WaitForSeconds (1f);
			time = Time.time;
			_label.text = (60 - (int)(time - currentTime)) + (IsChinese ? "秒后重发" : "Seconds later");
			if ((time - currentTime) > 60) {
				canSendCode = true;
				_label.text = "重新获取";
				uiForgate.codeBtn.isEnabled = true;
			}
		}
	}

	/// <summary>
	/// 验证手机号码
	/// </summary>
	/// <param name="_input"></param>
	/// <returns>验证通过返回true</returns>
	public static bool IsMobilePhone(string _input)
	{
		// A match needs an 11-digit string starting with 1 that fits any of the three patterns.
		// There is no trimming here, so surrounding spaces fail; the callers trim first.
		string strRegex1 = @"^1[356789][01379]\d{8}$";
		Regex re1 = new Regex(strRegex1);

		string strRegex2 = @"^1[3456789][01256]\d{8}$";
		Regex re2 = new Regex(strRegex2);
		
		string strRegex3 = @"^(134[012345678]\d{7}|1[3456789][012356789]\d{8})$";
		Regex re3 = new Regex(strRegex3);

		if (re1.IsMatch(_input) || re2.IsMatch(_input) || re3.IsMatch(_input)) {
			return true;
		}
		return false;
	}
	/// <summary>
	/// 验证邮箱
	/// </summary>
	/// <param name="_input"></param>
	/// <returns>验证通过返回true</returns>
	public static bool IsEmail(string _input)
	{
		// The pattern itself allows leading and trailing whitespace around the address.
		Regex regex1 = new Regex(@"^\s*([A-Za-z0-9_-]+(\.\w+)*@([\w-]+\.)+\w{2,5})\s*$");
		if (regex1.IsMatch(_input)) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Goes to Categorie when the logged-in user has no category IDs after trimming; otherwise it
	/// enters the menu.
	/// </summary>
	void CheckEnter()
	{		
		if (string.IsNullOrEmpty (Server.loginInfo.IndCategoryID.Trim ())) {
			MoveView((int)State.Categorie);
		}else
		{
			EnterMenu ();
		}
	}

	/// <summary>
	/// Starts the device check and loads the menu scene, then destroys this login object after the
	/// next fixed update through WaitFixedUpdate.
	/// </summary>
	public void EnterMenu()
	{
		App.instance.StartCheckDevice ();
		PageManage.instance.LoadSceneMenu (PanelDisplayType.Show);
        // Unity's bool conversion of a component is false once it is destroyed, so no coroutine is
        // started in that case.
        if (this)
        {
		    StartCoroutine (WaitFixedUpdate ());
        }
		// After registration or profile completion, clears the saved scene state and downloads the
		// default scene. register is reset here only when that request fails.
		if (register) {
			LocalFile.DeleteLastScene();
			App.lastSceneInfo = null;
			DiyParameter.ClearScene();

			Server.DefaultScene(delegate(ResultInfo<SceneInfo> result) {
				App.instance.DownDefaultScene(result.data);
			}, delegate(string fail) {
				register = false;
				MNP.ShowRadioMessage("提示", "获取默认场景失败！","确定",null);
			});
		}
	}

	IEnumerator WaitFixedUpdate()
	{
		yield return new WaitForFixedUpdate ();
		HidePanel (delegate() {
			Destroy(gameObject);
		});	
	}
}

/// <summary>
/// Serializable holders let each panel's widgets be assigned in the inspector.
/// </summary>
[System.Serializable]
public class UILogin{
	public UIInput phoneInput;
	public UIInput passwordInput;
	public UIButton loginBtn;
	public UIButton forgetBtn;
	public UIButton registerBtn;
}

[System.Serializable]
public class UIForgate{
	public UIInput phoneInput;
	public UIInput codeInput;
	public UIButton codeBtn;
	public UIButton nextBtn;
	public UIButton backBtn;
}

[System.Serializable]
public class UIResetPsw{
	public UIInput passwordInput;
	public UIButton resetBtn;
	public UIButton backBtn;
}

[System.Serializable]
public class UIRegister{
	public UIInput phoneInput;
	public UIInput passwordInput;
	public UIButton nextBtn;
	public UIButton loginBtn;
}

[System.Serializable]
public class UIVerCode{
	public UIInput codeInput;
	public UIButton getCodeBtn;
	public UIButton nextBtn;
	public UIButton backBtn;
	public UILabel codeTip;
	public UILabel timeTip;
}

[System.Serializable]
public class UIPerfect{
	public UIInput usernameInput;
	public UIInput companyInput;
	public UIButton backBtn;
	public GameObject itemObj;

	/// <summary>
	/// Filled at runtime by PerfectInit, in the same order as Server.categories.
	/// </summary>
	public List<UCCategorie> categories;

	public UIButton completeBtn;
}

[System.Serializable]
public class UICategorie{
	public UIButton backBtn;
	public GameObject itemObj;
	
	public List<UCCategorie> categories;
	
	public UIButton commitBtn;
}
