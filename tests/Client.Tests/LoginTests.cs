// Issue 5, sign-in and registration: the Chinese (phone) and English (e-mail) login pages to the DIY page and the
// main menu, the main menu's buttons and the checks that run while signed in, driven as a user does on accounts made
// here, with their branches.
using Xunit;
using static Client.Tests.ConsoleText;

namespace Client.Tests;

/// <summary>
/// One ServerFixture is made for the whole class and shared by every test in it, so each test seeds
/// or signs up its own phone or e-mail, and any test that changes a server setting puts it back in
/// a finally block.
/// </summary>
public class LoginTests : IClassFixture<ServerFixture>
{
    /// <summary>
    /// The running test server: tests seed and read its Store directly, and every AppSession
    /// started here talks to it.
    /// </summary>
    readonly ServerFixture server;
    public LoginTests(ServerFixture server) { this.server = server; }

    /// <summary>The login page's registration filled in and sent on: a phone (Chinese), or an e-mail with the password
    /// confirmed (English).</summary>
    static void Register(AppSession app, string account, string pwd, string confirm = null)
    {
        // An '@' picks the English e-mail form and anything else the Chinese phone form; the tests
        // start e-mail sessions with --language English to match, since the English page sits
        // under LoginE(Clone).
        bool email = account.Contains('@');
        app.Run(email ? "click LoginE(Clone)/Login/RegisterBtn" : "click RegisterBtn");
        app.Run("type Register/" + (email ? "Email " : "Phone ") + account);
        app.Run("type Register/Password " + pwd);
        // Only the e-mail form has a confirmation field; a null confirm repeats the password, so
        // the mismatch branch is reached only when a test passes a different one.
        if (email) app.Run("type Register/ConfirmPassword " + (confirm ?? pwd));
        // What follows differs by form: the phone form goes on to the VerCode page for a code,
        // while the e-mail form in these tests goes straight to the profile page or shows a
        // mismatch popup.
        app.Run("click Register/NextBtn");
    }

    /// <summary>The profile page completed with a name, these other fields ("Company 石博士") and the industry of that row;
    /// then the start that follows.</summary>
    static void CompleteProfile(AppSession app, string name, int industry, params string[] fields)
    {
        // Each entry of fields is a field name followed by its text, so "Company 石博士" types 石博士
        // into Perfect/Company.
        app.Run("type Perfect/Name " + name);
        foreach (string field in fields) app.Run("type Perfect/" + field);
        // The number after '#' picks the industry row; in these tests it is also what the server
        // stores as IndCategoryID, e.g. row 2 is saved as "2".
        app.Run("click Perfect/Item(Clone)#" + industry);
        app.Run("click Perfect/CompleteBtn");
        // The wait lets the client finish the start after the profile before a test reads the
        // screen.
        app.Run("wait 3");
    }

