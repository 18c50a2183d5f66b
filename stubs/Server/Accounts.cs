// Stands in for the product's web service: accounts (phone or e-mail, password, security codes,
// tokens, device id, profile, industries, sub-accounts, level upgrade).
using System.Text.RegularExpressions;

namespace StandIn;

public partial class Api
{
	/// <summary>Users who passed Validate (forgotten password) and may set a password by userId once.</summary>
	readonly HashSet<int> resetAllowed = new();

	static bool IsMobile(string m) => Regex.IsMatch(m ?? "", @"^1\d{10}$");
	static bool IsEmail(string e) => Regex.IsMatch(e ?? "", @"^[^@\s]+@[^@\s]+\.[^@\s]+$");

	/// <summary>
	/// A sub-account (MainId not 0) reports its main account's level and service end, and takes the
	/// main account's industries when its own IndCategoryID is empty. If the main id does not
	/// resolve, the user's own values are used. Example: sub-account 7 with MainId 3 and no
	/// industries gets UserLevel and IndCategoryID from user 3.
	/// </summary>
	object LoginInfo(User u, string token)
	{
		var main = u.MainId != 0 ? s.UserById(u.MainId) ?? u : u;
		return new { UserId = u.Id, Token = token, MainUserId = u.MainId, UserLevel = main.Level, IndCategoryID = u.IndCategoryID != "" ? u.IndCategoryID : main.IndCategoryID, main.ServiceEndTime };
	}

	object UserInfo(User u) => new { u.Name, u.CompanyName, u.Mobile, u.Email };

	/// <summary>
	/// Each call adds a fresh token and leaves the older ones in s.Db.Tokens, so earlier sessions
	/// of the same user still resolve. An empty deviceId keeps the stored one.
	/// </summary>
	string NewLogin(User u, string deviceId)
	{
		if (!string.IsNullOrEmpty(deviceId)) u.DeviceId = deviceId;
		var t = Store.NewToken();
		s.Db.Tokens[t] = u.Id;
		return t;
	}

	/// <summary>
	/// Compares against the last code stored for that mobile and trims only the submitted code. An
	/// empty code fails, and so does a mobile with no stored code. The code is not removed here;
	/// routes that consume it remove it themselves.
	/// </summary>
	bool CodeOk(string mobile, string code) =>
		!string.IsNullOrEmpty(code) && s.Db.Codes.TryGetValue(mobile ?? "", out var c) && c == code.Trim();

	User NewUser(string mobile, string email, string pwd, int mainId = 0, string name = "")
	{
		var u = new User { Id = s.NewId(), MainId = mainId, Mobile = mobile ?? "", Email = email ?? "", Pwd = Store.Hash(pwd), Name = name ?? "" };
		s.Db.Users.Add(u);
		return u;
	}

	Reply Login(string account, string pwd, string deviceId)
	{
		var u = s.UserByAccount(account);
		if (u == null) return Fail("账号未注册 / Account not registered");
		if (u.Pwd != Store.Hash(pwd)) return Fail("密码错误 / Wrong password");
		return Ok(LoginInfo(u, NewLogin(u, deviceId)), "登录成功 / Logged in");
	}

	Reply Registered(string account)
	{
		bool reg = s.UserByAccount(account) != null;
		return Ok(new { Registered = reg }, reg ? "该账号已注册 / This account is already registered" : "该账号未注册 / This account is not registered");
	}

