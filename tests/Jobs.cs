/*
 * Drives each scene with lines in the engine's input format (an optional frame count, then held
 * buttons, axis=value and click=x,y) and checks the printed load, sound, log and gui lines, the
 * spawned players and the static kill counts. Printed lines begin with their frame number, so "1
 * load X" is a load in frame 1. The absence of "2 load" shows that a button held for three frames
 * acts only once, because GetButtonDown needs it unheld in the frame before.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// One test for each job of the game, started as a player starts it.
public class Jobs : Play
{
	[Fact]
	public void SplashLoadsTheMenuAndKeepsItsMusic ()
	{
		// 140 frames of 0.02 s reach 2.8 s, short of the splash's timeout of 3; the next 20 frames
		// reach 3.2 s. One press of A on the menu then starts the game, and the music is still
		// drawn.
		Assert.DoesNotContain ("load Menu", Run ("Splash", "140"));
		var run = Input ("20", "ButtonA1", "draw");
		Assert.Contains ("load Menu", run);
		Assert.Contains ("load Game", run);
		Assert.Contains ("draw music", run);
	}

	[Theory]
	[InlineData ("ButtonA3", "Game")]
	[InlineData ("3 ButtonB2", "Credits")]
	[InlineData ("click=960,600", "Game")]
	[InlineData ("click=960,700", "Credits")]
	public void MenuLoadsTheChosenScene (string input, string scene)
	{
		// A click counts only in the first frame of its line.
		var run = Run ("Menu", input);
		Assert.Contains ("1 load " + scene, run);
		Assert.DoesNotContain ("2 load", run);
	}

	[Theory]
	[InlineData ("3 ButtonB4")]
	[InlineData ("click=960,820")]
	public void CreditsGoBackToTheMenu (string input)
	{
		var run = Run ("Credits", input);
		Assert.Contains ("1 load Menu", run);
		Assert.DoesNotContain ("2 load", run);
	}

	[Fact]
	public void InputTestLogsEachPad ()
	{
		// Each button and axis name ends with its pad number, so each of the four input objects
		// logs only its own pad.
		var run = Run ("InputTest", "ButtonA1 LVertical2=-1 DHPad3=-1 RTrigger4=0.5");
		foreach (var log in new[] { "a button P1", "left up P2", "d-pad left P3", "right trigger P4" })
			Assert.Contains ("log " + log, run);
	}

	[Fact]
	public void LobbySeatsJoinAndLeave ()
	{
		var run = Run ("Game", "ButtonA2");
		Assert.Contains ("sound join", run);
		Assert.Contains ("label \"press A to join\"", Gui);
		Assert.Contains ("texture clickframe2", Gui);
		Assert.Contains ("sound quit", Input ("", "ButtonB2"));
		Assert.DoesNotContain ("clickframe2", Gui);
	}

	[Fact]
	public void LobbyCharacterStaysWithinZeroAndOne ()
	{
		// After joining, one push down scrolls and hides playerframe1, and 60 more frames held
		// down make no sound. One push up scrolls back; holding up again after an idle spell
		// scrolls no further.
		Assert.Contains ("sound scroll", Run ("Game", "ButtonA1", "LVertical1=-1"));
		Assert.DoesNotContain ("playerframe1", Gui);
		Assert.DoesNotContain ("sound scroll", Input ("60 LVertical1=-1"));
		Assert.Contains ("sound scroll", Input ("LVertical1=1"));
		Assert.Contains ("playerframe1", Gui);
		Assert.DoesNotContain ("sound scroll", Input ("60", "60 LVertical1=1"));
	}

	[Fact]
	public void MatchSpawnsAPlayerForEachJoinedSeat ()
	{
		var run = Run ("Game", "ButtonA1 ButtonA3", "", "Start3", "");
		Assert.Contains ("sound start", run);
		Assert.Equal ("label \"0\"; label \"0\"", Gui.Split (" gui ")[1]);
		var players = Players ();
		Assert.Equal (new[] { 1, 3 }, players.Select (p => p.player));
		foreach (var p in players) {
			Assert.InRange (p.transform.position.x, -20, 19);
			Assert.InRange (p.transform.position.z, -20, 19);
			Assert.Equal (p.color[p.player - 1], p.renderer.material.color);
			Assert.Equal ("P" + p.player, p.text.GetComponent<TextMesh> ().text);
		}
		Input ("13");
		Assert.Equal (Color.white, players[0].renderer.material.color);
	}

	[Fact]
	public void PlayerRunsWithTheStickAndWallsHoldIt ()
	{
		// The stick pushes toward +x. An eulerAngles.y of 270 turns forward to (-1, 0, 0), and the
		// player runs toward -forward, so it moves in +x. By 180 frames it runs at maxspeed 25 and
		// the wall at 22 holds it; 100 idle frames bring its speed to 0.
		var p = Match (1)[0];
		Put (p, 0, 0);
		Input ("30 LHorizontal1=1");
		Assert.Equal (270, p.transform.eulerAngles.y, 1);
		Assert.InRange (p.transform.position.x, 1, 10);
		Input ("150 LHorizontal1=1");
		Assert.Equal (25, p.speed);
		Assert.InRange (p.transform.position.x, 19, 21);
		Input ("100");
		Assert.Equal (0, p.speed);
	}

	[Fact]
	public void PlayerAheadIsKnockedBack ()
	{
		var players = Match (1, 2);
		Put (players[0], 0, 0);
		// Centres 2.5 apart leave the two 2-wide boxes 0.5 apart, so no collision message is sent.
		// Even so, the first frame plays the reflect sound, and after 5 more frames player 1 has
		// moved past z = -2.
		Put (players[1], 0, 2.5f);
		Assert.Contains ("sound reflect", Input (""));
		Input ("5");
		Assert.True (players[0].transform.position.z < -2);
	}

	[Fact]
	public void MeleeKillsThePlayerAhead ()
	{
		// The kill slows time below 0.2 and leaves hit, blood and candy behind. The victim is back
		// one frame later, and time runs at 1 again after 60 more frames.
		Duel ();
		var run = Input ("ButtonA1", "");
		foreach (var sound in new[] { "attack", "die", "kill" })
			Assert.Contains ("sound " + sound, run);
		Assert.Equal (new[] { 1, 0, 0, 0 }, Spawner.kills);
		Assert.True (Time.timeScale < 0.2f);
		Assert.NotNull (Find ("hit"));
		Assert.NotNull (Find ("blood"));
		Assert.NotNull (Find ("candy"));
		Assert.Single (Players ());
		Input ("");
		Assert.Equal (2, Players ().Length);
		Input ("60");
		Assert.Equal (1, Time.timeScale);
	}

	[Fact]
	public void MeleeOnAnAttackingPlayerIsReflected ()
	{
		Duel ();
		var run = Input ("ButtonA1 ButtonA2", "5");
		Assert.Contains ("sound reflect", run);
		Assert.DoesNotContain ("sound die", run);
		Assert.Equal (0, Spawner.kills.Sum ());
	}

	[Fact]
	public void PowerupFallsAndGivesItsPower ()
	{
		var p = Match (1)[0];
		// The loop runs single frames until a power-up appears, at most 800; then 300 more frames
		// pass before its height is checked.
		for (int i = 0; i < 800 && Find ("powerup") == null; i++)
			Input ("");
		var powerup = Find ("powerup");
		Input ("300");
		Assert.InRange (powerup.transform.position.y, 0.25f, 2.25f);
		Put (p, powerup.transform.position.x, powerup.transform.position.z);
		Input ("", "");
		Assert.Null (Find ("powerup"));
		Assert.True (p.rainbow.enabled);
		Assert.NotNull (Find ("sparkles"));
		var message = Find ("textmes").GetComponent<TextMesh> ().text;
		// powerid picks one of three powers: laser gives 3 shots, bombs gives 3 bombs and boost
		// gives neither. For example, powerid 2 shows "bombs" and sets 3 bombs.
		Assert.Equal (new[] { "laser", "boost", "bombs" }[p.powerid], message);
		Assert.Equal (new[] { 3, 0, 0 }[p.powerid], p.shots);
		Assert.Equal (new[] { 0, 0, 3 }[p.powerid], p.bombs);
		Input ("50");
		Assert.Null (Find ("textmes"));
		Input ("100");
		Assert.False (p.rainbow.enabled);
	}

	[Fact]
	public void LaserKillsThePlayerInItsBeam ()
	{
		var players = Match (1, 2);
		players[0].shots = 1;
		Put (players[0], 0, 0);
		// With player 1 at the origin and unturned, the laser box (20 long, centred 12 ahead)
		// spans z from -22 to -2, so player 2 at z -15 lies inside it.
		Put (players[1], 0, -15);
		var shot = Input ("ButtonA1");
		Assert.Contains ("sound lasers", shot);
		Assert.DoesNotContain ("sound attack", shot);
		Assert.NotNull (Find ("muzzle"));
		Input ("");
		Assert.Equal (1, Spawner.kills[0]);
		Assert.Equal (0, players[0].shots);
		Input ("60");
		Assert.Null (Find ("1"));
	}

	[Fact]
	public void BombBlastKillsThePlayerNearby ()
	{
		var players = Match (1, 2);
		players[0].bombs = 1;
		players[1].shots = 1;
		Put (players[0], 0, 0);
		Put (players[1], 0, 3);
		var drop = Input ("ButtonA1");
		Assert.Contains ("sound bomb", drop);
		Assert.DoesNotContain ("sound attack", drop);
		var run = Input ("100");
		foreach (var sound in new[] { "beep", "explode", "explosions" })
			Assert.Contains ("sound " + sound, run);
		Assert.Equal (1, Spawner.kills[0]);
		Assert.Null (Find ("cupcake"));
	}

	[Fact]
	public void KillerStealsShotsAndBombs ()
	{
		var players = Duel ();
		players[1].shots = 2;
		players[1].bombs = 1;
		Input ("ButtonA1", "", "");
		Assert.Equal (2, players[0].shots);
		Assert.Equal (1, players[0].bombs);
		var message = Find ("textmes");
		Assert.Equal ("stolen", message.GetComponent<TextMesh> ().text);
		// The kill's slow motion holds the flash for a while.
		Input ("36");
		Assert.False (message.renderer.enabled);
	}

	[Fact]
	public void StartPausesAndResumes ()
	{
		Match (1);
		Input ("Start1");
		Assert.Contains ("texture pause", Gui);
		// With timeScale 0 each frame adds 0.02 × 0 to Time.time, so 20 paused frames leave it
		// unchanged.
		float time = Time.time;
		Input ("20");
		Assert.Equal (time, Time.time);
		Input ("Start1", "");
		Assert.DoesNotContain ("pause", Gui);
		Assert.True (Time.time > time);
	}

	[Fact]
	public void BackAsksToQuit ()
	{
		Match (1);
		Input ("Back1");
		Assert.Contains ("Are you sure Y/B?", Gui);
		Assert.Equal (0, Time.timeScale);
		Input ("ButtonB1");
		Assert.Equal (1, Time.timeScale);
		Assert.DoesNotContain ("Are you sure", Gui);
		// B also leaves a pause taken before Back.
		Input ("Start1", "Back1", "ButtonB1");
		Assert.DoesNotContain ("pause", Gui);
		// A load comes at the end of a frame, after OnGUI, so the new lobby's text first shows up
		// one frame later.
		Assert.Contains ("load Game", Input ("Back1", "ButtonY1", ""));
		Assert.Contains ("press A to join", Gui);
	}

	[Fact]
	public void TenthKillWins ()
	{
		Duel ();
		Spawner.kills[0] = 9;
		var run = Input ("ButtonA1", "20");
		// Splitting on the sound and skipping the text before it leaves one piece per sound, so
		// victory plays exactly once in these 21 frames.
		Assert.Single (run.Split ("sound victory").Skip (1));
		Assert.Contains ("label \"You cruel monster\"", Gui);
		var screen = Find ("victoryscreen").renderer;
		Assert.True (screen.enabled);
		Assert.Equal ("victorys1", screen.material.mainTexture.name);
		Assert.Equal ("blood", Find ("blood").renderer.material.mainTexture.name);
	}

	[Fact]
	public void CameraShakesThenSnapsBackAndSways ()
	{
		Run ("Game", "ButtonA1", "Start1", "");
		var cam = Find ("camera").transform;
		// A shake has moved the camera off its rest point. 12 frames later it is back exactly
		// there, while its yaw keeps changing.
		Assert.NotEqual (new Vector3 (0, 40, -25), cam.position);
		float sway = cam.eulerAngles.y;
		Input ("12");
		Assert.Equal (new Vector3 (0, 40, -25), cam.position);
		Assert.NotEqual (sway, cam.eulerAngles.y);
	}

	[Fact]
	public void EffectsAnimateAndGo ()
	{
		Run ("Menu", "");
		var background = Find ("background").renderer.material;
		var colour = background.color;
		Input ("");
		Assert.NotEqual (colour, background.color);

		Duel ();
		Input ("ButtonA1", "");
		var hit = Find ("hit").renderer.material;
		var offset = hit.offset;
		Input ("30");
		Assert.NotEqual (offset, hit.offset);
		Assert.Equal (0.5f, Find ("blood").transform.localScale.x);
		Input ("100");
		Assert.Null (Find ("hit"));
		Assert.NotNull (Find ("blood"));
	}
}
