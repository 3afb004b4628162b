using UnityEngine;

public class rotate : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Rocks back and forth: a sine of time divided by 30 gives at most about 0.033 degrees per
		// frame, and scaling by timeScale freezes it while paused.
		transform.Rotate(Mathf.Sin(Time.time) / 30.0f * Time.timeScale, 0, 0, Space.Self);
	}
}
