using System;

/// <summary>
/// 检测下载文件更新
/// </summary>
public class WebFile
{
    /// <summary>
    /// 下载后的触发
    /// </summary>
    public Action successEvent;
    /// <summary>
    /// 取消（失败）后的触发
    /// </summary>
    public Action<string> failEvent;
    public Action<int> progressEvent;

    public WebFile(string url, string state)
    {
        this.url = url;
        this.state = state;
    }

    public int progress;
    public string state;
    public string url;
}
