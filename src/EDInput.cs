/*
 * Gives one static input API over mouse and over single or double touch, chosen by
 * Helper.PlatformJudge. The first query that calls Init creates a helper object that survives
 * scene loads. Its Update works out per-frame state in static fields, such as drag, double click,
 * long press, press duration and a smoothed scroll value, which the static properties then read.
 * Setting Available to false makes the button, gesture and axis properties report false or zero.
 */
using UnityEngine;

//to support cross platform
public class EDInput : MonoBehaviour {
	static bool onDoubleClick = false;
	static bool onDrag = false;
	static bool available = true;
	/// <summary>
	/// Real seconds between the last two Update calls, unaffected by time scale.
	/// </summary>
	static float timeDelta = 0;
	static float spaceTime = 0;
	static float scrollWheelValue = 0;
	static bool isDrag = false;
	static Vector2 totalDelta = Vector2.zero;
	static GameObject _EDInput = null;
	static Vector2 deltaPosition;
	static Vector2 position;
	/// <summary>
	/// Pixels of movement a press must add up to before it counts as a drag; both platforms use 20.
	/// </summary>
	float mouseThreshold = 20;
	float touchThreshold = 20;
	float lastTime = 0;
	float dragThreshold;
	float clickTime;

	public static float TimeDelta
	{
		get{
			return timeDelta;
		}
	}

	public static bool Available
	{
		get{
			return available;
		}
		
		set
		{
			available = value;
		}
	}

	static bool isAvailable(){
		return available;
	}
	
	public static bool GetMouseButtonDown
	{
		get{
			if(!isAvailable()) {
				return false;
			}
			
			if(Helper.PlatformJudge())
			{
				if(Input.GetMouseButtonDown(0))
				{
					return true;
				}
				else
				{	
					return false;
				}
			}
			else
			{
				if(Input.touchCount == 1)
				{
					if(Input.GetTouch(0).phase == TouchPhase.Began)
					{
						return true;
					}
				}
				
				return false;
			}
		}
	}
	
	public static bool GetMouseButton
	{
		get{
			if(!isAvailable()) {
				return false;
			}
			
			if(Helper.PlatformJudge())
			{
				if(Input.GetMouseButton(0))
				{	
					return true;
				}
				else
				{	
					return false;
				}
			}
			else
			{	
				// On touch, any single finger counts as held, whatever its phase.
				if(Input.touchCount == 1)
				{	
					return true;
				}
				
				return false;
			}
		}
	}

	public static bool GetMouseButtonUp
	{
		get{
			if(!isAvailable()) {
				return false;
			}
			
			if(Helper.PlatformJudge())
			{
				if(Input.GetMouseButtonUp(0))
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			else
			{
				if(Input.touchCount == 1)
			   	{
					if(Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
					{
						return true;
					}
			   	}
				
				return false;
			}
		}
	}
	
	public static bool OnClick
	{
		get{
			Init ();
			if(!isAvailable()){return false;}
			// A click is a release within one second of the press with no drag in between.
			if(GetMouseButtonUp && spaceTime < 1.0f && !isDrag)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
	}

	public static bool OnClick_GUI
	{
		get{
			Init ();
			if(!isAvailable()){return false;}
			// Only usable from OnGUI, where Event.current is set; spaceTime is cleared on each
			// mouse-up it sees.
			if(Event.current.type == EventType.MouseUp && !isDrag)
			{
			    if(spaceTime < 1.0f)
				{
					spaceTime = 0;
					return true;
				}
				else
				{
					spaceTime = 0;
					return false;
				}
			}
			else
			{
				return false;
			}
		}
	}
	
	public static bool OnDoubleClick
	{
		get{
			Init ();
			if(!isAvailable()){return false;}
			return onDoubleClick;
		}
	}
	
	public static bool OnDrag
	{
		get{
			Init ();
			if(!isAvailable()){return false;}
			if(Helper.PlatformJudge())
			{
				return onDrag;
			}
			else
			{
				if(Input.touchCount == 1)
				{
					return onDrag;
				}
			}
			return false;
		}
	}
	
	public static float MouseScrollWheel
	{
		get{
			Init ();
			if(!isAvailable()){return 0;}
			if(Helper.PlatformJudge())
			{
				// The mouse wheel value is the smoothed axis from Update, scaled by six.
				return scrollWheelValue * 6;
			}
			else
			{
				if(Input.touchCount == 2)
				{
					Touch finger1 = Input.GetTouch(0);
					Touch finger2 = Input.GetTouch(1);
					Vector2 curDist = finger1.position - finger2.position;
					// Pinch: the change in finger distance times 0.03; fingers 100 apart now and
					// 80 apart last frame give 3 - 2.4 = 0.6.
					Vector2 prevDist = ((finger1.position - finger1.deltaPosition)) - (finger2.position - finger2.deltaPosition);
					return curDist.magnitude * 0.03f - prevDist.magnitude * 0.03f;
				}
			}
			return 0;
		}
	}
	
	public static Vector2 GetAxis
	{
		get{
			Init ();
			if(!isAvailable()){return Vector2.zero;}
			if(Helper.PlatformJudge())
			{
				return deltaPosition * 0.1f;
			}
			else
			{
				// Reads the first touch, so on touch platforms a finger must be down.
				return Input.GetTouch(0).deltaPosition * 0.1f;
			}
		}
	}

	public static Vector2 MousePosition
	{
		get{
			if(Helper.PlatformJudge() || Input.touchCount == 0)
			{
				return Input.mousePosition;
			}
			else
			{
				return Input.GetTouch(0).position;
			}
		}
	}

	private static void InputDelta()
	{
		Vector2 mPosition = Input.mousePosition;

		if(GetMouseButtonDown)
		{
			position = mPosition;
		}
		deltaPosition.x = mPosition.x - position.x;
		deltaPosition.y = mPosition.y - position.y;
		position = mPosition;
	}

	public static bool Physics_Raycast(Camera camera, ref RaycastHit hit, float distance, int layerMask = 0)
	{
		Init();
		// Casts only on a click; layerMask is a layer number turned into a mask, so 8 gives 256
		// and the default 0 means layer 0 only.
		if (OnClick && Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit, distance, 1 << layerMask))
		{
			return(true);
		}
		
		return(false);
	}
	
	public static bool Physics_Raycast(Camera camera, ref RaycastHit hit)
	{
		Init();
		if (OnClick && Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit, 500f))
		{
			return(true);
		}
		
		return(false);
	}
	
	public static void Init()
	{
		if(_EDInput == null)
		{
			// The static field keeps this to one helper object, and Awake makes it survive scene
			// loads.
			_EDInput = new GameObject("EDInput");
			_EDInput.AddComponent<EDInput>();
		}
	}

	
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		
		dragThreshold = Helper.PlatformJudge() ? mouseThreshold : touchThreshold;
		Vector2 mPosition = Input.mousePosition;
		position = mPosition;
		lastTime = Time.realtimeSinceStartup;
	}

