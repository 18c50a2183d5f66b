// Stands in for the product's web service: picture uploads sent in pieces (joined on the form field
// "Content-Range" = "min-max/total"), stitching uploaded pictures side by side, and cropping.
using System.Security.Cryptography;
using System.Text;

namespace StandIn;

public partial class Api
{
	/// <summary>
	/// Takes one piece of an upload into DIR/parts and returns (Url, NextPosition): Url is set once the file is
	/// whole (stored as files/Upload/{folder}/{hash}.jpg), else NextPosition is the next byte the server wants.
	/// A piece that does not start where the last one ended gets that position back; a piece at 0 restarts.
	/// </summary>
	(string url, long next, string err) Piece(Req r, string folder)
	{
		var f = r.File();
		if (f == null) return (null, 0, "没有文件 / No file");
		var bytes = r.Bytes(f);
		var hash = r["hash"];
		if (hash == "" || hash.Any(ch => !char.IsLetterOrDigit(ch))) hash = Convert.ToHexString(MD5.HashData(hash == "" ? bytes : Encoding.UTF8.GetBytes(hash))).ToLowerInvariant();
		var rel = $"Upload/{folder}/{hash}.jpg";
		var range = r["Content-Range"].Trim();
		if (range == "")
		{
			File.WriteAllBytes(s.PathOf(rel), bytes);
			return (s.Url(r.Base, rel), bytes.Length, null);
		}
		var m = System.Text.RegularExpressions.Regex.Match(range, @"^(?:bytes\s+)?(\d+)-(\d+)/(\d+)$");
		if (!m.Success) return (null, 0, "Content-Range 格式错误 / Bad Content-Range");
		long min = long.Parse(m.Groups[1].Value), max = long.Parse(m.Groups[2].Value), total = long.Parse(m.Groups[3].Value);
		if (max - min + 1 != bytes.Length || max >= total) return (null, 0, "分片长度不符 / Piece length does not match Content-Range");
		var key = $"{r.User.Id}_{folder}_{hash}";
		var part = Path.Combine(Directory.CreateDirectory(Path.Combine(s.Dir, "parts")).FullName, key + ".part");
		long expected = min == 0 ? 0 : s.Uploads.GetValueOrDefault(key, 0);
		if (min != expected) return ("", expected, null);
		using (var fs = new FileStream(part, min == 0 ? FileMode.Create : FileMode.Append)) fs.Write(bytes);
		if (max + 1 < total) { s.Uploads[key] = max + 1; return ("", max + 1, null); }
		s.Uploads.Remove(key);
		File.Move(part, s.PathOf(rel), true);
		return (s.Url(r.Base, rel), total, null);
	}

	/// <summary>An upload of a picture to crop or stitch: Cropping {Url, NextPosition, IsSdImage}.</summary>
	Reply PictureUpload(Req r, string folder)
	{
		var (url, next, err) = Piece(r, folder);
		if (err != null) return Fail(err);
		if (url == "") return Ok(new { Url = "", NextPosition = (int)next, IsSdImage = false }, "继续上传 / Send the next piece");
		var img = Img.Load(s.FileOf(url));
		if (img == null) { File.Delete(s.FileOf(url)); return Fail("不是图片 / Not a picture"); }
		s.Db.LastPicture[r.User.Id] = url;
		return Ok(new { Url = url, NextPosition = (int)next, IsSdImage = img.IsSd == 1 }, "上传完成 / Upload complete");
	}

	string SavePicture(Req r, Img img, string name)
	{
		var rel = "Upload/" + name + "_" + Store.NewToken()[..8] + ".jpg";
		File.WriteAllBytes(s.PathOf(rel), img.Jpg());
		return s.Db.LastPicture[r.User.Id] = s.Url(r.Base, rel);
	}

	void PictureCalls()
	{
		On("Picture/PostUploadCropping", true, r => PictureUpload(r, "Cropping"));
		On("Picture/PostUploadPatchwork", true, r => PictureUpload(r, "Patchwork"));
		On("Picture/PostUploadGeneral", true, r =>
		{
			var (url, next, err) = Piece(r, "General");
			if (err != null) return Fail(err);
			if (url != "" && r["clientId"] != "") s.Db.General[r["clientId"]] = url;
			return Ok(new { Url = url, NextPosition = (int)next }, url == "" ? "继续上传 / Send the next piece" : "上传完成 / Upload complete");
		});
		On("Picture/PostPatchworkPicture", true, r =>
		{
			var paths = r["filePaths"].Split(',', StringSplitOptions.RemoveEmptyEntries);
			var imgs = paths.Select(p => Img.Load(s.FileOf(p))).ToList();
			if (imgs.Count == 0 || imgs.Any(i => i == null)) return Fail("图片不存在 / Picture not found");
			var joined = Img.SideBySide(imgs);
			return Ok(new { Url = SavePicture(r, joined, "Joined"), IsSdImage = joined.IsSd == 1 }, "拼接完成 / Pictures joined");
		});
		On("Picture/PostCropping", true, r =>
		{
			// The client sends no path: the caller's last uploaded or made picture is cut.
			var img = Img.Load(s.FileOf(s.Db.LastPicture.GetValueOrDefault(r.User.Id)));
			if (img == null) return Fail("没有可裁剪的图片 / No picture to crop");
			if (r.Int("width") <= 0 || r.Int("height") <= 0) return Fail("裁剪尺寸错误 / Bad crop size");
			return Ok(SavePicture(r, img.Crop(r.Int("x"), r.Int("y"), r.Int("width"), r.Int("height")), "Crop"), "裁剪完成 / Cropped");
		});
	}
}
