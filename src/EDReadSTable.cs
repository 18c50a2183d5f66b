/*
 * Reads text tables from Resources through a per-path cache and returns single cells, whole
 * columns or the table's size. Every public read goes through GetForm. The first access to a path
 * loads it from under TextFile/, and later accesses reuse the loaded table.
 */
using System.Collections;

public class EDReadSTable
{
    /// <summary>
    /// The cache is keyed by the path as given, before the TextFile/ prefix is added. Entries are
    /// never removed here.
    /// </summary>
    public static Hashtable mTable;
    
    static OOFormArray GetForm(string path)
    {
        if(mTable == null)
        {
            mTable = new Hashtable();
        }
        OOFormArray formArray;
        // Whatever ReadFromResources returns is cached, null included, so each path is loaded at
        // most once.
        if(mTable.ContainsKey(path))
        {
            formArray = mTable[path] as OOFormArray;
        }
        else
        {
            formArray = OOFormArray.ReadFromResources(GetTextFilePath(path));
            mTable.Add(path, formArray);
        }
        return formArray;  
    }
    
    /// <summary>
    /// Name: GetTextFilePath
    /// Description: 获得文本路径
    /// parameter: path
    /// return: string
    /// </summary>
    /// 
    public static string GetTextFilePath(string textPath)
    {
        return "TextFile/" + textPath;
    }
    
    /// <summary>
    /// key is a column index, and the result holds that column's cell from every row. For example,
    /// a 3-row table with key 2 gives rows 0–2 of column 2.
    /// </summary>
    public static string[] ReadTableStrings(string path, int key)
    {
        OOFormArray formArray = GetForm(path);
        string[] stringArray = new string[formArray.mRowCount];
        for(int i = 0; i < stringArray.Length; i++)
        {
            stringArray[i] = formArray.GetString(key, i);
        }
        return stringArray;
    }
    
    /// <summary>
    /// Name: ReadTableStrings
    /// Description: 按行列精确读取单个字符串
    /// Parameter:path 
    /// 			  row
    /// 			  line
    /// </summary>
    /// <returns>
    /// The table strings.
    /// </returns>
    /// 
    public static string ReadTableStrings(string path, int _row, int _col)
    {
        OOFormArray formArray = GetForm(path);
        // GetString takes the column first, so the row and column arguments are passed on in
        // swapped order.
        return formArray.GetString(_col, _row); 
    }
    
    public static float ReadTableFloat(string path, int _row, int _col)
    {
        OOFormArray formArray = GetForm(path);
        return formArray.GetFloat(_col, _row); 
    }
    
    /// <summary>
    /// The float version of the column read returns one value per row from column key.
    /// </summary>
    public static float[] ReadTableFloat(string path, int key)
    {
        OOFormArray formArray = GetForm(path);
        float[] floatArray = new float[formArray.mRowCount];
        for(int i = 0; i < floatArray.Length; i++)
        {
            floatArray[i] = formArray.GetFloat(key, i);
        }
        return floatArray;
    }
    
    /// <summary>
    /// Name: ColumnCount
    /// Description: 读取总列数
    /// Parameter:path
    /// </summary>
    /// <returns>
    /// The table col count.
    /// </returns>
    /// 
    public static int ColumnCount(string path)
    {
        OOFormArray formArray = GetForm(path);
        return formArray.mColumnCount;
    }
    
    public static int RowCount(string path)
    {
        OOFormArray formArray = GetForm(path);
        return formArray.mRowCount;
    }
}
