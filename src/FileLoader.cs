/*
 * Downloads files by URL one at a time and keeps a copy of each on disk, with a WebFile record per
 * URL whose state string moves between "None", "Loading" and "Down". GetFile registers and queues
 * a URL. CheckLoaderQueue starts LoadFile for the head of the queue only while no WWW request is
 * active. LoadFile reports progress, fires the success or fail callback, saves new downloads and
 * then starts the next queued URL. The www field and loaderQueue are shared by all three methods,
 * and a non-null www marks the loader as busy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FileLoader : FileHandle
{
    /// <summary>
    /// This count is static, so it covers requests in flight across all FileLoader instances; it
    /// goes up when a request starts and down when it ends.
    /// </summary>
    private static int loading = 0;

    public Dictionary<string, WebFile> myFile = new Dictionary<string, WebFile>();
    private WWW www;
    private string cacheDirectory;
    private List<string> loaderQueue = new List<string>();

    public FileLoader(string cacheDirectory)
    {
        this.cacheDirectory = cacheDirectory;
        CreateDirectory(this.cacheDirectory);
    }

    /// <summary>
    /// 检测某一文件是否已经下载
    /// </summary>
    public string IsLoaded(string url)
    {
        // This throws for a URL never registered through InitFile or DownFile, because the
        // dictionary indexer is used directly.
        return myFile[url].state;
    }

    public void StopLoadFile(string url)
    {
        if (loaderQueue.Contains(url))
        {
            loaderQueue.Remove(url);
            // Taken out of the queue, it is no longer loading, so it can be asked for again.
            myFile[url].state = "None";
        }
    }

    public WebFile InitFile(string url)
    {
        if (!myFile.ContainsKey(url))
        {
            // The cache name is the text after the last '/', so "a/b/pic.png" gives "pic.png".
            // With no '/', LastIndexOf returns -1 and the whole URL is used.
            string name = url.Substring(url.LastIndexOf('/') + 1, url.Length - url.LastIndexOf('/') - 1);
            bool fileExists = Exists(CachePath.TexturesCacheFile + name);
            myFile.Add(url, new WebFile(url, fileExists ? "Down" : "None"));
        }

        return myFile[url];
    }

    public void DownFile(string url)
    {
        GetFile(url);
    }

    private void GetFile(string url)
    {
        string name = url.Substring(url.LastIndexOf('/') + 1, url.Length - url.LastIndexOf('/') - 1);
        bool fileExists = Exists(CachePath.TexturesCacheFile + name);

        if (!myFile.ContainsKey(url))
        {
            myFile.Add(url, new WebFile(url, fileExists ? "Down" : "None"));
        }

        myFile[url].state = fileExists ? "Down" : "Loading";
        if (!fileExists)
        {
            // Only files not yet cached are queued. The head of loaderQueue is the URL being
            // downloaded, and LoadFile removes it when it finishes.
            loaderQueue.Add(url);
        }
        else if (null != myFile[url].successEvent)
        {
            // A cached file is already there, so its success callback runs at once.
            myFile[url].successEvent();
        }

        CheckLoaderQueue();
    }

    private void CheckLoaderQueue()
    {
        // A request is already running, and its LoadFile call restarts the queue when it ends, so
        // only one download runs at a time.
        if (www != null)
        {
            return;
        }

        if (loaderQueue.Count > 0)
        {
            MonoBehave.Instance.StartCoroutine(LoadFile(loaderQueue[0]));
        }
    }

    IEnumerator LoadFile(string url)
    {
        string name = url.Substring(url.LastIndexOf('/') + 1, url.Length - url.LastIndexOf('/') - 1);
        bool fileExists = Exists(cacheDirectory + name);
        loading++;

        www = new WWW(fileExists ? "file://" + cacheDirectory + name : url);
        while (www != null && !www.isDone)
        {
            myFile[url].progress = (int)(www.progress * 100f);
            if (null != myFile[url].progressEvent)
            {
                myFile[url].progressEvent((int)(www.progress * 100f));
            }
            yield return null;
        }

        loading--;

        if (www == null)
        {
            yield break;
        }

        // On error the URL is dropped from the queue and the state goes back to "None", so the URL
        // can be requested again later.
        if (www.error != null)
        {
            //加载失败要移出队列
            if (loaderQueue.Contains(url))
                loaderQueue.Remove(url);

            myFile[url].state = "None";
            if (null != myFile[url].failEvent)
            {
                myFile[url].failEvent(www.error);
            }

            www.Dispose();
            www = null;
            CheckLoaderQueue();
            yield break;
        }

        myFile[url].state = "Down";
        if (null != myFile[url].successEvent)
        {
            myFile[url].successEvent();
        }

        // Only network downloads are written to disk, because a cache read is already there.
        if (!fileExists)
        {
            Save(www.bytes, cacheDirectory + name);
        }

        www.Dispose();
        // Clearing www before CheckLoaderQueue is what lets the next queued URL start.
        www = null;

        if (loaderQueue.Contains(url))
            loaderQueue.Remove(url);

        CheckLoaderQueue();
    }
}
