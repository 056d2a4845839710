using System;
using UnityEngine;

// Shortcuts into the example's level "first" for the tests.
public static class Scene {
	public static void First() {
		Game.print = line => { };
		Game.Start("first");
	}

	public static GameObject Player {
		get { return GameObject.Find("Player"); }
	}

	public static director_tweak_vars Director {
		get { return GameObject.Find("Director").GetComponent<director_tweak_vars>(); }
	}

	// Whether a sound whose clip name starts with the given field name plays on the object.
	public static bool Sounds(GameObject go, string clip) {
		foreach (AudioSource source in go.GetComponents(typeof(AudioSource)))
			if (source.isPlaying && source.clip.name.StartsWith(clip))
				return true;
		return false;
	}

	public static enemy_movement[] Bullies() {
		return Engine.objects.FindAll(go => go.name == "Enemy").ConvertAll(go => go.GetComponent<enemy_movement>()).ToArray();
	}

	public static State StateOf(enemy_movement bully) {
		return (State)typeof(enemy_movement).GetField("state", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(bully);
	}

	// Only this bully is left, standing still at the given distance in front of the player; the
	// player's attack slots are taken, so it starts no attack of its own.
	public static enemy_movement OneBully(float distance) {
		enemy_movement[] bullies = Bullies();
		enemy_movement kept = bullies[bullies.Length - 1];
		for (int i = 0; i < bullies.Length - 1; i++)
			UnityEngine.Object.Destroy(bullies[i].gameObject);
		kept.transform.position = Player.transform.position + Player.transform.forward * distance + Vector3.up;
		kept.speed = 0;
		Player.GetComponent<player_enemyencounter>().StartAttack();
		Player.GetComponent<player_enemyencounter>().StartAttack();
		return kept;
	}

	public static GameObject[] Named(string prefix) {
		return Engine.objects.FindAll(go => go.name.StartsWith(prefix)).ToArray();
	}

	public static bool NoErrors() {
		return Engine.log.FindAll(line => line.StartsWith("Error")).Count == 0;
	}
}
