/*
 * Checks the intro and outro movie levels: each loads its next level the frame after a held button
 * is let go, or once its length of 36 or 16 seconds has run out.
 */
using UnityEngine;
using Xunit;

// The engine stand-in's world is one static scene: tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MovieTests {
	public MovieTests() {
		// Silences game printing before each test in this class.
		Game.print = line => { };
	}

	[Fact]
	public void IntroLoadsFirstOnReleaseOrAfter36Seconds() {
		Game.Start("intro");
		Game.Run(1, "Kill");
		Assert.True(GameObject.Find("Movie").GetComponent<AudioSource>().isPlaying);
		Assert.Equal("intro", Game.level);
		Game.Run(Game.frame);
		Assert.Equal("first", Game.level);

		Game.Start("intro");
		Game.Run(35.9f);
		Assert.Equal("intro", Game.level);
		Game.Run(0.2f);
		Assert.Equal("first", Game.level);
	}

	[Fact]
	public void OutroLoadsHighscoreOnReleaseOrAfter16Seconds() {
		Game.Start(6);
		Game.Run(0.5f, "Jump");
		Assert.Equal(6, Game.level);
		Game.Run(Game.frame);
		Assert.Equal("post_highscore", Game.level);
		// Leaving the outro for the highscore also marks the game over.
		Assert.True(Game.over);

		Game.Start(6);
		Game.Run(15.9f);
		Assert.Equal(6, Game.level);
		Game.Run(0.2f);
		Assert.Equal("post_highscore", Game.level);
	}
}