    [Fact]
    public void Chinese_registration_opens_the_DIY_page_in_the_default_scene_and_the_next_start_signs_in_by_itself()
    {
        const string phone = "16612345678";
        var app = new AppSession(server);
        Register(app, phone, "abc123");
        // The VerCode page names the phone the code was sent to.
        Assert.Contains("Login(Clone)/VerCode/CodeTip: label \"验证码已发送到" + phone + "\"", Lines(app.Show()));
        // A code the server did not issue is refused with a popup, which has to be dismissed
        // before the next try.
        app.Run("type VerCode/Code 000000");
        app.Run("click VerCode/NextBtn");
        Assert.Contains(Popup("验证码错误 / Wrong code"), Lines(app.Show()));
        app.Run("click confirm");
        // CodeFor reads back the code the server issued for this phone, so the right one is typed.
        app.Run("type VerCode/Code " + server.CodeFor(phone));
        app.Run("click VerCode/NextBtn");
        // Completing the profile with no name typed is refused with a popup.
        app.Run("click CompleteBtn");
        Assert.Contains(Popup("请输入姓名！"), Lines(app.Show()));
        app.Run("click confirm");
        CompleteProfile(app, "张三", 2, "Company 石博士");

        var screen = Lines(app.Show());
        // The DIY page opens on the Wujian list, whose item here reads 地面.
        Assert.Contains("DIYMenu(Clone)/Wujian/Item(Clone)/Label: label \"地面\"", screen);
        Assert.Contains("DIYMenu(Clone)/StoneView(Clone)/SelectBtn: label \"筛选\"; button", screen);
        // Neither the login page nor a progress bar is left on screen.
        Assert.DoesNotContain(screen, l => l.StartsWith("Login(Clone)") || l.StartsWith("ProgressBar"));
        // Scene assets are kept as .unity3d files somewhere under the session's data folder.
        Assert.NotEmpty(Directory.GetFiles(app.DataFolder, "*.unity3d", SearchOption.AllDirectories));
        var user = server.Store.UserByAccount(phone);
        // The profile reached the server: name, company and the row-2 industry.
        Assert.Equal(("张三", "石博士", "2"), (user.Name, user.CompanyName, user.IndCategoryID));
        Assert.Empty(app.Errors);

        // A second session on the same data folder starts from what the first saved, so no login
        // page appears; its Wujian item reads 背景墙 this time.
        var again = new AppSession(server, app.DataFolder);
        screen = Lines(again.Show());
        Assert.Contains("DIYMenu(Clone)/Wujian/Item(Clone)/Label: label \"背景墙\"", screen);
        Assert.DoesNotContain(screen, l => l.StartsWith("Login(Clone)"));
        Assert.Empty(again.Errors);
    }

    [Fact]
    public void A_forgotten_Chinese_password_is_reset_with_a_code_and_the_new_one_signs_in()
    {
        const string phone = "13712345670";
        server.Account(phone, "old123");
        // The wrong password gives a popup and no sign-in.
        var app = AppSession.SignIn(server, phone, "wrong1");
        Assert.Contains(Popup("密码错误 / Wrong password"), Lines(app.Show()));
        app.Run("click confirm");
        app.Run("click ForgetBtn");
        app.Run("type Forget/Phone " + phone);
        app.Run("click Forget/CodeBtn");
        // Once a code is requested, its button stays disabled.
        Assert.Contains("Login(Clone)/Forget/CodeBtn: button (disabled)", Lines(app.Show()));
        // A code the server did not issue is refused here too.
        app.Run("type Forget/Code 000000");
        app.Run("click Forget/NextBtn");
        Assert.Contains(Popup("验证码错误 / Wrong code"), Lines(app.Show()));
        app.Run("click confirm");
        app.Run("type Forget/Code " + server.CodeFor(phone));
        app.Run("click Forget/NextBtn");
        // A reset with an empty password is refused.
        app.Run("click ResetBtn");
        Assert.Contains(Popup("请输入密码"), Lines(app.Show()));
        app.Run("click confirm");
        app.Run("type Reset/Password new456");
        app.Run("click ResetBtn");
        var screen = Lines(app.Show());
        Assert.Contains(Popup("密码修改成功 / Password changed"), screen);
        // A finished reset leaves the client on the login page, not signed in and with no progress
        // bar.
        Assert.Contains("Login(Clone)/Login/LoginBtn: button", screen);
        Assert.DoesNotContain(screen, l => l.StartsWith("ProgressBar"));
        app.Run("click confirm");
        // The new password now signs in, straight to the DIY page with its upgrade button.
        app.LogIn(phone, "new456");
        screen = Lines(app.Show());
        Assert.Contains("DIYMenu(Clone)/SceneMenuEx(Clone)/Upgrade/UpgradeBtn/Label: label \"升级\"", screen);
        Assert.DoesNotContain(screen, l => l.StartsWith("Login(Clone)"));
        Assert.Empty(app.Errors);
    }

