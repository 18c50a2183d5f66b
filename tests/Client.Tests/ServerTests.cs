// The web service replacement, called through the client's own Server class as its screens call it,
// one test a group of calls, each with one refusal the callers must show.
using LitJson;
using UnityEngine;
using Xunit;

namespace Client.Tests;

public class ServerTests
{
    static string NewPhone() => "13" + System.Random.Shared.Next(100000000, 999999999);
    static string NewEmail() => "u" + Guid.NewGuid().ToString("N")[..10] + "@example.com";
    static string Code(string account) => SharedApp.Server.CodeFor(account);
    static byte[] Jpg(int w, int h, int seed = 1) => StandIn.Generate.Pattern(w, h, new[] { 180, 140, 100 }, "granite", seed).Jpg();

    /// <summary>One call with lambdas for success and fail, run until it answers: (reply, null) or (null, message).</summary>
    static (ResultInfo<T> ok, string fail) Call<T>(Action<Action<ResultInfo<T>>, Action<string>> call)
    {
        var errors = SharedApp.Start().Errors;
        int seen = errors.Count;
        Func<string> thrown = () => errors.Skip(seen).FirstOrDefault(e => e.Contains("Server.cs"));
        ResultInfo<T> reply = null; string error = null;
        call(r => reply = r, e => error = e);
        SharedApp.Until(() => reply != null || error != null || thrown() != null);
        Assert.Null(thrown());
        return (reply, error);
    }

    static ResultInfo<T> Ok<T>(Action<Action<ResultInfo<T>>, Action<string>> call)
    {
        var (ok, fail) = Call(call);
        Assert.True(ok != null, fail);
        Assert.True(ok.success);
        return ok;
    }

    static string Refused<T>(Action<Action<ResultInfo<T>>, Action<string>> call)
    {
        var (ok, fail) = Call(call);
        Assert.Null(ok);
        return fail;
    }

    /// <summary>A new account registered by phone with a printed code (UCLogin's register flow), logged in.</summary>
    static LoginInfo NewAccount(string phone, string pwd = "secret1")
    {
        Ok<string>((ok, fail) => Server.SecurityCode(phone, 1, ok, fail));
        return Server.loginInfo = Ok<LoginInfo>((ok, fail) => Server.Register(phone, pwd, Code(phone), App.deviceId, ok, fail)).data;
    }

    static WWW Get(string url)
    {
        var www = new WWW(url);
        SharedApp.Until(() => www.isDone);
        return www;
    }

