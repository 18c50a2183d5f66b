/*
 * Steps the object 30 degrees clockwise about Z about every 0.1 seconds, making a ticking spinner.
 */
using UnityEngine;

public class BarRotate : MonoBehaviour {

    float curTime;
	void Start () {
        curTime = Time.time;
    }
	
	void Update () {
        if(Time.time - curTime > 0.1f)
        {
            curTime = Time.time;
            this.transform.localEulerAngles = new Vector3(0, 0, this.transform.localEulerAngles.z - 30);
        }
    }
}
