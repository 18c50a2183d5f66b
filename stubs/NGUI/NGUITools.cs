// Stands in for NGUI's helpers and small scene classes: NGUITools (activation, random, parents, widget bounds and
// the plain hit test used in place of NGUI's raycast), UICamera (the current event camera), UIRoot, UIAtlas,
// UITable and Localization (the language setting and the languages listed by Resources/Localization, if any).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class NGUITools
{
    public static bool GetActive(GameObject go) => go && go.activeInHierarchy;
    public static bool GetActive(Behaviour mb) => mb && mb.enabled && mb.gameObject.activeInHierarchy;

    /// <summary>As NGUI: activating an object whose children are all inactive activates them too (the old scheme).</summary>
    public static void SetActive(GameObject go, bool state)
    {
        if (!go) return;
        if (state) Activate(go.transform);
        else go.SetActive(false);
    }

    static void Activate(Transform t)
    {
        t.gameObject.SetActive(true);
        if (t.childCount == 0) return;
        for (int i = 0; i < t.childCount; i++)
            if (t.GetChild(i).gameObject.activeSelf) return;
        for (int i = 0; i < t.childCount; i++) Activate(t.GetChild(i));
    }

    /// <summary>A whole number from min to max, both included.</summary>
    public static int RandomRange(int min, int max) => min == max ? min : UnityEngine.Random.Range(min, max + 1);

    public static T FindInParents<T>(Transform t) where T : Component
    {
        for (; t != null; t = t.parent)
        {
            T c = t.GetComponent<T>();
            if (c != null) return c;
        }
        return null;
    }

    /// <summary>Bounds of the enabled widgets under content (active objects), in relativeTo's space.</summary>
    public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
    {
        bool any = false;
        Vector3 min = Vector3.zero, max = Vector3.zero;
        foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>())
        {
            if (!w.enabled) continue;
            Rect r = w.localRect;
            foreach (Vector3 corner in new[] { new Vector3(r.xMin, r.yMin), new Vector3(r.xMin, r.yMax), new Vector3(r.xMax, r.yMax), new Vector3(r.xMax, r.yMin) })
            {
                Vector3 v = relativeTo.InverseTransformPoint(w.transform.TransformPoint(corner));
                if (!any) { min = max = v; any = true; }
                else { min = Vector3.Min(min, v); max = Vector3.Max(max, v); }
            }
        }
        return any ? new Bounds((min + max) * 0.5f, max - min) : new Bounds(Vector3.zero, Vector3.zero);
    }

    /// <summary>Whether NGUI's raycast could hit the object: no disabled collider, and not invisible (alpha 0 or a disabled widget).</summary>
    public static bool IsHittable(GameObject go)
    {
        Collider c = go.GetComponent<Collider>();
        if (c != null && !c.enabled) return false;
        UIWidget w = go.GetComponent<UIWidget>();
        if (w != null) return w.isVisible;
        UIRect r = FindInParents<UIRect>(go.transform);
        return r == null || r.finalAlpha >= 0.001f;
    }

    /// <summary>The console text of a control, marked when the user cannot see it (alpha 0 or a disabled widget).</summary>
    public static string Shown(GameObject go, string text)
    {
        UIWidget w = go.GetComponent<UIWidget>();
        UIRect r = w ?? FindInParents<UIRect>(go.transform);
        return w != null && !w.isVisible || r != null && r.finalAlpha < 0.001f ? text + " (hidden)" : text;
    }

    /// <summary>
    /// The object under a world point, standing in for NGUI's raycast: an active, hittable object with a BoxCollider
    /// (its centre and size) or else an enabled widget (its rectangle) that contains the point. The highest panel and
    /// widget depth wins, then the one drawn last (later in the hierarchy). Objects under ignore are skipped.
    /// </summary>
    public static GameObject HitTest(Vector3 worldPoint, Transform ignore)
    {
        GameObject best = null;
        int bestDepth = int.MinValue;
        foreach (GameObject root in Scene.Objects.Where(g => g.transform.parent == null && g.activeInHierarchy).ToArray())
            foreach (Transform t in root.GetComponentsInChildren<Transform>())
            {
                GameObject go = t.gameObject;
                if (ignore != null && t.IsChildOf(ignore) || !Contains(go, worldPoint) || !IsHittable(go)) continue;
                UIWidget w = go.GetComponent<UIWidget>();
                UIPanel p = FindInParents<UIPanel>(t);
                int depth = (p != null ? p.depth * 1000 : 0) + (w != null ? w.depth : 0);
                if (depth >= bestDepth) { best = go; bestDepth = depth; }
            }
        return best;
    }

    static bool Contains(GameObject go, Vector3 worldPoint)
    {
        Rect r;
        if (go.GetComponent<Collider>() is BoxCollider box)
            r = new Rect(box.center.x - box.size.x * 0.5f, box.center.y - box.size.y * 0.5f, box.size.x, box.size.y);
        else if (go.GetComponent<UIWidget>() is UIWidget w && w.enabled) r = w.localRect;
        else return false;
        Vector3 p = go.transform.InverseTransformPoint(worldPoint);
        return p.x >= r.xMin && p.x <= r.xMax && p.y >= r.yMin && p.y <= r.yMax;
    }
}

