/*
 * Checks how bullies are spawned, which tier they get and how they move and attack. Each test
 * builds the first scene with Scene.First(), advances simulated time with Game.Run and reads
 * bullies, states and sounds back through Scene helpers. No test depends on another, since each
 * one rebuilds the scene.
 */
using UnityEngine;
using Xunit;

public class BullyTests {
	/// <summary>
	/// Height is dropped from both points before measuring, so (3,5,4) against (0,0,0) gives 5.
	/// </summary>
	static float Flat(Vector3 a, Vector3 b) {
		a.y = b.y = 0;
		return (a - b).magnitude;
	}

	[Fact]
	public void ThreeOnAnArcThenSpawnPointsSendBulliesAlongTheirWaypoints() {
		Scene.First();
		Game.Run(Game.frame);
		// After one frame exactly three bullies exist, and each stands between 9 and 12.01 units
		// across the ground from the player.
		Assert.Equal(3, Scene.Bullies().Length);
		foreach (enemy_movement bully in Scene.Bullies())
			Assert.InRange(Flat(bully.transform.position, Scene.Player.transform.position), 9, 12.01f);
		Game.Run(3);
		Assert.Equal(3, Scene.Director.GetNumBullies());
		// Index 3 is the first bully added after the opening three.
		enemy_movement fresh = Scene.Bullies()[3];
		// Find with a plain name looks only among direct children.
		Transform target = GameObject.FindGameObjectsWithTag("Respawn")[0].transform.Find("Target");
		Assert.Equal(0, target.position.y);
		float before = Flat(fresh.transform.position, target.position);
		Game.Run(1);
		// Within one second the new bully gets more than one unit nearer the target and is in
		// WAYPOINTS.
		Assert.True(Flat(fresh.transform.position, target.position) < before - 1);
		Assert.Equal(State.WAYPOINTS, Scene.StateOf(fresh));
		Game.Run(14);
		Assert.Equal(6, Scene.Director.GetNumBullies());
		Assert.True(Scene.NoErrors());
	}

	[Fact]
	public void BloodRaisesAndLowersTheTierOfNewBullies() {
		Scene.First();
		player_bloodpoints blood = Scene.Player.GetComponent<player_bloodpoints>();
		editor_spawnpoint point = GameObject.FindGameObjectsWithTag("Respawn")[0].GetComponent<editor_spawnpoint>();
		// The tier is checked on both sides of each threshold: 19 gives 0, 20 gives 1, 60 gives 2,
		// 59 gives 1 again and 0 gives 0.
		blood.blood = 19;
		Game.Run(0.1f);
		Assert.Equal(0, point.spawnType);
		blood.blood = 20;
		Game.Run(0.1f);
		Assert.Equal(1, point.spawnType);
		blood.blood = 60;
		Game.Run(3);
		Assert.Equal(2, point.spawnType);
		// The 3-second run at blood 60 lets a tier-2 bully appear, with speed 4, 6 hit points and
		// the "bully2" texture.
		enemy_movement strong = Scene.Bullies()[3];
		Assert.Equal(4, strong.speed);
		Assert.Equal(6, strong.numHitPoints);
		Assert.Equal("bully2", strong.GetComponentInChildren<SkinnedMeshRenderer>().material.mainTexture.name);
		blood.blood = 59;
		Game.Run(0.1f);
		Assert.Equal(1, point.spawnType);
		blood.blood = 0;
		Game.Run(0.1f);
		Assert.Equal(0, point.spawnType);
	}

	[Fact]
	public void SpawnPointsStopAtTheCapAndGoOnWhenABullyGoes() {
		Scene.First();
		// With the cap at 2, the director counts 2 while five bullies exist, and both counts are
		// the same two frames after one is killed.
		Scene.Director.enemyMaxBulliesOnScreen = 2;
		Game.Run(3.1f);
		Assert.Equal(2, Scene.Director.GetNumBullies());
		Assert.Equal(5, Scene.Bullies().Length);
		Scene.Bullies()[3].Kill();
		Game.Run(Game.frame * 2);
		Assert.Equal(2, Scene.Director.GetNumBullies());
		Assert.Equal(5, Scene.Bullies().Length);
	}

	[Fact]
	public void BulliesIdleThenSearchRoundTheWallThenStandOffAndAttack() {
		Scene.First();
		GameObject player = Scene.Player;
		// With the player moved to (3.5,0,0), every bully stays IDLE for 1.9 s, and by 2.4 s at
		// least one is searching.
		player.transform.position = new Vector3(3.5f, 0, 0);
		Game.Run(1.9f);
		foreach (enemy_movement bully in Scene.Bullies())
			Assert.Equal(State.IDLE, Scene.StateOf(bully));
		Game.Run(0.5f);
		Assert.Contains(Scene.Bullies(), b => Scene.StateOf(b) == State.SEARCH);
		bool attacked = false, walked = false;
		// The loop takes 900 single-frame steps. In every step at most two bullies attack, and
		// over the run at least one attacks and footstep clips play.
		for (int i = 0; i < 15 * 60; i++) {
			Game.Run(Game.frame);
			int attacking = 0;
			foreach (enemy_movement bully in Scene.Bullies()) {
				if (Scene.StateOf(bully) == State.ATTACK)
					attacking++;
				walked |= Scene.Sounds(bully.gameObject, "leftFootClips") || Scene.Sounds(bully.gameObject, "rightFootClips");
			}
			Assert.InRange(attacking, 0, 2);
			attacked |= attacking > 0;
		}
		Assert.True(attacked && walked);
		enemy_movement first = Scene.Bullies()[0];
		Assert.InRange(Flat(first.transform.position, player.transform.position), 1.2f, 1.8f);
		Assert.Contains(Scene.Bullies(), b => Scene.Sounds(b.gameObject, "idleClips"));
		Assert.True(Scene.NoErrors());
	}

	[Fact]
	public void TheTurnSpeedSetOnTheBullyIsTheOneItTurnsBy() {
		Scene.First();
		// The turn speed is set on the director's prefab before the first frame, so the bullies
		// made from it carry it.
		GameObject.Find("Director").GetComponent<director_enemy_spawns>().spawnType.GetComponent<enemy_movement>().turnSpeed = 60;
		Game.Run(0.1f);
		foreach (enemy_movement bully in Scene.Bullies()) {
			Vector3 toPlayer = Scene.Player.transform.position - bully.transform.position;
			toPlayer.y = 0;
			// A dot product above 0.9998 means the bully faces the player to within about 1.15
			// degrees.
			Assert.True(Vector3.Dot(bully.transform.forward, toPlayer.normalized) > 0.9998f);
		}
	}

	[Fact]
	public void AnAttackGivesItsSlotBackWhenItEndsOrIsHit() {
		Scene.First();
		Game.Run(2.1f);
		player_enemyencounter encounter = Scene.Player.GetComponent<player_enemyencounter>();
		enemy_movement[] bullies = Scene.Bullies();
		// Two attackers use up both slots; hitting one frees its slot, and after 2.5 s the other
		// has left ATTACK, so a third attacker still leaves a slot free.
		bullies[0].SetState(State.ATTACK);
		bullies[1].SetState(State.ATTACK);
		Assert.False(encounter.CanAttack());
		bullies[1].Hit();
		Assert.True(encounter.CanAttack());
		Game.Run(2.5f);
		Assert.NotEqual(State.ATTACK, Scene.StateOf(bullies[0]));
		bullies[2].SetState(State.ATTACK);
		Assert.True(encounter.CanAttack());
	}
}
