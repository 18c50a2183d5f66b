/*
 * A text table read from Resources: one row a line, cells separated by tabs. Rows may be shorter
 * than the widest one; a missing cell reads as an empty string.
 */
using UnityEngine;

public class OOFormArray
{
    public int mRowCount;
    public int mColumnCount;
    private string[][] mData;

    /// <summary>
    /// 读取 Resources 下的文本表格，不存在时返回 null
    /// </summary>
    public static OOFormArray ReadFromResources(string path)
    {
        TextAsset textAsset = Resources.Load<TextAsset>(path);
        if (textAsset == null)
        {
            Debug.LogError("表格不存在：" + path);
            return null;
        }
        OOFormArray formArray = new OOFormArray();
        string[] lines = textAsset.text.Replace("\r", string.Empty).TrimEnd('\n').Split('\n');
        formArray.mData = new string[lines.Length][];
        for (int i = 0; i < lines.Length; i++)
        {
            formArray.mData[i] = lines[i].Split('\t');
            if (formArray.mData[i].Length > formArray.mColumnCount)
            {
                formArray.mColumnCount = formArray.mData[i].Length;
            }
        }
        formArray.mRowCount = lines.Length;
        return formArray;
    }

    public string GetString(int col, int row)
    {
        string[] cells = mData[row];
        return col < cells.Length ? cells[col] : string.Empty;
    }

    public float GetFloat(int col, int row)
    {
        float value;
        float.TryParse(GetString(col, row), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value);
        return value;
    }
}