    [Fact]
    public void Accounts_by_phone_and_e_mail_with_codes_profile_password_and_sub_accounts()
    {
        string phone = NewPhone(), pwd = "secret1";
        Assert.False(Ok<ValidatePhone>((ok, fail) => Server.CheckResigtration(phone, ok, fail)).data.Registered);
        Ok<string>((ok, fail) => Server.SecurityCode(phone, 1, ok, fail));
        Assert.Contains("Wrong code", Refused<LoginInfo>((ok, fail) => Server.Register(phone, pwd, "000000", App.deviceId, ok, fail)));
        var reg = Server.loginInfo = Ok<LoginInfo>((ok, fail) => Server.Register(phone, pwd, Code(phone), App.deviceId, ok, fail)).data;
        Assert.True(reg.UserId > 0 && reg.Token.Length > 0 && reg.UserLevel == 0 && reg.MainUserId == 0);
        var registered = Ok<ValidatePhone>((ok, fail) => Server.CheckResigtration(phone, ok, fail));
        Assert.True(registered.data.Registered);
        Assert.NotEmpty(registered.message);
        Assert.True(string.IsNullOrEmpty(Ok<UserInfo>((ok, fail) => Server.UserInfo(ok, fail, false)).data.Name));
        Ok<LoginInfo>((ok, fail) => Server.EditUserInfo("王工", "瓷砖公司", phone, "1,2", ok, fail));

        Assert.Contains("Wrong password", Refused<LoginInfo>((ok, fail) => Server.Login(phone, "wrong1", App.deviceId, ok, fail, false)));
        var login = Server.loginInfo = Ok<LoginInfo>((ok, fail) => Server.Login(phone, pwd, App.deviceId, ok, fail, false)).data;
        Assert.Equal((reg.UserId, "1,2"), (login.UserId, login.IndCategoryID));
        Assert.Equal(App.deviceId, Ok<string>((ok, fail) => Server.DeviceId(phone, ok, fail)).data);

        // Account page: name, company, industries, a new phone bound with a code.
        string phone2 = NewPhone();
        Assert.NotEmpty(Ok<string>((ok, fail) => Server.EditName("李工", ok, fail)).message);
        Assert.NotEmpty(Ok<string>((ok, fail) => Server.EditCompanyName("石材公司", ok, fail)).message);
        Ok<string>((ok, fail) => Server.EditIndCategories("2", ok, fail));
        Ok<string>((ok, fail) => Server.SecurityCode(phone2, UpdateType.绑定账户类型, ok, fail));
        Assert.NotEmpty(Ok<string>((ok, fail) => Server.EditMobile(phone2, Code(phone2), ok, fail)).message);
        var info = Ok<UserInfo>((ok, fail) => Server.UserInfo(ok, fail, false)).data;
        Assert.Equal(("李工", "石材公司", phone2), (info.Name, info.CompanyName, info.Mobile));

        // Forgotten password: code to the phone, Validate, then EditPassword(mobile, pwd, code).
        Ok<string>((ok, fail) => Server.SecurityCode(phone2, 4, ok, fail));
        var valid = Ok<ValidateInfo>((ok, fail) => Server.Validate(phone2, Code(phone2), 4, ok, fail)).data;
        Assert.Equal(reg.UserId, valid.UserId);
        Server.loginInfo = new LoginInfo { UserId = valid.UserId, Token = string.Empty };
        Assert.NotEmpty(Ok<string>((ok, fail) => Server.EditPassword(phone2, "secret2", Code(phone2), ok, fail)).message);
        var main = Server.loginInfo = Ok<LoginInfo>((ok, fail) => Server.Login(phone2, "secret2", App.deviceId, ok, fail, false)).data;
        Assert.Equal("2", main.IndCategoryID);

        // Sub-accounts: added, renamed, listed, logged in as one (MainUserId), which then deletes itself.
        string sub = NewPhone();
        Ok<string>((ok, fail) => Server.AddSubUser(sub, "小张", "subpwd1", ok, fail));
        Ok<string>((ok, fail) => Server.EditSubUser(sub, "小张2", "", ok, fail));
        var subs = Ok<List<SubUsersInfo>>((ok, fail) => Server.SubUsers(ok, fail)).data;
        Assert.Equal((sub, "小张2"), (subs.Single().Account, subs.Single().UserName));
        var asSub = Server.loginInfo = Ok<LoginInfo>((ok, fail) => Server.Login(sub, "subpwd1", App.deviceId, ok, fail, false)).data;
        Assert.Equal(main.UserId, asSub.MainUserId);
        Ok<string>((ok, fail) => Server.DeleteSubUser(ok, fail));
        Refused<LoginInfo>((ok, fail) => Server.Login(sub, "subpwd1", App.deviceId, ok, fail, false));

        // The English screens: e-mail accounts, profile with a country, password change and reset by mail.
        string email = NewEmail(), email2 = NewEmail();
        Assert.False(Ok<ValidatePhone>((ok, fail) => Server.CheckResigtrationByEmail(email, ok, fail)).data.Registered);
        Server.loginInfo = Ok<LoginInfo>((ok, fail) => Server.RegisterByEmail(email, "mailpw1", SystemInfo.deviceUniqueIdentifier, ok, fail)).data;
        Assert.True(Ok<ValidatePhone>((ok, fail) => Server.CheckResigtrationByEmail(email, ok, fail)).data.Registered);
        Ok<LoginInfo>((ok, fail) => Server.EditUserInfoByEmail("Ann", "", email, 1, "1", ok, fail));
        Ok<string>((ok, fail) => Server.AddSubUserByEmail(email2, "Bob", "bobpw11", ok, fail));
        Ok<string>((ok, fail) => Server.EditSubUserByEmail(email2, "Bobby", "", ok, fail));
        Assert.Equal("Bobby", Ok<List<SubUsersInfo>>((ok, fail) => Server.SubUsers(ok, fail)).data.Single().UserName);
        Assert.NotEmpty(Ok<string>((ok, fail) => Server.EditPasswordEmail(email, "mailpw1", "mailpw2", ok, fail)).message);
        Assert.NotEmpty(Ok<string>((ok, fail) => Server.EditorPasswordByEmail(email, ok, fail)).message);
        string mailed = SharedApp.Server.Store.Outbox.Last(l => l.Contains(email)).Split(' ').Last();
        Server.loginInfo = Ok<LoginInfo>((ok, fail) => Server.LoginByEmail(email, mailed, App.deviceId, ok, fail, false)).data;
        string email3 = NewEmail();
        Ok<string>((ok, fail) => Server.EditEmail(email3, ok, fail));
        var ann = Ok<UserInfo>((ok, fail) => Server.UserInfo(ok, fail, false)).data;
        Assert.Equal(("Ann", email3), (ann.Name, ann.Email));
    }

