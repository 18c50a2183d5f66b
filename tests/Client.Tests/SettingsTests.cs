// Issue 6, the settings side menu and its pages (account, sub-accounts, password, feedback, cache, version, rate, about,
// sign out), the older Set drop-down (placed as its prefab would be: nothing reaches it) and the pay panel, driven as a
// user does on accounts made here; then the rules they rest on.
using System.Text.Json;
using Xunit;
using static Client.Tests.ConsoleText;

namespace Client.Tests;

/// <summary>
/// Each test makes its own accounts on the fixture's server, drives the client through console
/// commands, and then checks both the printed screen and the server's store directly.
/// </summary>
public class SettingsTests : IClassFixture<ServerFixture>
{
    readonly ServerFixture server;
    public SettingsTests(ServerFixture server) { this.server = server; }

    /// <summary>
    /// Paths as `show` prints them for a phone account, whose settings hang under the DIY page.
    /// E-mail accounts open the settings under MainMenu, so their assertions spell out the full
    /// path.
    /// </summary>
    const string Menu = "DIYMenu(Clone)/SetInfo(Clone)/";
    const string Page = Menu + "SubPanel/";

    /// <summary>Signs in (by phone in Chinese to the DIY page, by e-mail in English to the main menu) and opens the settings.</summary>
    AppSession Settings(StandIn.User user, string pwd = "pw1234", params string[] settings)
    {
        // The extra settings are passed through to the sign-in, for example a platform switch.
        var app = AppSession.SignIn(server, user, pwd, 1, settings);
        // An account with an e-mail opens the settings from the main menu's SetBtn. A phone
        // account, whose Email is empty, opens them from the DIY page's BackBtn.
        app.Run(user.Email != "" ? "click MainMenu(Clone)/SetBtn" : "click DIYMenu(Clone)/BackBtn");
        return app;
    }

    /// <summary>
    /// Writes a square PNG of random pixels. The seed fixes both the content and the file name, so
    /// pictures made with different seeds are different files.
    /// </summary>
    static string Picture(int size, int seed)
    {
        var t = new UnityEngine.Texture2D(size, size);
        var r = new Random(seed);
        for (int x = 0; x < size; x++)
            for (int y = 0; y < size; y++) t.SetPixel(x, y, new UnityEngine.Color((float)r.NextDouble(), (float)r.NextDouble(), (float)r.NextDouble(), 1));
        string path = Path.Combine(Temp.Folder("pictures"), "p" + seed + ".png");
        File.WriteAllBytes(path, t.EncodeToPNG());
        return path;
    }

    /// <summary>Puts a view written here under AnchorCenter, as a prefab carrying the component would be.</summary>
    static void Place(AppSession app, string view)
    {
        Type T(string n) => app.Client.GetType("UnityEngine." + n);
        // ViewFormat.Read turns the JSON into a prefab object. The components named in the JSON
        // are attached, and their fields point at the child paths given.
        object prefab = T("ViewFormat").GetMethod("Read").Invoke(null, new object[] { JsonDocument.Parse(view).RootElement, null });
        object anchor = T("GameObject").GetMethod("Find").Invoke(null, new object[] { "AnchorCenter" });
        // The Instantiate overload taking an Object and a Transform is chosen by its parameter
        // types, because Instantiate has several overloads. AnchorCenter's transform becomes the
        // parent.
        T("Object").GetMethod("Instantiate", new[] { T("Object"), T("Transform") }).Invoke(null, new[] { prefab, AppSession.Member(anchor, "transform") });
        // A short wait lets the placed component start before the test clicks it.
        app.Run("wait 0.1");
    }

    /// <summary>
    /// Finds an object by its console path and returns a member of its transform: localPosition by
    /// default, or localScale where a scale is checked.
    /// </summary>
    static object Position(AppSession app, string path, string member = "localPosition")
    {
        object go = app.Client.GetType("UnityEngine.ConsoleHost").GetMethod("Target").Invoke(null, new object[] { path });
        return AppSession.Member(AppSession.Member(go, "transform"), member);
    }

