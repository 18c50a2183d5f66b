// Issue 10, my cases: the list or its no-data view, the carousel by drag and by tap, opening a case (its scene, or the big
// picture of a photo with delete, history and share), deleting one or several, adding a photo by camera or album per
// platform, the share history with more rows on drag, and the CaseView / CaseViewBigPic pages through PageManage; driven
// as a user does on accounts and cases made here (cases through the web service as the app saves them), read back
// through `show`, the objects and what the server holds.
using System.Net.Http;
using Xunit;
using static Client.Tests.ConsoleText;

namespace Client.Tests;

/// <summary>
/// xUnit builds one ServerFixture for the whole class and hands it to every test instance, so all
/// tests here use the same server and read and write its Store directly.
/// </summary>
public class CaseTests : IClassFixture<ServerFixture>
{
    readonly ServerFixture server;
    public CaseTests(ServerFixture server) { this.server = server; }

    /// <summary>
    /// Path prefix of the carousel's card objects in Show output; Shown strips it, and the click
    /// commands use what follows it, such as "2/bg" for card 2's background.
    /// </summary>
    const string Cards = "CaseViewEx(Clone)/CaseBrowsing(Clone)/Cards/";

    /// <summary>The carousel's pictures now made: "index: texture WxH".</summary>
    static string[] Shown(AppSession app) => Lines(app.Show()).Where(l => l.StartsWith(Cards) && l.Contains(": texture")).Select(l => l.Substring(Cards.Length)).ToArray();
    /// <summary>
    /// Counts lines that contain the part and are not marked "(hidden)", so only objects on screen
    /// count; a part matching several objects counts each one.
    /// </summary>
    static int Count(AppSession app, string part) => Lines(app.Show()).Count(l => l.Contains(part) && !l.EndsWith("(hidden)"));

    /// <summary>An account (with a token for the web service): a phone (Chinese) or an e-mail (English).</summary>
    StandIn.User Account(bool chinese = true) => server.Account(chinese, "1365555", "c", "1,2", token: true);

    /// <summary>
    /// Each pixel gets a colour from its position before the PNG encoding; the tests tell pictures
    /// apart only by their width and height, as the "texture WxH" lines show.
    /// </summary>
    static byte[] Png(int w, int h)
    {
        var t = new UnityEngine.Texture2D(w, h);
        for (int x = 0; x < w; x++)
            for (int y = 0; y < h; y++) t.SetPixel(x, y, new UnityEngine.Color(x / (float)w, y / (float)h, 0.5f, 1));
        return t.EncodeToPNG();
    }

    static string Photo(int w, int h)
    {
        // Always the same file name in the photos folder, so each call overwrites the last
        // picture; tests pick the path before pressing the album or camera button.
        string path = Path.Combine(Temp.Folder("photos"), "p.png");
        File.WriteAllBytes(path, Png(w, h));
        return path;
    }

    System.Text.Json.JsonElement Post(StandIn.User u, string call, HttpContent form)
    {
        // Blocks on the task results and keeps only the reply's "data" member, so a reply without
        // it makes GetProperty throw and fails the test at this step.
        string reply = new HttpClient().PostAsync(server.Url + "/t" + u.Id + "/api/v1/" + call, form).Result.Content.ReadAsStringAsync().Result;
        return System.Text.Json.JsonDocument.Parse(reply).RootElement.GetProperty("data");
    }