    [Fact]
    public void An_account_without_a_name_completes_its_profile_and_one_without_industries_chooses_them()
    {
        // With both name and industries empty, sign-in stops at the profile page first.
        server.Account("13712345671", name: "", industries: "");
        var app = AppSession.SignIn(server, "13712345671");
        var screen = Lines(app.Show());
        Assert.Contains("Login(Clone)/Perfect/CompleteBtn: button", screen);
        app.Run("type Perfect/Name 钱七");
        app.Run("click Perfect/Item(Clone)#1");
        // One Complete on the profile page saves both the name and the industry and goes on to the
        // DIY page.
        app.Run("click CompleteBtn");
        Assert.Contains("DIYMenu(Clone)/Ground/TileBtn", app.Show());
        Assert.Equal(("钱七", "1"), (server.Store.UserByAccount("13712345671").Name, server.Store.UserByAccount("13712345671").IndCategoryID));
        Assert.Empty(app.Errors);

        // This account keeps its name but has no industries, so sign-in shows the industry list
        // (Categorie) with its Commit button instead of the profile page.
        server.Account("13712345672", industries: "");
        app = AppSession.SignIn(server, "13712345672");
        // Committing with no industry chosen is refused.
        app.Run("click CommitBtn");
        Assert.Contains(Popup("请选择所属行业！"), Lines(app.Show()));
        app.Run("click confirm");
        app.Run("click Categorie/Item(Clone)#3");
        app.Run("click CommitBtn");
        Assert.Contains("DIYMenu(Clone)/Ground/TileBtn", app.Show());
        Assert.Equal("3", server.Store.UserByAccount("13712345672").IndCategoryID);
        Assert.Empty(app.Errors);
    }

    [Fact]
    public void A_phone_registered_meanwhile_elsewhere_signs_in_before_its_profile_is_saved()
    {
        const string phone = "13712345673";
        var app = new AppSession(server);
        Register(app, phone, "abc123");
        // Between the registration and the code, the server gets the same phone with an empty
        // name, as if another device had created it; the client must cope with the account already
        // existing.
        server.Account(phone, "abc123", name: "");
        // The code typed is not read from the server; the client still reaches the profile page,
        // and the name it saves lands on the existing account.
        app.Run("type VerCode/Code 123456");
        app.Run("click VerCode/NextBtn");
        CompleteProfile(app, "孙八", 1);
        Assert.Contains("DIYMenu(Clone)/Wujian/Item(Clone)/Label", app.Show());
        Assert.Equal("孙八", server.Store.UserByAccount(phone).Name);
        Assert.Empty(app.Errors);
    }

    [Fact]
    public void English_registration_by_email_with_a_country_opens_the_DIY_page_and_the_next_start_shows_the_main_menu()
    {
        const string email = "anna@mail-box.example.com";
        // The extra arguments start the client in English, which shows the e-mail login page.
        var app = new AppSession(server, null, "--language", "English");
        // secret2 does not match secret1, so the form is refused.
        Register(app, email, "secret1", "secret2");
        Assert.Contains(Popup("Passwords do not match!"), Lines(app.Show()));
        app.Run("click confirm");
        app.Run("type Register/ConfirmPassword secret1");
        // No code step for e-mail: Next leads straight on to the profile page.
        app.Run("click Register/NextBtn");
        // The English profile has a Country field where the Chinese one has Company; industry row
        // 3 is stored as "3".
        CompleteProfile(app, "Anna", 3, "Country Italy");
        var screen = Lines(app.Show());
        Assert.Contains("DIYMenu(Clone)/Wujian/Item(Clone)/Label: label \"Floor\"", screen);
        Assert.Contains("DIYMenu(Clone)/Ground/TileBtn/Label: label \"Tiles\"", screen);
        // No export button and no e-mail login page remain.
        Assert.DoesNotContain(screen, l => l.Contains("ExportBtn") || l.StartsWith("LoginE(Clone)"));
        var user = server.Store.UserByAccount(email);
        Assert.Equal(("Anna", 5, "3"), (user.Name, user.CountryId, user.IndCategoryID));
        Assert.Empty(app.Errors);

        // A second English start on the same folder opens the main menu, where the Chinese second
        // start opened the DIY page.
        var again = new AppSession(server, app.DataFolder, "--language", "English");
        screen = Lines(again.Show());
        Assert.Contains("MainMenu(Clone)/DIYBtn/Label: label \"DIY\"", screen);
        Assert.DoesNotContain(screen, l => l.StartsWith("LoginE(Clone)"));
        Assert.Empty(again.Errors);
    }

