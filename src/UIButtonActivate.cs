using UnityEngine;

/// <summary>
/// Helper script that lets you simplify UI interaction by allowing a button to activate or deactivate the specified object.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	void OnClick () { if (target != null) NGUITools.SetActive(target, state); }
}