    /// <summary>A case saved as the app saves one (its JSON, or none for a photo), then its picture; its id.</summary>
    int Case(StandIn.User u, int w, int h, string json = "", int scene = -1)
    {
        // sceneId -1 and an empty clientInfo mark a plain photo; scene cases pass their scene id
        // and the JSON the app would store.
        var fields = new Dictionary<string, string> { ["userId"] = u.Id + "", ["sceneId"] = scene + "", ["clientInfo"] = json, ["fileName"] = "c.jpg" };
        // The add call must come first: it returns the UrlToken that the upload below needs to
        // attach the picture to this sample.
        string token = Post(u, "Sample/PostAddSample", new FormUrlEncodedContent(fields)).GetProperty("UrlToken").GetString();
        Post(u, "Sample/PostUploadSample", new MultipartFormDataContent { { new StringContent(u.Id + ""), "userId" }, { new StringContent(token), "urlToken" },
            { new ByteArrayContent(Png(w, h)), "images", "c.jpg" } });
        // The token is all the two calls share, so it finds the new sample's id in the server's
        // store. Example: Case(u, 400, 320) shows on the carousel as "texture 200x160", half its
        // size.
        return server.Store.Db.Samples.Single(c => c.Token == token).ID;
    }

    /// <summary>Signed in (Chinese: the DIY page; English: the main menu) and on My cases.</summary>
    AppSession MyCases(StandIn.User u, string platform = "WindowsPlayer")
    {
        var app = AppSession.SignIn(server, u, "pw1234", 2, "--platform", platform);
        // Accounts with a mobile number land on the DIY page, whose case button is Ground/CaseBtn;
        // the others land on the main menu.
        app.Run(u.Mobile != "" ? "click Ground/CaseBtn" : "click MyCaseBtn");
        // Gives the case list time to load before callers read the screen.
        app.Run("wait 2");
        return app;
    }

    /// <summary>From that share button, a share through that channel to that target.</summary>
    internal static void Share(AppSession app, string button, string channel, string target)
    {
        app.Run("click " + button);
        app.Run("wait 1");
        app.Run("click List/" + channel);
        app.Run("wait 1");
        // The input sits under the chosen channel's own panel, so channel names both the list
        // button and that panel.
        app.Run("type " + channel + "/company/Label " + target);
        app.Run("click Base/Submit");
        app.Run("wait 1");
    }

    /// <summary>The share history opened from that page's button and closed again: what it showed.</summary>
    static string History(AppSession app, string page)
    {
        app.Run("click " + page + "HistoryBtn");
        app.Run("wait 1");
        // Taken before closing, so the caller checks the rows after the History window is already
        // gone again.
        string shown = app.Show();
        app.Run("click History(Clone)/CloseBtn");
        return shown;
    }

    /// <summary>The carousel now on My cases (CaseBrowsing).</summary>
    static dynamic Browsing(AppSession app) =>
        ((dynamic)AppSession.Member(AppSession.Member(app.Static("PageManage", "instance"), "caseView"), "caseBrowsing")).GetComponent(app.Client.GetType("CaseBrowsing"));

