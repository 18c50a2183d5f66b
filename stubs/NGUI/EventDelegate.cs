// Stands in for NGUI's EventDelegate: one entry of a callback list (UIButton.onClick, UITweener.onFinished,
// UIToggle.onChange, ...). A callback on a MonoBehaviour is kept as target + method name, so a copy made by
// Instantiate calls the copied target, as in NGUI; any other delegate (a closure) is kept as it is.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;
    public bool oneShot;
    [System.NonSerialized] Callback mCachedCallback;
    [System.NonSerialized] bool mRawDelegate;

    public EventDelegate() { }
    public EventDelegate(Callback call) { Set(call); }
    public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

    public MonoBehaviour target => mTarget;
    public string methodName => mMethodName;
    public bool isValid => mRawDelegate ? mCachedCallback != null : mTarget != null && !string.IsNullOrEmpty(mMethodName);

    void Set(Callback call)
    {
        if (call == null) return;
        if (call.Target is MonoBehaviour mb && call.GetInvocationList().Length == 1)
        {
            mTarget = mb;
            mMethodName = call.Method.Name;
            mRawDelegate = false;
        }
        else mRawDelegate = true;
        mCachedCallback = call;
    }

    Callback Cached()
    {
        if (mCachedCallback != null || mRawDelegate || mTarget == null || string.IsNullOrEmpty(mMethodName)) return mCachedCallback;
        for (System.Type t = mTarget.GetType(); t != null && mCachedCallback == null; t = t.BaseType)
        {
            // Only a parameterless instance method returning void is found here, searched up the
            // base types; NGUI's EventDelegate can also bind methods that take parameters, which
            // this stub leaves unfound, so Execute returns false for them.
            MethodInfo m = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                null, System.Type.EmptyTypes, null);
            if (m != null && m.ReturnType == typeof(void))
                mCachedCallback = (Callback)System.Delegate.CreateDelegate(typeof(Callback), mTarget, m);
        }
        return mCachedCallback;
    }

    public bool Execute()
    {
        Callback call = Cached();
        if (call == null) return false;
        call();
        return true;
    }

    public override bool Equals(object obj)
    {
        if (obj == null) return !isValid;
        if (obj is Callback cb)
        {
            if (mCachedCallback != null && cb.Equals(mCachedCallback)) return true;
            return !mRawDelegate && cb.Target is MonoBehaviour mb && ReferenceEquals(mTarget, mb) && mMethodName == cb.Method.Name;
        }
        if (obj is EventDelegate d)
        {
            if (mRawDelegate || d.mRawDelegate) return mRawDelegate == d.mRawDelegate && Equals(mCachedCallback, d.mCachedCallback);
            return ReferenceEquals(mTarget, d.mTarget) && mMethodName == d.mMethodName;
        }
        return false;
    }

    public override int GetHashCode() => mMethodName != null ? mMethodName.GetHashCode() : 0;
    public override string ToString() => mRawDelegate ? "[delegate]" : mTarget != null ? mTarget.GetType().Name + "/" + mMethodName : "[none]";

    // ---- lists ----

    /// <summary>Runs every entry in order; a one-shot entry is removed once run. An exception is logged, and the rest still run.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count;)
        {
            EventDelegate del = list[i];
            if (del != null)
            {
                try { del.Execute(); }
                catch (System.Exception e) { Debug.LogException(e); }
                if (i >= list.Count) break;
                if (!ReferenceEquals(list[i], del)) continue;
                if (del.oneShot) { list.RemoveAt(i); continue; }
            }
            ++i;
        }
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return null;
        list.Clear();
        EventDelegate ed = new EventDelegate(callback);
        list.Add(ed);
        return ed;
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback) => Add(list, callback, false);

    /// <summary>Adds the callback unless the list already holds it.</summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (list == null) { Debug.LogWarning("Attempting to add a callback to a list that's null"); return null; }
        foreach (EventDelegate d in list)
            if (d != null && d.Equals(callback)) return d;
        EventDelegate ed = new EventDelegate(callback) { oneShot = oneShot };
        list.Add(ed);
        return ed;
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
    {
        if (list == null || ev == null) return;
        foreach (EventDelegate d in list)
            if (d != null && d.Equals(ev)) return;
        // This stub adds ev itself and changes its oneShot, and a null list returns without a
        // warning; NGUI adds a copy of ev and warns on a null list.
        ev.oneShot = oneShot;
        list.Add(ev);
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return false;
        for (int i = 0; i < list.Count; i++)
            if (list[i] != null && list[i].Equals(callback)) { list.RemoveAt(i); return true; }
        return false;
    }
}
