// Stands in for the product's web service: the product catalogue (built-in products from seed data,
// each account's own products), filters, saving with cropping, deleting, copying, sharing.
namespace StandIn;

public partial class Api
{
	List<Prod> builtIn;

	/// <summary>The level-1 group of a kind ("catalog", "color", "size") under an industry.</summary>
	Filter Group(int ind, string kind) => s.Seed.Filters.Find(f => f.level == 1 && f.ParentId == ind && f.Kind == kind);

	/// <summary>"industry,group,option" triples; always at least one triple.</summary>
	string FilterInfo(int ind, int catalog, int color, int size)
	{
		var parts = new List<string>();
		foreach (var (kind, v) in new[] { ("catalog", catalog), ("color", color), ("size", size) })
			if (v > 0 && Group(ind, kind) is Filter g) parts.Add($"{ind},{g.CategoryId},{v}");
		return parts.Count > 0 ? string.Join(",", parts) : $"{ind},0,0";
	}

	static List<int[]> Triples(string info)
	{
		var n = (info ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries).Select(x => int.TryParse(x, out var i) ? i : 0).ToArray();
		return Enumerable.Range(0, n.Length / 3).Select(i => new[] { n[i * 3], n[i * 3 + 1], n[i * 3 + 2] }).ToList();
	}

	bool Matches(Prod p, Req r)
	{
		var kw = r["keyword"].Trim();
		if (kw != "" && !p.Name.Contains(kw, StringComparison.OrdinalIgnoreCase) && !p.Place.Contains(kw, StringComparison.OrdinalIgnoreCase)) return false;
		var t = Triples(p.FilterInfo);
		int ind = r.Int("indCategoryId");
		if (ind > 0 && !t.Any(x => x[0] == ind)) return false;
		foreach (var (kind, v) in new[] { ("catalog", r.Int("catalogId")), ("color", r.Int("colorId")), ("size", r.Int("sizeId")) })
			if (v > 0 && !t.Any(x => x[2] == v && (ind == 0 || x[0] == ind) && Group(x[0], kind)?.CategoryId == x[1])) return false;
		return true;
	}

	object ProductOut(Prod p, Req r, User main) => new
	{
		p.ID, p.Name, p.Width, p.Height, p.Price, p.Place,
		ImageData = s.Url(r.Base, "CropImage/" + p.Img + "S.jpg"),
		IsAdded = p.OwnerId == 0 ? s.Db.Products.Any(x => x.OwnerId == main.Id && x.SourceId == p.ID) : p.SourceId != 0,
		IsLocked = p.Locked && main.Level == 0,
		p.IsSdImage, p.IsSlab, p.FilterInfo
	};

	List<int> Ids(string list) => (list ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries)
		.Select(x => int.TryParse(x.Trim(), out var i) ? i : 0).Where(i => i != 0).ToList();

