/// <summary>
/// 图片拼接结果
/// </summary>
public class Patchwork
{
    public string Url;
    public bool IsSdImage;
}

/// <summary>
/// 分段上传结果：未传完时 Url 为空，NextPosition 为下一段的起始位置
/// </summary>
public class Cropping
{
    public string Url;
    public int NextPosition;
    public bool IsSdImage;
}

/// <summary>
/// 分段上传结果
/// </summary>
public class General
{
    public string Url;
    public int NextPosition;
}

/// <summary>
/// 断点上传的一段
/// </summary>
public class Section
{
    public int index;
    public int minIndex;
    public int maxIndex;
    public int allLength;
    public byte[] bytes;
}
