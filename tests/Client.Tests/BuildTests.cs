// The build's own first-commit code: replies read into ResultInfo, and the saved account kept across a restart.
using LitJson;
using Xunit;

namespace Client.Tests;

public class BuildTests
{
    [Fact]
    public void A_reply_is_read_with_and_without_data()
    {
        UnityEngine.Application.DataFolder = Temp.Folder("json");
        var with = Server.JsonToObject<LoginInfo>(JsonMapper.ToObject("{\"success\":true,\"message\":\"ok\",\"data\":{\"UserId\":7,\"Token\":\"abc\",\"IndCategoryID\":\"1,2\"}}"));
        Assert.True(with.success);
        Assert.Equal(7, with.data.UserId);
        Assert.Equal("1,2", with.data.IndCategoryID);

        var without = Server.JsonToObject<LoginInfo>(JsonMapper.ToObject("{\"success\":false,\"message\":\"wrong\",\"data\":null}"));
        Assert.False(without.success);
        Assert.Equal("wrong", without.message);
        Assert.Null(without.data);
    }

    [Fact]
    public void The_saved_account_is_kept_across_a_restart()
    {
        using var server = new ServerFixture();
        var first = new AppSession(server);
        var localFile = first.Client.GetType("LocalFile");
        var account = Activator.CreateInstance(first.Client.GetType("AcountInfo"));
        AppSession.Set(account, "count", "13800000001");
        AppSession.Set(account, "pass", "secret1");
        localFile.GetMethod("SaveAcountCnInfo").Invoke(null, new[] { account });

        var second = new AppSession(server, first.DataFolder);
        var kept = second.Client.GetType("LocalFile").GetMethod("GetAcountCnInfo").Invoke(null, null);
        Assert.Equal("13800000001", AppSession.Member(kept, "count"));
        Assert.Equal("secret1", AppSession.Member(kept, "pass"));
        Assert.Same(kept, second.Static("Server", "acountInfo"));
    }
}
