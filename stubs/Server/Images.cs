// Stands in for the product's web service: picture work (decode with StbImageSharp, encode with
// StbImageWriteSharp, crop, scale, join side by side) and the files generated at startup
// (seed product pictures in three sizes, scene bundles for each platform, scene thumbnails).
using System.Text.Json;
using System.Text.Json.Nodes;
using StbImageSharp;
using StbImageWriteSharp;
using ReadComponents = StbImageSharp.ColorComponents;
using WriteComponents = StbImageWriteSharp.ColorComponents;

namespace StandIn;

/// <summary>An RGB picture, 3 bytes a pixel, rows top to bottom.</summary>
public class Img
{
	public int W, H;
	public byte[] Px;
	public Img(int w, int h) { W = w; H = h; Px = new byte[w * h * 3]; }

	public static Img Decode(byte[] bytes)
	{
		try
		{
			var r = ImageResult.FromMemory(bytes, ReadComponents.RedGreenBlue);
			return new Img(r.Width, r.Height) { Px = r.Data };
		}
		catch { return null; }
	}

	public static Img Load(string path) => path == null ? null : Decode(File.ReadAllBytes(path));

	public byte[] Jpg(int quality = 90)
	{
		using var ms = new MemoryStream();
		new ImageWriter().WriteJpg(Px, W, H, WriteComponents.RedGreenBlue, ms, quality);
		return ms.ToArray();
	}

	public byte[] Png()
	{
		using var ms = new MemoryStream();
		new ImageWriter().WritePng(Px, W, H, WriteComponents.RedGreenBlue, ms);
		return ms.ToArray();
	}

	public void Set(int x, int y, int r, int g, int b)
	{
		int i = (y * W + x) * 3;
		Px[i] = (byte)Math.Clamp(r, 0, 255); Px[i + 1] = (byte)Math.Clamp(g, 0, 255); Px[i + 2] = (byte)Math.Clamp(b, 0, 255);
	}

	/// <summary>The part at x, y (top-left origin) of size w × h, clamped to the picture.</summary>
	public Img Crop(int x, int y, int w, int h)
	{
		x = Math.Clamp(x, 0, W - 1); y = Math.Clamp(y, 0, H - 1);
		w = Math.Clamp(w, 1, W - x); h = Math.Clamp(h, 1, H - y);
		var o = new Img(w, h);
		for (int j = 0; j < h; j++) Array.Copy(Px, ((y + j) * W + x) * 3, o.Px, j * w * 3, w * 3);
		return o;
	}

	public Img Resize(int w, int h)
	{
		var o = new Img(Math.Max(1, w), Math.Max(1, h));
		for (int j = 0; j < o.H; j++)
			for (int i = 0; i < o.W; i++)
				Array.Copy(Px, ((j * H / o.H) * W + i * W / o.W) * 3, o.Px, (j * o.W + i) * 3, 3);
		return o;
	}

	/// <summary>Scaled down so the longer side is at most max (never scaled up).</summary>
	public Img Fit(int max) => Math.Max(W, H) <= max ? this : W >= H ? Resize(max, H * max / W) : Resize(W * max / H, max);

	/// <summary>Pictures joined left to right, each scaled to the smallest height among them.</summary>
	public static Img SideBySide(List<Img> list)
	{
		int h = list.Min(i => i.H);
		var scaled = list.Select(i => i.H == h ? i : i.Resize(i.W * h / i.H, h)).ToList();
		var o = new Img(scaled.Sum(i => i.W), h);
		int x0 = 0;
		foreach (var p in scaled)
		{
			for (int j = 0; j < h; j++) Array.Copy(p.Px, j * p.W * 3, o.Px, (j * o.W + x0) * 3, p.W * 3);
			x0 += p.W;
		}
		return o;
	}

	/// <summary>Whether the picture is taken as 1 px = 1 mm (sizes shown and prefilled): both sides at least 600 px.</summary>
	public int IsSd => W >= 600 && H >= 600 ? 1 : 0;

	/// <summary>Writes rel + "S.jpg", "M.jpg", "B.jpg" (longer side 200, 512, 1024).</summary>
	public void SaveSizes(Store s, string rel)
	{
		File.WriteAllBytes(s.PathOf(rel + "S.jpg"), Fit(200).Jpg());
		File.WriteAllBytes(s.PathOf(rel + "M.jpg"), Fit(512).Jpg());
		File.WriteAllBytes(s.PathOf(rel + "B.jpg"), Fit(1024).Jpg());
	}
}

public static class Generate
{
	/// <summary>A small patterned picture: plain, marble (veins), granite (specks), wood (stripes), terracotta (mottled).</summary>
	public static Img Pattern(int w, int h, int[] rgb, string pattern, int seed)
	{
		var img = new Img(w, h);
		var rnd = new Random(seed);
		for (int y = 0; y < h; y++)
			for (int x = 0; x < w; x++)
			{
				double d = pattern switch
				{
					"marble" => Math.Pow(Math.Abs(Math.Sin((x + y * 0.6) / 23.0 + 3 * Math.Sin(y / 37.0 + seed))), 12) * -90,
					"granite" => rnd.Next(6) == 0 ? rnd.Next(-90, 40) : rnd.Next(-8, 8),
					"wood" => Math.Sin(y / 5.0 + 2 * Math.Sin(x / 60.0)) * 18,
					"terracotta" => rnd.Next(-14, 14) + Math.Sin(x / 40.0) * 8,
					_ => 0
				};
				img.Set(x, y, rgb[0] + (int)d, rgb[1] + (int)d, rgb[2] + (int)d);
			}
		return img;
	}

