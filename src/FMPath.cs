using UnityEngine;


/// <summary>
/// 文件存储和读取的路径配置
/// </summary>
public class FMPath
{
    /// <summary>
    /// Set once by the static constructor and read-only afterwards. Each path ends with '/'.
    /// </summary>
    private static string persistentDataFilePath;
    private static string persistentDataProtocolsPath;
    private static string temporaryCacheFilePath;
    private static string temporaryCacheProtocolsPath;

    /// <summary>
    /// 初始化,获取初始路径
    /// </summary>
    static FMPath()
    {
        // Any platform not listed here, including the macOS player, takes the else branch.
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXEditor)
        {
            // "/../" steps up from the data folder, so on these desktop targets read-write and
            // cache files share one folder.
            string dataPath = Application.dataPath + "/../Documents/";
            persistentDataFilePath = dataPath;
            temporaryCacheFilePath = dataPath;
            persistentDataProtocolsPath = "file://" + dataPath;
            temporaryCacheProtocolsPath = "file://" + dataPath;
        }
        else
        {
            persistentDataFilePath = Application.persistentDataPath + "/";
            temporaryCacheFilePath = Application.temporaryCachePath + "/";
            persistentDataProtocolsPath = "file://" + persistentDataFilePath;
            temporaryCacheProtocolsPath = "file://" + temporaryCacheFilePath;
        }

    }

    /// <summary>
    /// 可读写目录
    /// </summary>
    public static string PersistentDataFilePath
    {
        get { return FMPath.persistentDataFilePath; }
    }
    /// <summary>
    /// 统一资源定位器-可读写目录
    /// </summary>
    public static string PersistentDataProtocolsPath
    {
        get { return FMPath.persistentDataProtocolsPath; }
    }
    /// <summary>
    /// 暂时存储路径
    /// </summary>  
    public static string TemporaryCacheFilePath
    {
        get { return FMPath.temporaryCacheFilePath; }
    }
    /// <summary>
    /// 统一资源定位器-暂时存储
    /// </summary>
    public static string TemporaryCacheProtocolsPath
    {
        get { return FMPath.temporaryCacheProtocolsPath; }
    }

    /// <summary>
    /// 获得只读目录
    /// </summary>
    public static string GetStreamingAssetsPath()
    {
        // The read-only folder comes back with a trailing '/', matching the other paths.
        return Application.streamingAssetsPath + "/";
    }

}


public class GetResourcepath
{
    /// <summary>
    /// 获得影片路径
    /// </summary>
    public static string GetMoivePath(string moiveName)
    {
        // Builds a file URL to an .ogv video under StreamingAssets/MoiveVideo in the data folder.
        return "file://" + Application.dataPath + "/StreamingAssets/MoiveVideo/" + moiveName + ".ogv";
    }
    /// <summary>
    /// 获取播放音乐路径
    /// </summary>
    public static string GetMusicPath(string musicName)
    {
        // This and the other builders below return relative paths with no file extension.
        return "Common/Audio/" + musicName;
    }
    /// <summary>
    /// 获得主模块名称
    /// </summary>
    public static string GetMainModuleName()
    {
        return "主模块";
    }
    /// <summary>
    /// 获得模块路径
    /// </summary>
    public static string GetModulePath(string path)
    {
        return "ModuleResources/" + path;
    }
    /// <summary>
    /// 获得背景路径
    /// </summary>
    public static string GetBackdropPath(string backPath)
    {
        return "Common/Backdrop/" + backPath;
    }
    /// <summary>
    /// 获取文本文件路径
    /// </summary>
    public static string GetTextFilePath(string textPath)
    {
        return "TextFile/" + textPath;
    }
}