    [Fact]
    public void Catalogue_filters_built_in_and_my_products_added_shared_deleted()
    {
        NewAccount(NewPhone());
        var filters = Ok<List<TileClassifyInfo>>((ok, fail) => Server.Filters(Server.loginInfo.IndCategoryID, ok, fail)).data;
        Assert.Contains(filters, f => f.level == 0 && f.CategoryId > 0 && f.CategoryNameCn != "" && f.CategoryNameEn != "");
        Assert.All(filters.Where(f => f.level > 0), f => Assert.Contains(filters, p => p.CategoryId == f.ParentId && p.level == f.level - 1));

        var built = Ok<List<Product>>((ok, fail) => Server.BuiltProducts(string.Empty, 0, 0, 0, 0, ok, fail)).data;
        Assert.All(built, p => Assert.True(p.ID > 0 && p.Name != "" && p.Width > 0 && p.Height > 0 && p.ImageData.EndsWith("S.jpg")
            && p.FilterInfo.Split(',').Length % 3 == 0 && !p.IsAdded));
        var locked = built.First(p => p.IsLocked);
        var free = built.Where(p => !p.IsLocked).Take(2).ToList();
        Assert.Contains("Upgrade", Refused<string>((ok, fail) => Server.MoveToMyProduct(locked.ID.ToString(), ok, fail)));

        Ok<string>((ok, fail) => Server.MoveToMyProduct(free[0].ID + "," + free[1].ID, ok, fail));
        built = Ok<List<Product>>((ok, fail) => Server.BuiltProducts(string.Empty, 0, 0, 0, 0, ok, fail)).data;
        Assert.True(built.Single(p => p.ID == free[0].ID).IsAdded);
        var mine = Ok<List<Product>>((ok, fail) => Server.MyProducts(string.Empty, 0, 0, 0, 0, ok, fail)).data;
        Assert.Equal(free.Select(p => p.Name).OrderBy(x => x), mine.Select(p => p.Name).OrderBy(x => x));
        // ProductDataAdd shows "added" (no edit button) for a catalogue product in my library.
        Assert.All(mine, p => Assert.True(p.IsAdded));

        var share = Ok<ShareProduct>((ok, fail) => Server.ShareProduct(mine[0].ID + "," + mine[1].ID, ok, fail)).data;
        Assert.Contains("<img", Get(share.Url).text);
        Ok<string>((ok, fail) => Server.DeleteProducts(mine[0].ID.ToString(), ok, fail));
        Assert.Equal(mine[1].ID, Ok<List<Product>>((ok, fail) => Server.MyProducts(string.Empty, 0, 0, 0, 0, ok, fail)).data.Single().ID);
    }

