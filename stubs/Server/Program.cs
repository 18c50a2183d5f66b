// Stands in for the product's web service: builds the app, routes /api/{version}/{Controller}/{Action}
// (with or without a leading login token) to the handlers, and serves the stored files.
using System.Text.Encodings.Web;
using System.Text.Json;
using Microsoft.Extensions.FileProviders;

namespace StandIn;

public static class StandInServer
{
	public static readonly JsonSerializerOptions Json = new JsonSerializerOptions
	{
		PropertyNamingPolicy = null, IncludeFields = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
	};

	public static void Main(string[] args) => Create(args).Run();

	/// <summary>Builds the app: args "--urls URL --data DIR". All state lives in the Store of this app.</summary>
	public static WebApplication Create(string[] args)
	{
		var builder = WebApplication.CreateBuilder(args);
		builder.Logging.SetMinimumLevel(LogLevel.Warning);
		var store = new Store(Path.GetFullPath(builder.Configuration["data"] ?? "server-data"));
		builder.Services.AddSingleton(store);
		var app = builder.Build();
		var api = new Api(store);
		app.UseStaticFiles(new StaticFileOptions
		{
			FileProvider = new PhysicalFileProvider(store.Files), RequestPath = "/files",
			ServeUnknownFileTypes = true, DefaultContentType = "application/octet-stream"
		});
		app.MapPost("/api/{version}/{controller}/{action}", (HttpContext c, string controller, string action) => api.Handle(c, null, controller, action));
		app.MapPost("/{token}/api/{version}/{controller}/{action}", (HttpContext c, string token, string controller, string action) => api.Handle(c, token, controller, action));
		app.MapGet("/share/{token}", (HttpContext c, string token) => Results.Content(api.SharePage(Api.BaseOf(c), token), "text/html; charset=utf-8"));
		app.MapGet("/download", () => Results.Text("Stand-in download page: current version " + store.Seed.Version.Version));
		return app;
	}
}

/// <summary>The reply body every call gets: {"success":..,"message":..,"data":..}.</summary>
public record Reply(bool success, string message, object data);

/// <summary>One call: its form, the logged-in user (token calls), and the base URL for absolute links.</summary>
public class Req
{
	public IFormCollection Form;
	public User User;
	public string Base, Token;
	public string this[string key] => Form.TryGetValue(key, out var v) ? v.ToString() : "";
	public int Int(string key) => int.TryParse(this[key], out var n) ? n : 0;
	public IFormFile File(string name = null) => Form.Files.Count == 0 ? null : name == null ? Form.Files[0] : Form.Files.GetFile(name);
	public byte[] Bytes(IFormFile f) { using var ms = new MemoryStream(); f.CopyTo(ms); return ms.ToArray(); }
	public User Main(Store s) => User.MainId != 0 ? s.UserById(User.MainId) : User;
}

public partial class Api
{
	readonly Store s;
	readonly Dictionary<string, (bool token, Func<Req, Reply> run)> calls = new();

	public Api(Store store)
	{
		s = store;
		AccountCalls(); CatalogueCalls(); CaseCalls(); PictureCalls(); SceneCalls();
	}

	void On(string path, bool token, Func<Req, Reply> run) => calls[path.ToLowerInvariant()] = (token, run);

	public static Reply Ok(object data = null, string msg = "成功 / Success") => new Reply(true, msg, data);
	public static Reply Fail(string msg) => new Reply(false, msg, null);
	public static string BaseOf(HttpContext c) => c.Request.Scheme + "://" + c.Request.Host;

	public async Task<IResult> Handle(HttpContext c, string token, string controller, string action)
	{
		var r = new Req { Base = BaseOf(c) };
		r.Form = c.Request.HasFormContentType ? await c.Request.ReadFormAsync() : new FormCollection(new());
		Reply reply;
		lock (s)
		{
			if (!calls.TryGetValue((controller + "/" + action).ToLowerInvariant(), out var call))
				reply = Fail("未知接口 / Unknown call: " + controller + "/" + action);
			else if ((r.Token = token) != null && (r.User = s.UserByToken(token)) == null)
				reply = Fail("登录已失效，请重新登录 / Login expired, please log in again");
			else if (call.token && r.User == null)
				reply = Fail("请先登录 / Please log in first");
			else
			{
				try { reply = call.run(r); }
				catch (Exception e) { reply = Fail("服务器错误 / Server error: " + e.Message); }
				s.Save();
			}
		}
		return Results.Json(reply, StandInServer.Json);
	}
}