    [Fact]
    public void My_cases_show_no_data_or_a_carousel_newest_first_centred_on_the_second_and_moved_by_tap_and_by_drag()
    {
        // An English account with no cases: only the no-data label, no carousel.
        var app = MyCases(Account(chinese: false));
        Assert.Contains("CaseViewEx(Clone)/NoInfo: label \"No cases\"", app.Show());
        Assert.DoesNotContain("CaseBrowsing", app.Show());
        Assert.Empty(app.Errors);

        var u = Account();
        // Four cases of 400x80, 400x160, 400x240 and 400x320; the last saved comes first, at half
        // size, so card 0 is 200x160.
        foreach (int h in new[] { 40, 80, 120, 160 }) Case(u, 400, 2 * h);
        app = MyCases(u);
        // Three pictures made, the second centred; the fourth is made when the carousel comes near it.
        Assert.Equal(new[] { "0: texture 200x160", "1: texture 200x120", "2: texture 200x80" }, Shown(app));
        dynamic carousel = Browsing(app);
        // Rest position: Index 1, with the cards' parent at x 0.
        Assert.Equal((1, 0f), ((int)carousel.Index, (float)carousel.parent.localPosition.x));
        Assert.Contains(Cards.Replace("Cards/", "") + "DeleteBtn: sprite; button; clickable", Lines(app.Show()));
        // Tapping a side card centres it: Index 2, and the parent moves one step of 750 to the
        // left.
        app.Run("click Cards/2/bg");
        app.Run("wait 1");
        Assert.Equal((2, -750f), ((int)carousel.Index, (float)carousel.parent.localPosition.x));
        Assert.Equal("3: texture 200x40", Shown(app)[3]);
        double card(int i) => Math.Round((float)carousel.parent.Find(i.ToString()).localScale.x, 2);
        // Rounded x scales: the centred card 2 is 1, each neighbour 0.48, and card 0, two away, 0.
        Assert.Equal((1, 0.48, 0.48, 0), (card(2), card(1), card(3), card(0)));
        // From Index 2 the first drag reaches the last card and the second checks that it stops
        // there.
        app.Run("drag DragBg -300 0");
        app.Run("wait 1");
        app.Run("drag DragBg -300 0");
        app.Run("wait 1");
        Assert.Equal(3, carousel.Index);  // the last: no further
        // Dragging right goes back to 2, then tapping card 1 restores the rest position.
        app.Run("drag DragBg 300 0");
        app.Run("wait 1");
        app.Run("click Cards/1/bg");
        app.Run("wait 1");
        Assert.Equal((1, 0f), ((int)carousel.Index, (float)carousel.parent.localPosition.x));
        Assert.Empty(app.Errors);
    }

    [Fact]
    public void Tapping_the_centre_case_enters_its_scene_or_offers_to_pay_for_a_locked_one_and_a_photo_opens_its_big_picture()
    {
        var u = Account();
        // The photo is saved first, so with newest first it ends up as card 2; the locked scene 5
        // case is card 0 and the scene 1 case is the centred card 1.
        int photo = Case(u, 400, 200);
        Case(u, 400, 300, """{"id":0,"sceneInfo":{"ID":1,"IsLocked":false,"UrlPc":"http://x/scene1_pc.unity3d"},"titlePlanes":[]}""", 1);
        Case(u, 400, 400, """{"id":0,"sceneInfo":{"ID":5,"IsLocked":true,"UrlPc":"http://x/scene5_pc.unity3d"},"titlePlanes":[]}""", 5);
        var app = MyCases(u);
        // Tapping the centred scene case shows a popup, which confirm closes.
        app.Run("click Cards/1/bg");
        Assert.Contains(Popup("请先下载文件！"), Lines(app.Show()));
        app.Run("click confirm");
        // The first tap on card 0 only centres it; the second opens it, and the locked scene
        // brings up PopPay while My cases stays.
        app.Run("click Cards/0/bg");
        app.Run("wait 1");
        app.Run("click Cards/0/bg");
        app.Run("wait 1");
        Assert.Contains("\nPopPay/", app.Show());
        Assert.Contains("CaseViewEx(Clone)", app.Show());

        // Step back to 1, then centre the photo on 2 and tap it again to open it at full size.
        app.Run("click Cards/1/bg");
        app.Run("wait 1");
        app.Run("click Cards/2/bg");
        app.Run("wait 1");
        app.Run("click Cards/2/bg");
        app.Run("wait 1");
        var screen = Lines(app.Show());
        Assert.Contains("ProductBigPic(Clone)/Texture: texture 400x200; clickable", screen);
        foreach (var b in new[] { "DeleteBtn", "ShareBtn", "HistoryBtn" }) Assert.Contains("ProductBigPic(Clone)/" + b + ": button", screen);
        Share(app, "ProductBigPic(Clone)/ShareBtn", "SMS", "13912345678");
        Assert.Contains(Popup("分享成功！"), Lines(app.Show()));
        app.Run("click confirm");
        var share = server.Store.Db.Shares.Last(s => s.UserId == u.Id);
        // The share is recorded against the photo's id.
        Assert.Equal((photo, 2, 4), (share.SampleId, share.SharedType, share.Platform));
        // The SMS text ends in a link to the photo's small picture, c plus its id plus S.jpg under
        // files/Sample.
        Assert.Contains(server.Store.Outbox, l => l.StartsWith("[SMS] to 13912345678: 石博士通过石博士展示系统向你分享了石材应用图片，请点击链接查看" + server.Url + "/files/Sample/c" + photo + "S.jpg"));
        Assert.Contains("ProductBigPic(Clone)/History(Clone)/List/Row(Clone)/info: label \"13912345678\"", History(app, "ProductBigPic(Clone)/"));
        // Deleting from the big picture closes it and refills the carousel with the two scene
        // cases, 400x400 and 400x300 at half size.
        app.Run("click ProductBigPic(Clone)/DeleteBtn");
        app.Run("click confirm");
        app.Run("wait 2");
        Assert.DoesNotContain("ProductBigPic", app.Show());
        Assert.Equal(new[] { "0: texture 200x200", "1: texture 200x150" }, Shown(app));
        Assert.Empty(app.Errors);
    }

