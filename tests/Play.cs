using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in engine's state is static, as the engine's is.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Runs the scenes that the start builds, on input lines, and keeps what they print.
public abstract class Play : IDisposable
{
	readonly StringWriter output = new StringWriter ();
	readonly TextWriter console = Console.Out;

	protected Play ()
	{
		Console.SetOut (output);
		Program.Register ();
		// The game's statics, as a fresh start of the program has them.
		Spawner.killamount = 0;
		Spawner.shake = Spawner.end = Spawner.paused = false;
	}

	// No message or coroutine of the game may throw.
	public void Dispose ()
	{
		Console.SetOut (console);
		Assert.DoesNotContain (" error ", output.ToString ());
	}

	protected string Run (string scene, params string[] lines)
	{
		Engine.Start (scene);
		return Input (lines);
	}

	protected string Input (params string[] lines)
	{
		int from = output.GetStringBuilder ().Length;
		foreach (var line in lines)
			Engine.Line (line);
		return output.ToString ().Substring (from);
	}

	// What OnGUI drew last.
	protected string Gui => output.ToString ().Split ('\n').Last (l => l.Contains (" gui"));

	// A match with the given seats joined, their players past the spawn's invincibility.
	protected Player[] Match (params int[] seats)
	{
		Run ("Game", string.Join (" ", seats.Select (s => "ButtonA" + s)), "", "Start" + seats[0], "80");
		return Players ();
	}

	// Seats 1 and 2 in a match, player 2 just ahead of player 1, where its swing lands.
	protected Player[] Duel ()
	{
		var players = Match (1, 2);
		Put (players[0], 0, 0);
		Put (players[1], 0, -3);
		return players;
	}

	protected static Player[] Players () => Engine.Live ().Select (o => o.GetComponent<Player> ()).Where (p => p != null).OrderBy (p => p.player).ToArray ();

	protected static GameObject Find (string name) => Engine.Live ().FirstOrDefault (o => o.name == name);

	protected static void Put (Player player, float x, float z) => player.transform.position = new Vector3 (x, 0, z);
}
