// Test harness: the web service replacement on 127.0.0.1 (in-process, its own data folder), and the client driven
// through its console host in-process, each session in its own AssemblyLoadContext so the scripts' static state
// starts fresh, exactly as a new start of the program.
using System.Reflection;
using System.Runtime.Loader;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Client.Tests;

public static class Temp
{
    public static string Folder(string name)
    {
        string dir = Path.Combine(Path.GetTempPath(), "client-tests", name + "-" + Guid.NewGuid().ToString("N")[..8]);
        Directory.CreateDirectory(dir);
        return dir;
    }
}

/// <summary>What the console's `show` printed, as the tests read it.</summary>
public static class ConsoleText
{
    public static string[] Lines(string shown) => shown.Split('\n', StringSplitOptions.RemoveEmptyEntries);
    /// <summary>The line of the message popup that shows that text.</summary>
    public static string Popup(string text) => "Message(Clone)/di/message: label \"" + text + "\"";
}

/// <summary>A running web service replacement.</summary>
public sealed class ServerFixture : IDisposable
{
    readonly WebApplication app;
    public string Url { get; }
    public StandIn.Store Store => app.Services.GetRequiredService<StandIn.Store>();

    public ServerFixture()
    {
        app = StandIn.StandInServer.Create(new[] { "--urls", "http://127.0.0.1:0", "--data", Temp.Folder("server") });
        app.StartAsync().GetAwaiter().GetResult();
        Url = app.Urls.First();
    }

    /// <summary>The last security code the server "sent" to that phone or e-mail.</summary>
    public string CodeFor(string account)
    {
        string line = Store.Outbox.Last(l => l.Contains(account) && l.Contains("code"));
        return new string(line.Substring(line.IndexOf("code")).Where(char.IsDigit).Take(6).ToArray());
    }

    /// <summary>An account made on the server: a phone, or an e-mail when it holds an '@'; with a token, the web service also
    /// takes "t" + its id as its token.</summary>
    public StandIn.User Account(string account, string pwd = "pw1234", string name = "测试", string company = "", string industries = "1", int main = 0, bool token = false)
    {
        var store = Store;
        var u = new StandIn.User { Id = store.NewId(), MainId = main, Pwd = StandIn.Store.Hash(pwd), Name = name, CompanyName = company, IndCategoryID = industries };
        if (account.Contains('@')) u.Email = account; else u.Mobile = account;
        lock (store) { store.Db.Users.Add(u); if (token) store.Db.Tokens["t" + u.Id] = u.Id; }
        return u;
    }

    int accounts;

    /// <summary>The next of the server's numbered accounts of company 石博士: the phone prefix and four digits (Chinese), or the
    /// e-mail prefix, the number and "@example.com" (English).</summary>
    public StandIn.User Account(bool chinese, string phone, string email, string industries, bool token = false)
    {
        int n = Interlocked.Increment(ref accounts);
        return Account(chinese ? phone + n.ToString("0000") : email + n + "@example.com", company: "石博士", industries: industries, token: token);
    }

    public void Dispose() => app.StopAsync().GetAwaiter().GetResult();
}

/// <summary>One start of the client program, driven by console commands.</summary>
public sealed class AppSession
{
    readonly object host;
    readonly MethodInfo execute;
    public Assembly Client { get; }
    public string DataFolder { get; }

