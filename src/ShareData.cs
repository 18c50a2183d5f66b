/// <summary>
/// 产品分享、案例添加结果
/// </summary>
public class ShareProduct
{
    public string Url;
    public string UrlToken;
}

/// <summary>
/// 场景分享结果
/// </summary>
public class ShareScene
{
    public string Url;
}

/// <summary>
/// 案例分享结果
/// </summary>
public class ShareSceneEx
{
    public string Url;
    public string SampleToken;
}

/// <summary>
/// 分享记录
/// </summary>
public class ShareList
{
    /// <summary>
    /// Kept as the server's text; nothing here parses it as a time.
    /// </summary>
    public string CreateTime;
    public string Platform;
    public string SharedTarget;
}

/// <summary>
/// 案例分享参数
/// </summary>
public class ShareSampleData
{
    public int sampleId;
    public int sharedType;
    public int sharedPlatform;
    public string sharedTarget;
    /// <summary>
    /// Kept as an int, not a bool, so it is sent as a number.
    /// </summary>
    public int isAutoSaved;
    /// <summary>
    /// Same kind of text as SampleEx.ClientInfo: the case data that ExampleScene describes.
    /// </summary>
    public string clientInfo;
    public int sceneId;
    public string sceneName;
    public string horizontalRange;
    public string verticalRange;
    public string sceneDescription;
}
