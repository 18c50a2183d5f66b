using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 场景
/// </summary>
public class SceneInfo
{
    public int ID;
    public string Name;
    public bool IsLocked;
    /// <summary>
    /// 缩略图地址
    /// </summary>
    public string Thumb;
    /// <summary>
    /// 各平台场景资源地址
    /// </summary>
    public string UrlIos;
    public string UrlAndroid;
    public string UrlPc;
    /// <summary>
    /// 1=家装，2=工装
    /// </summary>
    public int Style;
    /// <summary>
    /// 空间，0=全部
    /// </summary>
    public int Space;
}

/// <summary>
/// 案例
/// </summary>
public class SampleEx
{
    public int ID;
    public string CaseImage;
    /// <summary>
    /// -1 表示平面案例
    /// </summary>
    public int SceneId;
    public string ClientInfo;
}

/// <summary>
/// 案例数据（clientInfo）：场景和已铺贴的平面
/// </summary>
public class ExampleScene
{
    public int id;
    public SceneInfo sceneInfo;
    public List<TitlePlane> titlePlanes;
}

/// <summary>
/// 已铺贴的平面
/// </summary>
public class TitlePlane
{
    public int planeId;
    /// <summary>
    /// 缝隙颜色 "r,g,b,a"
    /// </summary>
    public string color;
    public Product[] products;
    public int space;
    public int horNum;
    public int verNum;
    public int hunpuIndex;
    public int jiagongIndex;
    /// <summary>
    /// 生成的瓷砖纹理（JPG，Base64）
    /// </summary>
    public string texture64;
}

/// <summary>
/// 已铺贴的平面（运行时，带瓷砖图片）
/// </summary>
public class TitlePlaneEx
{
    public int planeId;
    public string color;
    public Product[] products;
    public int space;
    public int horNum;
    public int verNum;
    public int hunpuIndex;
    public int jiagongIndex;
    public Texture2D[] images;
}
