/*
 * Describes a paving style: its id and name plus separate lists of horizontal and vertical
 * cuttings, each with a count.
 */
using System.Collections.Generic;

/// <summary>
/// 铺贴方式
/// </summary>
public class PavingStyle
{
    public int id;
    public string name;
    public List<Cutting> horCuttings;
    public List<Cutting> verCuttings;
}

/// <summary>
/// 切割方式
/// </summary>
public class Cutting
{
    public int id;
    public int count;
    public string name;
}
