/*
 * Checks the blood a player loses to bully slaps and stomps and the effects shown with that loss.
 * Facing builds a scene with one bully at a chosen distance and the player's blood at 50. Attack
 * starts the attack by message and then starts its joint trigger. Each test then runs time and
 * checks blood, animations and sounds.
 */
using UnityEngine;
using Xunit;

public class DamageTests {
	// A bully in front of the standing player, all others gone, and the player's blood at 50.
	static enemy_movement Facing(float distance) {
		Scene.First();
		Game.Run(2.5f);
		enemy_movement bully = Scene.OneBully(distance);
		Scene.Player.GetComponent<player_bloodpoints>().blood = 50;
		Game.Run(0.5f);
		return bully;
	}

	// The standing bully slaps or stomps, timed by its tier's speed.
	static void Attack(enemy_movement bully, bool stomp) {
		bully.speed = 2;
		bully.SendMessage(stomp ? "OnStomp" : "OnSlap");
		// A stomp is started from the left ball joint and a slap from the right wrist joint, each
		// of which has an enemy_attack_trigger.
		enemy_attack_trigger joint = bully.transform.Find(stomp ? "Bully_For_Animating1:L_Ball_Jnt" : "Bully_For_Animating1:R_Wrist_Jnt").GetComponent<enemy_attack_trigger>();
		if (stomp)
			joint.StartAttackStomp();
		else
			joint.StartAttackSlap();
		// The speed is 2 only while the attack starts and 0 afterwards.
		bully.speed = 0;
	}

	[Fact]
	public void ASlapTakesBloodStunsAndHurts() {
		enemy_movement bully = Facing(1.6f);
		Attack(bully, false);
		Game.Run(1);
		GameObject player = Scene.Player;
		// At 1.6 units a slap takes 5 blood, from 50 down to 45.
		Assert.Equal(45, player.GetComponent<player_bloodpoints>().blood);
		Assert.True(player.GetComponent<Animation>().IsPlaying("slapped"));
		Assert.True(player.GetComponent<player_movement>().isStunned);
		Assert.True(Scene.Sounds(player, "leakClips") && Scene.Sounds(player, "girlHurtClips"));
	}

	[Fact]
	public void AStompOnThePlayerShakesTheCameraAndALandingNearbyHurtsByDistance() {
		enemy_movement bully = Facing(1.6f);
		Transform camera = GameObject.Find("Main Camera").transform;
		Attack(bully, true);
		Vector3 still = camera.position;
		bool shook = false;
		// Over 90 single frames, the camera counts as shaken once it is more than 0.1 from where
		// it started.
		for (int i = 0; i < 90; i++) {
			Game.Run(Game.frame);
			shook |= (camera.position - still).magnitude > 0.1f;
		}
		Assert.Equal(45, Scene.Player.GetComponent<player_bloodpoints>().blood);
		Assert.True(Scene.Player.GetComponent<Animation>().IsPlaying("stomped"));
		Assert.True(shook && Scene.Sounds(bully.gameObject, "stompClips"));

		bully = Facing(2.2f);
		Attack(bully, true);
		Game.Run(1.2f);
		// At 2.2 units the stomp lands 1.6 ahead of the bully at height 0, and its 5 damage is
		// scaled by 1 minus distance over 1.5, then cut to an int. For example, a player 0.6 away
		// gives a share of 0.6, damage 3 and blood 47.
		Vector3 landing = bully.transform.position + bully.transform.forward * 1.6f;
		landing.y = 0;
		float share = 1 - (Scene.Player.transform.position - landing).magnitude / 1.5f;
		Assert.Equal(50 - (int)(5 * share), Scene.Player.GetComponent<player_bloodpoints>().blood);
		Assert.True(Scene.Player.GetComponent<Animation>().IsPlaying("shake"));

		// At 3.5 units a stomp takes no blood.
		bully = Facing(3.5f);
		Attack(bully, true);
		Game.Run(2);
		Assert.Equal(50, Scene.Player.GetComponent<player_bloodpoints>().blood);
	}

	[Fact]
	public void BloodNeverGoesBelowZero() {
		enemy_movement bully = Facing(1.6f);
		// A slap of 5 on 3 blood leaves 0.
		Scene.Player.GetComponent<player_bloodpoints>().blood = 3;
		Attack(bully, false);
		Game.Run(1);
		Assert.Equal(0, Scene.Player.GetComponent<player_bloodpoints>().blood);
	}
}
