/*
 * Keeps the app's local records as JSON files under the persistent data path (LocalFile/<name>.json)
 * and fills the Server lists and fields named after them. A Get with no file gives an empty list
 * for lists and null for a single record; a Delete removes the file and clears what it filled.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using LitJson;

/// <summary>
/// 本地数据
/// </summary>
public class LocalFile
{
    /// <summary>
    /// Builds persistentDataPath/LocalFile/&lt;name&gt;.json and creates the LocalFile folder on
    /// every call (CreateDirectory does nothing when it exists), so a Write never meets a missing
    /// folder and even a Read creates it.
    /// </summary>
    static string FilePath(string name)
    {
        string dir = Application.persistentDataPath + "/LocalFile/";
        Directory.CreateDirectory(dir);
        return dir + name + ".json";
    }

    /// <summary>
    /// The class constraint lets a missing file come back as null, which callers turn into an empty
    /// list or a new record with ??; text that LitJson cannot map throws, and nothing here catches
    /// it.
    /// </summary>
    static T Read<T>(string name) where T : class
    {
        string path = FilePath(name);
        if (!File.Exists(path))
        {
            return null;
        }
        return JsonMapper.ToObject<T>(File.ReadAllText(path));
    }

    /// <summary>
    /// Replaces the whole file with the JSON of data.
    /// </summary>
    static void Write(string name, object data)
    {
        File.WriteAllText(FilePath(name), JsonMapper.ToJson(data));
    }

    /// <summary>
    /// File.Delete does not throw when the file is missing, so a second delete does nothing.
    /// </summary>
    static void Delete(string name)
    {
        File.Delete(FilePath(name));
    }

    #region 场景、产品、案例、国家
    public static List<SceneInfo> GetSceneInfo()
    {
        // Server.sceneList is replaced on every read, so with no file it holds an empty list,
        // never null.
        Server.sceneList = Read<List<SceneInfo>>("SceneInfo") ?? new List<SceneInfo>();
        return Server.sceneList;
    }

    public static void SaveSceneInfo(List<SceneInfo> list)
    {
        // As in every Save here, the Server field is set before the write, so it holds the new
        // list even if writing throws.
        Server.sceneList = list;
        Write("SceneInfo", list);
    }

    public static List<Product> GetBuiltProductInfo()
    {
        Server.builtProducts = Read<List<Product>>("BuiltProductInfo") ?? new List<Product>();
        return Server.builtProducts;
    }

    public static void SaveBuiltProductInfo(List<Product> list)
    {
        Server.builtProducts = list;
        Write("BuiltProductInfo", list);
    }

    public static List<Product> GetMyProductInfo()
    {
        Server.myProducts = Read<List<Product>>("MyProductInfo") ?? new List<Product>();
        return Server.myProducts;
    }

    public static void SaveMyProductInfo(List<Product> list)
    {
        Server.myProducts = list;
        Write("MyProductInfo", list);
    }

    public static List<SampleEx> GetSampleInfo()
    {
        Server.sampleList = Read<List<SampleEx>>("SampleInfo") ?? new List<SampleEx>();
        return Server.sampleList;
    }

    public static void SaveSampleInfo(List<SampleEx> list)
    {
        Server.sampleList = list;
        Write("SampleInfo", list);
    }

    public static void SaveCountryInfo(List<Country> list)
    {
        Server.countryList = list;
        Write("CountryInfo", list);
    }
    #endregion

    #region 最后打开的场景
    /// <summary>
    /// Unlike the lists, the last scene is not kept in Server: callers get it from the file, null
    /// when none was saved or after DeleteLastScene.
    /// </summary>
    public static SceneInfo GetLastSceneInfo()
    {
        return Read<SceneInfo>("LastSceneInfo");
    }

    public static void SaveLastSceneInfo(SceneInfo info)
    {
        Write("LastSceneInfo", info);
    }

    public static void DeleteLastScene()
    {
        Delete("LastSceneInfo");
    }
    #endregion

    #region 用户、账号
    public static UserInfo GetUserInfo()
    {
        // Server.userInfo becomes null when there is no file, replacing any user held before.
        Server.userInfo = Read<UserInfo>("UserInfo");
        return Server.userInfo;
    }

    public static void SaveUserInfo(UserInfo info)
    {
        Server.userInfo = info;
        Write("UserInfo", info);
    }

    public static void DeleteUserInfo()
    {
        Server.userInfo = null;
        Delete("UserInfo");
    }

    /// <summary>
    /// The Cn and En accounts are separate files but fill the same Server.acountInfo, so the last
    /// Get, Save or Delete of either decides what it holds; DeleteAccountCn clears it even when it
    /// holds the English account.
    /// </summary>
    public static AcountInfo GetAcountCnInfo()
    {
        Server.acountInfo = Read<AcountInfo>("AcountCn");
        return Server.acountInfo;
    }

    public static void SaveAcountCnInfo(AcountInfo info)
    {
        Server.acountInfo = info;
        Write("AcountCn", info);
    }

    public static void DeleteAccountCn()
    {
        Server.acountInfo = null;
        Delete("AcountCn");
    }

    public static AcountInfo GetAcountEnInfo()
    {
        Server.acountInfo = Read<AcountInfo>("AcountEn");
        return Server.acountInfo;
    }

    public static void SaveAcountEnInfo(AcountInfo info)
    {
        Server.acountInfo = info;
        Write("AcountEn", info);
    }

    public static void DeleteAccountEn()
    {
        Server.acountInfo = null;
        Delete("AcountEn");
    }
    #endregion

    #region 铺贴历史、拼图说明
    /// <summary>
    /// Nothing in Server mirrors the history, so every change must be saved as the whole list.
    /// </summary>
    public static List<HistoryMsg> GetHistoryInfo()
    {
        return Read<List<HistoryMsg>>("HistoryInfo") ?? new List<HistoryMsg>();
    }

    public static void SaveHistoryInfo(List<HistoryMsg> list)
    {
        Write("HistoryInfo", list);
    }

    public static IsFirstExplain GetIsFirstExplain()
    {
        // With no file this gives a new IsFirstExplain whose IsFirst is false, the bool default,
        // rather than null.
        return Read<IsFirstExplain>("IsFirstExplain") ?? new IsFirstExplain();
    }

    public static void SaveIsFirstExplain(IsFirstExplain info)
    {
        Write("IsFirstExplain", info);
    }
    #endregion
}