    [Fact]
    public void An_English_password_is_sent_by_mail_and_registering_that_email_again_signs_in_to_the_profile()
    {
        const string email = "ben@example.com";
        // An e-mail account with no name, so that a later sign-in lands on the profile page.
        server.Account(email, "first1", name: "");
        var app = new AppSession(server, null, "--language", "English");
        // Forgot-password with the e-mail field still empty is refused.
        app.Run("click LoginE(Clone)/Login/ForgetBtn");
        Assert.Contains(Popup("Please enter your email number"), Lines(app.Show()));
        app.Run("click confirm");
        app.Run("type Login/Email " + email);
        app.Run("click LoginE(Clone)/Login/ForgetBtn");
        Assert.Contains(Popup("新密码已发送到您的邮箱 / A new password has been sent to your e-mail"), Lines(app.Show()));
        // The mail is read from the server's outbox: the last line that names the address.
        string mail = server.Store.Outbox.Last(l => l.Contains(email));
        // The new password is the text after the last space of that line.
        string pwd = mail.Substring(mail.LastIndexOf(' ') + 1);
        app.Run("click confirm");

        // Registering an e-mail that already exists, with its current password, signs in to it;
        // with the name empty, the profile page follows.
        Register(app, email, pwd);
        CompleteProfile(app, "Ben", 1);
        Assert.Contains("DIYMenu(Clone)/Ground/TileBtn", app.Show());
        Assert.Equal("Ben", server.Store.UserByAccount(email).Name);
        Assert.Empty(app.Errors);
    }

    [Fact]
    public void The_main_menu_buttons_open_the_settings_my_cases_products_and_DIY_pages()
    {
        const string email = "carl@example.com";
        server.Account(email, "carl12");
        var app = new AppSession(server, null, "--language", "English");
        // The English sign-in ends on the main menu.
        app.LogIn(email, "carl12");
        Assert.Contains("MainMenu(Clone)/ProductBtn/Label: label \"Products\"", Lines(app.Show()));
        // Settings opens inside the main menu, which stays on screen.
        app.Run("click SetBtn");
        Assert.Contains("MainMenu(Clone)/SetInfo(Clone)/Ground/Account: label \"Account information\"; button; clickable", app.Show());
        // My Cases replaces the main menu, so each further button is tried in a fresh session on
        // the same folder.
        app.Run("click MyCaseBtn");
        app.Run("wait 1");
        Assert.Contains("CaseViewEx(Clone)/NoInfo: label \"No cases\"", app.Show());
        Assert.DoesNotContain("MainMenu(Clone)", app.Show());

        // The new session is signed in already and starts at the main menu again.
        app = new AppSession(server, app.DataFolder, "--language", "English");
        app.Run("click ProductBtn");
        Assert.Contains("ProductDisplay(Clone)/ManagerBtn/Label: label \"Manage\"", app.Show());
        Assert.DoesNotContain("MainMenu(Clone)", app.Show());

        app = new AppSession(server, app.DataFolder, "--language", "English");
        app.Run("click DIYBtn");
        var screen = Lines(app.Show());
        Assert.Contains("DIYMenu(Clone)/SceneMenuEx(Clone)/Background: sprite", screen);
        Assert.DoesNotContain(screen, l => l.StartsWith("MainMenu(Clone)"));
        Assert.Empty(app.Errors);
    }

    [Fact]
    public void Signed_in_a_newer_version_asks_to_update_and_a_sign_in_on_another_device_signs_this_one_out()
    {
        const string phone = "13712345674";
        server.Account(phone);
        // Seed.Version is the version the server reports; raising it above the client's makes the
        // signed-in client ask for an update.
        var version = server.Store.Seed.Version;
        version.Version = "v1.1.0";
        try
        {
            var app = AppSession.SignIn(server, phone);
            // The wait gives the client's signed-in checks time to run.
            app.Run("wait 20");
            var screen = Lines(app.Show());
            // The required-update popup appears over the DIY page, which stays.
            Assert.Contains(Popup("发现新版本，请更新后继续使用！"), screen);
            Assert.Contains("DIYMenu(Clone)/Ground/TileBtn: sprite; button", screen);
            // Confirm opens the server's download page.
            Assert.Contains("[open url] " + server.Url + "/download", app.Run("click two/confirm"));

            // A second sign-in to the same phone from another session; the first, still running,
            // is told and signed out.
            AppSession.SignIn(server, phone);
            app.Run("wait 300");
            screen = Lines(app.Show());
            Assert.Contains(Popup("您的账号已经在其他设备登录，若非本人操作，请注意隐私泄露"), screen);
            // It ends on the login page with an empty phone field and no DIY page.
            Assert.Contains("Login(Clone)/Login/Phone: input \"\"", screen);
            Assert.DoesNotContain(screen, l => l.StartsWith("DIYMenu(Clone)"));
            Assert.Empty(app.Errors);
        }
        finally { version.Version = "v1.0.0"; }
    }

