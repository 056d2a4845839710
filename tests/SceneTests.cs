/*
 * Checks level-wide pieces of "first": the menu button, the stats line, scene dressing on new
 * objects and the spawn point's editor drawing.
 */
using UnityEngine;
using Xunit;

public class SceneTests {
	[Fact]
	public void MenuLetGoLoadsLevelZero() {
		Scene.First();
		// Holding Menu loads nothing; the level changes the frame after it is let go.
		Game.Run(0.5f, "Menu");
		Assert.Equal("first", Game.level);
		Game.Run(Game.frame);
		Assert.Equal(0, Game.level);
	}

	[Fact]
	public void StatsLineShowsRateBulliesAndBloodOrTurnsOffWithoutGUIText() {
		Scene.First();
		Game.Run(0.6f);
		// Rate, bully count and blood, with no bullies and no blood 0.6 seconds in.
		Assert.Equal("60.00 bullies: 0 blood: 0", GameObject.Find("Stats").GetComponent<GUIText>().text);

		GameObject bare = new GameObject("Bare");
		gui_text stats = bare.AddComponent<gui_text>();
		// Destroy takes effect at the end of the frame, so the component stays disabled until the
		// GUIText is gone; enabled afterwards, it finds none, logs the error and turns itself off.
		stats.enabled = false;
		Object.Destroy(bare.GetComponent<GUIText>());
		Game.Run(Game.frame);
		stats.enabled = true;
		Game.Run(Game.frame);
		Assert.False(stats.enabled);
		Assert.Contains("FramesPerSecond needs a GUIText component!", Engine.log);
	}

	[Fact]
	public void SceneDressingTurnsOffShadowsDropsTheTeddyAndLoopsTheGirl() {
		Scene.First();
		GameObject teddy = new GameObject("Teddy");
		GameObject arm = new GameObject("Arm");
		arm.transform.parent = teddy.transform;
		arm.AddComponent<Rigidbody>().useGravity = false;
		// On start teddy_script gives the child rigidbody gravity and stops its collisions.
		teddy.AddComponent<teddy_script>();
		GameObject girl = new GameObject("Girl");
		girl.AddComponent<Animation>().clips = new[] { new AnimationClip("jumpstart", 0.5f) };
		girl.AddComponent<girl_animation>();
		Game.Run(1);
		foreach (Renderer renderer in GameObject.Find("Environment").GetComponentsInChildren<Renderer>())
			Assert.False(renderer.castShadows);
		Assert.False(arm.GetComponent<Rigidbody>().detectCollisions);
		Assert.True(arm.GetComponent<Rigidbody>().useGravity);
		Assert.True(girl.GetComponent<Animation>().IsPlaying("jumpstart"));
		Assert.Equal(1, girl.GetComponent<Animation>()["jumpstart"].layer);
	}

	[Fact]
	public void SpawnPointDrawsItsWaypointsAndIcons() {
		Scene.First();
		GameObject point = GameObject.FindGameObjectsWithTag("Respawn")[0];
		// Called directly, the gizmo lines run red from the point to its Target and green on to
		// Target/Target, followed by one icon for each.
		point.GetComponent<editor_spawnpoint>().OnDrawGizmos();
		Vector3 target = point.transform.Find("Target").position, next = point.transform.Find("Target/Target").position;
		Assert.Equal(new[] {
			"line red " + point.transform.position + " " + target,
			"line green " + target + " " + next,
			"icon spawn_point.png " + point.transform.position,
			"icon target.png " + target,
			"icon target.png " + next }, Engine.gizmos);
	}
}
