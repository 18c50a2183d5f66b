/*
 * Turns a texture into a new Texture2D of a chosen size by placing it on a plane prefab, rendering
 * that plane with this object's camera into a 2048×1536 render texture, and reading back a centred
 * rectangle. Instance creates the utility from the "TileUtil" prefab when none exists. Each
 * capture method destroys the plane, the render texture and this object, and clears instance.
 * Because of this, every capture has to go through Instance again and gets a fresh object.
 */
using UnityEngine;

public class TileUtil : MonoBehaviour
{
    private static TileUtil instance;

    public static TileUtil Instance
    {
        get
        {
            if (instance == null)
            {
                var res = new ResourceLocal("UI/Tile");
                var go = res.Load<GameObject>("TileUtil");
                instance = GameObject.Instantiate(go).GetComponent<TileUtil>();
            }
            return instance;
        }
    }

    private void Awake()
    {
        instance = this;
        mycamera = gameObject.GetComponent<Camera>();
        // The camera culls everything except layer 16, and captured planes are put on that same
        // layer, so only the plane ends up in the render.
        mycamera.cullingMask = (1 << layer);
    }

    private Camera mycamera;
    GameObject plane;
    int layer = 16;
    /// <summary>
    /// UCTile中生成大图填充
    /// </summary>
    /// <param name="texture"></param>
    /// <param name="width"></param>
    /// <param name="height"></param>
    /// <returns></returns>
    public Texture2D CaptureImage(Texture2D texture, int width, int height, string name)
    {
        // Heights above 1536 are scaled down to 1536 and the width keeps the aspect ratio. For
        // example, 1000×2000 becomes 768×1536. Width is not limited here.
        if (height > 1536)
        {
            width = (int)((1f * width / height) * 1536);
            height = 1536;
        }
        GameObject prefab = new ResourceLocal("UI/Tile").Load<GameObject>(name);
        plane = GameObject.Instantiate(prefab, prefab.transform.position, prefab.transform.rotation) as GameObject;
        plane.transform.parent = this.transform;
        plane.transform.localPosition = new Vector3(0, 0, 10);  //高度
        plane.layer = layer;
        // One plane unit stands for 1536 pixels, so a 768×1536 request scales the plane to 0.5 by
        // 1.
        plane.transform.localScale = new Vector3(width * 1.0f / 1536, height * 1.0f / 1536, 1);
        plane.GetComponent<Renderer>().material.mainTexture = texture;
        // The read rectangle is centred in the 2048×1536 target and is 2 pixels smaller on each
        // axis. For width 768 it is 766 wide and starts at x = (2048 − 766) / 2 = 641.
        Rect rect = new Rect((2048 - (width - 2)) * 0.5f, (1536 - (height - 2)) * 0.5f, width - 2, height - 2);
        RenderTexture rt = new RenderTexture(2048, 1536, 1);
        mycamera.targetTexture = rt; mycamera.Render();
        RenderTexture.active = rt;
        // ReadPixels copies from RenderTexture.active, so rt has to be made active first, and both
        // the camera target and the active texture are cleared afterwards.
        Texture2D result = new Texture2D(width - 2, height - 2); result.ReadPixels(rect, 0, 0); result.Apply();
        mycamera.targetTexture = null; RenderTexture.active = null;
        Destroy(rt);
        Destroy(plane);
        // Clearing instance before this object is destroyed makes the next Instance access build a
        // new utility instead of returning a destroyed one.
        instance = null;
        Destroy(this.gameObject);
        return result;
    }
    /// <summary>
    /// UCTile中生成大图填充
    /// </summary>
    /// <param name="texture"></param>
    /// <param name="width"></param>
    /// <param name="height"></param>
    /// <returns></returns>
    public Texture2D CaptureImageEx(Texture2D[] textures, int width, int height, string name, int type)
    {
        if (height > 1536)
        {
            width = (int)((1f * width / height) * 1536);
            height = 1536;
        }
        GameObject prefab = new ResourceLocal("UI/Tile").Load<GameObject>(name);
        plane = GameObject.Instantiate(prefab, prefab.transform.position, prefab.transform.rotation) as GameObject;
        plane.transform.parent = this.transform;
        plane.transform.localPosition = new Vector3(0, 0, 10);  //高度
        plane.layer = layer;
        plane.transform.localScale = new Vector3(width * 1.0f / 1536, height * 1.0f / 1536, 1);
        // Same as CaptureImage except the textures are applied through the prefab's TilePeople
        // component, so the prefab named here has to carry one.
        plane.GetComponent<TilePeople>().SetShape(textures, type);
        Rect rect = new Rect((2048 - (width - 2)) * 0.5f, (1536 - (height - 2)) * 0.5f, width - 2, height - 2);
        RenderTexture rt = new RenderTexture(2048, 1536, 1);
        mycamera.targetTexture = rt; mycamera.Render();
        RenderTexture.active = rt;
        Texture2D result = new Texture2D(width - 2, height - 2); result.ReadPixels(rect, 0, 0); result.Apply();
        mycamera.targetTexture = null; RenderTexture.active = null;
        Destroy(rt);
        Destroy(plane);
        instance = null;
        Destroy(this.gameObject);
        return result;
    }
}