    [Fact]
    public void Cases_saved_with_picture_listed_read_shared_and_deleted()
    {
        string phone = NewPhone();
        NewAccount(phone);
        byte[] jpg = Jpg(120, 90);
        string json = JsonMapper.ToJson(new ExampleScene { sceneInfo = new SceneInfo { ID = 1, Name = "客厅" }, titlePlanes = new List<TitlePlane>() });
        var added = Ok<ShareProduct>((ok, fail) => Server.AddSampleScene(1, json, jpg, ok, fail)).data;
        Ok<string>((ok, fail) => Server.UploadSample(added.UrlToken, jpg, ok, fail));
        var flat = Ok<ShareProduct>((ok, fail) => Server.AddSampleScene(-1, string.Empty, jpg, ok, fail)).data;
        Ok<string>((ok, fail) => Server.UploadSample(flat.UrlToken, jpg, ok, fail));

        var cases = Ok<List<SampleEx>>((ok, fail) => Server.Samples(ok, fail)).data;
        Assert.Equal(new[] { -1, 1 }, cases.Select(c => c.SceneId).OrderBy(x => x));
        var c = cases.Single(x => x.SceneId == 1);
        Assert.Equal(json, c.ClientInfo);
        Assert.Equal(120, Get(c.CaseImage.Replace("S.jpg", "B.jpg")).texture.width);
        var read = JsonMapper.ToObject<ExampleScene>(Ok<string>((ok, fail) => Server.SampleInfo(c.ID, ok, fail)).data);
        Assert.Equal(1, read.sceneInfo.ID);

        // ShareControl: the share record, its picture, the SMS / e-mail sent, the case's share history.
        var shared = Ok<ShareSceneEx>((ok, fail) => Server.ShareSample(c.ID, 1, 4, phone, 0, json, 1, Md5Hash.GetMd5Hash(jpg) + ".jpg",
            "客厅", "-180,180", "-30,40", "看看", DateTime.Now.ToString("yyyy_MM_dd_mm_ss_fff"), ok, fail)).data;
        Ok<string>((ok, fail) => Server.UploadSample(shared.SampleToken, jpg, ok, fail));
        Assert.Contains("<img", Get(shared.Url).text);
        Ok<string>((ok, fail) => Server.ShareDuanXin(phone, "看我的案例 " + shared.Url, ok, fail));
        Ok<string>((ok, fail) => Server.ShareYouXiang("friend@example.com", "看我的案例 " + shared.Url, "案例", ok, fail));
        Assert.Equal(2, SharedApp.Server.Store.Outbox.Count(l => l.Contains(shared.Url)));
        var history = Ok<List<ShareList>>((ok, fail) => Server.SharedList(c.ID, ok, fail)).data;
        Assert.True(history.Count == 1 && history[0].CreateTime != "" && history[0].Platform != "" && history[0].SharedTarget == phone);

        Ok<string>((ok, fail) => Server.DeleteSamples(c.ID + "," + cases.Single(x => x.SceneId == -1).ID, ok, fail));
        Assert.Empty(Ok<List<SampleEx>>((ok, fail) => Server.Samples(ok, fail)).data);
        Assert.Contains("No such case", Refused<string>((ok, fail) => Server.SampleInfo(c.ID, ok, fail)));
    }

