// Issue 3, the start to the first screen: the login page by language and MNP's popup, driven as a user does.
using Xunit;
using static Client.Tests.ConsoleText;

namespace Client.Tests;

/// <summary>
/// xUnit creates one ServerFixture and shares it across every test in this class, so tests here
/// should not rely on server state left by another test.
/// </summary>
public class StartTests : IClassFixture<ServerFixture>
{
    readonly ServerFixture server;
    public StartTests(ServerFixture server) { this.server = server; }

    [Fact]
    public void A_first_start_shows_the_Chinese_login_page()
    {
        var app = new AppSession(server);
        var screen = Lines(app.Show());
        Assert.Contains("Login(Clone)/Login/Phone: input \"\"", screen);
        Assert.Contains("Login(Clone)/Login/Password: input \"\"", screen);
        Assert.Contains("Login(Clone)/Login/LoginBtn/Label: label \"登录\"", screen);
        Assert.Contains("Login(Clone)/Login/ForgetBtn/Label: label \"忘记密码\"", screen);
        Assert.Contains("Login(Clone)/Login/RegisterBtn/Label: label \"注册\"", screen);
        // The register step's button is already in the tree while hidden, so the login page holds
        // both steps at once.
        Assert.Contains("Login(Clone)/Register/NextBtn/Label: label \"下一步\" (hidden)", screen);
        Assert.Empty(app.Errors);
    }

    [Fact]
    public void The_English_setting_shows_the_email_login_page()
    {
        var app = new AppSession(server, null, "--language", "English");
        var screen = Lines(app.Show());
        Assert.Contains("LoginE(Clone)/Login/Email: input \"\"", screen);
        Assert.Contains("LoginE(Clone)/Login/LoginBtn/Label: label \"Log in\"", screen);
        // A prefix match keeps the check on the "China" value independent of whatever the line
        // shows after it.
        Assert.Contains(screen, l => l.StartsWith("LoginE(Clone)/Perfect/Country: popup \"China\""));
        // Checks that only the English layout is loaded, not both side by side.
        Assert.DoesNotContain(screen, l => l.StartsWith("Login(Clone)"));
        Assert.Empty(app.Errors);
    }

    [Fact]
    public void A_login_with_empty_fields_shows_the_popup_and_its_confirm_closes_it()
    {
        var app = new AppSession(server);
        app.Run("click LoginBtn");
        var screen = Lines(app.Show());
        Assert.Contains("Message(Clone)/di/title: label \"提示\"", screen);
        Assert.Contains(Popup("请输入手机号码或密码"), screen);
        Assert.Contains("Message(Clone)/one/confirm/Label: label \"确定\"", screen);
        app.Run("click confirm");
        // Show() is checked unsplit, so this is a substring test over the whole output: no line at
        // all may mention the message prefab.
        Assert.DoesNotContain("Message(Clone)", app.Show());
        Assert.Empty(app.Errors);
    }

    [Fact]
    public void With_the_web_service_down_the_start_says_so_and_its_confirm_asks_again()
    {
        // This test builds its own fixture and disposes it at once, leaving the session pointed at
        // a service that no longer answers, without touching the shared fixture.
        var down = new ServerFixture();
        down.Dispose();
        var app = new AppSession(down);
        var screen = Lines(app.Show());
        Assert.Contains("Message(Clone)/di/title: label \"提示\"", screen);
        Assert.DoesNotContain(screen, l => l.StartsWith("Login(Clone)"));
        app.Run("click confirm");
        // Gives the retry triggered by confirm time to fail again before the screen is read.
        app.Run("wait 1");
        Assert.Contains("Message(Clone)/di/title: label \"提示\"", Lines(app.Show()));
        Assert.Empty(app.Errors);
    }
}