    [Fact]
    public void The_panel_opens_from_the_DIY_page_and_closes_and_a_sub_account_has_no_sub_account_entry()
    {
        var main = server.Account("13722220001");
        var app = Settings(main);
        var screen = Lines(app.Show());
        Assert.Contains(Menu + "Ground/SubUser: label \"子账号\"; button; clickable", screen);
        Assert.Contains(Menu + "Ground/Cache: label \"清除缓存(0MB)\"; button; clickable", screen);
        // The panel closes both from its background and from the SetBtn inside Ground.
        app.Run("click SetInfo(Clone)/Bg");
        Assert.DoesNotContain("SetInfo(Clone)", app.Show());
        app.Run("click DIYMenu(Clone)/BackBtn");
        app.Run("click SetInfo(Clone)/Ground/SetBtn");
        Assert.DoesNotContain("SetInfo(Clone)", app.Show());
        Assert.Empty(app.Errors);

        // An account made with main set is a sub-account, and its menu leaves out the SubUser
        // entry.
        app = Settings(server.Account("13722220002", main: main.Id));
        screen = Lines(app.Show());
        Assert.Contains(Menu + "Ground/Account: label \"账号信息\"; button; clickable", screen);
        Assert.DoesNotContain(screen, l => l.Contains("Ground/SubUser"));
        Assert.Empty(app.Errors);
    }

    [Fact]
    public void Account_information_shows_and_edits_the_profile_changes_the_mobile_with_a_code_and_offers_the_upgrade()
    {
        var user = server.Account("13722220003", "pw1234", "周一", "周记石材", "1,2");
        var app = Settings(user);
        app.Run("click Ground/Account");
        const string p = Page + "0(Clone)/";
        var screen = Lines(app.Show());
        // The industries "1,2" are shown by name and joined with "、".
        foreach (var (row, text) in new[] { ("Mobile", "13722220003"), ("Name", "周一"), ("Company", "周记石材"), ("Hangye", "石材、瓷砖") })
            Assert.Contains(p + row + "/Value: label \"" + text + "\"", screen);
        Assert.Contains(p + "Version: label \"帐号版本：免费版本\"", screen);

        app.Run("click 0(Clone)/Name");
        // A name typed empty is refused with a popup before the real name is committed.
        app.Run("type EditName/Name");
        app.Run("click EditName/CommitBtn");
        Assert.Contains(Popup("请输入姓名"), Lines(app.Show()));
        app.Run("click confirm");
        app.Run("type EditName/Name 周二");
        app.Run("click EditName/CommitBtn");
        app.Run("click confirm");
        app.Run("click 0(Clone)/Company");
        app.Run("type EditCompany/Company 新石材");
        app.Run("click EditCompany/CommitBtn");
        app.Run("click confirm");
        app.Run("click 0(Clone)/Hangye");
        // Industries 1 and 2 start ticked, so tapping both leaves none chosen and the commit is
        // refused. Then only item 3 is ticked, which is saved as "3" and shown as 地板.
        app.Run("click EditHangye/Item(Clone)#1");
        app.Run("click EditHangye/Item(Clone)#2");
        app.Run("click EditHangye/CommitBtn");
        Assert.Contains(Popup("请选择所属行业！"), Lines(app.Show()));
        app.Run("click confirm");
        app.Run("click EditHangye/Item(Clone)#3");
        app.Run("click EditHangye/CommitBtn");
        app.Run("click confirm");

        app.Run("click 0(Clone)/Mobile");
        app.Run("type EditMobile/Mobile 13722220009");
        app.Run("click EditMobile/NextBtn");
        Assert.Contains(p + "EditVerCode/CodeTip: label \"验证码已发送到13722220009\"", Lines(app.Show()));
        // A wrong code is refused first. Only the code the server issued for the new number
        // changes the mobile.
        app.Run("type EditVerCode/Code 000000");
        app.Run("click EditVerCode/NextBtn");
        Assert.Contains(Popup("验证码错误 / Wrong code"), Lines(app.Show()));
        app.Run("click confirm");
        app.Run("type EditVerCode/Code " + server.CodeFor("13722220009"));
        app.Run("click EditVerCode/NextBtn");
        screen = Lines(app.Show());
        Assert.Contains(Popup("手机号已修改 / Mobile number changed"), screen);
        foreach (var (row, text) in new[] { ("Mobile", "13722220009"), ("Name", "周二"), ("Company", "新石材"), ("Hangye", "地板") })
            Assert.Contains(p + row + "/Value: label \"" + text + "\"", screen);
        // The edits reach the server's own user record, not only the labels.
        Assert.Equal(("13722220009", "周二", "新石材", "3"), (user.Mobile, user.Name, user.CompanyName, user.IndCategoryID));

        app.Run("click confirm");
        app.Run("click 0(Clone)/UpgradeBtn");
        Assert.Contains("PopPay/AlipayBtn: button; clickable", Lines(app.Show()));
        Assert.Empty(app.Errors);

        // An e-mail account in English shows its address in the Mobile row and has no version
        // line, no upgrade button and no icon.
        app = Settings(server.Account("dora@example.com", "pw1234", "Dora", "", "2"));
        app.Run("click Ground/Account");
        screen = Lines(app.Show());
        Assert.Contains("MainMenu(Clone)/SetInfo(Clone)/SubPanel/0(Clone)/Mobile/Value: label \"dora@example.com\"", screen);
        Assert.DoesNotContain(screen, l => l.Contains("0(Clone)/Version") || l.Contains("UpgradeBtn") || l.Contains("/icon"));
        app.Run("click 0(Clone)/Company");
        // An empty company is refused with the English message.
        app.Run("click EditCompany/CommitBtn");
        Assert.Contains(Popup("Please enter your company name"), Lines(app.Show()));
        Assert.Empty(app.Errors);
    }

