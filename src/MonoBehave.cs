/*
 * A MonoBehaviour for code that is not one: it hosts coroutines (loading bars, downloads,
 * animations). Instance creates a hidden GameObject named monoBehave on first use and reuses it.
 */
using UnityEngine;

public class MonoBehave : MonoBehaviour
{
    private static MonoBehave _instance;

    public static MonoBehave Instance
    {
        get
        {
            if (_instance == null)
            {
                var go = new GameObject();
                go.name = "monoBehave";
                go.hideFlags = HideFlags.HideInHierarchy;
                _instance = go.AddComponent<MonoBehave>();
            }

            return _instance;
        }
    }

    /// <summary>
    /// 释放未使用的资源
    /// </summary>
    public static void UnloadUnusedAssets()
    {
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
}
