using LitJson;

/// <summary>
/// 请求完成，返回服务器的 JSON
/// </summary>
public delegate void CompleteConnect(JsonData result);

/// <summary>
/// 请求失败，返回错误信息
/// </summary>
public delegate void FailConnect(string error);