    [Fact]
    public void An_account_with_unknown_industries_and_without_email_or_company_changes_its_mobile_and_company()
    {
        // Industry 9 matches no known industry, so the Hangye label is empty.
        var app = Settings(server.Account("13722220020", industries: "9"));
        app.Run("click Ground/Account");
        const string p = Page + "0(Clone)/";
        var screen = Lines(app.Show());
        Assert.Contains(p + "Hangye/Value: label \"\"", screen);
        Assert.Contains(p + "Name/Value: label \"测试\"", screen);
        // The web service leaves out what an account lacks: the user info then holds no e-mail and no company.
        void Lacking() { object info = app.Static("Server", "userInfo"); foreach (var f in new[] { "Email", "CompanyName" }) info.GetType().GetField(f).SetValue(info, null); }
        Lacking();
        app.Run("click 0(Clone)/Mobile");
        app.Run("type EditMobile/Mobile 13722220021");
        app.Run("click EditMobile/NextBtn");
        app.Run("type EditVerCode/Code " + server.CodeFor("13722220021"));
        app.Run("click EditVerCode/NextBtn");
        Assert.Contains(p + "Mobile/Value: label \"13722220021\"", Lines(app.Show()));
        app.Run("click confirm");
        Lacking();
        app.Run("click 0(Clone)/Company");
        app.Run("type EditCompany/Company 新石材");
        app.Run("click EditCompany/CommitBtn");
        Assert.Contains(p + "Company/Value: label \"新石材\"", Lines(app.Show()));
        Assert.Empty(app.Errors);
    }

    [Fact]
    public void Sub_accounts_are_listed_or_the_text_on_getting_them_is_shown()
    {
        var main = server.Account("13722220004");
        var app = Settings(main);
        app.Run("click Ground/SubUser");
        // An account with no sub-accounts and no service end time gets the explanatory text
        // instead of a list.
        Assert.Contains(Lines(app.Show()), l => l.StartsWith(Page + "1(Clone)/NoInfo: label \"子账号是") && l.Contains("如需开通"));

        // Giving the main account a service end time and two sub-accounts makes the list appear.
        // The Date label drops the leading zeros of month and day.
        main.ServiceEndTime = "2031-05-06";
        server.Account("13722220005", "pw1", "小李", main: main.Id);
        server.Account("13722220006", "pw1", "小王", main: main.Id);
        // Switching to the Account page and back makes the sub-account page load the list again.
        app.Run("click Ground/Account");
        app.Run("click Ground/SubUser");
        var screen = Lines(app.Show());
        Assert.Contains(Page + "1(Clone)/Title1: label \"  手机号\"", screen);
        Assert.Contains(Page + "1(Clone)/Scroll/user1/Name: label \"小王\"", screen);
        Assert.Contains(Page + "1(Clone)/Scroll/user0/Mobile: label \"13722220005\"", screen);
        Assert.Contains(Page + "1(Clone)/Scroll/user0/Date: label \"2031-5-6\"", screen);
        Assert.DoesNotContain(screen, l => l.Contains("NoInfo"));
        Assert.Empty(app.Errors);
    }

