/*
 * Wraps an NGUI panel. It fades the panel's alpha in or out with FMAnimation, sets its depth, and
 * keeps a keyed list of child objects that can be looked up or destroyed together. The list is
 * created in Awake, so AddChild, the indexer and ClearPanel need Awake to have run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NGUIPanel : NGUITweener
{
    /// <summary>
    /// NGUI面板
    /// </summary>
    private UIPanel uiPanel;
    /// <summary>
    /// 子关联列表
    /// </summary>
    private Dictionary<string, GameObject> childDic;
  

    /// <summary>
    /// 查看UI面板
    /// </summary>
    public UIPanel UIPanel
    {
        get { return uiPanel; }
        set { uiPanel = value; }
    }

    public GameObject this[string key]
    {
        get
        {
            // An unknown key gives null rather than throwing.
            if (childDic.ContainsKey(key))
            {
                return childDic[key];
            }
            return null;
        }
    }

    public override void Awake()
    {
        base.Awake();
        uiPanel = gameObject.GetComponent<UIPanel>();
        childDic = new Dictionary<string, GameObject>();
     
    }

    /// <summary>
    /// Replaces the base depth handling with the panel's own depth.
    /// </summary>
    public override void SetDepth(int depth)
    {
        uiPanel.depth = depth;
    }

    /// <summary>
    /// 添加子关联列表
    /// </summary>
    /// <param name="key"></param>
    /// <param name="obj"></param>
    public virtual void AddChild(string key, GameObject obj)
    {
        // A duplicate key logs an error and keeps the first object.
        if (childDic.ContainsKey(key))
        {
            Debug.LogError("该面板" + uiPanel.gameObject.name + "列表下存在同名！");
        }
        else
        {
            childDic.Add(key, obj);
        }
    }
    /// <summary>
    /// 清除面板下面所有对象
    /// </summary>
    public void ClearPanel()
    {
        foreach (KeyValuePair<string, GameObject> kv in childDic)
        {
            // Every registered object is destroyed, not just removed, before the list is emptied.
            GameObject.Destroy(kv.Value);
        }
        childDic.Clear();
    }

    public void ShowPanel(float time, EaseType easeType, Action OnComplete = null)
    {
        // Starting from the current alpha lets a fade that reverses midway continue from where it
        // is; for example, fading in from 0.3 runs from 0.3 to 1.
        float startValue = uiPanel.alpha;
        ShowOrHide(startValue, 1, time, easeType, OnComplete);
    }

    public void HidePanel(float time, EaseType easeType, Action OnComplete = null)
    {
        float startValue = uiPanel.alpha;
        ShowOrHide(startValue, 0, time, easeType, OnComplete);
    }

    void ShowOrHide(float startValue, float endValue, float time, EaseType easeType, Action OnComplete)
    {
        Motion_UpdateDelegate myUpdate = delegate(object myvalue)
        {
            uiPanel.alpha = (float)myvalue;
        };

        Motion_CompleteDelegate myComplete = delegate()
        {
            // Unity's null check reports this as null once the panel is destroyed, so the callback
            // is skipped if the panel is gone before the fade ends.
            if (this != null)
            {
                if (OnComplete != null)
                {
                    OnComplete();
                }
            }
        };
        FMAnimation.Motion_Update(startValue, endValue, time, easeType, myUpdate, myComplete);
    }
}
