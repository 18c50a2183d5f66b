/*
 * Gives the cache folder for downloaded scene files.
 */
using UnityEngine;

public class CachePath
{
    public static string TexturesCacheFile
    {
        get
        {
            // The result ends with '/', so callers append a bare file name.
            return FMPath.TemporaryCacheFilePath + "Assets/Texture/";
        }
    }
}