    [Fact]
    public void The_password_is_changed_by_phone_code_or_by_the_old_password_and_both_sign_out()
    {
        var user = server.Account("13722220007");
        var app = Settings(user);
        app.Run("click Ground/Password");
        // A phone account changes its password by code, after confirming that a code will be sent
        // to its number.
        Assert.Contains(Popup("将给手机13722220007发送验证码"), Lines(app.Show()));
        app.Run("click two/confirm");
        app.Run("type 2(Clone)/Password new456");
        // Submitting without a code is refused, while the resend button counts down from a number
        // of seconds beginning with 5.
        app.Run("click 2(Clone)/SubmitBtn");
        var screen = Lines(app.Show());
        Assert.Contains(Popup("请输入验证码"), screen);
        Assert.Contains(screen, l => l.StartsWith(Page + "2(Clone)/PromptBtn/title: label \"5") && l.EndsWith("秒后重发\""));
        app.Run("click confirm");
        app.Run("type 2(Clone)/Code 000000");
        app.Run("click 2(Clone)/SubmitBtn");
        Assert.Contains(Popup("验证码错误 / Wrong code"), Lines(app.Show()));
        app.Run("click confirm");
        app.Run("type 2(Clone)/Code " + server.CodeFor("13722220007"));
        app.Run("click 2(Clone)/SubmitBtn");
        screen = Lines(app.Show());
        Assert.Contains(Popup("密码修改成功 / Password changed"), screen);
        Assert.Contains("Login(Clone)/Login/LoginBtn: button", screen);
        Assert.DoesNotContain(screen, l => l.StartsWith("DIYMenu(Clone)"));
        // The store keeps the hash of the new password, compared through the same
        // StandIn.Store.Hash.
        Assert.Equal(StandIn.Store.Hash("new456"), user.Pwd);
        Assert.Empty(app.Errors);

        // An e-mail account uses the page 22(Clone), which asks for the old and the new password.
        user = server.Account("erik@example.com", "old123");
        app = Settings(user, "old123");
        app.Run("click Ground/Password");
        app.Run("type 22(Clone)/Old wrong1");
        app.Run("type 22(Clone)/New new789");
        app.Run("click 22(Clone)/SubmitBtn");
        Assert.Contains(Popup("invalid old password"), Lines(app.Show()));
        app.Run("click confirm");
        app.Run("type 22(Clone)/Old old123");
        app.Run("click 22(Clone)/SubmitBtn");
        screen = Lines(app.Show());
        Assert.Contains(Popup("密码修改成功 / Password changed"), screen);
        // After the change an e-mail account lands on the LoginE page, a phone account on Login.
        Assert.Contains("LoginE(Clone)/Login/LoginBtn: button", screen);
        Assert.Equal(StandIn.Store.Hash("new789"), user.Pwd);
        Assert.Empty(app.Errors);
    }

