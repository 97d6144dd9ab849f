/*
 * Checks the game's rules by running scenes through Play's helpers and asserting on the printed
 * log and sound lines, the live objects, or Spawner's static state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The rules and branches that the jobs rest on.
public class Rules : Play
{
	[Fact]
	public void StickAndPadDirectionsHaveOppositeSigns ()
	{
		// A stick vertical of 1 is logged as down, while a d-pad value of 1 is logged as up.
		var run = Run ("InputTest", "LVertical1=1 DVPad1=1 LTrigger1=0");
		Assert.Contains ("log left down P1", run);
		Assert.Contains ("log d-pad up P1", run);
		Assert.DoesNotContain ("trigger", run);
	}

	[Fact]
	public void MatchStartsOnlyWithASeatAndItsStartDoesNotPause ()
	{
		Assert.DoesNotContain ("sound start", Run ("Game", "Start1", ""));
		Input ("ButtonA2", "", "Start1", "", "Start1", "");
		Assert.False (Spawner.paused);
		Assert.Single (Players ());
	}

	[Fact]
	public void OnePadScrollingLocksTheOthersForAWhile ()
	{
		var run = Run ("Game", "ButtonA1 ButtonA2", "", "LVertical1=-1 LVertical2=-1");
		// Splitting on "sound scroll" and skipping the first piece leaves one piece per sound, so
		// exactly one scroll sound plays.
		Assert.Single (run.Split ("sound scroll").Skip (1));
	}

	[Fact]
	public void ModelAndPaintFollowCharacterAndSeat ()
	{
		Run ("Game", "ButtonA1 ButtonA2 ButtonA4", "LVertical1=-1", "Start1", "");
		var players = Players ();
		Assert.True (players[0].models[1].active);
		Assert.False (players[0].models[0].active);
		// The second material carries the seat's paint.
		Assert.Equal ("red", players[1].models[0].renderer.materials[1].mainTexture.name);
		Assert.True (players[2].models[1].active);
		Assert.Equal ("green", players[2].models[1].renderer.materials[1].mainTexture.name);
	}

	[Fact]
	public void NewPlayerCannotBeHurtForOneAndAHalfSeconds ()
	{
		Run ("Game", "ButtonA1 ButtonA2", "", "Start1", "10");
		var players = Players ();
		Put (players[0], 0, 0);
		Put (players[1], 0, -3);
		// Only "10" was input after Start, not Match's "80", so this swing lands while the player
		// is still invincible.
		Assert.DoesNotContain ("sound die", Input ("ButtonA1", "5"));
		Assert.Equal (0, Spawner.kills.Sum ());
	}

	[Fact]
	public void PowerupsComeOneAtATime ()
	{
		Match (1);
		Input ("1000");
		Assert.Single (Engine.Live (), o => o.name == "powerup");
	}

	[Fact]
	public void OnlyExactlyTenKillsWinAndTheHigherSeatTakesATie ()
	{
		Match (1);
		// A count of 11 is not a win, because only exactly ten kills count.
		Spawner.kills[0] = 11;
		Input ("");
		Assert.False (Spawner.end);
		// Seats 2 and 3 are tied at ten, and the victory texture shows that seat 3 wins.
		Spawner.kills[1] = Spawner.kills[2] = 10;
		Input ("");
		Assert.Equal ("victorys3", Find ("victoryscreen").renderer.material.mainTexture.name);
	}

	[Fact]
	public void QuitAfterAKillAndAPauseGivesAFreshLobby ()
	{
		Duel ();
		Input ("ButtonA1", "100", "Start1", "Back1", "ButtonY1");
		var run = Input ("5");
		Assert.DoesNotContain ("sound kill", run);
		// Quitting from the pause leaves time running at normal speed.
		Assert.Equal (1, Time.timeScale);
		Assert.False (Spawner.paused);
	}

	[Fact]
	public void SlowMotionAndPauseHoldTheEffects ()
	{
		Duel ();
		Input ("ButtonA1", "50");
		Assert.NotNull (Find ("hit"));
		Input ("Start1", "200");
		Assert.NotNull (Find ("hit"));
		Input ("Start1", "50");
		Assert.Null (Find ("hit"));
	}
}
