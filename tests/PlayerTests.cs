/*
 * Checks the level "first" HUD, the failure on time out, and the player's walking, jumping, bounds
 * and following camera. Each test starts the level afresh and drives it by seconds of simulated
 * time and held inputs.
 */
using UnityEngine;
using Xunit;

public class PlayerTests {
	[Fact]
	public void ClockCountsDownAndTeddyGaugeFollowsBlood() {
		Scene.First();
		Game.Run(1);
		Assert.Equal("4:59", Engine.labels[0]);
		// Blood drives two gauge textures and the upper one's alpha: 25 gives teddy3 at 0.75 above
		// and teddy2 below, 100 gives teddy11 below and full alpha.
		Scene.Player.GetComponent<player_bloodpoints>().blood = 25;
		Game.Run(Game.frame);
		GUITexture upper = GameObject.Find("GUI").GetComponent<GUITexture>();
		Assert.Equal("teddy3", upper.texture.name);
		Assert.Equal(0.75f, upper.color.a, 2);
		Assert.Equal("teddy2", GameObject.Find("GUI2").GetComponent<GUITexture>().texture.name);
		Scene.Player.GetComponent<player_bloodpoints>().blood = 100;
		Game.Run(Game.frame);
		Assert.Equal("teddy11", GameObject.Find("GUI2").GetComponent<GUITexture>().texture.name);
		Assert.Equal(1f, upper.color.a);
		Assert.True(Scene.NoErrors());
	}

	[Fact]
	public void TimeOutFailsStunsAndGoesBackToLevelZero() {
		Scene.First();
		Scene.Director.SecondsToLevelEnd = 3;
		// At 2.5 of 3 seconds the clock already reads 0:00, and the player has failed and is
		// stunned.
		Game.Run(2.5f);
		Assert.Equal("0:00", Engine.labels[0]);
		Assert.Equal(1f, GameObject.Find("FailText").GetComponent<GUITexture>().color.a);
		player_movement movement = Scene.Player.GetComponent<player_movement>();
		Assert.True(movement.hasFailed && movement.isStunned);
		Assert.True(Scene.Sounds(Scene.Player, "bells"));
		// A stunned player ignores walking input.
		Game.Run(Game.frame, "Vertical=1");
		Assert.Equal(Vector3.zero, Scene.Player.transform.position);
		foreach (enemy_movement bully in Scene.Bullies())
			Assert.True(bully.animation.IsPlaying("walk"));
		Game.Run(3);
		Assert.True(Scene.Sounds(Scene.Player, "failClip"));
		// The fail clip plays within three seconds; level 0 loads between 13 and 13.6 seconds
		// after the start.
		Game.Run(7.5f);
		Assert.Equal("first", Game.level);
		Game.Run(0.6f);
		Assert.Equal(0, Game.level);
	}

	[Fact]
	public void WalksJumpsStaysInBoundsAndTheCameraFollows() {
		Scene.First();
		GameObject player = Scene.Player;
		Game.Run(1);
		Assert.True(player.GetComponent<Animation>().IsPlaying("idle"));
		// Forward input walks along negative x while z stays near 0, with the camera behind on
		// positive x and above.
		Game.Run(1, "Vertical=1");
		Assert.True(player.transform.position.x < -3 && Mathf.Abs(player.transform.position.z) < 0.05f);
		Assert.True(player.GetComponent<Animation>().IsPlaying("walk"));
		Assert.True(Scene.Sounds(player, "leftFootClips") || Scene.Sounds(player, "rightFootClips"));
		Transform camera = GameObject.Find("Main Camera").transform;
		Assert.True(camera.position.x > player.transform.position.x && camera.position.y > 2);

		Game.Run(0.3f, "Jump");
		Assert.True(player.transform.position.y > 1);
		Assert.True(player.GetComponent<Animation>().IsPlaying("jumpmid") && Scene.Sounds(player, "girlJumpClips"));
		Game.Run(0.6f);
		Assert.Equal(0, player.transform.position.y, 3);
		Assert.True(player.GetComponent<player_movement>().isGrounded);
		Assert.True(player.GetComponent<Animation>().IsPlaying("jumpend") && Scene.Sounds(player, "footLandClips"));

		// Placed out of bounds at 70, -30, the player is pulled back to 66, -26.5 in one frame.
		player.transform.position = new Vector3(70, 0, -30);
		Game.Run(Game.frame);
		Assert.Equal(66, player.transform.position.x, 1);
		Assert.Equal(-26.5f, player.transform.position.z, 1);

		Game.Run(4);
		Vector3 still = camera.position;
		// A shake of 1 moves the camera off its resting spot, and within half a second it is back.
		GameObject.Find("Main Camera").SendMessage("Shake", 1f);
		Game.Run(Game.frame);
		Assert.True((camera.position - still).magnitude > 0.1f);
		Game.Run(0.5f);
		Assert.True((camera.position - still).magnitude < 0.05f);
	}
}
