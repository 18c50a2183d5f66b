/*
 * Exposes the most recently started instance through the static instance field.
 */
using UnityEngine;

public class LoadLocalImage : MonoBehaviour {

	public static LoadLocalImage instance;
	// Use this for initialization
	void Start () {
		instance = this;

	}
	
}