    [Fact]
    public void The_centred_case_one_from_its_tile_after_the_carousel_moved_with_one_dialog_and_several_at_once_are_deleted()
    {
        var u = Account();
        // Five cases; newest first they show as 200x200, 200x160, 200x120, 200x80 and 200x40, and
        // card 1, the 200x160 one, is centred.
        foreach (int h in new[] { 40, 80, 120, 160, 200 }) Case(u, 400, 2 * h);
        var app = MyCases(u);
        // The carousel's own Delete removes the centred case, leaving 200x200, 200x120, 200x80 and
        // 200x40, of which the first three cards are made.
        app.Run("click CaseBrowsing(Clone)/DeleteBtn");
        Assert.Contains(Popup("确定要删除该案例?"), Lines(app.Show()));
        app.Run("click confirm");
        app.Run("wait 2");
        Assert.Equal(new[] { "0: texture 200x200", "1: texture 200x120", "2: texture 200x80" }, Shown(app));

        // Each move fills the tiles again; a tap on a tile's Delete still asks once and deletes that case.
        app.Run("click Cards/2/bg");
        app.Run("wait 1");
        app.Run("click Cards/1/bg");
        app.Run("wait 1");
        // After moving to 2 and back, card 1 is the 200x120 case; deleting it leaves 200x200,
        // 200x80 and 200x40.
        app.Run("click Cards/1/DeleteBtn");
        // Exactly one confirm button: the moves must not have left a second dialog behind.
        Assert.Equal(1, Count(app, "Message(Clone)/two/confirm:"));
        app.Run("click confirm");
        app.Run("wait 2");
        Assert.Equal(new[] { "0: texture 200x200", "1: texture 200x80", "2: texture 200x40" }, Shown(app));
        Assert.Empty(app.Errors);

        // The selection page opens with nothing chosen and its Delete disabled.
        app.Run("click CaseViewEx(Clone)/SelectBtn");
        app.Run("wait 2");
        const string Page = "DeleteCase(Clone)/";
        var screen = Lines(app.Show());
        Assert.Contains(Page + "Title: label \"未选中任何案例！\"", screen);
        Assert.Contains(Page + "DeleteBtn: button (disabled)", screen);
        // Ids newest first: ids[0] is the 400x400 case, ids[1] the 400x160 one and ids[2] the
        // 400x80 one, shown in the grid at 200x40.
        var ids = server.Store.Db.Samples.Where(c => c.UserId == u.Id).OrderByDescending(c => c.ID).Select(c => c.ID).ToArray();
        Assert.Contains(Page + "Grid/" + ids[2] + "/Image: texture 200x40", screen);
        // Tapping toggles: ids[1] is chosen and then unchosen again, leaving ids[0] and ids[2].
        app.Run("click Grid/" + ids[0]);
        app.Run("click Grid/" + ids[1]);
        app.Run("click Grid/" + ids[2]);
        app.Run("click Grid/" + ids[1]);
        screen = Lines(app.Show());
        Assert.Contains(Page + "Title: label \"已选择 2 个案例\"", screen);
        Assert.Contains(Page + "Grid/" + ids[1] + "/check: sprite uncheck", screen);
        app.Run("click " + Page + "DeleteBtn");
        Assert.Contains(Popup("确定要删除这些案例?"), Lines(app.Show()));
        app.Run("click confirm");
        app.Run("wait 1");
        screen = Lines(app.Show());
        // Only the unchosen case remains, on the server and as the grid's single, unchecked tile.
        Assert.Equal(new[] { ids[1] }, server.Store.Db.Samples.Where(c => c.UserId == u.Id).Select(c => c.ID));
        Assert.Equal(new[] { ids[1] + "/check: sprite uncheck" }, screen.Where(l => l.StartsWith(Page + "Grid/") && l.Contains("check")).Select(l => l.Substring(l.IndexOf("Grid/") + 5)));
        Assert.Contains(Page + "Title: label \"未选中任何案例！\"", screen);
        // Leaving the page reloads the carousel with that one case, 400x160 at half size.
        app.Run("click " + Page + "BackBtn");
        app.Run("wait 2");
        Assert.DoesNotContain("DeleteCase", app.Show());
        Assert.Equal(new[] { "0: texture 200x80" }, Shown(app));
        Assert.Empty(app.Errors);
    }

