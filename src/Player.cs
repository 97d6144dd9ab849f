/*
 * Runs one numbered player. Start picks and tints the model, flashes the body and lifts
 * invincibility after 1.5 seconds. Update reads that player's stick and A button, times powerups,
 * ramps speed, recoils from other players and holds the player off walls. Attacks use Shoot, Bombs
 * or a sword hitbox, and a coroutine clears attacking after each. OnCollisionEnter handles being
 * struck by a Sword-tagged collider. If attacking, it recoils; otherwise it hands its shots and
 * bombs to the striker's Player, credits a kill by the striker's name and destroys itself.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Player : MonoBehaviour
{
	/// <summary>
	/// Player number counting from 1. It suffixes the input names and indexes color as player - 1.
	/// It is also written as the name of the laser, bombs and hitboxes, so a kill can be credited
	/// by parsing that name.
	/// </summary>
	public int player;
	
	public bool canMove;
	
	public float speed;
	public float maxspeed;
	public int shots;
	public int bombs;
	public float time;
	public float nextfire;
	public float firerate;
	public GameObject cupcake;
	public GameObject hitbox;
	public GameObject text;
	public GameObject pivot;
	public GameObject tracker;
	public GameObject blood;
	public GameObject bloodpoint;
	public GameObject smoke;
	public GameObject candy;
	public GameObject hit;
	public GameObject running;
	public GameObject textmes;
	public GameObject sparkles;
	public Color[] color;
	public Texture red;
	public Texture green;
	public TrailRenderer rainbow;
	
	public int powerid;
	public float powertime;
	/// <summary>
	/// Latches while a powerup is held, so a power is rolled only on the first frame after pickup;
	/// it resets once haspowerup clears.
	/// </summary>
	public bool once;
	
	public bool stolen;
	
	public GameObject muzzle;
	public GameObject laser;
	
	/// <summary>
	/// While true, OnCollisionEnter ignores swords; Start clears it 1.5 seconds in.
	/// </summary>
	bool invincible = true;
	float invinctimer;
	
	public bool attacking;
	public bool moving;
	
	public bool haspowerup;
	
	public bool audioone;
	
	public AudioClip attack;
	public AudioClip pickup;
	public AudioClip messdate; 
	public AudioClip reflect;
	public AudioClip lasers;
	public AudioClip bomb;
	public AudioClip die;
	public AudioClip boost;
	
	//Models
	public GameObject[] models;
	/// <summary>
	/// Index of the one model left active: 0 for players 1 and 2, 1 for players 3 and 4.
	/// </summary>
	public int num;
	
	
	public IEnumerator Start ()
	{
		if(player == 2)
			models[0].gameObject.renderer.materials[1].mainTexture = red;
		if(player == 3){
			num = 1;
		}
		if(player == 4){
			models[1].gameObject.renderer.materials[1].mainTexture = green;
			num = 1;
		}
		((TextMesh)text.GetComponent("TextMesh")).text = "P"+player;
		rainbow.enabled = false;
		laser.gameObject.active = false;
		muzzle.gameObject.active = false;
		laser.gameObject.name = player.ToString();
		transform.renderer.material.color = color[player - 1];
		StartCoroutine(Flash());
		
		// Both models are hidden before the chosen one is shown, so models needs at least two
		// entries.
		for(int i=0; i<2; i++)
			models[i].gameObject.SetActiveRecursively(false);
		
		models[num].gameObject.SetActiveRecursively(true);
		
		//wait to remove godmode
		yield return new WaitForSeconds(1.5f);
		invincible = false;
	}
	
	public void FixedUpdate()
	{
		// Damps spin by 0.9 per physics step when not steering, so after 10 steps about 0.35 of
		// the spin remains.
		if(moving == false)
			rigidbody.angularVelocity = rigidbody.angularVelocity * 0.9f;
	}
	
	public void Update ()
	{
		
		// Keeps the pivot at zero world rotation whatever way the player faces.
		pivot.transform.eulerAngles = new Vector3(0,0,0);
		
		if(haspowerup == true){
			rainbow.enabled = true;
			sparkles.gameObject.active = true;
		}else{
			rainbow.enabled = false;
			sparkles.gameObject.active = false;
		}
		
		if(stolen == true){
			stolen = false;
			Message("stolen");
		}
		
		if(haspowerup == true){
			if(once == false){
				once = true;
				// Random.Range with ints excludes the maximum, so the power is 0, 1 or 2.
				powerid = Random.Range(0, 3);
				if(powerid == 0)
				{
					shots = 3;
					Message("laser");
				}
				if(powerid == 1)
				{
					Message("boost");
					audio.PlayOneShot(boost);
				}
				if(powerid == 2)
				{
					bombs = 3;
					Message("bombs");
				}
			}
			
			// The power lasts until powertime passes 3 seconds; then speed drops to 25 and
			// haspowerup clears. Shots and bombs that have not been used are kept.
			powertime += Time.deltaTime;
			if(powertime > 3)
			{
				speed = 25;
				powertime = 0;
				haspowerup = false;
			}
			if(powerid == 1)
				speed = 50;
				
		}else{
			once = false;
		}
		
		// The player always moves along its own -z axis by speed. Releasing the stick only stops
		// acceleration, so it coasts while speed decays.
		Vector3 Direction = new Vector3(-Input.GetAxis("LHorizontal"+player), 0, Input.GetAxis("LVertical"+player) );
		Quaternion rotation = Quaternion.LookRotation( Direction, Vector3.up );
		
		// 0.4 is the stick dead zone; while Hit holds canMove false, the stick counts as idle.
		if(Direction.magnitude > 0.4f && canMove == true){
			smoke.gameObject.active = true;
			moving = true;
			transform.Translate (0,0,-Time.deltaTime*speed, transform);
		}else{
			transform.Translate (0,0,-Time.deltaTime*speed, transform);
			moving = false;
		}
		
		// Facing still follows the stick while canMove is false, but not while Spawner.paused is
		// set.
		if(Direction.magnitude > 0.4f && Spawner.paused == false)
			transform.rotation = rotation;
		
		RaycastHit hit = new RaycastHit();
		// Another player within 1.5 units ahead knocks this one back at 50 units/s, away from that
		// player. The reflect sound plays at most once per 0.1 s, gated by audioone and AudioCD.
		if (Physics.Raycast (transform.position, transform.forward, out hit, 1.5f)){
			if(hit.collider.tag == "Player")
			{
				if(audioone == false)
				{
					audioone = true;
					StartCoroutine(AudioCD());
					audio.PlayOneShot(reflect);
				}
				StartCoroutine(Hit());
				tracker.transform.LookAt(hit.collider.transform);
				rigidbody.velocity = -tracker.transform.forward * 50;
				Spawner.shake = true;
			}
		}
		// Four world-axis rays keep the player 2 units off a wall's position on that axis; a wall
		// at z=10 sets z to 8. Note that -Vector3.left is +x.
		if (Physics.Raycast (transform.position, Vector3.forward, out hit, 1.5f)){
			if(hit.collider.tag == "Wall"){
				var newpos = hit.transform.position.z - 2;
				var newpos2 = transform.position;
				newpos2.z = newpos;
				transform.position = newpos2;
			}
		}
		if (Physics.Raycast (transform.position, -Vector3.forward, out hit, 1.5f)){
			if(hit.collider.tag == "Wall"){
				var newpos = hit.transform.position.z + 2;
				var newpos2 = transform.position;
				newpos2.z = newpos;
				transform.position = newpos2;
			}
		}
		if (Physics.Raycast (transform.position, -Vector3.left, out hit, 1.5f)){
			if(hit.collider.tag == "Wall"){
				var newpos = hit.transform.position.x - 2;
				var newpos2 = transform.position;
				newpos2.x = newpos;
				transform.position = newpos2;
			}
		}
		if (Physics.Raycast (transform.position, Vector3.left, out hit, 1.5f)){
			if(hit.collider.tag == "Wall"){
				var newpos = hit.transform.position.x + 2;
				var newpos2 = transform.position;
				newpos2.x = newpos;
				transform.position = newpos2;
			}
		}
		
		// Speed rises 20 per second while moving; from 0 it reaches 15 in 0.75 s, and the running
		// effect shows only below 15. At maxspeed without a powerup, speed is set to 25.
		if(moving == true){
			if(speed < maxspeed){
				if(speed < 15)
					running.gameObject.active = true;
				else
					running.gameObject.active = false;
				speed += Time.deltaTime*20;
			}
			else
				if(haspowerup == false)
					speed = 25;
		}else{
			// When idle, speed falls 20 per second; the effects are hidden once it reaches 0.
			if(speed > 0)
				speed -= Time.deltaTime*20;
			else{
				speed = 0;
				smoke.gameObject.active = false;
				running.gameObject.active = false;
			}
		}
		
		// Firing waits for nextfire. Each stock that still has charges spends one on this press.
		if(Input.GetButton("ButtonA"+player) && Time.time > nextfire)
		{
			if(shots > 0)
			{
				audio.PlayOneShot(lasers);
				attacking = true;
				nextfire = Time.time + firerate;
				shots -= 1;
				StartCoroutine(Shoot());
			}
			if(bombs > 0)
			{
				audio.PlayOneShot(bomb);
				attacking = true;
				nextfire = Time.time + firerate;
				bombs -= 1;
				StartCoroutine(Bombs());
			}
			// A shot or bomb fired above has moved nextfire on, so its last one swings no sword.
			if(shots == 0 && bombs == 0 && Time.time > nextfire)
			{
				audio.PlayOneShot(attack);
				attacking = true;
				nextfire = Time.time + firerate;
				// The sword hitbox is a child named by player number and ignores this player's
				// collider. It flies forward along -z at 50 as the player lunges the same way.
				var bullet = (GameObject)Instantiate(hitbox, transform.position, transform.rotation);
				bullet.gameObject.name = player.ToString();
				bullet.transform.parent = transform;
				Physics.IgnoreCollision(bullet.collider, transform.collider);
				bullet.rigidbody.velocity = -transform.forward * 50;
				
				rigidbody.velocity = -transform.forward * 50;
				
				StartCoroutine(Cooldown());
			}
		}
	}
	
	/// <summary>
	/// Lets the reflect sound play again after 0.1 s.
	/// </summary>
	public virtual IEnumerator AudioCD()
	{
		yield return new WaitForSeconds(0.1f);
		audioone = false;
	}
	
	public IEnumerator Cooldown ()
	{	
		yield return new WaitForSeconds(0.1f);
		attacking = false;
	}
	
	/// <summary>
	/// Shows muzzle and laser for 0.3 s and pushes the player along +forward at 30.
	/// </summary>
	public IEnumerator Shoot ()
	{
		muzzle.gameObject.active = true;
		laser.gameObject.active = true;
		Spawner.shake = true;
		rigidbody.velocity = transform.forward * 30;
		
		yield return new WaitForSeconds(0.3f);
		muzzle.gameObject.active = false;
		laser.gameObject.active = false;
		attacking = false;
	}
	
	/// <summary>
	/// Drops a cupcake at the player, named by player number and ignoring this player's collider.
	/// </summary>
	public IEnumerator Bombs ()
	{
		var bombobj = (GameObject)Instantiate(cupcake, transform.position, transform.rotation);
		Physics.IgnoreCollision(bombobj.collider, transform.collider);
		bombobj.gameObject.name = player.ToString();
				
		yield return new WaitForSeconds(0.3f);
		attacking = false;
	}
	
	/// <summary>
	/// After 0.2 s, zeroing velocity ends the knockback set by the caller.
	/// </summary>
	public IEnumerator Hit ()
	{
		canMove = false;
		yield return new WaitForSeconds(0.2f);
		rigidbody.velocity = new Vector3(0,0,0);
		canMove = true;
	}
	
	/// <summary>
	/// Sword hits do nothing during the opening invincibility; an attacking player parries instead
	/// of dying.
	/// </summary>
	public void OnCollisionEnter (Collision col)
	{
		if(col.collider.tag == "Sword" && invincible == false)
		{
			if(attacking == true)
			{
				StartCoroutine(Hit());
				audio.PlayOneShot(reflect);
				tracker.transform.LookAt(col.transform);
				rigidbody.velocity = -tracker.transform.forward * 50;
				Spawner.shake = true;
			}else{
			
			// A bomb's blast hangs from its cupcake, not from a player, so a bomb kill hands nothing on.
			if(shots > 0 && col.transform.parent.GetComponent("Player") != null)
			{
				((Player)col.transform.parent.GetComponent("Player")).shots = shots;
				((Player)col.transform.parent.GetComponent("Player")).stolen = true;
			}
			if(bombs > 0 && col.transform.parent.GetComponent("Player") != null)
			{
				((Player)col.transform.parent.GetComponent("Player")).bombs = bombs;
				((Player)col.transform.parent.GetComponent("Player")).stolen = true;
			}
			audio.PlayOneShot(die);
			Die();
			// The sword's name is the striker's number, and kills counts from 0, so the name "3"
			// raises kills[2].
			int playerkill = int.Parse(col.gameObject.name);
			Spawner.kills[playerkill - 1] += 1;
			Destroy(gameObject);
			}
		}
	}
	
	/// <summary>
	/// Spawns the hit effect and candy, plus blood turned to a random whole-degree yaw from 0 to
	/// 359.
	/// </summary>
	public virtual void Die ()
	{
		Spawner.killamount += 1;
		audio.PlayOneShot(die);
		Instantiate(hit, transform.position, transform.rotation);
		var blood2 = (GameObject) Instantiate(blood, transform.position, transform.rotation);
		var randomspot = Random.Range(0, 360);
		var bloodangles = blood2.transform.eulerAngles;
		bloodangles.y = randomspot;
		blood2.transform.eulerAngles = bloodangles;
		var candy2 = (GameObject) Instantiate(candy, transform.position, transform.rotation);
		candy2.transform.eulerAngles = new Vector3(-90, 0, 0);
	}
	
	/// <summary>
	/// Three white blinks of 0.5 s each, spanning the 1.5 s invincibility.
	/// </summary>
	public virtual IEnumerator Flash ()
	{
		for(int i = 0; i < 3; i++)
		{
			yield return new WaitForSeconds(0.25f);
			transform.renderer.material.color = Color.white;
			yield return new WaitForSeconds(0.25f);
			transform.renderer.material.color = color[player - 1];
		}
	}
	
	/// <summary>
	/// The label sits at height 3 and is parented so it follows the player.
	/// </summary>
	public virtual void Message (string message)
	{
		var message2 = (GameObject) Instantiate(textmes, transform.position, transform.rotation);
		var newpos = message2.transform.position;
		newpos.y = 3;
		message2.transform.position = newpos;
		message2.transform.parent = transform;
		((TextMesh)message2.GetComponent("TextMesh")).text = message;
	}
}