    [Fact]
    public void Feedback_sends_its_text_with_pictures_uploaded_in_pieces_retried_after_a_failure_and_one_removed()
    {
        var user = server.Account("13722220008");
        var app = Settings(user);
        app.Run("click Ground/Feedback");
        const string p = Page + "4(Clone)/";
        string big = Picture(160, 1), small = Picture(8, 2), gone = Picture(8, 3);
        // This user's tokens are taken out of the store, so the first upload fails as an expired
        // login. They are put back under the same keys before the retry.
        var tokens = server.Store.Db.Tokens.Where(t => t.Value == user.Id).ToList();
        foreach (var t in tokens) server.Store.Db.Tokens.Remove(t.Key);
        app.Run("pick " + big);
        app.Run("click 4(Clone)/AddBtn");
        var screen = Lines(app.Show());
        Assert.Contains(p + "0/State: label \"重新上传\"; button", screen);
        Assert.Contains(Popup("登录已失效，请重新登录 / Login expired, please log in again"), screen);
        app.Run("click confirm");
        foreach (var t in tokens) server.Store.Db.Tokens[t.Key] = t.Value;
        // Tapping the failed picture's state label uploads it again, and the label goes away once
        // the upload succeeds.
        app.Run("click 4(Clone)/0/State");
        screen = Lines(app.Show());
        Assert.Contains(p + "0/Texture: texture 160x160", screen);
        Assert.DoesNotContain(screen, l => l.Contains("0/State"));
        foreach (string file in new[] { small, gone })
        {
            app.Run("pick " + file);
            app.Run("click 4(Clone)/AddBtn");
        }
        // The third picture, at index 2, is removed after confirming, so only big and small are
        // sent.
        app.Run("click 4(Clone)/2/Close");
        app.Run("click two/confirm");
        Assert.DoesNotContain(p + "2/", app.Show());
        app.Run("click 4(Clone)/SubmitBtn");
        Assert.Contains(Popup("请输入反馈内容"), Lines(app.Show()));
        app.Run("click confirm");
        app.Run("type 4(Clone)/Input 颜色偏暗");
        app.Run("click 4(Clone)/SubmitBtn");
        screen = Lines(app.Show());
        Assert.Contains(Popup("反馈提交成功"), screen);
        Assert.DoesNotContain(screen, l => l.StartsWith(p + "0/"));
        var feedback = server.Store.Db.Feedbacks.Last();
        Assert.Equal(("颜色偏暗", user.Id), (feedback.Content, feedback.UserId));
        // The server's stored files are compared byte for byte with big and small, in that order.
        Assert.Equal(new[] { big, small }.Select(File.ReadAllBytes), feedback.Pictures.Select(u => File.ReadAllBytes(server.Store.FileOf(u))));
        Assert.Empty(app.Errors);
    }

    [Fact]
    public void The_cache_is_measured_and_cleared_the_version_checked_the_app_rated_about_shown_and_the_account_signed_out()
    {
        var app = Settings(server.Account("13722220010"));
        string cache = Path.Combine(app.DataFolder, "Documents", "Assets", "Texture");
        // Each jpg is 2 << 20 bytes, 2 MB. One lies in a subfolder and the .rar is 3 MB. The label
        // reads 4MB: 2 + 2 from the two jpgs, with the rar not counted.
        File.WriteAllBytes(Path.Combine(cache, "big.jpg"), new byte[2 << 20]);
        File.WriteAllBytes(Path.Combine(Directory.CreateDirectory(Path.Combine(cache, "sub")).FullName, "b.jpg"), new byte[2 << 20]);
        File.WriteAllBytes(Path.Combine(cache, "keep.rar"), new byte[3 << 20]);
        // The menu is closed and opened again so the size label is measured anew.
        app.Run("click SetInfo(Clone)/Bg");
        app.Run("click DIYMenu(Clone)/BackBtn");
        Assert.Contains(Menu + "Ground/Cache: label \"清除缓存(4MB)\"; button; clickable", Lines(app.Show()));
        app.Run("click Ground/Cache");
        app.Run("click two/cancel");
        Assert.True(File.Exists(Path.Combine(cache, "big.jpg")));
        app.Run("click Ground/Cache");
        Assert.Contains(Popup("您确定要清除缓存吗？"), Lines(app.Show()));
        app.Run("click two/confirm");
        Assert.Contains(Menu + "Ground/Cache: label \"清除缓存(0MB)\"; button; clickable", Lines(app.Show()));
        // Clearing removes the jpgs, including the one in the subfolder, and keeps the .rar.
        Assert.Equal(new[] { "keep.rar" }, Directory.GetFiles(cache, "*", SearchOption.AllDirectories).Select(Path.GetFileName));
        // The ClearCache page (nothing loads it: the menu clears inline) placed by hand clears and retitles the menu.
        File.WriteAllBytes(Path.Combine(cache, "big.jpg"), new byte[1]);
        // The ClearCache view is placed by hand with its button wired to Btn. Clicking it clears
        // the one-byte file and retitles the SubPanel's hidden title.
        Place(app, """{"name": "ClearCache", "components": {"UIPanel": {}, "ClearCache": {"buttonObj": "ClearCache/Btn"}}, "children": [{"name": "Btn", "components": {"UIButton": {}}}]}""");
        app.Run("click ClearCache(Clone)/Btn");
        Assert.Contains(Page + "title: label \"清除缓存(0MB)\" (hidden)", Lines(app.Show()));
        Assert.False(File.Exists(Path.Combine(cache, "big.jpg")));

        app.Run("click Ground/Version");
        Assert.Contains(Popup("当前为最新版本，敬请期待！"), Lines(app.Show()));
        app.Run("click confirm");
        // Rate prints the URL it opens instead of opening a store.
        Assert.Contains("[open url] https://appsto.re/cn/APP_ID_CN.i", app.Run("click Ground/Rate"));
        app.Run("click Ground/About");
        var screen = Lines(app.Show());
        Assert.Contains(Page + "7(Clone)/Title: label \"Lumen3D展示系统 v1.0.0\"", screen);
        Assert.Contains(Page + "7(Clone)/Logo: texture Logo 2x2", screen);

        app.Run("click Ground/SignOut");
        Assert.Contains(Popup("确定要退出当前登录的帐号吗？"), Lines(app.Show()));
        app.Run("click two/cancel");
        Assert.Contains("DIYMenu(Clone)", app.Show());
        app.Run("click Ground/SignOut");
        app.Run("click two/confirm");
        screen = Lines(app.Show());
        Assert.Contains("Login(Clone)/Login/Phone: input \"\"", screen);
        Assert.DoesNotContain(screen, l => l.StartsWith("DIYMenu(Clone)"));
        // Signing out leaves no Acount* files in LocalFile.
        Assert.Empty(Directory.GetFiles(Path.Combine(app.DataFolder, "persistent", "LocalFile"), "Acount*"));
        Assert.Empty(app.Errors);
    }

