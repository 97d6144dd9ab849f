/*
 * Grows the object from zero to half scale in 0.2 seconds, then shows the blood texture once
 * Spawner.end is set.
 */
using UnityEngine;

[System.Serializable]
public class Blood : MonoBehaviour {

	public Texture blood;
	public float time;
	
	public virtual void Update () {

		time += Time.deltaTime * 5;
		
		// Lerp clamps time to 0–1, so the scale stops at 0.5 when time reaches 1, which is 0.2
		// seconds after it starts.
		transform.localScale = new Vector3(Mathf.Lerp(0,0.5f,time),Mathf.Lerp(0,0.5f,time),Mathf.Lerp(0,0.5f,time));
		
		if(Spawner.end)
		transform.renderer.material.mainTexture = blood;
	}
}
