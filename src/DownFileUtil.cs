/*
 * Downloads files into a cache directory one at a time through a single WWW field, skipping any
 * whose file name already exists there. BeginDownloading queues the missing URLs, and DownloadFile
 * starts a Download coroutine on MonoBehave.Instance for the head of the queue. Each finished,
 * failed or cached item is removed and DownloadFile runs again; once the queue is empty,
 * CompleteEvent fires and StopDownLoad clears state. DownSingleFile shares the same coroutine and
 * WWW slot, and waits while another transfer runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class DownFileUtil : FileHandle
{
        string cacheDirectory = CachePath.TexturesCacheFile;
        List<string> loaderList = new List<string>();
        public Action CompleteEvent;
        public Action<string,string> TipEvent;
        string fileTip;
        int allCount;
        WWW www;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="cacheDirectory"></param>
        public DownFileUtil(string cacheDirectory = "")
        {
            if (!string.IsNullOrEmpty(cacheDirectory))
            {
                this.cacheDirectory = cacheDirectory;
            }
            CreateDirectory(this.cacheDirectory);
        }

		public List<string> GetCacheFiles ()
		{
				string[] paths=	Directory.GetFiles (cacheDirectory);
				List<string> fileNames = new List<string> (paths);
				for (int i = 0; i < fileNames.Count; i++) {
						// Keeps the text after the last '/', so cached paths compare with the
						// names taken from URLs below.
						fileNames[i] = fileNames[i].Substring(fileNames[i].LastIndexOf('/') + 1);
				}
				return fileNames;
		}

        /// <summary>
        /// 文件下载（支持多文件下载）
        /// </summary>
        /// <param name="fileUrls"></param>
        public void BeginDownloading(List<string> fileUrls)
        {
            loaderList = new List<string>();
			//遍历缓存中的数据文件
			List<string> _cacheFiles = GetCacheFiles ();
            foreach (string fileUrl in fileUrls)
            {
				string fileName = fileUrl.Substring(fileUrl.LastIndexOf('/') + 1);
				// A URL ending in images/b.png is skipped when b.png is already cached.
				if(!_cacheFiles.Contains(fileName))
						loaderList.Add (fileUrl);
            }
            loaderList.RemoveAll(m => m.Length == 0);
            // allCount is the batch size used for the progress text and does not shrink as items
            // finish.
            allCount = loaderList.Count;

            DownloadFile();
        }

        /// <summary>
        /// 下载文件
        /// </summary>
        void DownloadFile()
        {
            // A transfer in progress calls DownloadFile itself when it ends, so this returns to
            // avoid starting a second one.
            if (www != null)
                return;
            if (loaderList.Count > 0)
            {
                // With allCount 5 and 3 URLs left, the tip reads 3/5.
                fileTip = (allCount - loaderList.Count + 1).ToString() + "/" + allCount;
				MonoBehave.Instance.StartCoroutine(Download(loaderList[0]));
            }
            else
            {
		
                if (null != CompleteEvent) CompleteEvent();
                StopDownLoad();
            }
        }

        /// <summary>
        /// 单文件下载
        /// </summary>
        /// <param name="url"></param>
        /// <param name="success"></param>
        /// <param name="fail"></param>
	public void DownSingleFile(string url,Action success,Action<string> fail)
        {
			MonoBehave.Instance.StartCoroutine (Download (url, success, fail));
        }

        /// <summary>
        /// 加载资源
        /// </summary>
		IEnumerator Download(string url,Action success=null,Action<string> fail=null)
        {
            string name = url.Substring(url.LastIndexOf('/') + 1).Replace("\\", "/");
           

            bool fileExists = Exists(cacheDirectory + name);
            if (!fileExists)
            {
                // www 正在下载别的文件时（如批量下载中），等它空出再下载，不覆盖它
                while (www != null) yield return null;
                www = new WWW(url);
                while (www != null && !www.isDone)
                {
                    if (TipEvent != null) TipEvent((www.progress * 100f).ToString("0") + "%", fileTip);
                    yield return null;
                }
		
                yield return www;
		
                if (www != null)
                {
                    // On error the URL is dropped, fail gets the message, and the queue moves on
                    // without retrying.
                    if (www.error != null)
                    {
                        string error = www.error;
                        www.Dispose();
                        www = null;
                        loaderList.Remove(url);
                        if (fail != null) fail(error);
                        DownloadFile();
                        yield break;
                    }
                    Save(www.bytes, cacheDirectory + name);
                    if (success != null) success();
                    www.Dispose();
                    www = null;
                }
		
            }
            else if (success != null) success();
            // This also runs for single-file downloads; their URL is usually not queued, but
            // DownloadFile still runs and, with an empty queue, raises CompleteEvent.
            loaderList.Remove(url);
            DownloadFile();
        }

	/// <summary>
	/// Disposing here makes a running Download leave its wait loop with www null, skip saving and
	/// advance the now empty queue, so CompleteEvent still fires.
	/// </summary>
	public void StopDownLoad()
        {
            if (www != null)
            {
                www.Dispose();
                www = null;
            }
	loaderList.Clear ();
		
        }
}