	static bool onLongPress = false;
	static float pressTime = 0;

	public static bool OnLongPress
	{
		get{return onLongPress;}
	}

	void Update()
	{
		timeDelta = Time.realtimeSinceStartup - lastTime;
		lastTime = Time.realtimeSinceStartup;

		onDoubleClick = false;
		
		float scrollWheelValue_target = Input.GetAxis("Mouse ScrollWheel");
		// Eases the wheel value toward the raw axis; tiny leftovers are snapped to zero below.
		scrollWheelValue = Mathf.Lerp(scrollWheelValue, scrollWheelValue_target, Time.deltaTime * 5);
		
		if(Mathf.Abs(scrollWheelValue) < 0.001f)
		{
			scrollWheelValue = 0;
		}
		

		if(GetMouseButtonDown)
		{
			totalDelta = Vector2.zero;
			isDrag = false;
			onDrag = false;
			float clicktime = Time.realtimeSinceStartup;
			// A press within 0.35 real seconds of the previous press is a double click; the flag
			// lasts one frame because Update clears it first.
			if(clickTime + 0.35f > clicktime)
			{
				onDoubleClick = true;
			}
			clickTime = clicktime;
			pressTime = Time.time;
			onLongPress = false;
			longPressState = false;
			position = Input.mousePosition;
		}

		if(GetMouseButton)
		{
			if(position != (Vector2)Input.mousePosition)
			{
				deltaPosition.x = Input.mousePosition.x - position.x;
				deltaPosition.y = Input.mousePosition.y - position.y;
				position = Input.mousePosition;
			}
			else
			{
				deltaPosition = Vector2.zero;
			}
			
			float magn = GetAxis.magnitude * 10;
			
			if(magn != 0)
			{
				// totalDelta adds up this press's movement in pixels (GetAxis times ten); once its
				// length passes dragThreshold, the press is a drag until the next press.
				totalDelta += GetAxis * 10;
				magn = totalDelta.magnitude;
				if(dragThreshold < magn)
				{
					isDrag = true;
					onDrag = true;
				}
			}

			onLongPress = false;
			// A long press fires after 1.2 seconds held without dragging; longPressState latches
			// it, so OnLongPress is true for a single frame per press.
			if(!longPressState && !onLongPress && pressTime + 1.2f < Time.time && !isDrag)
			{
				onLongPress = true;
				longPressState = true;
			}
		}
		
		if(GetMouseButtonUp)
		{
			deltaPosition = Vector2.zero;
			// Press duration, read later by OnClick and OnClick_GUI.
			spaceTime = Time.time - pressTime;
			if(!isDrag && onDoubleClick)
			{
				onDoubleClick = false;
			}
			onLongPress = false;
			longPressState = false;
			onDrag = false;
		}
	}

	static bool longPressState = false;
}