	public static void All(Store s)
	{
		foreach (var p in s.Seed.Products)
		{
			var name = "seed" + p.ID;
			if (File.Exists(Path.Combine(s.Files, "CropImage", name + "S.jpg"))) continue;
			int w = p.Width >= p.Height ? 512 : Math.Max(16, 512 * p.Width / p.Height);
			int h = p.Height >= p.Width ? 512 : Math.Max(16, 512 * p.Height / p.Width);
			var img = Pattern(w, h, p.Rgb, p.Pattern, p.ID);
			File.WriteAllBytes(s.PathOf("RealImage/" + name + ".jpg"), img.Jpg());
			img.SaveSizes(s, "CropImage/" + name);
		}
		foreach (var sc in s.Seed.Scenes)
		{
			var thumb = s.PathOf($"scenes/scene{sc.ID}_thumb.jpg");
			if (!File.Exists(thumb)) File.WriteAllBytes(thumb, Pattern(240, 180, sc.Rgb, "plain", sc.ID).Jpg());
			var bundle = Bundle(sc);
			foreach (var plat in new[] { "ios", "android", "pc" })
			{
				var f = s.PathOf($"scenes/scene{sc.ID}_{plat}.unity3d");
				if (!File.Exists(f)) File.WriteAllText(f, bundle);
			}
		}
	}

	static JsonArray V(float[] v, float[] dflt) => new JsonArray((v ?? dflt).Select(f => (JsonNode)f).ToArray());

	static JsonObject Tex(Img img) => new JsonObject { ["type"] = "Texture2D", ["png"] = Convert.ToBase64String(img.Png()) };

	/// <summary>
	/// A scene bundle in the engine stand-in's AssetBundle format: asset "main" (the scene view: LandScapeMono on
	/// the root, child "camera", child "Box" with six face materials, one child per plane with PlaneAttribute and a
	/// one-material MeshRenderer, one "…Center" child per plane as camera target), textures good/nice + UP, DN, FR,
	/// BK, LF, RT, a base texture per plane, and "ElementDatabase" (ContentPath).
	/// </summary>
	public static string Bundle(SeedScene sc)
	{
		var zero = new float[] { 0, 0, 0 };
		var one = new float[] { 1, 1, 1 };
		var children = new JsonArray
		{
			new JsonObject { ["name"] = "camera", ["pos"] = V(new float[] { 0, 1.6f, 0 }, zero),
				["components"] = new JsonObject { ["Camera"] = new JsonObject(), ["UICamera"] = new JsonObject() } },
			new JsonObject { ["name"] = "Box", ["pos"] = V(new float[] { 0, 2, 0 }, zero), ["scale"] = V(new float[] { 10, 4, 10 }, one),
				["components"] = new JsonObject { ["MeshRenderer"] = new JsonObject { ["materials"] = new JsonArray(
					new[] { "UP", "DN", "FR", "BK", "LF", "RT" }.Select(f => (JsonNode)new JsonObject { ["name"] = f + "_Box" }).ToArray()) } } }
		};
		var bundle = new JsonObject();
		foreach (var pl in sc.Planes)
		{
			var tex = "plane" + pl.id;
			children.Add(new JsonObject
			{
				["name"] = "Plane" + pl.id, ["pos"] = V(pl.pos, zero), ["rot"] = V(pl.rot, zero), ["scale"] = V(pl.scale, one),
				["components"] = new JsonObject
				{
					["PlaneAttribute"] = new JsonObject
					{
						["id"] = pl.id, ["names"] = new JsonArray(pl.cn, pl.en), ["state"] = pl.state, ["centerPoint"] = "main/Plane" + pl.id + "Center"
					},
					["MeshRenderer"] = new JsonObject { ["materials"] = new JsonArray(new JsonObject { ["name"] = "Plane" + pl.id, ["mainTexture"] = tex }) }
				}
			});
			children.Add(new JsonObject { ["name"] = "Plane" + pl.id + "Center", ["pos"] = V(pl.center, zero) });
			bundle[tex] = Tex(Pattern(32, 32, new[] { 180, 180, 180 }, "granite", pl.id));
		}
		var main = new JsonObject
		{
			["type"] = "GameObject", ["name"] = "main", ["active"] = true, ["layer"] = 0,
			["pos"] = V(null, zero), ["scale"] = V(null, one), ["rot"] = V(null, zero),
			["components"] = new JsonObject
			{
				["LandScapeMono"] = new JsonObject
				{
					["box"] = "main/Box", ["cameraTransform"] = "main/camera",
					["minRotSide"] = sc.Range[0], ["maxRotSide"] = sc.Range[1], ["minUpRot"] = sc.Range[2], ["maxUpRot"] = sc.Range[3]
				}
			},
			["children"] = children
		};
		bundle["main"] = main;
		int k = 0;
		foreach (var f in new[] { "UP", "DN", "FR", "BK", "LF", "RT" })
		{
			var c = sc.Rgb.Select(v => v - 12 * k).ToArray();
			bundle["good" + f] = Tex(Pattern(64, 64, c, "plain", k));
			bundle["nice" + f] = Tex(Pattern(64, 64, c, "marble", k++));
		}
		bundle["ElementDatabase"] = new JsonObject
		{
			["type"] = "ContentPath", ["fields"] = new JsonObject { ["paths"] = new JsonArray("main"), ["holderName"] = "scene" + sc.ID }
		};
		return bundle.ToJsonString(StandInServer.Json);
	}
}