	/// <summary>
	/// Shared by the four sub-account routes, and only a main account (MainId 0) may use it. Adding
	/// needs an unused account and originPwd, and links the new user to the caller. Editing needs a
	/// sub-account owned by the caller, and changes only the name or password fields that are sent
	/// non-empty.
	/// </summary>
	Reply SubUser(Req r, string account, bool byEmail, bool add)
	{
		if (r.User.MainId != 0) return Fail("子账号不能管理子账号 / A sub-account cannot manage sub-accounts");
		if (byEmail ? !IsEmail(account) : !IsMobile(account)) return Fail("账号格式错误 / Invalid account");
		var sub = s.UserByAccount(account);
		if (add)
		{
			if (sub != null) return Fail("该账号已注册 / This account is already registered");
			if (string.IsNullOrEmpty(r["originPwd"])) return Fail("请输入密码 / Please enter a password");
			NewUser(byEmail ? "" : account, byEmail ? account : "", r["originPwd"], r.User.Id, r["userName"]);
			return Ok(null, "子账号已添加 / Sub-account added");
		}
		if (sub == null || sub.MainId != r.User.Id) return Fail("子账号不存在 / No such sub-account");
		if (!string.IsNullOrEmpty(r["userName"])) sub.Name = r["userName"];
		if (!string.IsNullOrEmpty(r["originPwd"])) sub.Pwd = Store.Hash(r["originPwd"]);
		return Ok(null, "子账号已修改 / Sub-account updated");
	}

