/*
 * Each frame, projects two marker transforms through a source camera into screen space and sets
 * this camera's normalized viewport to the box between them. It also scales the orthographic size
 * with that box's height. The camera is switched off while the top-left marker is inactive. Start
 * must run first, to cache the camera and fall back to Camera.main.
 */
using UnityEngine;

/// <summary>
/// This camera modifier allows one camera to have a viewport matching the area defined by the transforms passed in.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;

	void Start ()
	{
		mCam = GetComponent<Camera>();
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
            if (topLeft.gameObject.activeInHierarchy)
            {
                Vector3 a = sourceCamera.WorldToScreenPoint(topLeft.position);
                Vector3 b = sourceCamera.WorldToScreenPoint(bottomRight.position);
                // Screen y grows upward, so the bottom marker gives the rect's y. For example,
                // a=(100,500) and b=(300,200) on a 1000x1000 screen give (0.1, 0.2, 0.2, 0.3).
                Rect rect = new Rect(a.x / Screen.width, b.y / Screen.height,
                    (b.x - a.x) / Screen.width, (a.y - b.y) / Screen.height);
                // With fullSize 1 and rect height 0.3, the orthographic size becomes 0.3.
                float size = fullSize * rect.height;

                if (rect != mCam.rect) mCam.rect = rect;
                if (mCam.orthographicSize != size) mCam.orthographicSize = size;
                mCam.enabled = true;
            }
            else
            {
                mCam.enabled = false;
            }
		}
	}
}
