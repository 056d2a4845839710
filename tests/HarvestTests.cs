/*
 * Checks harvesting blood from a ragdoll, the scare move against a close bully, and the bear's
 * timed voice lines. BesideARagdoll sets up the harvest cases: it stops spawns, keeps one bully,
 * drops that bully's ragdoll one unit in front of the player and removes the bully.
 */
using UnityEngine;
using Xunit;

public class HarvestTests {
	// The player harvesting beside a bleeding ragdoll, with no bullies about.
	static GameObject BesideARagdoll() {
		Scene.First();
		// Zero keeps the director from spawning bullies that could attack during harvesting.
		Scene.Director.enemyMaxBulliesOnScreen = 0;
		Game.Run(2.5f);
		enemy_movement bully = Scene.OneBully(1.6f);
		Object.Instantiate(bully.Ragdoll, Scene.Player.transform.position + Vector3.forward, Quaternion.identity);
		Object.Destroy(bully.gameObject);
		return Scene.Player;
	}

	[Fact]
	public void HarvestRaisesBloodAtMostEveryThirdOfASecondUpToFull() {
		GameObject player = BesideARagdoll();
		player_bloodpoints blood = player.GetComponent<player_bloodpoints>();
		Game.Run(Game.frame * 2, "Harvest");
		Assert.Equal(10, blood.blood);
		Assert.True(player.GetComponent<Animation>().IsPlaying("HarvestUpperBody"));
		Assert.True(Scene.Sounds(player, "fillClips") && Scene.Sounds(player, "bearFillClips"));
		// After 0.25 more seconds the third of a second has not passed, so blood stays at 10; 0.1
		// more passes it and adds the next 10.
		Game.Run(0.25f, "Harvest");
		Assert.Equal(10, blood.blood);
		Game.Run(0.1f, "Harvest");
		Assert.Equal(20, blood.blood);
		Game.Run(1);
		Assert.False(player.GetComponent<Animation>().IsPlaying("HarvestUpperBody"));
		Assert.Equal(20, blood.blood);
		// 95 plus 10 is held at 100, which plays the full clip; further harvesting adds nothing.
		blood.blood = 95;
		Game.Run(0.1f, "Harvest");
		Assert.Equal(100, blood.blood);
		Assert.True(Scene.Sounds(player, "bearFullClips5"));
		Game.Run(0.3f, "Harvest");
		Assert.Equal(100, blood.blood);
	}

	[Fact]
	public void ScareKeepsBulliesOffAndFromAttackingUntilItsClipEnds() {
		Scene.First();
		Game.Run(2.5f);
		enemy_movement bully = Scene.OneBully(1.6f);
		bully.speed = 2;
		GameObject player = Scene.Player;
		// Frees the two attack slots OneBully took, so only the scare can keep this bully from
		// attacking.
		player.GetComponent<player_enemyencounter>().EndAttack();
		player.GetComponent<player_enemyencounter>().EndAttack();
		Game.Run(Game.frame, "Scare");
		Assert.True(player.GetComponent<player_enemyencounter>().IsScaring());
		Assert.True(player.GetComponent<Animation>().IsPlaying("scare"));
		bool soundEarly = false;
		for (int i = 0; i < 60; i++) {
			Game.Run(Game.frame, "Vertical=1");
			Assert.NotEqual(State.ATTACK, Scene.StateOf(bully));
			soundEarly |= i < 20 && Scene.Sounds(player, "scareClips");
		}
		Assert.False(soundEarly);
		Assert.True(Scene.Sounds(player, "scareClips"));
		// Walking input is ignored while scaring, and the bully, placed 1.6 away, ends up more
		// than 2 away.
		Assert.Equal(Vector3.zero, player.transform.position);
		Vector3 away = bully.transform.position - player.transform.position;
		away.y = 0;
		Assert.True(away.magnitude > 2);
		Game.Run(0.3f);
		Assert.False(player.GetComponent<player_enemyencounter>().IsScaring());
	}

	[Fact]
	public void TheBearRemindsOfNoBloodAndPraisesBloodKeptUnhit() {
		GameObject player = BesideARagdoll();
		Game.Run(0.1f, "Harvest");
		player.GetComponent<player_bloodpoints>().blood = 0;
		// The no-blood reminder comes after 19.5 and by 20.1 seconds.
		Game.Run(19.5f);
		Assert.False(Scene.Sounds(player, "badClips"));
		Game.Run(0.6f);
		Assert.True(Scene.Sounds(player, "badClips"));

		player.GetComponent<player_bloodpoints>().blood = 30;
		player.SendMessage("OnBeingHit", new[] { 0, 2 });
		Game.Run(19.5f);
		Assert.False(Scene.Sounds(player, "goodClips"));
		Game.Run(0.6f);
		Assert.True(Scene.Sounds(player, "goodClips"));
	}
}
