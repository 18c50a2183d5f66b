/*
 * Abstract contract for loading one asset or all assets of a type T, either under a relative path
 * or from the loader's own root.
 */
using UnityEngine;
public abstract class ResourceBase
{
    public abstract T[] LoadAll<T>(string path) where T : UnityEngine.Object;
    public abstract T Load<T>(string path) where T : UnityEngine.Object;
    public abstract T[] LoadAll<T>() where T : UnityEngine.Object;
    public abstract T Load<T>() where T : UnityEngine.Object;
}
