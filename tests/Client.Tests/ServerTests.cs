// The web service replacement, called through the client's own Server class: the calls that no screen makes.
using Xunit;

namespace Client.Tests;

public class ServerTests
{
    /// <summary>
    /// A fresh mobile number for each call: "13" followed by nine digits between 100000000 and
    /// 999999998, since the upper bound of Random.Next is exclusive.
    /// </summary>
    static string NewPhone() => "13" + System.Random.Shared.Next(100000000, 999999999);
    /// <summary>
    /// The first ten hex digits of a new GUID keep each made-up e-mail address apart from earlier
    /// runs on the shared server.
    /// </summary>
    static string NewEmail() => "u" + Guid.NewGuid().ToString("N")[..10] + "@example.com";
    /// <summary>
    /// Reads the code that the shared server issued for the account, so registration and the
    /// sub-account calls need no real message.
    /// </summary>
    static string Code(string account) => SharedApp.Server.CodeFor(account);
    static byte[] Jpg(int w, int h) => StandIn.Generate.Pattern(w, h, new[] { 180, 140, 100 }, "granite", 1).Jpg();

    /// <summary>One call with lambdas for success and fail, run until it answers: (reply, null) or (null, message).</summary>
    static (ResultInfo<T> ok, string fail) Call<T>(Action<Action<ResultInfo<T>>, Action<string>> call)
    {
        // The count is taken before the call so that only errors logged while this call runs are
        // considered.
        var errors = SharedApp.Start().Errors;
        int seen = errors.Count;
        // Only errors that mention Server.cs count. If the Server class throws, neither callback
        // may ever fire, and this check is then the only thing that ends the wait.
        Func<string> thrown = () => errors.Skip(seen).FirstOrDefault(e => e.Contains("Server.cs"));
        ResultInfo<T> reply = null; string error = null;
        call(r => reply = r, e => error = e);
        // Frames run until a reply arrives, a failure arrives, or a Server.cs error is logged.
        SharedApp.Until(() => reply != null || error != null || thrown() != null);
        // A logged exception fails the test even when a callback also fired.
        Assert.Null(thrown());
        return (reply, error);
    }

    static ResultInfo<T> Ok<T>(Action<Action<ResultInfo<T>>, Action<string>> call)
    {
        var (ok, fail) = Call(call);
        // A failed call puts its message into the assertion, so a broken call shows why it broke.
        Assert.True(ok != null, fail);
        Assert.True(ok.success);
        return ok;
    }

