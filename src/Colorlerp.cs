/*
 * Fades the material colour between two targets and picks a new target each time a fade completes.
 */
using UnityEngine;

[System.Serializable]
public class Colorlerp : MonoBehaviour {

	public Color colourStart;
	public Color colourEnd;
	
	public float rate = 0.5f;
	public float i;
	
	public bool random;
	public Vector3 color;
	
	public virtual void Start () {
		if(random){
			// A rate of 5 finishes each random fade in 0.2 seconds, while 0.1 below takes 10
			// seconds.
			rate = 5;
			colourStart = new Color(Random.value, Random.value, Random.value);
			colourEnd = new Color(Random.value, Random.value, Random.value); }
			
		else{
			rate = 0.1f;
			colourStart = new Color(0,0,0);
			colourEnd = new Color(5,5,5); }
	}


	public virtual void Update () {
		
		i += Time.deltaTime * rate;
		renderer.material.color = Color.Lerp(colourStart, colourEnd, i);
		
		// Lerp clamps i above 1, so the colour already equals colourEnd here, and the next fade
		// starts from it without a jump.
		if(i>=1){
		i = 0;
		
			if(random){
			colourStart = renderer.material.color;
			colourEnd = new Color(Random.value, Random.value, Random.value); } 
			
			else{
			colourStart = renderer.material.color;
		
			// The sine values can be negative, so the channels of colourEnd can fall below zero.
			color.x = Mathf.Sin(Time.time * 0.6f);
			color.y = Mathf.Sin(Time.time * 0.4f);
			color.z = Mathf.Sin(Time.time * 0.2f);

			colourEnd = new Color(color.x,color.y,color.z);	}
		}

	}
}
