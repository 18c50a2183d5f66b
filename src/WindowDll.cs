/*
 * Declares the Windows GetOpenFileName dialog call from Comdlg32.dll, plus a managed wrapper that
 * passes the same OpenFileName object through.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

public class WindowDll  {

    //会调用系统函数
    [DllImport("Comdlg32.dll", SetLastError = true, CharSet = CharSet.Auto, ThrowOnUnmappableChar = true)]
    public static extern bool GetOpenFileName([In, Out] OpenFileName ofn);
	
	public static bool GetOpenFileName1 ([In, Out] OpenFileName ofn)
	{
		return GetOpenFileName (ofn);
	}
}
