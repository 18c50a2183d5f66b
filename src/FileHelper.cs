/*
 * Static helpers for cache folders. One deletes the files whose names are not in a keep list,
 * another deletes every file under a path except .rar files, and two total byte sizes, one by
 * walking directories and one by walking entries. The second ClearCache, GetDirectoryLength and
 * FileSize call themselves recursively, and the ClearCache overloads delete only files, never
 * folders.
 */
using System;
using System.IO;
using System.Collections.Generic;
/*
 * 类说明：文件操作类，用于获取文件信息、删除文件等相关操作
 */
public class FileHelper
{
    /// <summary>
    /// 删除目录中不在列表内的文件
    /// </summary>
    /// <param name="path"></param>
    /// <param name="files"></param>
	public static void ClearCache(string path, List<string> files)
	{
		if (!Directory.Exists (path)) {
			return;
		}

		string[] filePaths = Directory.GetFiles (path);
		List<string> fileNames = new List<string> ();
		for(int i = 0; i < filePaths.Length; i++)
		{
			// Only the file name is kept ('/' or, on Windows, '\' ends the folder part), so the
			// keep list must hold bare file names.
			fileNames.Add(Path.GetFileName(filePaths[i]));
		}
		// Names in files survive; every other file directly in the folder is deleted, and
		// subfolders are not visited.
		fileNames.RemoveAll(m => files.Contains(m));
		foreach (string fileName in fileNames)
		{
			
			File.Delete(path + "/" + fileName);
		}
	}
	/// <summary>  
	/// 删除指定路径下的所有文件（跳过 .rar 文件）  
	/// </summary>  
	/// <param name="path">文件夹路径</param>   
	public static void ClearCache(string path)  
	{   
		// Any path that is not an existing file is treated as a directory, and each of its entries
		// is cleared in turn.
		if (!File.Exists(path))//不是文件则处理其目录内容   
		{   
			var arr = Directory.GetFileSystemEntries(path);   
			foreach (var s in arr)   
			{   
				ClearCache(s);   
			}   
		}   
		else   
		{
			if(path.EndsWith(".rar"))
				return;
			File.Delete(path);//如果存在则删除   

		}   
	}
    /// <summary>   
    /// 获取指定目录及子目录的大小   
    /// </summary>   
    /// <param name="dirPath">目录的绝对路径</param>   
    /// <returns></returns>   
    public static long GetDirectoryLength(string dirPath)
    {
		if (!Directory.Exists (dirPath))
			return 0;

		// Here .rar is checked on the folder name, so a folder ending in .rar counts as 0 along
		// with all its contents.
		if(dirPath.EndsWith(".rar"))
			return 0;

        long len = 0;
        DirectoryInfo di = new DirectoryInfo(dirPath);
        foreach (FileInfo fi in di.GetFiles())
        {
            len += fi.Length;
        }
        DirectoryInfo[] dis = di.GetDirectories();
        if (dis.Length > 0)
        {
            for (int i = 0; i < dis.Length; i++)
            {
                len += GetDirectoryLength(dis[i].FullName);
            }
        }
        return len;
    }

	public static long FileSize(string filePath)
	{
		long byteCount = 0; 
		if (!File.Exists (filePath)) {
			var arr = Directory.GetFileSystemEntries(filePath);  
			foreach (var s in arr)   
			{   
				byteCount+= FileSize(s);
			}  
		}
		else {

			if(filePath.EndsWith(".rar"))
				return 0;
			System.IO.FileInfo FInfo = new System.IO.FileInfo(filePath);
			return FInfo.Length;
		}
		return byteCount;
	}
}
