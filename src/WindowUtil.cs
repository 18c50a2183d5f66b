/*
 * Shows the Win32 open-file dialog via WindowDll.GetOpenFileName for jpg and png files, starting
 * in the data folder; only a confirmed choice reaches the callback, and cancel does nothing.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;

public class WindowUtil
{
	public static void OpenFile(Action<string> OpenEvent)
	{
		OpenFileName ofn = new OpenFileName ();  
		ofn.structSize = Marshal.SizeOf(ofn);  
		ofn.filter = "图片文件(*.jpg*.png)\0*.jpg;*.png";  
		
		// The 256-character buffer caps the returned path; maxFile must equal its length so the
		// dialog stays inside it.
		ofn.file = new string(new char[256]);  
		ofn.maxFile = ofn.file.Length;  
		ofn.fileTitle = new string(new char[64]);  
		ofn.maxFileTitle = ofn.fileTitle.Length;
		
		ofn.initialDir = Application.dataPath;//默认路径  
		ofn.title = "Open Project";  
		ofn.defExt = "JPG";      
		//OFN_EXPLORER|OFN_FILEMUSTEXIST|OFN_PATHMUSTEXIST| OFN_ALLOWMULTISELECT|OFN_NOCHANGEDIR  
		ofn.flags = 0x00080000 | 0x00001000 | 0x00000800 | 0x00000200 | 0x00000008;//OFN_EXPLORER|OFN_FILEMUSTEXIST|OFN_PATHMUSTEXIST| OFN_ALLOWMULTISELECT|OFN_NOCHANGEDIR
		
		if (WindowDll.GetOpenFileName(ofn)) {  
			if(OpenEvent != null) {
				OpenEvent(ofn.file.ToString());  
			}
		}
		

	}
}
