/*
 * Stretches the background to the screen's aspect ratio and makes this camera draw first, without
 * clearing colour.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class Backdrop : MonoBehaviour
{
    public GameObject bg;
    void Start()
    {       
        // x is aspect × 0.768: 1920×1080 gives 1.778 × 0.768 ≈ 1.365; z stays 0.768.
        bg.transform.localScale = new Vector3(Screen.width * 1.0f / Screen.height * 0.768f, 1, 0.768f);
        // Low depth makes this camera render before cameras with higher depth.
        gameObject.GetComponent<Camera>().depth = -80;
        gameObject.GetComponent<Camera>().clearFlags = CameraClearFlags.Depth;
    }
}
