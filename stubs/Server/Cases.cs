// Stands in for the product's web service: cases (samples) with their JSON and pictures, share records
// and their link pages, 3-D scene shares (six cube faces), and the SMS / e-mail sending (printed).
using System.Net;
using System.Text.Json;

namespace StandIn;

public partial class Api
{
	static readonly string[] Platforms = { "", "QQ", "微信 WeChat", "朋友圈 Moments", "短信 SMS", "邮件 E-mail", "链接 URL", "复制链接 Copy link", "二维码 QR code" };

	string CaseFile(int id) => Path.Combine(Directory.CreateDirectory(Path.Combine(s.Dir, "cases")).FullName, id + ".json");
	string ClientInfo(Sample c) => File.Exists(CaseFile(c.ID)) ? File.ReadAllText(CaseFile(c.ID)) : "";

	Sample NewSample(Req r, int sceneId, string clientInfo)
	{
		var c = new Sample { ID = s.NewId(), UserId = r.User.Id, SceneId = sceneId, Token = Store.NewToken(), Created = Store.Now() };
		c.Img = "c" + c.ID;
		File.WriteAllText(CaseFile(c.ID), clientInfo ?? "");
		s.Db.Samples.Add(c);
		return c;
	}

	Share NewShare(Req r, string kind)
	{
		var sh = new Share { ID = s.NewId(), UserId = r.User.Id, Kind = kind, Token = Store.NewToken(), CreateTime = Store.Now() };
		s.Db.Shares.Add(sh);
		return sh;
	}

	/// <summary>The scene id inside a case JSON (sceneInfo.ID), or -1.</summary>
	static int SceneOf(string clientInfo)
	{
		try { return JsonDocument.Parse(clientInfo).RootElement.GetProperty("sceneInfo").GetProperty("ID").GetInt32(); }
		catch { return -1; }
	}