    /// <summary>
    /// Ground starts with a y scale of 0, so the drop-down is folded until SetBtn opens it. Select
    /// starts inactive.
    /// </summary>
    const string SetView = """
        {"name": "Set", "components": {"Set": {"SetButton": "Set/SetBtn", "UpdateButton": "Set/Ground/UpdateBtn", "ResetButton": "Set/Ground/ResetBtn",
          "exitButton": "Set/Exit", "ground": "Set/Ground", "select": "Set/Ground/Select"}}, "children": [
          {"name": "Exit", "components": {"UIWidget": {}}},
          {"name": "SetBtn", "components": {"UIButton": {}}, "children": [{"name": "Label", "components": {"UILabel": {"text": "设置"}}}]},
          {"name": "Ground", "scale": [1, 0, 1], "children": [
            {"name": "Select", "active": false, "components": {"UISprite": {}}},
            {"name": "UpdateBtn", "components": {"UIButton": {}}, "children": [{"name": "Label", "components": {"UILabel": {"text": "更新数据"}}}]},
            {"name": "ResetBtn", "components": {"UIButton": {}}, "children": [{"name": "Label", "components": {"UILabel": {"text": "重置"}}}]}]}]}
        """;

    [Fact]
    public void The_older_Set_drop_down_placed_by_hand_updates_missing_pictures_and_resets_and_ExitLogin_signs_out()
    {
        var user = server.Account("13722220011");
        var app = Settings(user);
        app.Run("click SetInfo(Clone)/Bg");
        Place(app, SetView);
        app.Run("click Set(Clone)/SetBtn");
        // SetBtn unfolds Ground to a y scale of 1, and Exit folds it back to 0.
        Assert.Equal(1f, AppSession.Member(Position(app, "Set(Clone)/Ground", "localScale"), "y"));
        app.Run("click Set(Clone)/Exit");
        Assert.Equal(0f, AppSession.Member(Position(app, "Set(Clone)/Ground", "localScale"), "y"));

        app.Run("click Set(Clone)/SetBtn");
        app.Run("click Set(Clone)/Ground/UpdateBtn");
        // With no products there is nothing to fetch, and the popup says so.
        Assert.Contains(Popup("没有可以更新的数据！"), Lines(app.Show()));
        app.Run("click confirm");
        // Two products are added, and seed1's S picture is already in the cache. The update
        // fetches only what is missing: seed1B, seed2B and seed2S, which gives the four files
        // checked below.
        foreach (string img in new[] { "seed1", "seed2" })
            server.Store.Db.Products.Add(new StandIn.Prod { ID = server.Store.NewId(), OwnerId = user.Id, Name = img, Img = img });
        string cache = Path.Combine(app.DataFolder, "Documents", "Assets", "Texture");
        File.Copy(Picture(4, 4), Path.Combine(cache, "seed1S.jpg"));
        app.Run("click Set(Clone)/Ground/UpdateBtn");
        app.Run("wait 2");
        Assert.Equal(new[] { "seed1B.jpg", "seed1S.jpg", "seed2B.jpg", "seed2S.jpg" }, Directory.GetFiles(cache, "seed*").Select(Path.GetFileName).Order());
        // A downloaded picture equals the server's CropImage file.
        Assert.Equal(File.ReadAllBytes(server.Store.FileOf(server.Url + "/files/CropImage/seed2B.jpg")), File.ReadAllBytes(Path.Combine(cache, "seed2B.jpg")));
        Assert.DoesNotContain("ProgressBar", app.Show());
        // A second update finds every picture present and answers as the empty case did.
        app.Run("click Set(Clone)/Ground/UpdateBtn");
        Assert.Contains(Popup("没有可以更新的数据！"), Lines(app.Show()));
        app.Run("click confirm");

        // Reset asks first: cancel keeps the session, and confirm signs out and removes the
        // Acount* files.
        app.Run("click Set(Clone)/Ground/ResetBtn");
        app.Run("click two/cancel");
        app.Run("click Set(Clone)/Ground/ResetBtn");
        Assert.Contains(Popup("确定要退出当前登录的账号吗？"), Lines(app.Show()));
        app.Run("click two/confirm");
        Assert.Contains("Login(Clone)/Login/LoginBtn: button", app.Show());
        Assert.Empty(Directory.GetFiles(Path.Combine(app.DataFolder, "persistent", "LocalFile"), "Acount*"));

        // The test signs in again before placing ExitLogin, which signs out and also removes the
        // UserInfo files.
        app.LogIn("13722220011", "pw1234");
        Place(app, """{"name": "ExitLogin", "components": {"UIPanel": {}, "ExitLogin": {"OKButton": "ExitLogin/OKBtn"}}, "children": [{"name": "OKBtn", "components": {"UIButton": {}}}]}""");
        app.Run("click ExitLogin(Clone)/OKBtn");
        Assert.Contains("Login(Clone)/Login/LoginBtn: button", app.Show());
        Assert.DoesNotContain(Directory.GetFiles(Path.Combine(app.DataFolder, "persistent", "LocalFile")), f => f.Contains("Acount") || f.Contains("UserInfo"));
        Assert.Empty(app.Errors);
    }