    [Fact]
    public void A_photo_from_the_album_or_the_iPhone_camera_becomes_a_case_and_the_list_refreshes_where_the_platform_allows()
    {
        var u = Account();
        var app = MyCases(u);
        Assert.Contains("CaseViewEx(Clone)/NoInfo: label \"暂无案例\"", app.Show());
        // AddBtn opens a menu with the album button, and a click on the Collider closes it again.
        app.Run("click CaseViewEx(Clone)/AddBtn");
        Assert.Contains("CaseViewEx(Clone)/Menu/AlbumBtn/Label: label \"相册\"", app.Show());
        app.Run("click CaseViewEx(Clone)/Collider");
        Assert.DoesNotContain("Menu/AlbumBtn", app.Show());
        app.Run("click CaseViewEx(Clone)/AddBtn");
        // On WindowsPlayer the camera button only shows a popup and adds no case.
        app.Run("click TakePhotoBtn");
        Assert.Contains(Popup("PC 暂时不支持此功能！"), Lines(app.Show()));
        app.Run("click confirm");
        app.Run("click CaseViewEx(Clone)/AddBtn");
        // The picked 400x100 file goes up through the album button and shows as 200x50.
        app.Run("pick " + Photo(400, 100));
        app.Run("click AlbumBtn");
        app.Run("wait 2");
        // One case: centred alone, its Delete shown once it has moved there.
        Assert.Equal(new[] { "0: texture 200x50" }, Shown(app));
        // A lone case sits at Index 0, one step of 750 right of the rest position that centres
        // Index 1 at x 0.
        Assert.Equal((0, 750f), ((int)Browsing(app).Index, (float)Browsing(app).parent.localPosition.x));
        Assert.Contains("CaseViewEx(Clone)/CaseBrowsing(Clone)/DeleteBtn: sprite; button; clickable", app.Show());
        Assert.DoesNotContain("CaseViewEx(Clone)/NoInfo: label \"暂无案例\"", Lines(app.Show()));
        var added = server.Store.Db.Samples.Single(c => c.UserId == u.Id);
        // Saved as a photo: sceneId -1, and the server holds its big picture, its Img name
        // followed by B.jpg.
        Assert.Equal(-1, added.SceneId);
        Assert.True(File.Exists(server.Store.PathOf("Sample/" + added.Img + "B.jpg")));
        Assert.Empty(app.Errors);

        // On IPhonePlayer the camera takes the picked 400x300 file, and the new case comes first
        // as 200x150.
        app = MyCases(u, "IPhonePlayer");
        app.Run("click CaseViewEx(Clone)/AddBtn");
        app.Run("pick " + Photo(400, 300));
        app.Run("click TakePhotoBtn");
        app.Run("wait 2");
        Assert.Equal(new[] { "0: texture 200x150", "1: texture 200x50" }, Shown(app));
        Assert.Empty(app.Errors);

        app = MyCases(u, "Android");
        app.Run("click CaseViewEx(Clone)/AddBtn");
        // On Android the album only shows a popup; the server still has two cases.
        app.Run("click AlbumBtn");
        Assert.Contains(Popup("Android 暂时不支持此功能！"), Lines(app.Show()));
        Assert.Equal(2, server.Store.Db.Samples.Count(c => c.UserId == u.Id));
    }

