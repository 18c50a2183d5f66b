/*
 * Sends web requests through WebConnect coroutines, hosted on one lazily created component, after
 * checking that a network is reachable. Instance creates a hidden GameObject named webConnect on
 * first use and reuses it, and every Send starts its coroutine on that component.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 网络通讯控类
/// 时间：2015-8-4
/// </summary>
public class NetWorkControl : MonoBehaviour 
{
    private static NetWorkControl _instance;

    public static NetWorkControl Instance
    {
        get
        {
            // In Unity a destroyed component also compares equal to null, so the host is created
            // again on the next access.
            if (_instance == null)
            {
                var go = new GameObject();
                go.name = "webConnect";
                go.hideFlags = HideFlags.HideInHierarchy;
                _instance = go.AddComponent<NetWorkControl>();
            }

            return _instance;
        }
    }

    WebConnect _webConnect = new WebConnect();

    public bool IsConnectNetWork()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    public void Send(string url, WWWForm form, Dictionary<string, string> headers, CompleteConnect complete, FailConnect fail)
    {
        if (!IsConnectNetWork())
        {
            // When offline, the failure callback runs at once with a Chinese message if the language is
            // Chinese and an English one otherwise, and no request starts.
            fail(Language.instance.language == LanguageType.Chinese ? "连接网络失败，请确保您的设备已连接网络！" : "Connection network failed, please ensure that your device is connected to the network!");
            return;
        }

        // Only this overload removes the {token}/ segment from the URL before sending.
        StartCoroutine(_webConnect.Send(url.Replace("{token}/", string.Empty), form, headers, complete, fail));
    }

    public void Send(string url, WWWForm form, Dictionary<string, string> headers, CompleteConnect complete)
    {
        // When offline, this overload only logs, so complete is never called.
        if (!IsConnectNetWork())
        {
            Debug.Log("连接网络失败，请确保您的设备已连接网络！");
            return;
        }

        StartCoroutine(_webConnect.Send(url, form, headers, complete));
    }
}
