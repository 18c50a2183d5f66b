/*
 * Loads assets through Unity's Resources API from a folder fixed at construction, joining that
 * folder to any relative path with a slash. Both LoadAll overloads turn an empty result into null,
 * and both Load overloads return null when nothing is found, logging a message in each case.
 */
using UnityEngine;

public class ResourceLocal : ResourceBase
{
    private string resPath;
    public ResourceLocal(string resPath)
    {
        this.resPath = resPath;
    }

    public override T[] LoadAll<T>(string path)
    {
        // For example, a resPath of "UI" and a path of "Icons" searches "UI/Icons" under
        // Resources.
        UnityEngine.Object[] objs = UnityEngine.Resources.LoadAll(this.resPath + "/" + path, typeof(T));
        T[] res = new T[objs.Length];
        objs.CopyTo(res, 0);
        if (res.Length == 0)
        {
            Debug.Log("资源 [" + path + "] 不存在...请查看路径是否正确！！！");
            return null;
        }
        return res;
    }
    public override T Load<T>(string path)
    {
        Object obj = Resources.Load(this.resPath + "/" + path, typeof(T));
        // The UnityEngine.Object bool test is false for null and for destroyed objects, so either
        // case falls through to the log and the null return.
        if (obj)
            return (obj as T);
        Debug.Log("资源 [" + this.resPath + "/" + path + "] 不存在...请查看路径是否正确！！！");
        return null;
    }
    public override T[] LoadAll<T>()
    {
        UnityEngine.Object[] objs = UnityEngine.Resources.LoadAll(this.resPath, typeof(T));
        T[] res = new T[objs.Length];
        objs.CopyTo(res, 0);
        if (res.Length == 0)
        {
            Debug.Log("资源 [" + this.resPath + "] 不存在...请查看路径是否正确！！！");
            return null;
        }
        return res;
    }
    public override T Load<T>()
    {
        Object obj = Resources.Load(this.resPath, typeof(T));
        if (obj)
            return (obj as T);
        Debug.Log("资源 [" + this.resPath + "] 不存在...请查看路径是否正确！！！");
        return null;
    }
}
