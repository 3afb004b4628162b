// Stand-in for the analytics service: the event is printed, nothing is sent.
using UnityEngine;

public class LANRIDORFlurry : MonoBehaviour {
	public void pSetEventStr(string s)
	{
		Debug.Log("analytics event: " + s);
	}
}
