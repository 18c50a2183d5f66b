// Stands in for the product's web service: scenes (bundle and thumbnail URLs), versions, countries,
// feedback, and pay orders (created, never paid).
using System.Security.Cryptography;
using System.Text;

namespace StandIn;

public partial class Api
{
	object SceneOut(SeedScene sc, Req r) => new
	{
		sc.ID, sc.Name, IsLocked = sc.Locked && r.Main(s).Level == 0,
		Thumb = s.Url(r.Base, $"scenes/scene{sc.ID}_thumb.jpg"),
		UrlIos = s.Url(r.Base, $"scenes/scene{sc.ID}_ios.unity3d"),
		UrlAndroid = s.Url(r.Base, $"scenes/scene{sc.ID}_android.unity3d"),
		UrlPc = s.Url(r.Base, $"scenes/scene{sc.ID}_pc.unity3d"),
		sc.Style, sc.Space
	};

	static int[] VersionParts(string v) => (v ?? "").TrimStart('v', 'V').Split('.').Select(x => int.TryParse(x, out var i) ? i : 0).Concat(new[] { 0, 0, 0 }).Take(3).ToArray();

	Order NewOrder(Req r, string channel)
	{
		var o = new Order { No = channel + DateTime.Now.ToString("yyyyMMddHHmmss") + Random.Shared.Next(1000, 10000), Channel = channel, UserId = r.Main(s).Id, Fee = 9900, Created = Store.Now() };
		s.Db.Orders.Add(o);
		return o;
	}

	static string Sign(params string[] parts) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(string.Join("&", parts))));

	void SceneCalls()
	{
		On("Scene/PostScenes", true, r => Ok(s.Seed.Scenes.Select(sc => SceneOut(sc, r)).ToList()));
		On("Scene/PostDefaultScene", true, r => Ok(SceneOut(s.Seed.Scenes.Find(sc => sc.ID == s.Seed.DefaultScene) ?? s.Seed.Scenes[0], r)));
		On("Version/PostCurVersion", false, r => Ok(new { s.Seed.Version.Version, Url = r.Base + s.Seed.Version.Url }));
		On("Version/PostCheckVersion", false, r =>
		{
			var cur = VersionParts(s.Seed.Version.Version);
			var app = VersionParts(r["version"]);
			bool newer = cur[0] * 1000000 + cur[1] * 1000 + cur[2] > app[0] * 1000000 + app[1] * 1000 + app[2];
			return newer ? Ok(r.Base + s.Seed.Version.Url, $"发现新版本 {s.Seed.Version.Version} / New version {s.Seed.Version.Version} available")
				: Ok(null, "当前已是最新版本 / This is the latest version");
		});
		On("Region/PostCountry", false, r => Ok(s.Seed.Countries));
		On("Feedback/PostAddFeedback", true, r =>
		{
			if (r["content"].Trim() == "") return Fail("请输入反馈内容 / Please enter your feedback");
			var pics = r["clientId"].Split(',', StringSplitOptions.RemoveEmptyEntries).Select(id => s.Db.General.GetValueOrDefault(id.Trim())).Where(u => u != null).ToList();
			s.Db.Feedbacks.Add(new Feedback { UserId = r.User.Id, Content = r["content"], Pictures = pics, Created = Store.Now() });
			s.Send("Feedback", "service", $"user {r.User.Id}: {r["content"]} ({pics.Count} picture(s))");
			return Ok(null, "反馈提交成功 / Feedback submitted");
		});
		On("Pay/UnifiedOrder", true, r =>
		{
			var o = NewOrder(r, "W");
			string nonce = Store.NewToken(), prepay = "wx" + o.No, ts = DateTimeOffset.Now.ToUnixTimeSeconds().ToString();
			return Ok(new { appid = "wx-standin", nonce_str = nonce, mch_id = "standin", prepay_id = prepay, timestamp = ts, sign = Sign("wx-standin", nonce, prepay, ts) }, "订单已创建 / Order created");
		});
		On("Pay/AliPayOrder", true, r =>
		{
			var o = NewOrder(r, "A");
			return Ok(new
			{
				partner = "standin-partner", seller_id = "pay@standin.example", out_trade_no = o.No, subject = "升级会员 / Upgrade",
				body = "一年服务 / One year of service", total_fee = (o.Fee / 100.0).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture),
				notify_url = r.Base + "/pay/notify", payment_type = "1", _input_charset = "utf-8"
			}, "订单已创建 / Order created");
		});
		On("Pay/QueryOrder", true, r =>
		{
			var o = s.Db.Orders.Find(x => x.No == r["out_trade_no"] && x.UserId == r.Main(s).Id);
			return o == null ? Fail("订单不存在 / No such order") : Ok(o.Paid ? 1 : 0, o.Paid ? "已支付 / Paid" : "未支付 / Not paid");
		});
	}
}