    public AppSession(ServerFixture server, string dataFolder = null, params string[] settings)
    {
        Environment.SetEnvironmentVariable("SERVER_URL", server.Url);
        DataFolder = dataFolder ?? Temp.Folder("client");
        var context = new AssemblyLoadContext("client-" + Guid.NewGuid());
        Client = context.LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, "Client.dll"));
        var args = settings.Concat(new[] { "--data", DataFolder }).ToArray();
        host = Client.GetType("Program").GetMethod("Boot").Invoke(null, new object[] { args, TextWriter.Null });
        execute = host.GetType().GetMethod("Execute");
    }

    /// <summary>Runs one console command (and the frames after it); returns what it printed.</summary>
    public string Run(string command) => (string)execute.Invoke(host, new object[] { command });
    public string Show() => Run("show");

    /// <summary>Types the account (an e-mail when it holds an '@', else a phone) and the password into the login page and
    /// clicks its button.</summary>
    public void LogIn(string account, string pwd)
    {
        Run("type Login/" + (account.Contains('@') ? "Email " : "Phone ") + account);
        Run("type Login/Password " + pwd);
        Run("click Login/LoginBtn");
    }

    /// <summary>A new start signed in through the login page, by e-mail on the English page or by phone, then `wait` seconds.</summary>
    public static AppSession SignIn(ServerFixture server, string account, string pwd = "pw1234", int wait = 1, params string[] settings)
    {
        var app = new AppSession(server, null, account.Contains('@') ? settings.Concat(new[] { "--language", "English" }).ToArray() : settings);
        app.LogIn(account, pwd);
        app.Run("wait " + wait);
        return app;
    }

    /// <summary>The same as a user made here: by its e-mail where it has one, else by its phone.</summary>
    public static AppSession SignIn(ServerFixture server, StandIn.User user, string pwd = "pw1234", int wait = 1, params string[] settings) =>
        SignIn(server, user.Email != "" ? user.Email : user.Mobile, pwd, wait, settings);

    /// <summary>Signed in on that platform; Chinese goes on from the DIY page's tile panel, whose Add product opens the product
    /// manager, English stays on the main menu.</summary>
    public static AppSession SignInToProducts(ServerFixture server, StandIn.User user, string platform = "WindowsPlayer")
    {
        var app = SignIn(server, user, "pw1234", 2, "--platform", platform);
        if (user.Mobile != "")
        {
            app.Run("click Ground/TileBtn");
            app.Run("wait 1");
            app.Run("click StoneView(Clone)/AddProductBtn");
            app.Run("wait 2");
        }
        return app;
    }

    /// <summary>Errors the program logged (exceptions in scripts included).</summary>
    public List<string> Errors => (List<string>)host.GetType().GetField("Errors").GetValue(host);

    /// <summary>A static field or property of a client type, e.g. Static("Server", "loginInfo").</summary>
    public object Static(string type, string member)
    {
        Type t = Client.GetType(type);
        const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        return t.GetField(member, flags)?.GetValue(null) ?? t.GetProperty(member, flags)?.GetValue(null);
    }

    /// <summary>A field or property of an object of the client, by name.</summary>
    public static object Member(object target, string member)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(member, flags | BindingFlags.DeclaredOnly);
            if (f != null) return f.GetValue(target);
            var p = t.GetProperty(member, flags | BindingFlags.DeclaredOnly);
            if (p != null) return p.GetValue(target);
        }
        throw new MissingMemberException(target.GetType().Name, member);
    }
}

/// <summary>One started program inside the test process itself, for tests that call the client's classes directly.
/// Its static state is shared by those tests, as in one run of the program; it talks to its own server.</summary>
public static class SharedApp
{
    static ServerFixture server;
    static UnityEngine.ConsoleHost host;

    public static ServerFixture Server { get { Start(); return server; } }

    public static UnityEngine.ConsoleHost Start()
    {
        if (host != null) { Rewire(); return host; }
        server = new ServerFixture();
        Environment.SetEnvironmentVariable("SERVER_URL", server.Url);
        host = Program.Boot(new[] { "--data", Temp.Folder("shared") }, TextWriter.Null);
        return host;
    }

    /// <summary>The native stand-in library is one per process and calls back the program that set it up last; an AppSession
    /// started since has taken it, so it is pointed back at the shared program.</summary>
    static void Rewire()
    {
        const BindingFlags flags = BindingFlags.Static | BindingFlags.NonPublic;
        object Field(string name) => typeof(Natives).GetField(name, flags).GetValue(null);
        typeof(Natives).GetMethod("StandIn_Init", flags).Invoke(null, new[] { Field("send"), Field("pick"), Field("print"), UnityEngine.Application.persistentDataPath });
    }

    /// <summary>Runs frames until the condition holds (a reply came back), at most 30 seconds of game time.</summary>
    public static void Until(Func<bool> done)
    {
        Start();
        for (int i = 0; i < 300 && !done(); i++) host.RunFor(0.1f);
        Assert.True(done(), "no reply in time");
    }
}
