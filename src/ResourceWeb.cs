/*
 * Serves assets from an AssetBundle. At construction it reads an asset named ElementDatabase as a
 * ContentPath, whose paths list supplies the asset names for prefix searches. Unlike
 * ResourceLocal, both LoadAll overloads return an empty array rather than null when nothing
 * matches, while both Load overloads log a message and return null on a miss.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResourceWeb : ResourceBase
{
    private AssetBundle assetBundle;
    private ContentPath contentPath;
    public ResourceWeb(AssetBundle _assetBundle)
    {
        assetBundle = _assetBundle;
        contentPath = assetBundle.LoadAsset("ElementDatabase") as ContentPath;
    }
    public override T[] LoadAll<T>(string path)
    {
        List<string> list = new List<string>();
        // The match is by plain prefix, so a path of "ui" picks "ui/a" and also "uiExtra/b". A
        // name whose asset does not load as a T is dropped after loading.
        foreach (string p in contentPath.paths)
        {
            if (p.StartsWith(path))
            {
                list.Add(p);
            }
        }

        List<T> _list = new List<T>(list.Count);
        for (int i = 0; i < list.Count; i++)
        {
            T t = assetBundle.LoadAsset(list[i], typeof(T)) as T;
            if (t)
                _list.Add(t);
        }
        T[] res = new T[_list.Count];
        _list.CopyTo(res);
        return res;
    }
    public override T Load<T>(string path)
    {
        Object obj = assetBundle.LoadAsset(path, typeof(T));
        if (obj)
            return (obj as T);
        Debug.Log("资源 [" + path + "] 不存在...请查看路径是否正确！！！");
        return null;
    }
    public override T[] LoadAll<T>()
    {
        T[] list = assetBundle.LoadAllAssets<T>();
        return list;
    }
    public override T Load<T>()
    {
        // The bundle takes no empty asset name, so this is its first asset of that type.
        T[] list = assetBundle.LoadAllAssets<T>();
        Object obj = list.Length > 0 ? list[0] : null;
        if (obj)
            return (obj as T);
        Debug.Log("资源 [-] 不存在...请查看路径是否正确！！！");
        return null;
    }
}
