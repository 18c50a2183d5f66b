using System.Collections.Generic;

/// <summary>
/// 铺贴历史：key 为 "场景Id-平面Id"
/// </summary>
public class HistoryMsg
{
    public string key;
    public List<Product> productlist;
}

/// <summary>
/// 是否已看过拼图说明
/// </summary>
public class IsFirstExplain
{
    public bool IsFirst;
}