    [Fact]
    public void A_cases_share_history_lists_ten_rows_newest_first_then_ten_more_on_each_drag_and_closes()
    {
        var u = Account();
        int id = Case(u, 400, 200);
        var store = server.Store;
        // Twelve shares go straight into the store. The twelfth belongs to id + 1, another case,
        // so this case has eleven, t1 to t11, each later than the one before, with platform 5 for
        // even i and 4 for odd i.
        lock (store)
            for (int i = 1; i <= 12; i++)
                store.Db.Shares.Add(new StandIn.Share { ID = store.NewId(), UserId = u.Id, Kind = "sample", SampleId = i == 12 ? id + 1 : id, Platform = i % 2 == 0 ? 5 : 4,
                    Target = "t" + i, CreateTime = $"2025-03-{i:00} 0{i % 10}:05:00" });
        var app = MyCases(u);
        // The only case is card 0, centred alone, and its tile opens its history.
        app.Run("click Cards/0/HistoryBtn");
        app.Run("wait 1");
        const string History = "CaseViewEx(Clone)/CaseBrowsing(Clone)/History(Clone)/";
        var screen = Lines(app.Show());
        // Ten of the eleven rows, newest first, with the Notiy label shown.
        Assert.Equal(10, Count(app, "/Row(Clone)/time"));
        Assert.Contains(History + "Notiy: label \"上拉查看更多\"", screen);
        // The newest row is share 11: hour 0 followed by 11 % 10, so 01:05.
        Assert.Contains(History + "List/Row(Clone)/time: label \"2025年03月11日01:05\"", screen);
        Assert.Contains(History + "List/Row(Clone)/path: label \"邮件 E-mail\"", screen);
        // Share 12 belongs to the other case and never shows.
        Assert.DoesNotContain(History + "List/Row(Clone)/info: label \"t12\"", screen);
        dynamic history = app.Client.GetType("UnityEngine.Object").GetMethod("FindObjectOfType", new[] { typeof(Type) }).Invoke(null, new object[] { app.Client.GetType("CaseHistroy") });
        Assert.Equal(960, (int)history.bg.GetComponent(app.Client.GetType("UISprite")).height);  // taller with more than ten
        // Dragging the tenth row up by 200 loads the rest: one more row, the oldest, t1.
        app.Run("drag Row(Clone)#10 0 200");
        app.Run("wait 1");
        screen = Lines(app.Show());
        Assert.Equal(11, Count(app, "/Row(Clone)/time"));
        Assert.Contains(History + "List/Row(Clone)/info: label \"t1\"", screen);
        // Closing and reopening starts the list again from the newest, t11.
        app.Run("click History(Clone)/CloseBtn");
        Assert.DoesNotContain("History(Clone)", app.Show());
        app.Run("click Cards/0/HistoryBtn");
        app.Run("wait 1");
        Assert.Contains(History + "List/Row(Clone)/info: label \"t11\"", app.Show());
        Assert.Empty(app.Errors);
    }