	void AccountCalls()
	{
		On("User/PostLogin", false, r => Login(r["mobile"], r["pwd"], r["deviceId"]));
		On("User/PostLoginByEmail", false, r => Login(r["email"], r["pwd"], r["deviceId"]));
		On("User/PostCheckResigtration", false, r => Registered(r["mobile"]));
		On("User/PostCheckResigtrationByEmail", false, r => Registered(r["email"]));
		// Type 1 requires an unregistered number and type 4 a registered one; any other type skips
		// both checks. The six-digit code overwrites any earlier code for this number, so only the
		// latest one passes CodeOk.
		On("User/PostSecurityCode", false, r =>
		{
			var m = r["mobile"].Trim();
			if (!IsMobile(m)) return Fail("手机号码格式错误 / Invalid mobile number");
			bool reg = s.UserByAccount(m) != null;
			if (r.Int("type") == 1 && reg) return Fail("该手机号已注册 / This mobile number is already registered");
			if (r.Int("type") == 4 && !reg) return Fail("该手机号未注册 / This mobile number is not registered");
			var code = Random.Shared.Next(100000, 1000000).ToString();
			s.Db.Codes[m] = code;
			s.Send("SMS", m, "code " + code);
			return Ok(null, "验证码已发送 / Code sent");
		});
		// The code is checked but kept. The permit put in resetAllowed is what lets
		// PostEditPassword accept a request that carries only a userId.
		On("User/PostValidate", false, r =>
		{
			var u = s.UserByAccount(r["mobile"]);
			if (u == null) return Fail("该手机号未注册 / This mobile number is not registered");
			if (!CodeOk(u.Mobile, r["code"])) return Fail("验证码错误 / Wrong code");
			resetAllowed.Add(u.Id);
			return Ok(new { UserId = u.Id }, "验证成功 / Verified");
		});
		// The first non-empty field among email, mobile and userId picks the proof: the old
		// password, a security code (removed once used), or a PostValidate permit. Remove both
		// tests for the permit and spends it, so a second reset by userId needs another
		// PostValidate.
		On("User/PostEditPassword", false, r =>
		{
			if (string.IsNullOrEmpty(r["pwd"])) return Fail("请输入密码 / Please enter a password");
			User u;
			if (!string.IsNullOrEmpty(r["email"]))
			{
				u = s.UserByAccount(r["email"]);
				if (u == null) return Fail("账号未注册 / Account not registered");
				if (u.Pwd != Store.Hash(r["oldPwd"])) return Fail("原密码错误 / Wrong old password");
			}
			else if (!string.IsNullOrEmpty(r["mobile"]))
			{
				u = s.UserByAccount(r["mobile"]);
				if (u == null) return Fail("该手机号未注册 / This mobile number is not registered");
				if (!CodeOk(u.Mobile, r["code"])) return Fail("验证码错误 / Wrong code");
				s.Db.Codes.Remove(u.Mobile);
			}
			else
			{
				u = s.UserById(r.Int("userId"));
				if (u == null || !resetAllowed.Remove(u.Id)) return Fail("请先验证手机号 / Please verify your mobile number first");
			}
			u.Pwd = Store.Hash(r["pwd"]);
			return Ok(null, "密码修改成功 / Password changed");
		});
		On("User/PostPasswordByEmail", false, r =>
		{
			var u = s.UserByAccount(r["email"]);
			if (u == null || u.Email == "") return Fail("该邮箱未注册 / This e-mail is not registered");
			// The new password is the first eight characters of a fresh token. It replaces the
			// stored hash before the mail is sent.
			var pwd = Store.NewToken()[..8];
			u.Pwd = Store.Hash(pwd);
			s.Send("Mail", u.Email, "Your new password / 您的新密码: " + pwd);
			return Ok(null, "新密码已发送到您的邮箱 / A new password has been sent to your e-mail");
		});
		// Checks run in this order: format, number not yet registered, code, password. The code is
		// removed only after all of them pass, so a request with an empty password leaves the code
		// usable.
		On("User/PostRegister", false, r =>
		{
			var m = r["account"].Trim();
			if (!IsMobile(m)) return Fail("手机号码格式错误 / Invalid mobile number");
			if (s.UserByAccount(m) != null) return Fail("该手机号已注册 / This mobile number is already registered");
			if (!CodeOk(m, r["code"])) return Fail("验证码错误 / Wrong code");
			if (string.IsNullOrEmpty(r["pwd"])) return Fail("请输入密码 / Please enter a password");
			s.Db.Codes.Remove(m);
			var u = NewUser(m, "", r["pwd"]);
			return Ok(LoginInfo(u, NewLogin(u, r["deviceId"])), "注册成功 / Registered");
		});
		On("User/PostRegisterByEmail", false, r =>
		{
			var e = r["account"].Trim();
			if (!IsEmail(e)) return Fail("邮箱格式错误 / Invalid e-mail address");
			if (s.UserByAccount(e) != null) return Fail("该邮箱已注册 / This e-mail is already registered");
			if (string.IsNullOrEmpty(r["pwd"])) return Fail("请输入密码 / Please enter a password");
			var u = NewUser("", e, r["pwd"]);
			return Ok(LoginInfo(u, NewLogin(u, r["deviceId"])), "注册成功 / Registered");
		});
		On("User/PostDeviceId", false, r =>
		{
			var u = s.UserByAccount(r["account"]);
			return u == null ? Fail("账号未注册 / Account not registered") : Ok(u.DeviceId);
		});
		On("User/PostIndCategories", false, r => Ok(s.Seed.Industries));

		// A mobile is stored only when the user has none yet and the new one is valid and
		// unregistered; otherwise it is left as it was without an error. Name, company and
		// industries are always overwritten, even with empty text. The reply reuses the caller's
		// token.
		On("User/PostEditUserInfo", true, r =>
		{
			var u = r.User;
			var m = r["mobile"].Trim();
			if (u.Mobile == "" && IsMobile(m) && s.UserByAccount(m) == null) u.Mobile = m;
			u.Name = r["name"].Trim(); u.CompanyName = r["companyName"].Trim(); u.IndCategoryID = r["indCategoryId"].Trim();
			return Ok(LoginInfo(u, r.Token), "资料已保存 / Profile saved");
		});
		On("User/PostEditUserInfoByEmail", true, r =>
		{
			var u = r.User;
			var e = r["email"].Trim();
			if (u.Email == "" && IsEmail(e) && s.UserByAccount(e) == null) u.Email = e;
			u.Name = r["name"].Trim(); u.CompanyName = r["companyName"].Trim(); u.IndCategoryID = r["indCategoryId"].Trim();
			u.CountryId = r.Int("CountryId");
			return Ok(LoginInfo(u, r.Token), "资料已保存 / Profile saved");
		});
		On("User/PostUserInfo", true, r => Ok(UserInfo(r.User)));
		On("User/PostEditMobile", true, r =>
		{
			var m = r["mobile"].Trim();
			if (!IsMobile(m)) return Fail("手机号码格式错误 / Invalid mobile number");
			// The change is blocked only when another user holds the number; the caller's own
			// current number passes.
			if (s.UserByAccount(m) is User o && o != r.User) return Fail("该手机号已注册 / This mobile number is already registered");
			if (!CodeOk(m, r["code"])) return Fail("验证码错误 / Wrong code");
			s.Db.Codes.Remove(m);
			r.User.Mobile = m;
			return Ok(null, "手机号已修改 / Mobile number changed");
		});
		On("User/PostEditEmail", true, r =>
		{
			var e = r["email"].Trim();
			if (!IsEmail(e)) return Fail("邮箱格式错误 / Invalid e-mail address");
			if (s.UserByAccount(e) is User o && o != r.User) return Fail("该邮箱已注册 / This e-mail is already registered");
			r.User.Email = e;
			return Ok(null, "邮箱已修改 / E-mail changed");
		});
		On("User/PostEditName", true, r => { r.User.Name = r["name"].Trim(); return Ok(null, "姓名已修改 / Name changed"); });
		On("User/PostEditCompanyName", true, r => { r.User.CompanyName = r["companyName"].Trim(); return Ok(null, "公司名称已修改 / Company name changed"); });
		On("User/PostEditIndCategories", true, r => { r.User.IndCategoryID = r["indCategoryId"].Trim(); return Ok(null, "行业已修改 / Industries changed"); });

		On("User/PostSubUsers", true, r =>
		{
			var main = r.Main(s);
			// Lists each user whose MainId is the id of r.Main(s). The account shown is the
			// mobile, or the e-mail when there is no mobile, and every row carries the main
			// account's service end.
			return Ok(s.Db.Users.Where(u => u.MainId == main.Id)
				.Select(u => new { Account = u.Mobile != "" ? u.Mobile : u.Email, UserName = u.Name, main.ServiceEndTime }).ToList());
		});
		On("User/PostAddSubUser", true, r => SubUser(r, r["mobile"].Trim(), false, true));
		On("User/PostAddSubUserByEmail", true, r => SubUser(r, r["email"].Trim(), true, true));
		On("User/PostEditSubUser", true, r => SubUser(r, r["mobile"].Trim(), false, false));
		On("User/PostEditSubUserByEmail", true, r => SubUser(r, r["email"].Trim(), true, false));
		On("User/PostDeleteSubUser", true, r =>
		{
			// A sub-account named by userId (or by mobile/email), or the calling sub-account itself.
			var sub = s.UserById(r.Int("userId"));
			if (sub == null || sub.MainId == 0) sub = s.UserByAccount(r["mobile"] != "" ? r["mobile"] : r["email"]);
			if (sub == null && r.User.MainId != 0) sub = r.User;
			// The target must be a sub-account, and either the caller itself or one owned by the
			// caller. So a main account can delete its own sub-accounts, and a sub-account can
			// delete only itself.
			if (sub == null || sub.MainId == 0 || (sub != r.User && sub.MainId != r.User.Id)) return Fail("子账号不存在 / No such sub-account");
			s.Db.Users.Remove(sub);
			// Removing every token that maps to the deleted id ends its open sessions.
			foreach (var t in s.Db.Tokens.Where(t => t.Value == sub.Id).ToList()) s.Db.Tokens.Remove(t.Key);
			return Ok(null, "子账号已删除 / Sub-account deleted");
		});

		On("User/PostUpgrade", true, r =>
		{
			var main = r.Main(s);
			// Any paid order of the main account is enough, and the check leaves the orders
			// unchanged.
			if (!s.Db.Orders.Any(o => o.UserId == main.Id && o.Paid)) return Fail("订单尚未支付，无法升级 / The order is not paid; cannot upgrade");
			// A requested level of 0 or below becomes 1. The service then ends one year from
			// today, written as yyyy-MM-dd.
			main.Level = Math.Max(1, r.Int("level"));
			main.ServiceEndTime = DateTime.Now.AddYears(1).ToString("yyyy-MM-dd");
			return Ok(null, "升级成功 / Upgraded");
		});
	}
}
