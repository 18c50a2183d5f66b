// Stand-in for the native plug-ins' loading: the DllImports of the scripts ("Comdlg32.dll" and "__Internal")
// resolve to the stand-in library built from natives.c, which calls back into the host for files, messages and
// printed lines.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using UnityEngine;

public static class Natives
{
    delegate void SendFn(string target, string method, string arg);
    delegate IntPtr PickFn(string what);
    delegate void PrintFn(string line);

    static SendFn send;
    static PickFn pick;
    static PrintFn print;
    static IntPtr lastPick;

    [DllImport("__Internal")]
    static extern void StandIn_Init(SendFn send, PickFn pick, PrintFn print, string persistentPath);

    public static void Init()
    {
        string library = Path.Combine(Path.GetDirectoryName(typeof(Natives).Assembly.Location), "libnatives.so");
        NativeLibrary.SetDllImportResolver(typeof(Natives).Assembly, (name, assembly, path) =>
            name == "__Internal" || name == "Comdlg32.dll" ? NativeLibrary.Load(library) : IntPtr.Zero);
        send = PlayerLoop.SendMessageFromNative;
        print = ConsoleHost.Print;
        pick = what =>
        {
            Marshal.FreeCoTaskMem(lastPick);
            string file = ConsoleHost.TakePick();
            ConsoleHost.Print("[" + what + "] " + (file ?? "cancelled"));
            return lastPick = file == null ? IntPtr.Zero : Marshal.StringToCoTaskMemUTF8(file);
        };
        StandIn_Init(send, pick, print, Application.persistentDataPath);
    }
}