    [Fact]
    public void The_CaseView_grid_and_the_CaseViewBigPic_page_run_through_PageManage()
    {
        var u = Account();
        int first = Case(u, 400, 200), second = Case(u, 400, 100);
        var app = MyCases(u);
        Type T(string n) => app.Client.GetType(n);
        object pm = app.Static("PageManage", "instance");
        // The server's list runs newest first, so index 1 is the first case saved.
        dynamic sample = ((System.Collections.IList)app.Static("Server", "sampleList"))[1];
        Assert.Equal(first, (int)sample.ID);
        object tex = Activator.CreateInstance(T("UnityEngine.Texture2D"), 8, 8);
        // Opens the big-picture page directly with an 8x8 texture; the page still shows the
        // sample's own 400x200 picture.
        pm.GetType().GetMethod("LoadCaseViewBigPic").Invoke(pm, new[] { Enum.Parse(T("PanelDisplayType"), "Show"), tex, sample });
        app.Run("wait 2");
        const string Big = "CaseViewBigPic(Clone)/";
        Assert.Contains(Big + "Texture: texture 400x200", app.Show());
        // No shares yet: the history shows only its NoInfo label.
        Assert.Contains(Big + "History(Clone)/NoInfo: label \"暂无分享记录\"", History(app, Big));
        Share(app, Big + "ShareBtn", "Email", "bob@example.com");
        var share = server.Store.Db.Shares.Last(s => s.UserId == u.Id);
        // An e-mail share links to /share/ plus the share's token, and the server keeps a big
        // picture for that share.
        Assert.Contains("[Mail] to bob@example.com: 石博士的石材应用案例: 石博士通过石博士展示系统向你分享了石材应用图片，请点击链接查看" + server.Url + "/share/" + share.Token, server.Store.Outbox);
        Assert.True(File.Exists(server.Store.PathOf(share.Img + "B.jpg")));
        // The success popup is closed only after the outbox and files are checked; the history
        // then lists the new target.
        app.Run("click confirm");
        Assert.Contains(Big + "History(Clone)/List/Row(Clone)/info: label \"bob@example.com\"", History(app, Big));
        // Deleting here closes the page and leaves the second case, both on the server and on the
        // carousel at half size, 200x50.
        app.Run("click " + Big + "DeleteBtn");
        app.Run("click confirm");
        app.Run("wait 2");
        Assert.DoesNotContain("CaseViewBigPic", app.Show());
        Assert.Equal(new[] { second }, server.Store.Db.Samples.Where(c => c.UserId == u.Id).Select(c => c.ID));
        Assert.Equal(new[] { "0: texture 200x50" }, Shown(app));

        // CaseView, which nothing loads, placed as PageManage places a page.
        object view = T("UIManager").GetMethod("LoadLargeView").Invoke(null, new[] { "MyCase/CaseView", Activator.CreateInstance(T("UnityEngine.Vector3"), 0f, 0f, 0f), null });
        ((dynamic)view).GetComponent(T("CaseView")).InitData();
        app.Run("wait 2");
        // The new page's grid shows the remaining case at half size.
        Assert.Contains("CaseView(Clone)/Grid/" + second + "/Image: texture 200x50", app.Show());
        // A grid tile opens ProductBigPic at full size, and a click on its Background closes it.
        app.Run("click CaseView(Clone)/Grid/" + second);
        app.Run("wait 1");
        Assert.Contains("ProductBigPic(Clone)/Texture: texture 400x100; clickable", app.Show());
        app.Run("click ProductBigPic(Clone)/Background");
        app.Run("wait 1");
        // CaseView's Back returns to the main menu and takes My cases away with it.
        app.Run("click CaseView(Clone)/BackBtn");
        app.Run("wait 2");
        Assert.Contains("MainMenu(Clone)/MyCaseBtn/Label: label \"我的案例\"", app.Show());
        Assert.DoesNotContain("CaseViewEx(Clone)", app.Show());
        Assert.Empty(app.Errors);
    }
}
