/*
 * Counts Life down each frame, scaled or unscaled, and destroys the GameObject once Life falls
 * below zero.
 */
using UnityEngine;


public class Destroyer : MonoBehaviour {
	public float Life=1;
	public bool IsUnscaledTimer;




	void Update () {
		if(this.IsUnscaledTimer==true)
		{
			
			this.Life-=Time.unscaledDeltaTime;
		}
		else{
			this.Life-=Time.deltaTime;
		}
		if(this.Life<0)
			Object.Destroy(this.gameObject);
	
	}


}