	void CaseCalls()
	{
		On("Sample/PostAddSample", true, r =>
		{
			var c = NewSample(r, r["sceneId"] == "" ? -1 : r.Int("sceneId"), r["clientInfo"]);
			return Ok(new { Url = "", UrlToken = c.Token }, "案例已保存 / Case saved");
		});
		On("Sample/PostUploadSample", true, r =>
		{
			var f = r.File("images") ?? r.File();
			if (f == null) return Fail("没有图片 / No picture");
			var token = r["urlToken"];
			var c = s.Db.Samples.Find(x => x.Token == token && x.UserId == r.User.Id);
			var shares = s.Db.Shares.Where(x => x.Token == token && x.UserId == r.User.Id).ToList();
			if (c == null && shares.Count == 0) return Fail("案例不存在 / No such case");
			var bytes = r.Bytes(f);
			var img = Img.Decode(bytes);
			var rel = "Sample/" + (c?.Img ?? "s" + shares[0].ID);
			if (img != null) img.SaveSizes(s, rel);
			else foreach (var z in "SMB") File.WriteAllBytes(s.PathOf(rel + z + ".jpg"), bytes);
			foreach (var sh in shares) sh.Img = rel;
			return Ok(null, "图片已上传 / Picture uploaded");
		});
		On("Sample/PostSamples", true, r => Ok(s.Db.Samples.Where(c => c.UserId == r.User.Id).OrderByDescending(c => c.ID)
			.Select(c => new { c.ID, CaseImage = s.Url(r.Base, "Sample/" + c.Img + "S.jpg"), c.SceneId, ClientInfo = ClientInfo(c) }).ToList()));
		On("Sample/PostSampleInfo", true, r =>
		{
			var c = s.Db.Samples.Find(x => x.ID == r.Int("sampleId") && x.UserId == r.User.Id);
			return c == null ? Fail("案例不存在 / No such case") : Ok(ClientInfo(c));
		});
		On("Sample/PostDeleteSamples", true, r =>
		{
			var ids = Ids(r["caseIds"]);
			var gone = s.Db.Samples.Where(c => c.UserId == r.User.Id && ids.Contains(c.ID)).ToList();
			if (gone.Count == 0) return Fail("没有可删除的案例 / No case to delete");
			foreach (var c in gone) { s.Db.Samples.Remove(c); File.Delete(CaseFile(c.ID)); }
			return Ok(null, $"已删除 {gone.Count} 个案例 / {gone.Count} case(s) deleted");
		});
		On("Sample/PostShareSample", true, r =>
		{
			var sh = NewShare(r, "sample");
			sh.SharedType = r.Int("sharedType"); sh.Platform = r.Int("sharedPlatform"); sh.Target = r["sharedTarget"];
			sh.SceneName = r["sceneName"]; sh.HRange = r["horizontalRange"]; sh.VRange = r["verticalRange"];
			sh.Description = r["sceneDescription"]; sh.PicToken = r["picToken"];
			var c = s.Db.Samples.Find(x => x.ID == r.Int("sampleId") && x.UserId == r.User.Id);
			if (r.Int("isAutoSaved") == 1)
			{
				// Saved as a new case; the picture sent with SampleToken becomes its picture.
				c = NewSample(r, SceneOf(r["clientInfo"]), r["clientInfo"]);
				c.Token = sh.Token;
			}
			sh.SampleId = c?.ID ?? 0;
			if (c != null && File.Exists(s.PathOf("Sample/" + c.Img + "B.jpg"))) sh.Img = "Sample/" + c.Img;
			return Ok(new { Url = r.Base + "/share/" + sh.Token, SampleToken = sh.Token }, "分享成功 / Shared");
		});
		On("Sample/PostSharedList", true, r => Ok(s.Db.Shares.Where(x => x.Kind == "sample" && x.SampleId == r.Int("sampleId") && x.UserId == r.User.Id)
			.OrderByDescending(x => x.ID)
			.Select(x => new { x.CreateTime, Platform = x.Platform > 0 && x.Platform < Platforms.Length ? Platforms[x.Platform] : x.Platform.ToString(), SharedTarget = x.Target })
			.ToList()));
		On("Scene/PostShareScene", true, r =>
		{
			var sh = NewShare(r, "scene");
			sh.SceneName = r["sceneName"]; sh.HRange = r["horizontalRange"]; sh.VRange = r["verticalRange"]; sh.PicToken = sh.Token;
			return Ok(new { Url = r.Base + "/share/" + sh.Token }, "分享成功 / Shared");
		});
		On("Scene/PostUploadShareScene", true, r =>
		{
			var token = r["urlToken"].Trim();
			if (token == "" || token.Any(ch => !char.IsLetterOrDigit(ch) && ch != '_')) return Fail("参数错误 / Bad urlToken");
			int n = 0;
			foreach (var face in new[] { "BK", "RT", "FR", "LF", "DN", "UP" })
				if (r.File(face) is IFormFile f) { File.WriteAllBytes(s.PathOf($"Share/{token}/{face}.jpg"), r.Bytes(f)); n++; }
			return n < 6 ? Fail("需要六张图片 / Six pictures are needed") : Ok(null, "场景已上传 / Scene uploaded");
		});
		On("Message/PostSendShortMessage", true, r =>
		{
			if (!IsMobile(r["mobile"].Trim())) return Fail("手机号码格式错误 / Invalid mobile number");
			s.Send("SMS", r["mobile"].Trim(), r["sendBody"]);
			return Ok(null, "短信已发送 / SMS sent");
		});
		On("Message/PostSendEmail", true, r =>
		{
			if (!IsEmail(r["email"].Trim())) return Fail("邮箱格式错误 / Invalid e-mail address");
			s.Send("Mail", r["email"].Trim(), r["sendSubject"] + ": " + r["sendBody"]);
			return Ok(r["email"].Trim(), "邮件已发送 / E-mail sent");
		});
	}

	/// <summary>The page a share link opens: the shared pictures.</summary>
	public string SharePage(string b, string token)
	{
		lock (s)
		{
			var sh = s.Db.Shares.Find(x => x.Token == token);
			if (sh == null) return "<p>分享不存在 / No such share</p>";
			var pics = new List<string>();
			if (sh.Kind == "product")
				pics.AddRange(Ids(sh.ProductIds).Select(i => builtIn.Concat(s.Db.Products).FirstOrDefault(p => p.ID == i))
					.Where(p => p != null).Select(p => s.Url(b, "CropImage/" + p.Img + "B.jpg")));
			if (sh.Img != "") pics.Add(s.Url(b, sh.Img + "B.jpg"));
			foreach (var face in new[] { "BK", "RT", "FR", "LF", "DN", "UP" })
				if (sh.PicToken != "" && File.Exists(Path.Combine(s.Files, "Share", sh.PicToken, face + ".jpg"))) pics.Add(s.Url(b, $"Share/{sh.PicToken}/{face}.jpg"));
			return $"<html><body><h3>{WebUtility.HtmlEncode(sh.SceneName)}</h3><p>{WebUtility.HtmlEncode(sh.Description)}</p>"
				+ string.Concat(pics.Select(p => $"<img src=\"{p}\" style=\"max-width:100%\"><br>")) + "</body></html>";
		}
	}
}