	void CatalogueCalls()
	{
		builtIn = s.Seed.Products.Select(p => new Prod
		{
			ID = p.ID, Name = p.Name, Width = p.Width, Height = p.Height, Price = p.Price, Place = p.Place, Img = "seed" + p.ID,
			IsSlab = p.IsSlab, IsSdImage = 1, Locked = p.Locked, FilterInfo = FilterInfo(p.Ind, p.Catalog, p.Color, p.Size)
		}).ToList();

		On("Product/PostFilters", true, r =>
		{
			// Industries of the user (all when none chosen) with their groups and options, plus the "any" entry (id 0).
			var mine = Ids(r["userIndCategoryId"]);
			var inds = s.Seed.Filters.Where(f => f.level == 0 && (f.CategoryId == 0 || mine.Count == 0 || mine.Contains(f.CategoryId))).ToList();
			var groups = s.Seed.Filters.Where(f => f.level == 1 && inds.Any(i => i.CategoryId == f.ParentId)).ToList();
			var opts = s.Seed.Filters.Where(f => f.level == 2 && groups.Any(g => g.CategoryId == f.ParentId));
			return Ok(inds.Concat(groups).Concat(opts).Select(f => new { f.CategoryId, f.ParentId, f.level, f.CategoryNameCn, f.CategoryNameEn }).ToList());
		});
		On("Product/PostBuiltProducts", true, r =>
		{
			var main = r.Main(s);
			return Ok(builtIn.Where(p => Matches(p, r)).Select(p => ProductOut(p, r, main)).ToList());
		});
		On("Product/PostMyProducts", true, r =>
		{
			var main = r.Main(s);
			return Ok(s.Db.Products.Where(p => p.OwnerId == main.Id && Matches(p, r)).OrderByDescending(p => p.ID).Select(p => ProductOut(p, r, main)).ToList());
		});
		On("Product/PostSaveProduct", true, r =>
		{
			var main = r.Main(s);
			Prod p = null;
			if (r.Int("type") == 1 && (p = s.Db.Products.Find(x => x.ID == r.Int("id") && x.OwnerId == main.Id)) == null)
				return Fail("产品不存在 / No such product");
			if (r["name"].Trim() == "") return Fail("请输入材料名称 / Please enter the name");
			if (r.Int("width") <= 0 || r.Int("height") <= 0) return Fail("请输入材料尺寸 / Please enter the size");
			int cw = r.Int("cropWidth"), ch = r.Int("cropHeight");
			if (p == null || (cw > 0 && ch > 0))
			{
				var file = s.FileOf(r["realImageUrl"]);
				var img = Img.Load(file);
				if (img == null) return Fail("图片不存在 / Picture not found");
				var crop = cw > 0 && ch > 0 ? img.Crop(r.Int("x"), r.Int("y"), cw, ch) : img;
				p ??= new Prod { ID = s.NewId(), OwnerId = main.Id };
				p.Img = "u" + p.ID + "_" + Store.NewToken()[..6];
				File.Copy(file, s.PathOf("RealImage/" + p.Img + ".jpg"));
				crop.SaveSizes(s, "CropImage/" + p.Img);
			}
			if (!s.Db.Products.Contains(p)) s.Db.Products.Add(p);
			int ind = r.Int("indCategoryId");
			var size = s.Seed.Filters.Find(f => f.level == 2 && f.ParentId == Group(ind, "size")?.CategoryId && f.CategoryNameEn == $"{r.Int("width")}x{r.Int("height")}");
			p.Name = r["name"].Trim(); p.Width = r.Int("width"); p.Height = r.Int("height"); p.Price = r.Int("price"); p.Place = r["place"].Trim();
			p.IsSdImage = r.Int("isSdImage"); p.FilterInfo = FilterInfo(ind, r.Int("catalog"), r.Int("color"), size?.CategoryId ?? 0);
			return Ok(null, "产品发布成功 / Product saved");
		});
		On("Product/PostDeleteProducts", true, r =>
		{
			var main = r.Main(s);
			var ids = Ids(r["productIds"]);
			int n = s.Db.Products.RemoveAll(p => p.OwnerId == main.Id && ids.Contains(p.ID));
			return n == 0 ? Fail("没有可删除的产品 / No product to delete") : Ok(null, $"已删除 {n} 个产品 / {n} product(s) deleted");
		});
		On("Product/PostMoveToMyProduct", true, r =>
		{
			var main = r.Main(s);
			var list = Ids(r["productIds"]).Select(i => builtIn.Find(p => p.ID == i)).Where(p => p != null).ToList();
			if (list.Count == 0) return Fail("产品不存在 / No such product");
			if (main.Level == 0 && list.Any(p => p.Locked)) return Fail("升级后才能添加锁定产品 / Upgrade to add locked products");
			foreach (var b in list.Where(b => !s.Db.Products.Any(x => x.OwnerId == main.Id && x.SourceId == b.ID)))
				s.Db.Products.Add(new Prod
				{
					ID = s.NewId(), OwnerId = main.Id, SourceId = b.ID, Name = b.Name, Width = b.Width, Height = b.Height, Price = b.Price,
					Place = b.Place, Img = b.Img, IsSdImage = b.IsSdImage, IsSlab = b.IsSlab, FilterInfo = b.FilterInfo
				});
			return Ok(null, "已添加到我的产品 / Added to my products");
		});
		On("Product/PostShareProduct", true, r =>
		{
			var sh = NewShare(r, "product");
			sh.ProductIds = r["productIds"];
			return Ok(new { Url = r.Base + "/share/" + sh.Token, UrlToken = sh.Token }, "分享成功 / Shared");
		});
	}
}
