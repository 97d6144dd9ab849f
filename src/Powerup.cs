/*
 * Drops a spinning pickup from height 100 to 1.5 while its shadow grows, then bobs it. Touching a
 * Player sets haspowerup and destroys the pickup.
 */
using UnityEngine;

[System.Serializable]
public class Powerup : MonoBehaviour
{
	public float time;
	public GameObject shadow;
	
	public virtual void Update ()
	{
		// time grows 0.2 per second, so the drop lasts 5 seconds; afterward y swings between 0.25
		// and 2.25.
		time += Time.deltaTime * 0.2f;
		
		transform.Rotate(Vector3.up * Time.deltaTime * 100);
		if(time < 1){
			var newpos = transform.position;
			newpos.y = Mathf.Lerp(100f, 1.5f, time);
			transform.position = newpos;
			
			var shadowscale = shadow.transform.localScale;
			shadowscale.x = Mathf.Lerp(0f, 0.125f, time);
			shadow.transform.localScale = shadowscale;
			
			var shadowscale2 = shadow.transform.localScale;
			shadowscale2.z = Mathf.Lerp(0f, 0.125f, time);
			shadow.transform.localScale = shadowscale2;
		}else{
			var newpos = transform.position;
			newpos.y = 1.25f + Mathf.Sin(Time.time);
			transform.position = newpos;
		}
		
		var shadowpos = shadow.transform.position;
		shadowpos.y = 0;
		shadow.transform.position = shadowpos;
	}
	
	public virtual void OnTriggerEnter (Collider col)
	{
		if(col.gameObject.tag == "Player")
		{
			((Player)col.gameObject.GetComponent("Player")).haspowerup = true;
			Destroy(gameObject);
		}
	}

}