    [Fact]
    public void A_minor_update_may_be_declined_a_major_one_is_asked_again_and_an_older_server_asks_nothing()
    {
        var version = server.Store.Seed.Version;
        var app = new AppSession(server);
        // App.instance is reached by reflection so CheckVersion can be called directly.
        object App = app.Static("App", "instance");
        // Check sets the server's version, runs one check, waits a second and returns the command
        // output together with the screen, so both popups and opened URLs can be searched.
        string Check(string v) { version.Version = v; App.GetType().GetMethod("CheckVersion").Invoke(App, null); return app.Run("wait 1") + app.Show(); }
        try
        {
            // v1.0.1 asks whether to update now, and cancel closes it.
            Assert.Contains(Popup("发现新版本，是否现在更新？"), Check("v1.0.1"));
            app.Run("click two/cancel");
            Assert.DoesNotContain("Message(Clone)", app.Show());
            // v2.0.0 asks to update before going on, and cancel leaves that popup open.
            Assert.Contains(Popup("发现新版本，请更新后继续使用！"), Check("v2.0.0"));
            app.Run("click two/cancel");
            Assert.Contains(Popup("发现新版本，请更新后继续使用！"), Lines(app.Show()));
            Assert.Contains("[open url] " + server.Url + "/download", app.Run("click two/confirm"));
            // v0.9.9 shows no message at all.
            Assert.DoesNotContain("Message(Clone)", Check("v0.9.9"));
            // The client's own version field is set to v1.11.0, against which v2.0.0 still counts
            // as a required update.
            App.GetType().GetField("versionNo").SetValue(App, "v1.11.0");
            Assert.Contains(Popup("发现新版本，请更新后继续使用！"), Check("v2.0.0"));
            Assert.Empty(app.Errors);
        }
        finally { version.Version = "v1.0.0"; }
    }

    [Fact]
    public void A_sign_in_whose_user_info_is_refused_shows_the_reason_on_the_login_page()
    {
        const string phone = "13712345675", email = "dan@example.com";
        server.Account(phone);
        server.Account(email);
        var cn = AppSession.SignIn(server, phone);
        var en = AppSession.SignIn(server, email);
        // The real token table is kept and put back in finally.
        var tokens = server.Store.Db.Tokens;
        // A comparer under which no two strings are equal makes every token lookup miss, so each
        // saved sign-in is refused.
        server.Store.Db.Tokens = new(EqualityComparer<string>.Create((a, b) => false, a => 0));
        try
        {
            // Each case holds the data folder of a signed-in session, the start arguments for its
            // language and the login field expected to be filled in.
            foreach (var (data, settings, field) in new[] { (cn.DataFolder, new string[0], "Login(Clone)/Login/Phone: input \"" + phone), (en.DataFolder, new[] { "--language", "English" }, "LoginE(Clone)/Login/Email: input \"" + email) })
            {
                // Starting again on that folder tries the saved sign-in.
                var app = new AppSession(server, data, settings);
                app.Run("wait 1");
                var screen = Lines(app.Show());
                Assert.Contains(Popup("登录已失效，请重新登录 / Login expired, please log in again"), screen);
                // The login page keeps the account typed in.
                Assert.Contains(field + "\"", screen);
                Assert.DoesNotContain(screen, l => l.StartsWith("DIYMenu(Clone)") || l.StartsWith("MainMenu(Clone)"));
                Assert.Empty(app.Errors);
            }
        }
        finally { server.Store.Db.Tokens = tokens; }
    }
}
