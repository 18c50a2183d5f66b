// Stands in for the product's web service: its store (accounts, products, cases, shares, orders),
// kept in DIR/db.json, the seed data read from Seed/*.json, and the console "gateway" for SMS and mail.
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace StandIn;

public class User
{
	public int Id, MainId, CountryId, Level;
	public string Mobile = "", Email = "", Pwd = "", Name = "", CompanyName = "", IndCategoryID = "", ServiceEndTime = "", DeviceId = "";
}

public class Prod
{
	public int ID, OwnerId, SourceId, Width, Height, Price, IsSdImage, IsSlab;
	public string Name = "", Place = "", Img = "", FilterInfo = "";
	public bool Locked;
}

public class Sample { public int ID, UserId, SceneId; public string Token = "", Img = "", Created = ""; }

public class Share
{
	public int ID, UserId, SampleId, SharedType, Platform;
	public string Kind = "", Token = "", Target = "", CreateTime = "", ProductIds = "", SceneName = "", HRange = "", VRange = "", Description = "", PicToken = "", Img = "";
}

public class Order { public string No = "", Channel = "", Created = ""; public int UserId, Fee; public bool Paid; }
public class Feedback { public int UserId; public string Content = "", Created = ""; public List<string> Pictures = new(); }

public class Db
{
	public int NextId = 1000;
	public List<User> Users = new();
	public Dictionary<string, int> Tokens = new();
	public Dictionary<string, string> Codes = new();
	public List<Prod> Products = new();
	public List<Sample> Samples = new();
	public List<Share> Shares = new();
	public List<Order> Orders = new();
	public List<Feedback> Feedbacks = new();
	public Dictionary<string, string> General = new();
	public Dictionary<int, string> LastPicture = new();
}

// Seed shapes (Seed/*.json)
public class Industry { public int IndCategoryID; public string IndCategoryCnName = "", IndCategoryEnName = ""; }
public class Filter { public int CategoryId, ParentId, level; public string CategoryNameCn = "", CategoryNameEn = "", Kind = ""; }
public class SeedProduct
{
	public int ID, Width, Height, Price, Ind, Catalog, Color, Size, IsSlab;
	public string Name = "", Place = "", Pattern = "";
	public bool Locked;
	public int[] Rgb = { 200, 200, 200 };
}
public class SeedPlane { public int id; public string cn = "", en = "", state = "Inside"; public float[] pos, rot, scale, center; }
public class SeedScene
{
	public int ID, Style, Space;
	public string Name = "";
	public bool Locked;
	public int[] Rgb = { 200, 200, 200 };
	public float[] Range = { -180, 180, -30, 40 };
	public List<SeedPlane> Planes = new();
}
public class Country { public int ID; public string Name = ""; }
public class VersionInfo { public string Version = "", Url = ""; }
public class Seed
{
	public List<Industry> Industries;
	public List<Filter> Filters;
	public List<SeedProduct> Products;
	public List<SeedScene> Scenes;
	public int DefaultScene;
	public List<Country> Countries;
	public VersionInfo Version;
}

public class Store
{
	public readonly string Dir, Files;
	public readonly Seed Seed;
	public Db Db;
	/// <summary>Every SMS and mail "sent" (also printed to the console), for tests to read codes from.</summary>
	public readonly List<string> Outbox = new();
	/// <summary>Chunked uploads in progress: key -> next expected byte.</summary>
	public readonly Dictionary<string, long> Uploads = new();

	public Store(string dir)
	{
		Dir = dir;
		Files = Path.Combine(dir, "files");
		Directory.CreateDirectory(Files);
		Seed = new Seed
		{
			Industries = Load<List<Industry>>("industries"), Filters = Load<List<Filter>>("filters"),
			Products = Load<List<SeedProduct>>("products"), Countries = Load<List<Country>>("countries"),
			Version = Load<VersionInfo>("version")
		};
		var scenes = Load<JsonElement>("scenes");
		Seed.DefaultScene = scenes.GetProperty("Default").GetInt32();
		Seed.Scenes = scenes.GetProperty("Scenes").Deserialize<List<SeedScene>>(StandInServer.Json);
		var db = Path.Combine(dir, "db.json");
		Db = File.Exists(db) ? JsonSerializer.Deserialize<Db>(File.ReadAllText(db), StandInServer.Json) : new Db();
		Generate.All(this);
	}

	static T Load<T>(string name)
	{
		using var st = Assembly.GetExecutingAssembly().GetManifestResourceStream("Seed." + name + ".json");
		return JsonSerializer.Deserialize<T>(st, StandInServer.Json);
	}

	public void Save() => File.WriteAllText(Path.Combine(Dir, "db.json"), JsonSerializer.Serialize(Db, StandInServer.Json));

	public int NewId() => ++Db.NextId;
	public static string NewToken() => Guid.NewGuid().ToString("N");
	public static string Now() => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
	public static string Hash(string pwd) => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(pwd ?? "")));

	public User UserById(int id) => Db.Users.Find(u => u.Id == id);
	public User UserByToken(string t) => Db.Tokens.TryGetValue(t, out var id) ? UserById(id) : null;
	public User UserByAccount(string a) => string.IsNullOrWhiteSpace(a) ? null :
		Db.Users.Find(u => u.Mobile == a.Trim() || string.Equals(u.Email, a.Trim(), StringComparison.OrdinalIgnoreCase));

	/// <summary>The SMS and mail gateway's stand-in: one console line per message.</summary>
	public void Send(string kind, string to, string text)
	{
		var line = $"[{kind}] to {to}: {text.Replace('\n', ' ')}";
		Outbox.Add(line);
		Console.WriteLine(line);
	}

	/// <summary>Local file behind a URL this server handed out (/files/...), or null.</summary>
	public string FileOf(string url)
	{
		if (string.IsNullOrEmpty(url)) return null;
		var path = Uri.TryCreate(url.Trim(), UriKind.Absolute, out var u) ? u.AbsolutePath : url.Trim();
		if (!path.StartsWith("/files/")) return null;
		var full = Path.GetFullPath(Path.Combine(Files, Uri.UnescapeDataString(path[7..])));
		return full.StartsWith(Files) && File.Exists(full) ? full : null;
	}

	public string Url(string b, string rel) => b + "/files/" + rel;
	public string PathOf(string rel)
	{
		var p = Path.Combine(Files, rel);
		Directory.CreateDirectory(Path.GetDirectoryName(p));
		return p;
	}
}
