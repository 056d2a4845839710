/*
 * Plays level "first" to its end: a player with full blood in the finish zone loads level 6, which
 * carries a single ScoreHolder with the kill counts and time left, then moves on to
 * "post_highscore".
 */
using UnityEngine;
using Xunit;

public class FinishTests {
	[Fact]
	public void AFullTeddyInTheFinishZoneKeepsTheScoreAndLoadsTheOutro() {
		Scene.First();
		Game.Run(0.5f);
		GameObject player = Scene.Player;
		player_bloodpoints blood = player.GetComponent<player_bloodpoints>();
		blood.kills1 = 3;
		blood.kills3 = 1;
		blood.blood = 99;
		player.transform.position = new Vector3(-10, 0, 0);
		Game.Run(0.5f);
		// At 99 blood the zone loads nothing, so finishing needs the full 100.
		Assert.Equal("first", Game.level);
		blood.blood = 100;
		Game.Run(Game.frame);
		Assert.Equal(6, Game.level);
		scoreholder kept = GameObject.Find("ScoreHolder").GetComponent<scoreholder>();
		Assert.Equal(new[] { 3, 0, 1 }, new[] { kept.kills1, kept.kills2, kept.kills3 });
		Assert.Equal(298, kept.remainingTime);
		Assert.Single(Scene.Named("ScoreHolder"));
		Game.Run(16.1f);
		Assert.Equal("post_highscore", Game.level);
		Assert.True(kept);

		kept.SendMessage("OnTerminate");
		Engine.Step(Game.frame);
		Assert.False(kept);
	}
}
