/*
 * Turns a camera by dragging and zooms it by scrolling, easing the camera toward its target angles
 * every frame. Input and SetCamera only change the target angles cameraRotSide and cameraRotUp.
 * Update then moves the displayed angles toward those targets and writes the camera's local
 * rotation, so both a drag and SetCamera give a smooth turn. Input is read only while this
 * object's child camera is the camera NGUI is currently handling events for.
 */
using UnityEngine;

public class LandScapeMono : MonoBehaviour
{
	public GameObject box;
	public Transform cameraTransform;
	public float minRotSide = -360f;
	public float maxRotSide = 360f;
	public float cameraRotSide;
	public float minUpRot = -45f;
	public float maxUpRot = 45f;
	public float cameraRotUp;
	public float fixedAngle;
	float stopTime;
	/// <summary>
	/// Each unit of drag axis moves the target angle by rotateSpeed × 5, which is 2 degrees per
	/// unit at 0.4.
	/// </summary>
	private float rotateSpeed = 0.4f;
	public float damping = 7f;
	public float minView = 50;
	public float maxView = 72;
	/// <summary>
	/// Displayed angles trail the target angles, so the view eases toward a new angle instead of
	/// jumping to it.
	/// </summary>
	float cameraRotSideCur;
	float cameraRotUpCur;
	Camera uiCamera;
	bool isMoving;

	protected void Init()
	{
        uiCamera = transform.FindChild("camera").GetComponent<Camera>();
	}

    protected void Start()
    {
        uiCamera = transform.FindChild("camera").GetComponent<Camera>();
    }

	/// <summary>
	/// 获取水平旋转范围
	/// </summary>
	/// <returns>The horizontal range.</returns>
	public string GetHorizontalRange()
	{
		return minRotSide.ToString ()+ "," + maxRotSide.ToString ();
	}

	/// <summary>
	/// 获取垂直旋转范围
	/// </summary>
	/// <returns>The vertical range.</returns>
	public string GetVerticalRange()
	{
		return minUpRot.ToString() + "," + maxUpRot.ToString();
	}

    protected void AutoPlay()
    {
        stopTime = 1;
    }

    protected void AutoStop()
    {
        stopTime = 0;
    }
		
	protected void Update ()
	{
		// Input counts only while the child camera is NGUI's current event camera, so touches
		// handled by another camera do not turn this view.
		if (uiCamera != UICamera.currentCamera) {
			isMoving = true;
		} else {
			isMoving = false;
		}
	
		if (!isMoving) {
			if (EDInput.MouseScrollWheel != 0) {
				Helper.CameraView_ScrollWheel (cameraTransform.GetComponent<Camera> (), maxView, minView);
				// Returning here skips the easing and the rotation write for this frame, so the
				// view holds still during a frame that zooms.
				return;
			} else if (EDInput.GetMouseButton && EDInput.OnDrag) {
				cameraRotSide += EDInput.GetAxis.x * rotateSpeed * 5;
				cameraRotSide = Helper.ClampAngle (cameraRotSide, minRotSide, maxRotSide);
				// The drag is subtracted because a positive Euler x pitches the camera down, so an
				// upward drag lowers the pitch angle and raises the view.
				cameraRotUp -= EDInput.GetAxis.y * rotateSpeed * 5;
                cameraRotUp = Helper.ClampAngle (cameraRotUp, minUpRot, maxUpRot);
			}
		} 

		// The blend factor is Time.deltaTime × damping. At 60 fps and a damping of 7 it is about
		// 0.117, so each frame covers about 12% of the remaining gap. LerpAngle takes the short
		// way round 360.
		cameraRotSideCur = Mathf.LerpAngle (cameraRotSideCur, cameraRotSide, Time.deltaTime * damping);
		cameraRotUpCur = Mathf.LerpAngle (cameraRotUpCur, cameraRotUp, Time.deltaTime * damping);
      
        cameraTransform.localRotation = Quaternion.Euler (cameraRotUpCur, cameraRotSideCur, 0);
        if (stopTime > 0)
        {
            stopTime -= Time.deltaTime;
        }
	}

	/// <summary>
	/// 摄像机朝向单个目标
	/// </summary>
	/// <param name="point">Point.</param>
	public void SetCamera(Transform point)
	{
		// A throwaway object at the camera's local position, under the same parent, yields the
		// local angles that look at the point without turning the camera itself.
		GameObject go = new GameObject("empty");
		go.transform.parent = cameraTransform.parent;
		go.transform.localPosition = cameraTransform.localPosition;
		go.transform.LookAt(point);
		Vector3 euler = go.transform.localEulerAngles;
		Object.Destroy(go);

		cameraRotSide = euler.y;
		// localEulerAngles gives x in 0–360, and this maps it to -45–315 so upward pitches become
		// negative. For example, 350 becomes (350+405)%360-45 = -10, and 20 stays 20.
		cameraRotUp = ((euler.x + 360 + 45) % 360) - 45;
		// Only the targets change here; Update eases the camera toward them over the next frames.
		cameraRotSide = Helper.ClampAngle(cameraRotSide, minRotSide, maxRotSide);
		cameraRotUp = Helper.ClampAngle(cameraRotUp, minUpRot, maxUpRot);
	
	}
}
