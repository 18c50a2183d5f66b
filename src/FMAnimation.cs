/*
 * Frame-by-frame value animation on MonoBehave coroutines. A float (or any number) animates as a
 * float and a Vector3 as a Vector3; every frame the update callback gets the eased value boxed in
 * that type, the last frame gives exactly the end value, then the complete callback runs.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 缓动类型
/// </summary>
public enum EaseType
{
    Linear,
    EaseOutQuad,
    Spring
}

public delegate void Motion_UpdateDelegate(object myvalue);
public delegate void Motion_CompleteDelegate();

public class FMAnimation
{
    /// <summary>
    /// 从 from 变化到 to，用时 time 秒
    /// </summary>
    public static void Motion_Update(object from, object to, float time, EaseType easeType, Motion_UpdateDelegate update, Motion_CompleteDelegate complete = null)
    {
        MonoBehave.Instance.StartCoroutine(Motion(from, to, time, easeType, update, complete));
    }

    static IEnumerator Motion(object from, object to, float time, EaseType easeType, Motion_UpdateDelegate update, Motion_CompleteDelegate complete)
    {
        bool isVector = from is Vector3;
        float elapsed = 0f;
        while (elapsed < time)
        {
            float t = Ease(easeType, elapsed / time);
            if (update != null)
            {
                update(Value(from, to, t, isVector));
            }
            yield return null;
            elapsed += Time.deltaTime;
        }
        if (update != null)
        {
            update(Value(from, to, 1f, isVector));
        }
        if (complete != null)
        {
            complete();
        }
    }

    static object Value(object from, object to, float t, bool isVector)
    {
        if (isVector)
        {
            Vector3 a = (Vector3)from;
            Vector3 b = (Vector3)to;
            return a + (b - a) * t;
        }
        float start = Convert.ToSingle(from);
        float end = Convert.ToSingle(to);
        return start + (end - start) * t;
    }

    /// <summary>
    /// 进度 0～1 的缓动结果
    /// </summary>
    static float Ease(EaseType easeType, float t)
    {
        switch (easeType)
        {
            case EaseType.EaseOutQuad:
                return -t * (t - 2f);
            case EaseType.Spring:
                return (Mathf.Sin(t * Mathf.PI * (0.2f + 2.5f * t * t * t)) * Mathf.Pow(1f - t, 2.2f) + t) * (1f + (1.2f * (1f - t)));
            default:
                return t;
        }
    }
}
