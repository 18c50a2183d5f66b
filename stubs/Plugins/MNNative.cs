// Stand-in for the native popup plug-ins (MNAndroidNative, MNIOSNative): the message is shown on the console and
// its one button answers at once, calling back onPopUpCallBack on the popup's host object by name, as the device does.
using UnityEngine;

public static class MNAndroidNative
{
    public static void showMessage(string title, string message, string ok)
    {
        ConsoleHost.Print("[native popup] " + title + ": " + message + " [" + ok + "]");
        PlayerLoop.SendMessageFromNative("AndroidPopUp", "onPopUpCallBack", "0");
    }
}

public static class MNIOSNative
{
    public static void showMessage(string title, string message, string ok)
    {
        ConsoleHost.Print("[native popup] " + title + ": " + message + " [" + ok + "]");
        PlayerLoop.SendMessageFromNative("IOSPopUp", "onPopUpCallBack", "0");
    }
}
