/*
 * Checks the sword against bullies, kill counting, the ragdoll left behind, and blood splats and
 * drips. The tests drive the player with named inputs through Game.Run and read the results
 * through Scene helpers and the components on the objects that are created.
 */
using UnityEngine;
using Xunit;

public class FightTests {
	[Fact]
	public void TheSwordHitsThenKillsABullyIntoItsRagdoll() {
		Scene.First();
		Game.Run(3.1f);
		enemy_movement bully = Scene.OneBully(1.6f);
		// The Spine is turned 30 degrees about y, so the test can later see that the ragdoll
		// copies this pose.
		bully.transform.Find("Spine").localRotation = Quaternion.Euler(0, 30, 0);
		Game.Run(0.5f);
		GameObject player = Scene.Player;
		Game.Run(0.1f, "Kill");
		Assert.True(player.GetComponent<Animation>().IsPlaying("slash"));
		Game.Run(0.3f);
		Assert.True(bully.GetComponent<Animation>().IsPlaying("hit"));
		Assert.True(Scene.Sounds(bully.gameObject, "hitClips") && Scene.Sounds(bully.gameObject, "splatClips"));
		Assert.True(Scene.Sounds(player, "hitClips"));
		Assert.NotEmpty(Scene.Named("splat"));
		Game.Run(2);
		// The first sword hit does not kill, so kills1 stays 0. The second hit removes the bully,
		// and the ragdoll keeps the bully's position, tier-0 texture and Spine rotation.
		Assert.Equal(0, player.GetComponent<player_bloodpoints>().kills1);
		Vector3 at = bully.transform.position;
		int count = Scene.Director.GetNumBullies();
		Game.Run(0.1f, "Kill");
		Game.Run(0.4f);
		Assert.False(bully);
		Assert.Equal(1, player.GetComponent<player_bloodpoints>().kills1);
		Assert.True(Scene.Sounds(player, "killClips"));
		Assert.Equal(count - 1, Scene.Director.GetNumBullies());
		GameObject ragdoll = Scene.Named("Ragdoll")[0];
		Assert.Equal(at, ragdoll.transform.position);
		Assert.Equal("bully0", ragdoll.GetComponentInChildren<SkinnedMeshRenderer>().material.mainTexture.name);
		Assert.Equal(Quaternion.Euler(0, 30, 0).eulerAngles, ragdoll.transform.Find("Spine").localRotation.eulerAngles);
		foreach (Rigidbody body in ragdoll.GetComponentsInChildren<Rigidbody>())
			Assert.True(Vector3.Dot(body.velocity, at - player.transform.position) > 0);
		Assert.True(Scene.NoErrors());
	}

	[Fact]
	public void OnlyTheHitThatBringsHitPointsToZeroKillsAndKillsCountByTier() {
		Scene.First();
		Game.Run(Game.frame * 2);
		enemy_movement bully = Scene.Bullies()[0];
		// Hit returns true only on the hit that reaches zero, not on the hits before it or after
		// it.
		Assert.False(bully.Hit());
		Assert.True(bully.Hit());
		Assert.False(bully.Hit());
		player_bloodpoints blood = Scene.Player.GetComponent<player_bloodpoints>();
		// Types 0, 1 and 2 add to kills1, kills2 and kills3, giving 1, 2 and 3, and type 3 adds to
		// none of them.
		foreach (int type in new[] { 0, 1, 1, 2, 2, 2, 3 })
			Scene.Player.SendMessage("OnKillEnemy", type);
		Assert.Equal(new[] { 1, 2, 3 }, new[] { blood.kills1, blood.kills2, blood.kills3 });
	}

	[Fact]
	public void ARagdollBleedsWhileFewAreInTheAirThenFreezesFadesAndGoes() {
		Scene.First();
		Game.Run(Game.frame);
		GameObject prefab = Scene.Bullies()[0].Ragdoll;
		GameObject[] ragdolls = new GameObject[4];
		for (int i = 0; i < 4; i++)
			ragdolls[i] = (GameObject)Object.Instantiate(prefab);
		Game.Run(Game.frame);
		// With four ragdolls the director counts 3, and only the ones it counts emit blood, so the
		// fourth does not.
		Assert.Equal(3, Scene.Director.enemyRagdolls);
		Assert.True(ragdolls[0].GetComponent<ParticleEmitter>().emit);
		Assert.False(ragdolls[3].GetComponent<ParticleEmitter>().emit);
		Assert.True(Scene.Sounds(ragdolls[0], "killedClips") && Scene.Sounds(ragdolls[0], "dieClips"));
		// After 4.1 s the count is back to 0, the bodies are kinematic with collisions off, and
		// the colour is half faded. Half a second later the ragdoll is gone.
		Game.Run(4.1f);
		Assert.Equal(0, Scene.Director.enemyRagdolls);
		Rigidbody body = ragdolls[0].GetComponentInChildren<Rigidbody>();
		Assert.True(body.isKinematic && !body.detectCollisions);
		Assert.InRange(ragdolls[0].GetComponentInChildren<SkinnedMeshRenderer>().material.color.a, 0.5f, 0.9f);
		Game.Run(0.5f);
		Assert.False(ragdolls[0]);
	}

	[Fact]
	public void ASplatLeavesDripsNearbyAndAClickPutsOneWhereTheRayHits() {
		Scene.First();
		Game.Run(Game.frame);
		GameObject splat = Scene.Player.GetComponent<player_enemyencounter>().splater;
		// The splat is destroyed at once, yet its drips stay. Between 1 and 81 drips lie within
		// 10.2 of (4,1,0), and all are gone after 5.1 s.
		Object.Destroy(Object.Instantiate(splat, new Vector3(4, 1, 0), Quaternion.identity));
		GameObject[] drips = Scene.Named("drip");
		Assert.InRange(drips.Length, 1, 81);
		Assert.Contains(drips, d => Mathf.Abs(d.transform.position.y - 0.1f) < 0.01f);
		Assert.Contains(drips, d => Mathf.Abs(d.transform.position.x - 2.6f) < 0.01f);
		foreach (GameObject drip in drips) {
			Assert.InRange((drip.transform.position - new Vector3(4, 1, 0)).magnitude, 0, 10.2f);
			Assert.Equal(drip.transform.localScale.x, drip.transform.localScale.z);
		}
		Game.Run(5.1f);
		Assert.Empty(Scene.Named("drip"));

		Game.Run(0.1f, "mouse0", "Mouse=512,200");
		RaycastHit hit;
		Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(512, 200, 0)), out hit, float.PositiveInfinity);
		Assert.Equal(hit.point + hit.normal * 2.5f, Scene.Named("splat")[0].transform.position);
		Game.Run(0.5f);
		Assert.Empty(Scene.Named("splat"));
	}
}
