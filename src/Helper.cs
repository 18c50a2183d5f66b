/*
 * Small static helpers: the platform, the UI screen size (NGUI units: the UI root's height, the
 * width in the screen's proportion), fitting textures into their widgets, the scene camera's
 * angle and zoom limits, and camera captures through a render texture.
 */
using UnityEngine;

public class Helper
{
    /// <summary>
    /// true：鼠标操作的平台（电脑），false：触屏（手机、平板）
    /// </summary>
    public static bool PlatformJudge()
    {
        return !IsMobilePlatform();
    }

    /// <summary>
    /// 是否为移动平台
    /// </summary>
    public static bool IsMobilePlatform()
    {
        return Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android;
    }

    /// <summary>
    /// UI 屏幕高度
    /// </summary>
    static float GetScreenHeight()
    {
        UIRoot root = GameObject.FindObjectOfType<UIRoot>();
        return root != null ? root.activeHeight : Screen.height;
    }

    /// <summary>
    /// UI 屏幕宽度
    /// </summary>
    public static float GetScreenWidth()
    {
        return Screen.width * GetScreenHeight() / Screen.height;
    }

    /// <summary>
    /// 图片按比例缩放到 maxW*maxH 以内
    /// </summary>
    public static void AdaptiveImageWH(UITexture target, Texture2D tex, float maxW, float maxH)
    {
        target.mainTexture = tex;
        float scale = Mathf.Min(maxW / tex.width, maxH / tex.height);
        target.width = (int)(tex.width * scale);
        target.height = (int)(tex.height * scale);
    }

    /// <summary>
    /// 背景按比例铺满屏幕
    /// </summary>
    public static void AdaptiveBackground(UITexture background)
    {
        float scale = Mathf.Max(GetScreenWidth() / background.width, GetScreenHeight() / background.height);
        background.width = Mathf.CeilToInt(background.width * scale);
        background.height = Mathf.CeilToInt(background.height * scale);
    }

    /// <summary>
    /// 角度限制在 min～max
    /// </summary>
    public static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360f)
        {
            angle += 360f;
        }
        if (angle > 360f)
        {
            angle -= 360f;
        }
        return Mathf.Clamp(angle, min, max);
    }

    /// <summary>
    /// 滚轮缩放视野
    /// </summary>
    public static void CameraView_ScrollWheel(Camera camera, float maxView, float minView)
    {
        camera.fieldOfView = Mathf.Clamp(camera.fieldOfView - EDInput.MouseScrollWheel, minView, maxView);
    }

    /// <summary>
    /// 摄像机截图，rect 为读取的区域（左下角为原点）
    /// </summary>
    public static Texture2D CaptureCamera(Camera camera, Rect rect)
    {
        return Capture(camera, (int)rect.width, (int)rect.height, rect);
    }

    /// <summary>
    /// 以 size 大小渲染摄像机，截取 rect 区域（左上角为原点）
    /// </summary>
    public static Texture2D CaptureCameraEx(Camera camera, Rect rect, Vector2 size)
    {
        return Capture(camera, (int)size.x, (int)size.y, new Rect(rect.x, size.y - rect.y - rect.height, rect.width, rect.height));
    }

    static Texture2D Capture(Camera camera, int width, int height, Rect rect)
    {
        RenderTexture rt = new RenderTexture(width, height, 24);
        camera.targetTexture = rt;
        camera.Render();
        RenderTexture.active = rt;
        Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        screenShot.ReadPixels(rect, 0, 0);
        screenShot.Apply();
        camera.targetTexture = null;
        RenderTexture.active = null;
        GameObject.Destroy(rt);
        return screenShot;
    }
}