    [Fact]
    public void Pictures_uploaded_in_pieces_stitched_cropped_and_published_as_products()
    {
        NewAccount(NewPhone());
        // UCCropPicture: pieces "min-max/total" until the reply carries the Url; a piece out of order gets NextPosition back.
        byte[] photo = Jpg(700, 640, 7);
        string md5 = Md5Hash.GetMd5Hash(photo);
        int size = photo.Length / 3 + 1;
        Cropping Piece(int min)
        {
            byte[] part = photo.Skip(min).Take(size).ToArray();
            return Ok<Cropping>((ok, fail) => Server.UploadCropping(md5, $"{min}-{min + part.Length - 1}/{(double)photo.Length}", part, null, ok, fail)).data;
        }
        var first = Piece(0);
        Assert.Equal(("", size), (first.Url, first.NextPosition));
        Assert.Equal(size, Piece(2 * size).NextPosition);
        Cropping done = Piece(size);
        while (string.IsNullOrEmpty(done.Url)) done = Piece(done.NextPosition);
        Assert.True(done.IsSdImage);
        Assert.Equal(700, Get(done.Url).texture.width);

        // UploadImage + Patchwork: two pictures joined side by side.
        var urls = new[] { Jpg(200, 150, 1), Jpg(100, 150, 2) }.Select(b =>
            Ok<Cropping>((ok, fail) => Server.UploadPatchwork(Md5Hash.GetMd5Hash(b), $"0-{b.Length - 1}/{b.Length}", b, null, ok, fail)).data.Url).ToList();
        var joined = Ok<Patchwork>((ok, fail) => Server.PatchworkPicture(string.Join(",", urls), ok, fail)).data;
        Assert.False(joined.IsSdImage);
        Assert.Equal(300, Get(joined.Url).texture.width);
        Assert.Contains("not found", Refused<Patchwork>((ok, fail) => Server.PatchworkPicture(SharedApp.Server.Url + "/files/Upload/none.jpg", ok, fail)));
        Assert.Equal(80, Get(Ok<string>((ok, fail) => Server.Cropping(10, 10, 120, 80, joined.Url, ok, fail)).data).texture.height);
        Assert.NotEmpty(Ok<Cropping>((ok, fail) => Server.UploadCropping(Jpg(50, 50), ok, fail)).data.Url);

        // UCPublishProduct: published from the uploaded photo with a crop, then edited without one.
        Ok<string>((ok, fail) => Server.SaveProduct(0, -1, "我的砖", done.Url, 600, 600, 120, "佛山", 50, 20, 600, 600, "1", 1, 1, 1, 2, ok, fail));
        var p = Ok<List<Product>>((ok, fail) => Server.MyProducts(string.Empty, 0, 0, 0, 0, ok, fail)).data.Single();
        Assert.Equal(("我的砖", 600, 1, false), (p.Name, p.Width, p.IsSdImage, p.IsAdded));
        Assert.Equal(512, Get(p.ImageData.Replace("S.jpg", "M.jpg")).texture.width);
        string url = p.ImageData.Replace("CropImage", "RealImage"), real = url.Remove(url.LastIndexOf('.') - 1, 1);
        Assert.Equal(700, Get(real).texture.width);
        Ok<string>((ok, fail) => Server.SaveProduct(1, p.ID, "改名砖", real, 600, 600, 150, "佛山", 0, 0, 0, 0, "1", 1, 1, 1, 2, ok, fail));
        var edited = Ok<List<Product>>((ok, fail) => Server.MyProducts(string.Empty, 0, 0, 0, 0, ok, fail)).data.Single();
        Assert.Equal(("改名砖", 150, p.ImageData), (edited.Name, edited.Price, edited.ImageData));
    }

    [Fact]
    public void Scenes_versions_countries_feedback_and_scene_shares()
    {
        NewAccount(NewPhone());
        var scenes = Ok<List<SceneInfo>>((ok, fail) => Server.Scenes(ok, fail)).data;
        Assert.All(scenes, s => Assert.True(s.ID > 0 && s.Name != "" && s.Style > 0 && s.Thumb != "" && s.UrlIos != "" && s.UrlAndroid != "" && s.UrlPc != ""));
        Assert.Contains(scenes, s => s.IsLocked);
        var def = Ok<SceneInfo>((ok, fail) => Server.DefaultScene(ok, fail)).data;
        Assert.Contains(scenes, s => s.ID == def.ID && s.UrlPc == def.UrlPc);

        var cur = Ok<NewVesion>((ok, fail) => Server.CurVersion(ok, fail)).data;
        Assert.Equal(App.instance.versionNo, cur.Version);
        Assert.Null(Get(cur.Url).error);
        Assert.Null(Ok<string>((ok, fail) => Server.CheckVersion(App.instance.versionNo, ok, fail)).data);
        Assert.Equal(cur.Url, Ok<string>((ok, fail) => Server.CheckVersion("v0.9.0", ok, fail)).data);
        Assert.All(Ok<List<Country>>((ok, fail) => Server.PostCountry(ok, fail)).data, c => Assert.True(c.ID > 0 && c.Name != ""));

        // SuggestionsButtons + Suggestions: a picture sent in two pieces under a client id, then the feedback naming it.
        byte[] pic = Jpg(80, 60);
        string hash = Md5Hash.GetMd5Hash(pic), clientId = Guid.NewGuid().ToString();
        int half = pic.Length / 2;
        Assert.Equal(half, Ok<General>((ok, fail) => Server.UploadGeneral(pic.Take(half).ToArray(), hash, $"0-{half - 1}/{pic.Length}", 2, clientId, ok, fail)).data.NextPosition);
        Assert.NotEmpty(Ok<General>((ok, fail) => Server.UploadGeneral(pic.Skip(half).ToArray(), hash, $"{half}-{pic.Length - 1}/{pic.Length}", 2, clientId, ok, fail)).data.Url);
        Ok<string>((ok, fail) => Server.AddFeedback("地砖颜色不准", clientId, ok, fail));
        Assert.Contains(SharedApp.Server.Store.Outbox, l => l.Contains("地砖颜色不准") && l.Contains("1 picture"));

        // ExportSampleView: six cube faces under the share's picToken (a time stamp), and a scene share.
        string picToken = DateTime.Now.ToString("yyyy_MM_dd_mm_ss_fff");
        Ok<string>((ok, fail) => Server.UploadShareScene(picToken, Enumerable.Range(1, 6).Select(i => Jpg(32, 32, i)).ToList(), ok, fail));
        Assert.NotEmpty(Ok<ShareScene>((ok, fail) => Server.ShareScene("客厅", "-180,180", "-30,40", ok, fail)).data.Url);

        Server.loginInfo.Token = "expired";
        Assert.Contains("log in again", Refused<List<SceneInfo>>((ok, fail) => Server.Scenes(ok, fail)));
    }

