// The start: what the app's start scene held, made in code (the UI root with its camera and AnchorCenter, and the
// objects with App, PageManage, WebLoadManage, History and Language), then the console host's player loop.
// Settings: --language Chinese|English, --platform WindowsPlayer|IPhonePlayer|Android, --data DIR;
// the web service's address comes from the SERVER_URL environment variable (see URL.cs).
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        Boot(args, Console.Out).Run(Console.In);
        return 0;
    }

    /// <summary>Starts the app to its first screen and returns the host that runs it.</summary>
    public static ConsoleHost Boot(string[] args, TextWriter output)
    {
        LanguageType language = LanguageType.Chinese;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--language": language = (LanguageType)Enum.Parse(typeof(LanguageType), args[i + 1], true); break;
                case "--platform": Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[i + 1], true); break;
                case "--data": Application.DataFolder = args[i + 1]; break;
                default: throw new ArgumentException("unknown setting " + args[i]);
            }
        }
        ConsoleHost host = new ConsoleHost(output);
        Natives.Init();

        GameObject camera = new GameObject("Camera");
        GameObject root = new GameObject("UI Root");
        root.AddComponent<UIRoot>().manualHeight = 1536;
        camera.transform.parent = root.transform;
        camera.AddComponent<Camera>();
        camera.AddComponent<UICamera>();
        new GameObject("AnchorCenter").transform.parent = camera.transform;

        new GameObject("Language").AddComponent<Language>().language = language;
        GameObject main = new GameObject("Main");
        main.AddComponent<PageManage>();
        main.AddComponent<WebLoadManage>();
        main.AddComponent<History>();
        main.AddComponent<App>().versionNo = "v1.0.0";

        host.RunFor(ConsoleHost.Settle);
        return host;
    }
}
