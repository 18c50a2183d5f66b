/// <summary>
/// 行业
/// </summary>
public class Categories
{
    public int IndCategoryID;
    public string IndCategoryCnName;
    public string IndCategoryEnName;
}

/// <summary>
/// 二级分类
/// </summary>
public class TwoCategories
{
}

/// <summary>
/// 产品筛选分类（level 0=行业，1=分类，2=分类项）
/// </summary>
public class TileClassifyInfo
{
    public int CategoryId;
    public int ParentId;
    public int level;
    public string CategoryNameCn;
    public string CategoryNameEn;
}

/// <summary>
/// 产品的一组筛选条件
/// </summary>
public class FilterInfo
{
    public int LevelFirstId;
    public int LevelSecondId;
    public int LevelThirdId;
}

/// <summary>
/// 国家
/// </summary>
public class Country
{
    public int ID;
    public string Name;
}