    [Fact]
    public void Pay_orders_are_made_but_nothing_pays_so_no_upgrade()
    {
        string phone = NewPhone();
        NewAccount(phone);
        var wx = Ok<UOrder>((ok, fail) => Server.UnifiedOrder(ok, fail)).data;
        Assert.True(wx.appid != "" && wx.nonce_str != "" && wx.mch_id != "" && wx.prepay_id != "" && wx.timestamp != "" && wx.sign != "");
        var ali = Ok<AOrder>((ok, fail) => Server.AliPayOrder(ok, fail)).data;
        Assert.True(ali.partner != "" && ali.seller_id != "" && ali.subject != "" && ali.body != "" && ali.notify_url != "" && ali.payment_type != "" && ali._input_charset != "");
        Assert.True(decimal.Parse(ali.total_fee, System.Globalization.CultureInfo.InvariantCulture) > 0);
        Assert.Equal(0, Ok<int>((ok, fail) => Server.QueryOrder(ali.out_trade_no, ok, fail)).data);
        Assert.Contains("not paid", Refused<string>((ok, fail) => Server.Upgrade(ok, fail)));
        Assert.Equal(0, Ok<LoginInfo>((ok, fail) => Server.Login(phone, "secret1", App.deviceId, ok, fail, false)).data.UserLevel);
    }

    [Fact]
    public void Seed_data_and_the_files_it_serves()
    {
        var industries = Ok<List<Categories>>((ok, fail) => Server.IndCategories(ok, fail)).data;
        Assert.All(industries, c => Assert.True(c.IndCategoryID > 0 && c.IndCategoryCnName != "" && c.IndCategoryEnName != ""));
        NewAccount(NewPhone());

        // A product picture in three sizes (the client swaps the letter before the extension) and its original.
        var p = Ok<List<Product>>((ok, fail) => Server.BuiltProducts(string.Empty, 0, 0, 0, 0, ok, fail)).data[0];
        int i = p.ImageData.LastIndexOf('.') - 1;
        var widths = "SMB".Select(z => Get(p.ImageData.Remove(i, 1).Insert(i, z.ToString())).texture.width).ToList();
        Assert.True(widths[0] < widths[1] && widths[1] <= widths[2]);
        Assert.True(Get(p.ImageData.Replace("CropImage", "RealImage").Remove(i, 1)).texture.width > widths[0]);

        // The default scene's bundle for this platform (a view named main) and its thumbnail.
        var scene = Ok<SceneInfo>((ok, fail) => Server.DefaultScene(ok, fail)).data;
        Assert.NotNull(Get(scene.UrlPc).assetBundle.LoadAsset("main"));
        Assert.True(Get(scene.Thumb).texture.width > 2);
        Assert.Contains("404", Get(SharedApp.Server.Url + "/files/CropImage/none.jpg").error);
    }
}
