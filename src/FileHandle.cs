/*
 * File helpers for the cache and data folders, and the base class of the loaders that keep
 * their downloads on disk (TextureLoader, FileLoader, DownFileUtil, AssetsManager).
 */
using System.IO;

/// <summary>
/// 文件操作
/// </summary>
public class FileHandle
{
    /// <summary>
    /// 文件是否存在
    /// </summary>
    public static bool Exists(string path)
    {
        return File.Exists(path);
    }

    /// <summary>
    /// 创建文件夹（已存在时不做处理）
    /// </summary>
    public static void CreateDirectory(string dir)
    {
        Directory.CreateDirectory(dir);
    }

    /// <summary>
    /// 保存文件，覆盖已有文件
    /// </summary>
    public static void Save(byte[] bytes, string path)
    {
        CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, bytes);
    }

    /// <summary>
    /// 删除文件（不存在时不做处理）
    /// </summary>
    public static void DeleteFile(string path)
    {
        if (File.Exists(path)) File.Delete(path);
    }

    /// <summary>
    /// 删除文件夹及其中的文件
    /// </summary>
    public static void DirectoryDeleteFile(string dir)
    {
        if (Directory.Exists(dir))
        {
            Directory.Delete(dir, true);
        }
    }

    /// <summary>
    /// 复制文件，覆盖已有文件
    /// </summary>
    public static void CopyFile(string src, string dst)
    {
        File.Copy(src, dst, true);
    }
}