    [Fact]
    public void Sub_accounts_categories_cropping_e_mail_order_query_and_scene_share()
    {
        string phone = NewPhone();
        Ok<string>((ok, fail) => Server.SecurityCode(phone, 1, ok, fail));
        // Server.loginInfo is static, so every later call in this test runs as the new account
        // until it is replaced further down.
        Server.loginInfo = Ok<LoginInfo>((ok, fail) => Server.Register(phone, "secret1", Code(phone), App.deviceId, ok, fail)).data;

        Assert.NotEmpty(Ok<List<TwoCategories>>((ok, fail) => Server.Categories(ok, fail)).data);
        // The cropping upload goes first. Cropping, with the numbers shown and an empty string, is
        // only checked for a non-empty answer.
        Ok<Cropping>((ok, fail) => Server.UploadCropping(Jpg(50, 50), ok, fail));
        Assert.NotEmpty(Ok<string>((ok, fail) => Server.Cropping(10, 10, 20, 20, string.Empty, ok, fail)).data);
        string email = NewEmail();
        Ok<string>((ok, fail) => Server.EditEmail(email, ok, fail));
        Assert.Equal(email, Ok<UserInfo>((ok, fail) => Server.UserInfo(ok, fail, false)).data.Email);
        string order = Ok<AOrder>((ok, fail) => Server.AliPayOrder(ok, fail)).data.out_trade_no;
        // A newly made order that nothing has paid is answered with 0.
        Assert.Equal(0, Ok<int>((ok, fail) => Server.QueryOrder(order, ok, fail)).data);
        Assert.NotEmpty(Ok<ShareScene>((ok, fail) => Server.ShareScene("客厅", "-180,180", "-30,40", ok, fail)).data.Url);

        // Sub-accounts by phone and by e-mail: added, renamed, listed; one signed in deletes itself.
        string sub = NewPhone(), subEmail = NewEmail();
        Ok<string>((ok, fail) => Server.AddSubUser(sub, "小张", "subpwd1", ok, fail));
        Ok<string>((ok, fail) => Server.EditSubUser(sub, "小张2", "", ok, fail));
        Ok<string>((ok, fail) => Server.AddSubUserByEmail(subEmail, "Bob", "bobpw11", ok, fail));
        Ok<string>((ok, fail) => Server.EditSubUserByEmail(subEmail, "Bobby", "", ok, fail));
        var subs = Ok<List<SubUsersInfo>>((ok, fail) => Server.SubUsers(ok, fail)).data;
        // The ordinal sort fixes the order regardless of culture: the ASCII "Bobby" sorts before
        // "小张2".
        Assert.Equal(new[] { "Bobby", "小张2" }, subs.Select(s => s.UserName).OrderBy(n => n, StringComparer.Ordinal));
        // loginInfo is replaced by the sub-account's, so DeleteSubUser removes the account that is
        // signed in.
        Server.loginInfo = Ok<LoginInfo>((ok, fail) => Server.Login(sub, "subpwd1", App.deviceId, ok, fail, false)).data;
        Ok<string>((ok, fail) => Server.DeleteSubUser(ok, fail));
        // Call is used instead of Ok because the login is expected to fail: the deleted
        // sub-account gets no reply.
        Assert.Null(Call<LoginInfo>((ok, fail) => Server.Login(sub, "subpwd1", App.deviceId, ok, fail, false)).ok);
    }

    [Fact]
    public void The_loading_bar_goes_once_a_case_is_deleted_and_after_calls_made_offline()
    {
        var host = SharedApp.Start();
        // The preloader is hidden first, so any ProgressBar seen later comes from the calls below.
        MNP.HidePreloader();
        string phone = NewPhone();
        Ok<string>((ok, fail) => Server.SecurityCode(phone, 1, ok, fail));
        Server.loginInfo = Ok<LoginInfo>((ok, fail) => Server.Register(phone, "secret1", Code(phone), App.deviceId, ok, fail)).data;
        Ok<ShareProduct>((ok, fail) => Server.AddSampleScene(-1, "{}", Jpg(20, 20), ok, fail));
        // The case's id is read from the server's store: this user's last sample is the one just
        // added.
        int id = SharedApp.Server.Store.Db.Samples.Last(c => c.UserId == Server.loginInfo.UserId).ID;
        Ok<string>((ok, fail) => Server.DeleteSamples(id.ToString(), ok, fail));
        // A fifth of a second of frames lets the loading bar react before the screen is read.
        host.RunFor(0.2f);
        Assert.DoesNotContain("ProgressBar", host.Execute("show"));

        // Unity's reachability is set to offline so both calls fail. The finally block restores
        // it, because the app is shared with other tests.
        UnityEngine.Application.internetReachability = UnityEngine.NetworkReachability.NotReachable;
        try
        {
            Assert.NotNull(Call<List<SampleEx>>((ok, fail) => Server.Samples(ok, fail)).fail);
            Assert.NotNull(Call<List<TileClassifyInfo>>((ok, fail) => Server.Filters("1", ok, fail)).fail);
        }
        finally { UnityEngine.Application.internetReachability = UnityEngine.NetworkReachability.ReachableViaLocalAreaNetwork; }
        host.RunFor(0.2f);
        Assert.DoesNotContain("ProgressBar", host.Execute("show"));
    }
}
