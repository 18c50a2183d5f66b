/// <summary>
/// 页面显示方式
/// </summary>
public enum PanelDisplayType
{
    Show,
    Hide,
    BackShow,
    BackHide
}

/// <summary>
/// 大图来源
/// </summary>
public enum BigPicShowType
{
    ProductShow,
    MyProductLibrary,
    SystemProductLibrary
}

/// <summary>
/// 拍照、选图的用途
/// </summary>
public enum TakePhotoType
{
    ProductAdd,
    ProductList = ProductAdd,
    ProductEdit,
    Puzzle,
    SampleAdd
}

/// <summary>
/// 筛选菜单级别
/// </summary>
public enum ClickType
{
    first,
    second
}

/// <summary>
/// 分享来源
/// </summary>
public enum ShareSource
{
    product,
    Case2D,
    Scene2D,
    Scene3D
}

/// <summary>
/// 分享渠道（与原生分享插件的编号一致）
/// </summary>
public enum ShareType
{
    QQ,
    Wechat,
    WechatTimeline,
    SinaWeibo,
    Facebook,
    Twitter,
    Pinterst,
    Email
}

/// <summary>
/// 裁剪框拖动点：前四个与 dragObjs 的下标一致
/// </summary>
public enum DragType
{
    leftUp = 0,
    leftDown = 1,
    rightUp = 2,
    rightDown = 3,
    kuang,
    up,
    down,
    left,
    right
}

/// <summary>
/// 产品操作
/// </summary>
public enum PRODUCT_OPERATE_TYPE
{
    SELECT
}

/// <summary>
/// 原生对话框结果
/// </summary>
public enum MNDialogResult
{
    YES,
    NO
}

/// <summary>
/// 平面位置：室内或室外
/// </summary>
public enum State
{
    Inside,
    Outside
}
