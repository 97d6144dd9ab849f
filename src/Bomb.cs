/*
 * Plays a timed bomb effect driven by one growing counter. Start names the explosion after this
 * object and starts a blinking fuse, while Update scales the explosion and shockwave, spawns smoke
 * once, and then destroys the object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Bomb : MonoBehaviour {

	public Material normal;
	public Material white;

	public float time;
	
	public GameObject explosion;
	public GameObject shockwave;
	public GameObject smoke;
	public bool spawned;
	
	public AudioClip explode;
	public AudioClip explosions;
	public AudioClip beep;
	
	public bool once;

	public virtual void Start () {
		explosion.gameObject.name = transform.gameObject.name;
		
		StartCoroutine(Ignite());
	}

	public virtual void Update () {
		
		// The counter grows by 5 per second, so 1 second of play equals 5 units.
		time += Time.deltaTime * 5;
		
		if(once == false){
			once = true;
			audio.PlayOneShot(explode);
		}
		
		// This stays at scale 1 until time reaches 5, then grows to 20 by time 6, which is about
		// 1.0 to 1.2 seconds after the start.
		explosion.transform.localScale = new Vector3(Mathf.Lerp(1,20,time-5),Mathf.Lerp(1,20,time-5),Mathf.Lerp(1,20,time-5));
		shockwave.transform.localScale = new Vector3(Mathf.Lerp(0.1f,15,time-6),Mathf.Lerp(0.1f,15,time-6),Mathf.Lerp(0.1f,15,time-6));
		
		// The spawned flag makes the sound, the shake and the smoke fire only once, at about 1.4
		// seconds.
		if(time > 7 && spawned == false){
			audio.PlayOneShot(explosions);
			Spawner.shake = true;
			spawned = true;
			
			GameObject smokeobj = (GameObject)Instantiate(smoke, transform.position, transform.rotation);
			smokeobj.transform.eulerAngles = new Vector3(270,0,0);
		}
		
		if(time > 8){
			transform.renderer.enabled = false;
			explosion.transform.localScale = new Vector3(Mathf.Lerp(20,0,time-8),Mathf.Lerp(20,0,time-8),Mathf.Lerp(20,0,time-8));
		}

		// The object is destroyed at time 9, about 1.8 seconds after the start.
		if(time > 9)Destroy (gameObject);
	}

	public virtual IEnumerator Ignite(){
		// Two passes of two 0.25 second waits give four beeps in 1 second, and the object ends on
		// the white material.
		for(int i = 0; i < 2; i++){	
		yield return new WaitForSeconds (0.25f);
		audio.PlayOneShot(beep);
		transform.renderer.material = normal;
		
		yield return new WaitForSeconds (0.25f);
		audio.PlayOneShot(beep);
		transform.renderer.material = white;
		}
	}
}
