/*
 * Passes share requests to a native function, after a native registration that the static
 * constructor runs on first use.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class AppShare
{
    [DllImport("__Internal")]
    private static extern void ShareContent(int type, string title, string content, string imagePath, string url);
	
	[DllImport("__Internal")]
	private static extern void RegisterApp();

    static AppShare()
    {
        RegisterApp();
    }

    public static void Share(ShareType type, string title, string content, string imagePath, string url)
    {
        // The native side receives the enum's integer value.
        ShareContent((int)type, title, content, imagePath, url);
    }
}
