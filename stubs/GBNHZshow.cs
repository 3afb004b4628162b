// Stand-in for the ad service: it prints that an ad is shown and shows nothing.
using UnityEngine;

public class GBNHZshow : MonoBehaviour {
	public void ShowNow()
	{
		Debug.Log("ad shown");
	}
}
