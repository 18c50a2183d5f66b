// Issue 3, the start to the first screen: the login page by language and MNP's popup, driven as a user does;
// then the engine and NGUI rules that start rests on, on plain objects in the test process.
using System.Collections;
using UnityEngine;
using Xunit;
using static Client.Tests.ConsoleText;
using Object = UnityEngine.Object;

namespace Client.Tests;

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
        Assert.Contains(screen, l => l.StartsWith("LoginE(Clone)/Perfect/Country: popup \"China\""));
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
        Assert.DoesNotContain("Message(Clone)", app.Show());
        Assert.Empty(app.Errors);
    }

    // ---- the rules underneath ----

    class Probe : MonoBehaviour
    {
        public GameObject inside, outside;
        public List<GameObject> items;
        [SerializeField] int kept;
        int notKept = 1;
        [NonSerialized] public int skipped;
        public Action callback;
        public int ticks;

        public void SetPrivate(int value) { kept = value; notKept = value; }
        public (int, int) Private => (kept, notKept);
        void Tick() => ticks++;
    }

    static void Frames(int n) { for (int i = 0; i < n; i++) PlayerLoop.RunFrame(ConsoleHost.FrameTime); }

    [Fact]
    public void A_destroyed_object_equals_null_once_the_frame_ends()
    {
        var go = new GameObject("StartProbeDestroyed");
        var button = go.AddComponent<UIButton>();
        Object.Destroy(go);
        Assert.True(go != null);
        Frames(1);
        Assert.True(go == null);
        Assert.True(button == null);
        Assert.False(go);
        Assert.Null(GameObject.Find("StartProbeDestroyed"));
    }

    [Fact]
    public void Instantiate_points_inner_references_at_the_clones_and_copies_serialized_fields_only()
    {
        var outside = new GameObject("StartProbeOutside");
        var root = new GameObject("StartProbeTemplate");
        var child = new GameObject("Child");
        child.transform.parent = root.transform;
        var probe = root.AddComponent<Probe>();
        probe.inside = child;
        probe.outside = outside;
        probe.items = new List<GameObject> { child, outside };
        probe.SetPrivate(5);
        probe.skipped = 5;
        probe.callback = () => { };

        Probe copy = Object.Instantiate(probe);
        Assert.Equal("StartProbeTemplate(Clone)", copy.name);
        Assert.Same(copy.transform.Find("Child").gameObject, copy.inside);
        Assert.Same(outside, copy.outside);
        Assert.NotSame(probe.items, copy.items);
        Assert.Equal(new[] { copy.inside, outside }, copy.items);
        Assert.Equal((5, 1), copy.Private);
        Assert.Equal(0, copy.skipped);
        Assert.Null(copy.callback);
        foreach (var go in new[] { outside, root, copy.gameObject }) Object.Destroy(go);
    }

    static IEnumerator Steps(List<string> log)
    {
        log.Add("start");
        yield return null;
        log.Add("next frame");
        yield return new WaitForEndOfFrame();
        log.Add("end of frame");
        yield return Nested(log);
        log.Add("after nested");
        yield return new WaitForSeconds(0.5f);
        log.Add("after 0.5 s");
    }

    static IEnumerator Nested(List<string> log)
    {
        log.Add("nested");
        yield return null;
        log.Add("nested resumed");
    }

    [Fact]
    public void A_coroutine_resumes_after_each_kind_of_wait_in_order()
    {
        var log = new List<string>();
        var probe = new GameObject("StartProbeCoroutine").AddComponent<Probe>();
        probe.StartCoroutine(Steps(log));
        Assert.Equal(new[] { "start" }, log);
        Frames(1);
        Assert.Equal(new[] { "start", "next frame", "end of frame", "nested" }, log);
        Frames(1);
        Assert.Equal(new[] { "start", "next frame", "end of frame", "nested", "nested resumed", "after nested" }, log);
        Frames(13);
        Assert.Equal("after nested", log.Last());
        Frames(3);
        Assert.Equal("after 0.5 s", log.Last());
        Object.Destroy(probe.gameObject);
    }

    [Fact]
    public void InvokeRepeating_repeats_until_CancelInvoke()
    {
        var probe = new GameObject("StartProbeInvoke").AddComponent<Probe>();
        probe.InvokeRepeating("Tick", 0.1f, 0.2f);
        Frames(23);
        Assert.Equal(4, probe.ticks);
        probe.CancelInvoke("Tick");
        Frames(30);
        Assert.Equal(4, probe.ticks);
        Object.Destroy(probe.gameObject);
    }

    [Fact]
    public void A_panel_slide_ends_at_its_value_and_completes_once_each_time()
    {
        var go = new GameObject("StartProbeView");
        var view = go.AddComponent<UCView>();
        Frames(1);
        int done = 0;
        view.ShowPanel(() => done++);
        Frames(30);
        Assert.True(go.transform.localPosition == Vector3.zero);
        Assert.Equal(1, done);
        Assert.Null(go.GetComponent<TweenPosition>());
        view.HidePanel(() => done++);
        Frames(30);
        Assert.Equal(-view.screenWidth, go.transform.localPosition.x);
        Assert.Equal(2, done);
        Object.Destroy(go);
    }

    [Fact]
    public void A_disabled_button_ignores_a_click()
    {
        ConsoleHost host = SharedApp.Start();
        var button = new GameObject("StartProbeButton").AddComponent<UIButton>();
        int clicks = 0;
        EventDelegate.Add(button.onClick, () => clicks++);
        host.Execute("click StartProbeButton");
        button.isEnabled = false;
        string said = host.Execute("click StartProbeButton");
        Object.Destroy(button.gameObject);
        Assert.Equal(1, clicks);
        Assert.Contains("(disabled)", said);
    }
}
