/*
 * Shows a message tilted 45 degrees that blinks off twice, then removes itself after 1 second.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Message : MonoBehaviour {

	public virtual IEnumerator Start () {
		
		StartCoroutine(Flash());
		
		yield return new WaitForSeconds(1);
		
		Destroy (gameObject);
	}

	public virtual void Update () {
		transform.eulerAngles = new Vector3(45.0f, 0.0f, 0.0f);
	}
	
	public virtual IEnumerator Flash () {
		// Two cycles of two 0.25 second waits take 1 second, the same time as the wait in Start.
		for(int i = 0; i < 2; i++){	
		yield return new WaitForSeconds (0.25f);
		transform.renderer.enabled = false;
		
		yield return new WaitForSeconds (0.25f);
		transform.renderer.enabled = true;
		}
	}
}