/// <summary>
/// NGUI's event camera. Console clicks and drags are sent straight to their object, so what is kept here is which
/// camera NGUI would name current: while an NGUI object is pressed, the UICamera whose camera holds it (else the
/// highest); otherwise the lowest UICamera, the last one NGUI's raycast tries when nothing of the UI is hit.
/// </summary>
public class UICamera : MonoBehaviour
{
    static readonly List<UICamera> list = new List<UICamera>();
    static GameObject pressed;

    public Camera cachedCamera => GetComponent<Camera>();

    void OnEnable() { if (!list.Contains(this)) list.Add(this); }
    void OnDisable() => list.Remove(this);

    public static Camera currentCamera
    {
        get
        {
            List<UICamera> cams = list.Where(c => c && c.isActiveAndEnabled && c.cachedCamera != null)
                .OrderByDescending(c => c.cachedCamera.depth).ToList();
            if (cams.Count == 0) return null;
            if (pressed)
            {
                UICamera holder = cams.FirstOrDefault(c => pressed.transform.IsChildOf(c.transform));
                return (holder ?? cams[0]).cachedCamera;
            }
            return cams[cams.Count - 1].cachedCamera;
        }
    }

    /// <summary>Called by the NGUI components' OnPress: which object the finger is on.</summary>
    internal static void Notify(GameObject go, bool isPressed)
    {
        if (isPressed) pressed = go;
        else if (pressed == go || !pressed) pressed = null;
    }
}

/// <summary>The UI root: its manual height is the screen height in UI units.</summary>
public class UIRoot : MonoBehaviour
{
    public int manualHeight = 720;
    public int activeHeight => manualHeight;
}

/// <summary>A sprite atlas (only passed around; there is no sprite data).</summary>
public class UIAtlas : MonoBehaviour { }

/// <summary>A table layout container (only its transform is used).</summary>
public class UITable : MonoBehaviour { }

/// <summary>NGUI's localization: the chosen language, and the languages named in the header of Resources/Localization.</summary>
public static class Localization
{
    static bool loaded;
    static string[] languages;
    static string chosen;

    static void Load()
    {
        if (loaded) return;
        loaded = true;
        TextAsset table = Resources.Load<TextAsset>("Localization");
        if (table == null) return;
        string header = table.text.Split('\n')[0].Trim();
        string[] columns = header.Split(',');
        if (columns.Length > 1) languages = columns.Skip(1).Select(c => c.Trim().Trim('"')).ToArray();
    }

    public static string[] knownLanguages
    {
        get { Load(); return languages; }
        set { loaded = true; languages = value; }
    }

    public static string language
    {
        get { Load(); return chosen ?? (languages != null && languages.Length > 0 ? languages[0] : ""); }
        set { chosen = value; }
    }
}