    [Fact]
    public void The_pay_panel_opens_and_closes_and_no_pay_button_upgrades_on_PC_or_on_mobiles_whose_pay_SDK_answers_unpaid()
    {
        var user = server.Account("13722220012");
        var app = Settings(user);
        app.Run("click Ground/Account");
        app.Run("click 0(Clone)/UpgradeBtn");
        // The open pay panel sits at y 0 and the closed one at -1536.
        Assert.Equal(0f, AppSession.Member(Position(app, "PopPay"), "y"));
        // On PC both pay buttons only answer that the function is not supported, and no order is
        // made.
        app.Run("click PopPay/AlipayBtn");
        Assert.Contains(Popup("暂时不支持此功能！"), Lines(app.Show()));
        app.Run("click confirm");
        app.Run("click PopPay/WeChatBtn");
        Assert.Contains(Popup("暂时不支持此功能！"), Lines(app.Show()));
        app.Run("click confirm");
        app.Run("click PopPay/CloseBtn");
        Assert.Equal(-1536f, AppSession.Member(Position(app, "PopPay"), "y"));
        Assert.DoesNotContain(server.Store.Db.Orders, o => o.UserId == user.Id);

        // Each mobile platform and each button makes one order whose SDK answer is unpaid. That
        // gives the 2 × 2 = 4 unpaid orders counted below, and each time the panel closes.
        foreach (string platform in new[] { "IPhonePlayer", "Android" })
        {
            app = Settings(user, "pw1234", "--platform", platform);
            app.Run("click Ground/Account");
            foreach (string button in new[] { "AlipayBtn", "WeChatBtn" })
            {
                app.Run("click 0(Clone)/UpgradeBtn");
                Assert.Contains("[pay sdk]", app.Run("click PopPay/" + button));
                Assert.Contains(Popup("支付失败，请重新支付"), Lines(app.Show()));
                Assert.Equal(-1536f, AppSession.Member(Position(app, "PopPay"), "y"));
                app.Run("click confirm");
            }
            Assert.Empty(app.Errors);
        }
        Assert.Equal(4, server.Store.Db.Orders.Count(o => o.UserId == user.Id && !o.Paid));

        // A pay result claiming success still needs the server to see a paid order before it upgrades.
        app.Client.GetType("UnityEngine.PlayerLoop").GetMethod("SendMessageFromNative").Invoke(null, new object[] { "PopPay", "ReceivePay", "alipay,SUCCESS" });
        app.Run("wait 1");
        Assert.Contains(Popup("订单尚未支付，无法升级 / The order is not paid; cannot upgrade"), Lines(app.Show()));
        Assert.Equal((0, ""), (user.Level, user.ServiceEndTime));
        Assert.Contains("DIYMenu(Clone)", app.Show());
        Assert.Empty(app.Errors);
    }

