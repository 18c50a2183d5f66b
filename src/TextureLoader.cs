/*
 * Loads textures by URL into a cache of WebTexture entries, downloading one at a time and keeping
 * a disk copy of each. A new URL is registered with the default texture as its placeholder and
 * then queued. CheckLoaderQueue starts LoadTexture for the head of the queue whenever no WWW
 * request is active. Each finished load swaps in the real texture, raises OnTextureLoaded and
 * starts the next URL. Callers either read the placeholder through the indexer and poll IsLoaded,
 * or use DownTexture to get a callback once loading ends.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class WebTexture
{
    public Texture2D texture;
    public float progress;
    public bool loaded;

    public WebTexture()
    {
        // A 1x1 white pixel with zero alpha, so an entry that has not loaded draws as transparent.
        texture = new Texture2D(1, 1);
        texture.SetPixel(0, 0, new Color(1f, 1f, 1f, 0f));
        texture.Apply();
        loaded = false;
    }

    public WebTexture(Texture2D texture)
    {
        this.texture = texture;
        loaded = false;
    }
}

public class TextureLoader : FileHandle
{

    private static int loading = 0;
    /// <summary>
    /// This is true while any request from any TextureLoader is running, because the counter is
    /// static.
    /// </summary>
    public static bool Loading
    {
        get { return loading != 0; }
    }

    private WWW www;
    private string cacheDirectory;
    private ResourceBase resources;
    public Texture2D defaultTex;
    public event Action<string> OnTextureLoaded;
    public event Action<string, float> OnProgress;

    private Dictionary<string, WebTexture> myTexture = new Dictionary<string, WebTexture>();
    private List<string> loaderQueue = new List<string>();

    /// <summary>
    /// Holds the URL whose download is in flight, or is empty when none is; RemoveUrl leaves that
    /// entry alone.
    /// </summary>
    private string currentUrl = string.Empty;

    public TextureLoader(string cacheDirectory)
    {
        this.cacheDirectory = cacheDirectory;
        CreateDirectory(this.cacheDirectory);
        // This texture is returned for empty URLs and is shared as the placeholder by every
        // pending entry.
        resources = new ResourceLocal("Common");

        defaultTex = resources.Load<Texture2D>("NoData");
    }

    /// <summary>
    /// get texture by url
    /// </summary>
    /// <param name="url"></param>
    public Texture2D this[string url]
    {
        // Reading an unknown URL registers and queues it, so the first read returns the
        // placeholder and later reads return the downloaded texture.
        get
        {
            GetTexture(url);
            return myTexture[url].texture;
        }
    }

    public bool IsLoaded(string url)
    {
        // This throws for a URL that was never requested.
        return myTexture[url].loaded;
    }

    public void StopLoadTexture(string url)
    {
        if (loaderQueue.Contains(url))
        {
            loaderQueue.Remove(url);
            // The pending entry goes too, as in RemoveUrl, so a later request queues the URL again
            // and a waiting CheckIsLoaded hands back the default texture.
            if (!string.Equals(currentUrl, url))
                myTexture.Remove(url);
        }
    }

    public Texture2D DownTexture(string url, Action<Texture2D> onLoaded)
    {
        if (string.IsNullOrEmpty(url))
        {
            return defaultTex;
        }

        //this can't wait until the load ending，return default texture now
        MonoBehave.Instance.StartCoroutine(CheckIsLoaded(url, onLoaded));
        // StartCoroutine runs CheckIsLoaded up to its first yield at once, and that registers the
        // URL through GetTexture, so this lookup finds the entry.
        return myTexture[url].texture;
    }

    public void RemoveUrl(string url)
    {
        // The in-flight entry is kept because LoadTexture still reads and writes it when the
        // download ends.
        if (!string.Equals(currentUrl, url))
        {
            // Loaded entries are kept and only pending ones are dropped, which makes any waiting
            // CheckIsLoaded hand back the default texture.
            if (myTexture.ContainsKey(url) && !myTexture[url].loaded)
            {
                myTexture.Remove(url);
            }

            if (loaderQueue.Contains(url))
            {
                loaderQueue.Remove(url);
            }
        }
    }

    public void DestroyTexture(string url)
    {
        if (myTexture.ContainsKey(url))
        {
            WebTexture texture = myTexture[url];
            // Only loaded textures are destroyed, because pending entries hold the shared
            // defaultTex, which must survive.
            if (texture.loaded)
            {
                UnityEngine.Object.Destroy(texture.texture);
                myTexture.Remove(url);
            }
        }
    }

    public void DestroyTexture()
    {
        // Disposing and clearing www makes the running LoadTexture leave its wait loop, decrement
        // loading and stop at its null check.
        if (www != null)
        {
            www.Dispose();
            www = null;
        }

        foreach (var item in myTexture)
        {
            if (item.Value.loaded)
            {
                UnityEngine.Object.Destroy(item.Value.texture);
            }
        }

        myTexture.Clear();
    }

    private void CheckLoaderQueue()
    {
        if (www != null)
        {
            return;
        }

        if (loaderQueue.Count > 0)
        {
            MonoBehave.Instance.StartCoroutine(LoadTexture(loaderQueue[0]));
        }
    }

    private void GetTexture(string url)
    {
        if (!myTexture.ContainsKey(url))
        {
            myTexture.Add(url, new WebTexture(defaultTex));
            loaderQueue.Add(url);
            CheckLoaderQueue();
        }
    }

    private IEnumerator CheckIsLoaded(string url, Action<Texture2D> onLoaded)
    {
        if (string.IsNullOrEmpty(url))
        {
            yield break;
        }

        GetTexture(url);

        // This polls once per frame. If RemoveUrl or a failed download removes the entry in the
        // meantime, the callback gets the default texture.
        while (!myTexture[url].loaded)
        {
            yield return null;
            if (!myTexture.ContainsKey(url))
            {
                onLoaded(defaultTex);
                yield break;
            }
        }

        onLoaded(myTexture[url].texture);
    }

    IEnumerator LoadTexture(string url)
    {
        // The entry was removed while it waited in the queue. It is dropped, OnTextureLoaded is
        // still raised so listeners see the URL finish, and the queue moves on.
        if (!myTexture.ContainsKey(url))
        {
            if (loaderQueue.Contains(url))
                loaderQueue.Remove(url);

            //success delegate
            if (null != OnTextureLoaded)
                OnTextureLoaded(url);

            CheckLoaderQueue();
            yield break;
        }

        currentUrl = url;
        string name = url.Substring(url.LastIndexOf('/') + 1, url.Length - url.LastIndexOf('/') - 1);
        bool fileExists = Exists(cacheDirectory + name);
        loading++;

        www = new WWW(fileExists ? "file://" + cacheDirectory + name : url);

        while (www != null && !www.isDone)
        {
            //progress delegate
            if (null != OnProgress)
                OnProgress(url, www.progress);

            myTexture[url].progress = www.progress;
            yield return null;
        }
        loading--;

        if (www == null)
        {
            yield break;
        }

        // On failure the entry is removed, so a later request queues the URL again from scratch.
        if (www.error != null)
        {
            www.Dispose();
            www = null;
            //失败要移出队列
            if (loaderQueue.Contains(url))
                loaderQueue.Remove(url);

            myTexture[url].loaded = false;
            myTexture.Remove(url);

            CheckLoaderQueue();
            yield break;
        }

        // Only network downloads are written to disk.
        if (!fileExists)
        {
            Save(www.bytes, cacheDirectory + name);
        }
        // The entry may have been removed during the wait, so it is looked up again before the
        // texture is stored.
        if (myTexture.ContainsKey(url))
        {
            myTexture[url].texture = www.texture;
            myTexture[url].loaded = true;
        }

        www.Dispose();
        www = null;
        currentUrl = string.Empty;
        if (loaderQueue.Contains(url))
            loaderQueue.Remove(url);

        //success delegate
        if (null != OnTextureLoaded)
            OnTextureLoaded(url);

        CheckLoaderQueue();
    }

}
