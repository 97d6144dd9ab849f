/*
 * Runs a local match for up to four pads: a lobby where players join, pick one of two characters
 * and start, then a match that spawns and respawns players, drops power-ups, and handles pause and
 * quit. Update drives the flow through state (0 lobby, 1 match), and OnGUI draws whatever that
 * state shows. Kill and win tracking goes through the static fields, which other objects can reach
 * without a reference. Each new kill briefly slows time and plays a sound. The first player to
 * reach 10 kills ends the match, and the victory screen turns on.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Spawner : MonoBehaviour
{
	public bool[] playing;
	public int playeramount;
	public GameObject[] players;
	public GameObject player;
	public GameObject cam;
	public GameObject powerup;
	public GameObject powerhold;
	public float nextpower;
	public float powerrate;
	public Vector2 shakeamount;
	public Vector3 pos;
	/// <summary>
	/// 0 is the lobby and 1 is the match; it only moves from 0 to 1, when a joined player presses
	/// Start.
	/// </summary>
	public int state;
	/// <summary>
	/// Per-slot character choice, kept between 0 and 1 by the lobby input, and passed to each
	/// spawned Player as num.
	/// </summary>
	public int[] character;
	public Texture controller;
	public Texture pause;
	public float pausetime;
	/// <summary>
	/// Last seen value of killamount, so each increase is noticed exactly once.
	/// </summary>
	public int killsave;
	public float killtime;
	public float gametime;
	/// <summary>
	/// These statics outlive a scene reload, which is why kills is rebuilt in Start and end,
	/// killamount and paused are cleared before reloading.
	/// </summary>
	public static int killamount;
	public static int[] kills;
	public static bool shake;
	public static bool end;
	public static bool paused;
	/// <summary>
	/// Debounce flag shared by all slots: after one scroll, further scrolls wait until onetimer
	/// passes its threshold.
	/// </summary>
	private bool once;
	private float onetimer;
	public float shaketime;
	public Material green;
	public Material red;
	public bool areyousure;
	public bool spawning;
	public int winner;
	public AudioClip click;
	public AudioClip scroll;
	public AudioClip start;
	public AudioClip join;
	public AudioClip quit;
	public AudioClip kill;
	public AudioClip victory;
	public Texture[] playerframe;
	public Texture[] clickframe;
	public GUIStyle mystyle;
	public GameObject victoryscreen;
	public Texture[] victorys;

	public Spawner ()
	{
		this.spawning = true;
	}

	public virtual IEnumerator Start ()
	{
		// The victory screen stays hidden until OnGUI sees end set.
		this.victoryscreen.gameObject.renderer.enabled = false;
		// Four counters, one per slot, rebuilt here because the static array would otherwise keep
		// scores from the scene before a reload.
		kills = new int[4];
		this.cam.transform.position = this.pos;
		// The integer overload gives the first power-up a time from 7 to 14 seconds.
		this.nextpower = UnityEngine.Random.Range (7, 15);
		yield return new WaitForSeconds (2);
	}

	public virtual void Update ()
	{
		int i;
		int x;
		int y;
		int z;
		float shakeX;
		Vector3 shakePosX;
		float shakeZ;
		Vector3 shakePosZ;
		float sway;
		Vector3 camAngles;
		int spawnX;
		Vector3 spawnPosX;
		int spawnZ;
		Vector3 spawnPosZ;
		int powerX;
		Vector3 powerPosX;
		int powerZ;
		Vector3 powerPosZ;
		// Each shake frame adds a random offset to the current camera position, so the offsets
		// pile up until 0.2 s have passed and the camera snaps back to pos.
		if (Spawner.shake) {
			this.shaketime += UnityEngine.Time.deltaTime;
			shakeX = this.cam.transform.position.x + UnityEngine.Random.Range (- this.shakeamount.x, this.shakeamount.x);
			shakePosX = this.cam.transform.position;
			shakePosX.x = shakeX;
			this.cam.transform.position = shakePosX;
			shakeZ = this.cam.transform.position.z + UnityEngine.Random.Range (- this.shakeamount.y, this.shakeamount.y);
			shakePosZ = this.cam.transform.position;
			shakePosZ.z = shakeZ;
			this.cam.transform.position = shakePosZ;
			if (this.shaketime > 0.2f) {
				this.cam.transform.position = this.pos;
				this.shaketime = 0;
				Spawner.shake = false;
			}
		}
		// Yaw swings between -1 and 1 degrees, so the camera sways slightly all the time.
		sway = UnityEngine.Mathf.Sin (UnityEngine.Time.time * 2);
		camAngles = this.cam.transform.eulerAngles;
		camAngles.y = sway;
		this.cam.transform.eulerAngles = camAngles;
		this.gametime = UnityEngine.Time.timeScale;
		if (Spawner.killamount > this.killsave) {
			// On a new kill, time drops to 0.1 speed and then eases back up through the ramp
			// below.
			this.audio.PlayOneShot (this.kill);
			this.killsave = Spawner.killamount;
			UnityEngine.Time.timeScale = 0.1f;
		}
		// While paused, timeScale is 0, which makes the scaled deltaTime 0, so the ramp adds
		// nothing and the pause holds.
		if (UnityEngine.Time.timeScale < 1)
			UnityEngine.Time.timeScale += UnityEngine.Time.deltaTime * 4;
		else if (!Spawner.paused)
			UnityEngine.Time.timeScale = 1;
		// Any counter at exactly 10 sets end. If two counters hit 10 on the same frame, the higher
		// index becomes winner. The guard makes the victory sound play only once.
		for (i = 0; i < Spawner.kills.Length; i++) {
			if (Spawner.kills [i] == 10) {
				if (!Spawner.end)
					this.audio.PlayOneShot (this.victory);
				this.winner = i;
				Spawner.end = true;
			}
		}
		if (this.state == 0) {
			// x counts pad numbers from 1 for the input axis names; x - 1 is the slot index.
			for (x = 1; x < this.players.Length + 1; x++) {
				if (UnityEngine.Input.GetButtonDown ("ButtonA" + x) && !this.playing [x - 1]) {
					this.audio.PlayOneShot (this.join);
					this.playeramount++;
					this.playing [x - 1] = true;
				}
				// The stick must be at its full extent (exactly -1 or 1) to scroll. Down raises
				// the choice to 1, and up lowers it to 0.
				if (this.playing [x - 1] && UnityEngine.Input.GetAxis ("LVertical" + x) == -1) {
					if (this.character [x - 1] < 1 && !this.once) {
						this.audio.PlayOneShot (this.scroll);
						this.character [x - 1] = this.character [x - 1] + 1;
						this.once = true;
						this.onetimer = 0;
					}
				} else {
					this.onetimer += UnityEngine.Time.deltaTime;
					if (this.onetimer > 0.5f) {
						this.once = false;
					}
				}
				if (this.playing [x - 1] && UnityEngine.Input.GetAxis ("LVertical" + x) == 1) {
					if (this.character [x - 1] > 0 && !this.once) {
						this.audio.PlayOneShot (this.scroll);
						this.character [x - 1] = this.character [x - 1] - 1;
						this.once = true;
						this.onetimer = 0;
					}
				} else {
					this.onetimer += UnityEngine.Time.deltaTime;
					if (this.onetimer > 1) {
						this.once = false;
					}
				}
				if (UnityEngine.Input.GetButtonDown ("ButtonB" + x) && this.playing [x - 1]) {
					this.audio.PlayOneShot (this.quit);
					this.playeramount--;
					this.playing [x - 1] = false;
				}
				if (UnityEngine.Input.GetButtonDown ("Start" + x) && this.playeramount > 0) {
					this.audio.PlayOneShot (this.start);
					// Clears the slots so the match state sees every joined slot as empty and
					// spawns a player there.
					this.players = new GameObject[4];
					this.state = 1;
				}
			}
		}
		if (this.state == 1) {
			for (y = 0; y < this.players.Length; y++) {
				// A destroyed player compares equal to null in Unity, so this same check respawns
				// a killed player on a later frame.
				if (this.players [y] == null && this.playing [y]) {
					this.players [y] = (GameObject)UnityEngine.Object.Instantiate (this.player);
					this.players [y].GetComponent<Player> ().player = y + 1;
					this.players [y].GetComponent<Player> ().num = this.character [y];
					// The integer Range gives whole-number positions from -20 to 19 on x and z.
					spawnX = UnityEngine.Random.Range (- 20, 20);
					spawnPosX = this.players [y].transform.position;
					spawnPosX.x = spawnX;
					this.players [y].transform.position = spawnPosX;
					spawnZ = UnityEngine.Random.Range (- 20, 20);
					spawnPosZ = this.players [y].transform.position;
					spawnPosZ.z = spawnZ;
					this.players [y].transform.position = spawnPosZ;
					Spawner.shake = true;
				}
			}
			// Only one power-up exists at a time. The timer for the next one starts when this one
			// spawns, not when it is taken.
			if (this.powerhold == null && UnityEngine.Time.time > this.nextpower) {
				this.nextpower = UnityEngine.Time.time + UnityEngine.Random.Range (7, 15);
				this.powerhold = (GameObject)UnityEngine.Object.Instantiate (this.powerup, this.transform.position, this.transform.rotation);
				powerX = UnityEngine.Random.Range (- 17, 17);
				powerPosX = this.powerhold.transform.position;
				powerPosX.x = powerX;
				this.powerhold.transform.position = powerPosX;
				powerZ = UnityEngine.Random.Range (- 17, 17);
				powerPosZ = this.powerhold.transform.position;
				powerPosZ.z = powerZ;
				this.powerhold.transform.position = powerPosZ;
			}
			// pausetime is never reset. The 0.25 s check only keeps the Start press that began the
			// match from also toggling pause on that same frame.
			this.pausetime += UnityEngine.Time.deltaTime;
			for (z = 1; z < this.players.Length + 1; z++) {
				if (UnityEngine.Input.GetButtonDown ("Start" + z) && this.pausetime > 0.25f) {
					Spawner.paused = !Spawner.paused;
					if (Spawner.paused)
						UnityEngine.Time.timeScale = 0;
					else
						UnityEngine.Time.timeScale = 1;
				}
				// Holding Back freezes time and asks for confirmation. Y reloads the scene and
				// clears the statics that would survive the reload, and B resumes the match.
				if (UnityEngine.Input.GetButton ("Back" + z)) {
					this.areyousure = true;
					UnityEngine.Time.timeScale = 0;
				}
				if (this.areyousure) {
					if (UnityEngine.Input.GetButtonDown ("ButtonY" + z)) {
						Application.LoadLevel ("Game");
						UnityEngine.Time.timeScale = 1;
						Spawner.end = false;
						Spawner.killamount = 0;
						Spawner.paused = false;
					}
					if (UnityEngine.Input.GetButtonDown ("ButtonB" + z)) {
						this.areyousure = false;
						UnityEngine.Time.timeScale = 1;
						Spawner.end = false;
						Spawner.paused = false;
					}
				}
			}
		}
	}

	public virtual void OnGUI ()
	{
		if (this.areyousure)
			GUI.Label (new Rect (UnityEngine.Screen.width / 2 - 150, UnityEngine.Screen.height / 2 + 200, 200, 200), "Are you sure Y/B?", this.mystyle);
		if (this.state == 0) {
			GUI.Label (new Rect (UnityEngine.Screen.width / 2 - 150, 20, 200, 200), "press A to join", this.mystyle);
			// Draws one frame per slot, spaced 275 px apart. playerframe shows while the choice is
			// 0, and clickframe is drawn on top once the slot has joined.
			for (int i = 0; i < this.players.Length; i++) {
				if (this.character [i] == 0)
					GUI.DrawTexture (new Rect (250 + 275 * i, UnityEngine.Screen.height / 2 - 250, 350, 500), this.playerframe [i], ScaleMode.ScaleToFit, true, 0);
				if (this.playing [i])
					GUI.DrawTexture (new Rect (250 + 275 * i, UnityEngine.Screen.height / 2 - 250, 350, 500), this.clickframe [i], ScaleMode.ScaleToFit, true, 0);
				// The controller icon bobs 10 px up and down, using the unscaled-by-pause real
				// time.
				GUI.DrawTexture (new Rect (350 + 275 * i, UnityEngine.Screen.height / 2 + 150 + UnityEngine.Mathf.Sin (UnityEngine.Time.time * 5) * 10, 150, 150), this.controller, ScaleMode.ScaleToFit, true, 0);
			}
		}
		if (this.state == 1) {
			for (int x = 0; x < this.players.Length; x++)
				if (this.playing [x])
					GUI.Label (new Rect (500 + 200 * x, 10, 25, 100), Spawner.kills [x].ToString (), this.mystyle);
			if (Spawner.paused)
				GUI.DrawTexture (new Rect (UnityEngine.Screen.width / 2 - 75, UnityEngine.Screen.height / 2 - 150, 150, 150), this.pause, ScaleMode.ScaleToFit, true, 0);
		}
		if (Spawner.end) {
			GUI.Label (new Rect (UnityEngine.Screen.width / 2 - 80, UnityEngine.Screen.height / 2 + 100, 200, 200), "You cruel monster", this.mystyle);
			this.victoryscreen.gameObject.renderer.enabled = true;
			// victorys is indexed by the winning slot, 0 to 3.
			if (this.winner == 0)
				this.victoryscreen.gameObject.renderer.material.mainTexture = this.victorys [this.winner];
			if (this.winner == 1)
				this.victoryscreen.gameObject.renderer.material.mainTexture = this.victorys [this.winner];
			if (this.winner == 2)
				this.victoryscreen.gameObject.renderer.material.mainTexture = this.victorys [this.winner];
			if (this.winner == 3)
				this.victoryscreen.gameObject.renderer.material.mainTexture = this.victorys [this.winner];
		}
	}
}
