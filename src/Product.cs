/// <summary>
/// 产品（瓷砖、石材）
/// </summary>
public class Product
{
    public int ID;
    public string Name;
    /// <summary>
    /// 规格（毫米）
    /// </summary>
    public int Width;
    public int Height;
    public int Price;
    public string Place;
    /// <summary>
    /// 图片地址，扩展名前一个字母表示尺寸
    /// </summary>
    public string ImageData;
    public bool IsAdded;
    public bool IsLocked;
    public int IsSdImage;
    public int IsSlab;
    /// <summary>
    /// 筛选条件，每三个Id一组，用“,”分隔
    /// </summary>
    public string FilterInfo;
}
