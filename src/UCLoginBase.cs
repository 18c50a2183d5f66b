/*
 * Base view supplying a one-second click debounce flag and a static register flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UCLoginBase : UCView {

	protected bool moving;

	public static bool register = false;

	public IEnumerator WaitTimeFalse()
	{
		yield return new WaitForSeconds (1f);
		moving = false;
	}
}