    // ---- the rules underneath ----

    [Fact]
    public void Up_to_eight_pictures_come_from_the_phone_picker_without_duplicates_and_removing_one_brings_back_the_add_button()
    {
        var app = Settings(server.Account("13722220013"), "pw1234", "--platform", "IPhonePlayer");
        app.Run("click Ground/Feedback");
        var pictures = Enumerable.Range(10, 8).Select(i => Picture(4, i)).ToList();
        // Three pictures are picked plus the first one again. The repeat is dropped, so three are
        // shown.
        foreach (string p in pictures.Take(3).Append(pictures[0])) app.Run("pick " + p);
        app.Run("click 4(Clone)/AddBtn");
        Assert.Equal(3, Lines(app.Show()).Count(l => l.EndsWith("/Texture: texture 4x4")));
        // The remaining five bring the count to eight, the most allowed, and the add button
        // disappears.
        foreach (string p in pictures.Skip(3)) app.Run("pick " + p);
        app.Run("click 4(Clone)/AddBtn");
        var screen = Lines(app.Show());
        Assert.Equal(8, screen.Count(l => l.EndsWith("/Texture: texture 4x4")));
        Assert.DoesNotContain(screen, l => l.Contains("4(Clone)/AddBtn"));
        // Removing one picture, at index 5, brings the add button back.
        app.Run("click 4(Clone)/5/Close");
        app.Run("click two/confirm");
        Assert.Contains(Page + "4(Clone)/AddBtn: sprite; clickable", Lines(app.Show()));
        Assert.Empty(app.Errors);
    }

    [Fact]
    public void The_version_check_of_the_settings_offers_minor_and_major_updates_and_refuses_a_malformed_number()
    {
        var app = Settings(server.Account("13722220014"));
        var version = server.Store.Seed.Version;
        try
        {
            // A server version that differs from the seed's v1.0.0 only in its last part offers an
            // optional update, and cancel dismisses it.
            version.Version = "v1.0.3";
            app.Run("click Ground/Version");
            Assert.Contains(Popup("发现新版本，是否现在更新？"), Lines(app.Show()));
            app.Run("click two/cancel");
            Assert.DoesNotContain("Message(Clone)", app.Show());
            // A version that differs in its middle part demands an update, and confirming opens
            // the server's download URL.
            version.Version = "v1.2.0";
            app.Run("click Ground/Version");
            Assert.Contains(Popup("发现新版本，请更新后继续使用！"), Lines(app.Show()));
            Assert.Contains("[open url] " + server.Url + "/download", app.Run("click two/confirm"));
            // A version with only two parts is refused as malformed. The finally block restores
            // the shared seed's version for the other tests.
            version.Version = "v1.0";
            app.Run("click Ground/Version");
            Assert.Contains(Popup("版本号格式有误，无法检查更新！"), Lines(app.Show()));
        }
        finally { version.Version = "v1.0.0"; }
        Assert.Empty(app.Errors);
    }
}
