/*
 * The app's language and its text table. The start chooses language from a setting. GetText and
 * GetFontSize read Resources/Language/Text: a header line, then one line a key, tab-separated:
 * key, Chinese text, English text, and optionally a Chinese and an English font size.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 语言：0=中文，1=英文
/// </summary>
public enum LanguageType
{
    Chinese,
    English
}

public class Language : MonoBehaviour
{
    public static Language instance;

    /// <summary>
    /// 当前语言
    /// </summary>
    public LanguageType language;

    /// <summary>
    /// 语言改变事件
    /// </summary>
    public event Action ChangeLanguageEvent;

    private static Dictionary<string, int> rows;
    private static OOFormArray table;

    void Awake()
    {
        instance = this;
    }

    static int Row(string key)
    {
        if (rows == null)
        {
            table = OOFormArray.ReadFromResources("Language/Text");
            rows = new Dictionary<string, int>();
            for (int i = 1; i < table.mRowCount; i++)
            {
                rows[table.GetString(0, i)] = i;
            }
        }
        int row;
        if (key == null || !rows.TryGetValue(key, out row))
        {
            Debug.LogWarning("文本表中没有：" + key);
            return -1;
        }
        return row;
    }

    /// <summary>
    /// 获取当前语言的文本，表中没有时返回 key
    /// </summary>
    public static string GetText(string key)
    {
        int row = Row(key);
        if (row < 0)
        {
            return key;
        }
        return table.GetString(1 + (int)instance.language, row);
    }

    /// <summary>
    /// 获取当前语言的字号，0 表示不改变
    /// </summary>
    public static int GetFontSize(string key)
    {
        int row = Row(key);
        if (row < 0)
        {
            return 0;
        }
        return (int)table.GetFloat(3 + (int)instance.language, row);
    }
}
