// The start, doing the host's part: it builds each scene of the game in code from src/'s classes, as the
// engine's scenes would, registers them with the stand-in engine, loads the first and runs frames from
// standard input. Textures, materials and clips are blank placeholders named after the fields that hold them.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Register must run before Engine.Start, since Start ends by calling the chosen scene's
	/// builder from Engine.Scenes; a first argument that names no registered scene throws
	/// KeyNotFoundException there.
	/// </summary>
	public static void Main (string[] args)
	{
		Register ();
		Engine.Start (args.Length > 0 ? args[0] : "Splash");
		Engine.Run (Console.In);
	}

	/// <summary>
	/// Each entry builds a scene from nothing. Engine.Load calls it only after killing every root
	/// object that DontDestroyOnLoad did not keep, so a builder cannot count on objects from the
	/// scene before.
	/// </summary>
	public static void Register ()
	{
		Engine.Scenes["Splash"] = Splash;
		Engine.Scenes["Menu"] = Menu;
		Engine.Scenes["Credits"] = () => new GameObject ("credits").AddComponent<Credits> ();
		Engine.Scenes["InputTest"] = InputTest;
		Engine.Scenes["Game"] = Game;
	}

	static void Splash ()
	{
		var load = new GameObject ("splash").AddComponent<LoadScene> ();
		load.scene = "Menu";
		load.timeout = 3;
		new GameObject ("music").AddComponent<DontDestroy> ();
	}

	static void Menu ()
	{
		new GameObject ("menu").AddComponent<Menu> ().mystyle = new GUIStyle ();
		Shown (new GameObject ("background"), "background").AddComponent<Colorlerp> ().random = true;
	}

	static void InputTest ()
	{
		// Makes four input objects for players 1 to 4, one for each pad number that ends the
		// button and axis names.
		for (int i = 1; i < 5; i++)
			new GameObject ("input" + i).AddComponent<InputTest> ().player = i;
	}

	static void Game ()
	{
		var spawner = new GameObject ("spawner");
		spawner.AddComponent<AudioSource> ();
		var s = Assets (spawner.AddComponent<Spawner> ());
		s.playing = new bool[4];
		s.players = new GameObject[4];
		s.character = new int[4];
		s.pos = new Vector3 (0, 40, -25);
		s.cam = new GameObject ("camera");
		s.cam.transform.eulerAngles = new Vector3 (60, 0, 0);
		s.shakeamount = new Vector2 (0.5f, 0.5f);
		s.mystyle = new GUIStyle ();
		s.victoryscreen = Shown (new GameObject ("victoryscreen"), "victoryscreen");
		// Player and Powerup return templates made with Engine.Prefab, which the engine neither
		// updates nor simulates. Only the copies made by Instantiate come alive, since
		// GameObject.Clone does not carry the asset flag over.
		s.player = Player ();
		s.powerup = Powerup ();
		var floor = Shown (new GameObject ("floor"), "floor");
		floor.transform.position = new Vector3 (0, -1, 0);
		floor.AddComponent<Colorlerp> ();
		// The arena's edge: players spawn within 20 of the middle, power-ups within 17. A wall that a
		// player's 1.5 ray meets sets it 2 from the wall's middle, so walls are thinner than 1 to let it go.
		foreach (var (x, z) in new[] { (22, 0), (-22, 0), (0, 22), (0, -22) }) {
			var wall = new GameObject ("wall") { tag = "Wall" };
			wall.transform.position = new Vector3 (x, 0, z);
			// The wall at x 22 spans x from 21.75 to 22.25 and z from -22 to 22. A 2-wide player
			// box moving in +x is stopped with its centre at 20.75 or less, which the running test
			// checks as 19 to 21.
			wall.AddComponent<Collider> ().size = new Vector3 (x == 0 ? 44 : 0.5f, 4, x == 0 ? 0.5f : 44);
		}
	}

	static GameObject Player ()
	{
		var go = Shown (Engine.Prefab ("player"), "player");
		go.tag = "Player";
		go.AddComponent<Collider> ().size = new Vector3 (2, 2, 2);
		// At timeScale 1, Physics.Step scales velocity each frame by 1 - 5 × 0.02 = 0.9, so a
		// player that nothing drives loses a tenth of its speed every frame.
		go.AddComponent<Rigidbody> ().drag = 5;
		go.AddComponent<AudioSource> ();
		var p = Assets (go.AddComponent<Player> ());
		p.canMove = true;
		p.maxspeed = 25;
		p.firerate = 0.5f;
		// One tint for each player number: the match test expects player n to start in color[n -
		// 1].
		p.color = new[] { new Color (1, 0, 0), new Color (0, 0, 1), new Color (0, 1, 0), new Color (1, 1, 0) };
		p.pivot = Child (go, "pivot", 0);
		p.text = Shown (Child (p.pivot, "text", 0, 3), "text");
		p.text.AddComponent<TextMesh> ();
		p.tracker = Child (go, "tracker", 0);
		p.smoke = Child (go, "smoke", 0);
		p.running = Child (go, "running", 0);
		p.sparkles = Child (go, "sparkles", 0);
		p.muzzle = Child (go, "muzzle", -1.5f);
		// The player runs towards -forward, so what lies ahead of it lies at negative z.
		p.laser = Child (go, "laser", -12);
		p.laser.tag = "Sword";
		p.laser.AddComponent<Collider> ().size = new Vector3 (1, 2, 20);
		// Two models, one for each character value the lobby allows (0 and 1, as its test checks).
		p.models = new[] { Model (go, "model0"), Model (go, "model1") };
		p.rainbow = Child (go, "rainbow", 0).AddComponent<TrailRenderer> ();
		// The hitbox, hit, blood, candy, textmes and cupcake are templates of their own, not
		// children. GameObject.Clone therefore leaves a copied player's fields pointing at these
		// templates rather than copying them.
		p.hitbox = Effect ("hitbox", 0.2f);
		p.hitbox.tag = "Sword";
		p.hitbox.AddComponent<Collider> ().size = new Vector3 (2, 2, 2);
		// With a rigidbody, the hitbox's box is left out of Physics.Step's fixed boxes, so it
		// never holds a player back. The laser is left out in the same way, as a child of the
		// rigidbody player.
		p.hitbox.AddComponent<Rigidbody> ();
		p.hit = Effect ("hit", 1);
		p.hit.AddComponent<SpriteAnimation> ();
		p.blood = Shown (Engine.Prefab ("blood"), "blood");
		Assets (p.blood.AddComponent<Blood> ());
		p.candy = Effect ("candy", 2);
		p.textmes = Shown (Engine.Prefab ("textmes"), "textmes");
		p.textmes.AddComponent<TextMesh> ();
		p.textmes.AddComponent<Message> ();
		p.cupcake = Shown (Engine.Prefab ("cupcake"), "cupcake");
		p.cupcake.AddComponent<Collider> ();
		p.cupcake.AddComponent<AudioSource> ();
		var bomb = Assets (p.cupcake.AddComponent<Bomb> ());
		bomb.explosion = Child (p.cupcake, "explosion", 0);
		bomb.explosion.tag = "Sword";
		bomb.explosion.AddComponent<Collider> ().size = new Vector3 (0.3f, 0.3f, 0.3f);
		bomb.shockwave = Child (p.cupcake, "shockwave", 0);
		bomb.smoke = Effect ("smoke", 2);
		return go;
	}

	static GameObject Powerup ()
	{
		var go = Engine.Prefab ("powerup");
		var box = go.AddComponent<Collider> ();
		box.size = new Vector3 (2, 4, 2);
		// A trigger gets OnTriggerEnter instead of OnCollisionEnter and is never a fixed box, so
		// players can move into it.
		box.isTrigger = true;
		go.AddComponent<Powerup> ().shadow = Child (go, "shadow", 0);
		return go;
	}

	static GameObject Child (GameObject parent, string name, float z, float y = 0)
	{
		var go = new GameObject (name);
		go.transform.parent = parent.transform;
		// The position is set in world terms after attaching. Because the template roots sit at
		// the origin, unrotated and unscaled, the world and local offsets agree; for example, text
		// sits 3 above its player.
		go.transform.position = new Vector3 (0, y, z);
		return go;
	}

	static GameObject Model (GameObject player, string name)
	{
		var model = Child (player, name, 0);
		model.AddComponent<Renderer> ().materials = new[] { new Material ("body"), new Material ("paint") };
		return model;
	}

	static GameObject Effect (string name, float timeout)
	{
		var go = Shown (Engine.Prefab (name), name);
		go.AddComponent<Timeout> ().timeout = timeout;
		return go;
	}

	static GameObject Shown (GameObject go, string material)
	{
		go.AddComponent<Renderer> ().material = new Material (material);
		return go;
	}

	// Blank placeholder assets, named after the fields that hold them.
	static T Assets<T> (T script)
	{
		// GetFields () without flags lists only public fields, so clips and textures that are not
		// public stay null, and fields that are already set get overwritten. A Texture[] field
		// named f gets four textures, f1 to f4, as the victory test's victorys1 shows.
		foreach (var field in typeof (T).GetFields ()) {
			if (field.FieldType == typeof (AudioClip))
				field.SetValue (script, new AudioClip (field.Name));
			if (field.FieldType == typeof (Texture))
				field.SetValue (script, new Texture (field.Name));
			if (field.FieldType == typeof (Material))
				field.SetValue (script, new Material (field.Name));
			if (field.FieldType == typeof (Texture[]))
				field.SetValue (script, Enumerable.Range (1, 4).Select (i => new Texture (field.Name + i)).ToArray ());
		}
		return script;
	}
}
