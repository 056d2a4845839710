// What the scene files would hold, built in code in the plainest working form with blank
// placeholder art: the two movie scenes and level "first" with its prefabs.
using System;
using System.Reflection;
using UnityEngine;

public static class Scenes {
	/// <summary>
	/// Layer indices. 2 is Unity's built-in Ignore Raycast layer, used here for the sword, the
	/// finish zone and the bully's attack boxes. 8 and 9 mark the ground and the walls, and the two
	/// are combined into the splatter mask below.
	/// </summary>
	const int ground = 8, walls = 9, ignoreRaycast = 2;

	// A full-screen movie with its sound, and the script that plays it.
	public static void Movie(Type kind, float length) {
		// The movie texture and its sound clip get the same length in seconds: 40 for the intro
		// and 20 for the outro, as Game.Load calls it.
		GameObject screen = new GameObject("Movie");
		GUITexture movie = screen.AddComponent<GUITexture>();
		movie.texture = new MovieTexture("movie", length, new AudioClip("movie sound", length));
		AudioSource sound = screen.AddComponent<AudioSource>();
		Component script = screen.AddComponent(kind);
		// The script type only arrives at run time, so its fields are set by reflection. kind must
		// declare public fields named movie and audio2; otherwise GetField gives null and SetValue
		// throws.
		kind.GetField("movie").SetValue(script, movie);
		kind.GetField("audio2").SetValue(script, sound);
	}

	public static void First() {
		GameObject environment = Make("Environment", Vector3.zero, null);
		environment.AddComponent<environment_turnoff_shadows>();
		// The ground is 140 by 60 and one unit thick. It is centred half a unit down, so its top
		// face lies at y 0, where the player and the spawn points stand.
		Solid(Make("SchoolYard_Ground_Geo", new Vector3(0, -0.5f, 0), environment.transform), new Vector3(140, 1, 60), ground);
		Solid(Make("Wall", new Vector3(2, 1, 0), environment.transform), new Vector3(1, 3, 8), walls);
		Solid(Make("Wall", new Vector3(-12, 1, -8), environment.transform), new Vector3(10, 3, 1), walls);
		Solid(Make("Wall", new Vector3(20, 1, 15), environment.transform), new Vector3(1, 3, 10), walls);

		GameObject drip = Make("drip", Vector3.zero, null);
		drip.transform.localScale = new Vector3(1, 0.1f, 1);
		drip.AddComponent<Renderer>();
		GameObject splat = Make("splat", Vector3.zero, null);
		splatterCore core = splat.AddComponent<splatterCore>();
		core.drip = drip;
		// Splats land only on ground and walls: (1 << 8) | (1 << 9) is 256 + 512, a mask of 768.
		core.layer1 = (1 << ground) | (1 << walls);
		GameObject scoreHolder = Make("ScoreHolder", Vector3.zero, null);
		scoreHolder.AddComponent<scoreholder>();
		GameObject ragdoll = Ragdoll();
		GameObject enemy = Enemy(ragdoll);
		// These five become templates only. The player, the director and the spawn points below
		// keep references to them and copy from them; the children of the ragdoll and the enemy go
		// along with them.
		foreach (GameObject prefab in new[] { drip, splat, scoreHolder, ragdoll, enemy })
			Engine.Prefab(prefab);

		GameObject player = Player(splat, scoreHolder);
		GameObject director = Make("Director", Vector3.zero, null);
		director.AddComponent<director_tweak_vars>();
		director_enemy_spawns spawns = director.AddComponent<director_enemy_spawns>();
		spawns.spawnType = enemy.transform;
		spawns.huntTarget = player;

		GameObject camera = Make("Main Camera", new Vector3(5, 3, 0), null);
		// Yaw -90 turns the camera's forward from +z to -x, the way the player faces. Placed at x
		// 5 and 3 up, it looks past the player toward the finish zone at x -10.
		camera.transform.rotation = Quaternion.Euler(0, -90, 0);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<camera_follow_player>().target = player.transform;
		camera.AddComponent<splatterCast>().splat = splat;

		GameObject fail = Make("FailText", Vector3.zero, null);
		GUITexture failText = fail.AddComponent<GUITexture>();
		failText.texture = new Texture2D("fail text");
		GameObject upper = Make("GUI2", Vector3.zero, null);
		upper.AddComponent<gui2>();
		gui hud = Make("GUI", Vector3.zero, null).AddComponent<gui>();
		hud.GUITEXT = failText;
		hud.teddyStyle = new GUIStyle();
		hud.otherTextureObj = upper;
		hud.teddyTexture = new Texture2D[12];
		for (int i = 0; i < 12; i++)
			hud.teddyTexture[i] = new Texture2D("teddy" + i);
		Make("Stats", Vector3.zero, null).AddComponent<gui_text>();

		GameObject finish = Make("FinishZone", new Vector3(-10, 1, 0), null);
		finish.layer = ignoreRaycast;
		// The 6 by 2 by 6 trigger centred at (-10, 1, 0) covers x from -13 to -7 and y from 0 to
		// 2.
		Trigger(finish, new Vector3(6, 2, 6));
		finish.AddComponent<finish_zone>();

		// Each spawn point gets a chain of two Target children, each one step away from its parent
		// in local space. With unrotated, unscaled parents, the first point's targets sit at (-30,
		// 0, 10) and (-20, 0, 5).
		SpawnPoint(new Vector3(-40, 0, 15), new Vector3(10, 0, -5), enemy, player);
		SpawnPoint(new Vector3(40, 0, -15), new Vector3(-10, 0, 5), enemy, player);
		SpawnPoint(new Vector3(0, 0, 25), new Vector3(3, 0, -10), enemy, player);
	}

	static GameObject Player(GameObject splat, GameObject scoreHolder) {
		// The player starts facing west, where the first bullies come from.
		GameObject player = Make("Player", Vector3.zero, null);
		player.transform.rotation = Quaternion.Euler(0, -90, 0);
		player.tag = "Player";
		CharacterController body = player.AddComponent<CharacterController>();
		// The controller box is 2 tall and centred 1 up, so it spans y 0 to 2 above the pivot at
		// the feet.
		body.center = new Vector3(0, 1, 0);
		body.size = new Vector3(0.6f, 2, 0.6f);
		player.AddComponent<Rigidbody>().isKinematic = true;
		Animation animation = player.AddComponent<Animation>();
		// Names alternate with lengths in seconds. The slash's 0.6 matches the time of the last
		// key in the curve below.
		animation.clips = Clips("walk", 1, "idle", 2, "jumpstart", 0.3f, "jumpmid", 0.5f, "jumpend", 0.3f, "slash", 0.6f, "quickslash", 0.4f, "stomped", 1.8f, "slapped", 0.9f, "shake", 0.5f, "harvest", 1, "scare", 1.2f);
		// The slash swings the sword out in front and back.
		Key(animation, "slash", "Sword", "localPosition.z", 0, 0, 0.1f, 0, 0.25f, 1.3f, 0.45f, 1.3f, 0.6f, 0);
		GameObject spine = Make("Spine", new Vector3(0, 1.2f, 0), player.transform);

		player.AddComponent<player_movement>();
		player.AddComponent<player_animation>().mixTransform = spine.transform;
		player.AddComponent<player_bloodpoints>().scoreHolder = scoreHolder;
		player.AddComponent<player_enemyencounter>().splater = splat;
		Sounds(player.AddComponent<player_sound>());

		// The box is as wide as the slash's sweep.
		GameObject sword = Make("Sword", new Vector3(0, 1, 0), player.transform);
		sword.layer = ignoreRaycast;
		Trigger(sword, new Vector3(1.6f, 1, 1.2f));
		ParticleEmitter blood = sword.AddComponent<ParticleEmitter>();
		blood.emit = false;
		player_sword_trigger swordScript = sword.AddComponent<player_sword_trigger>();
		swordScript.splat = splat;
		swordScript.bloodEmitter = blood;
		return player;
	}

	// The bully's pivot is at its hip, one unit above its feet.
	static GameObject Enemy(GameObject ragdoll) {
		GameObject enemy = Make("Enemy", new Vector3(0, 1, 0), null);
		// Solid with layer 0 gives the bully a collider but no Renderer, unlike the ground and the
		// walls.
		Solid(enemy, new Vector3(0.8f, 2, 0.8f), 0);
		enemy.AddComponent<Rigidbody>();
		Animation animation = enemy.AddComponent<Animation>();
		animation.clips = Clips("idle", 2, "walk", 1, "backup", 1, "slap", 1.9f, "stomp", 2.44f, "hit", 0.5f);
		// The slap reaches out at the end of its swing; the stomp lifts the foot, puts it forward
		// and brings it down on the ground.
		const string wrist = "Bully_For_Animating1:R_Wrist_Jnt", foot = "Bully_For_Animating1:L_Ball_Jnt";
		// The wrist rests at z 0.3, holds until 1.3 s, thrusts to 1.9 by 1.5 s, stays there until
		// 1.7 s and is back at 0.3 when the 1.9 s slap ends. 0.3 is also where the box is made, so
		// stopping the clip, which samples time 0, leaves it where it began.
		Key(animation, "slap", wrist, "localPosition.z", 0, 0.3f, 1.3f, 0.3f, 1.5f, 1.9f, 1.7f, 1.9f, 1.9f, 0.3f);
		// The foot starts at y -0.7 and rises to 0 by 1.5 s. It comes down through -0.7 at 1.75 s
		// to -1 at 1.85 s, a unit below the hip pivot, holds there until 2.3 s and returns to -0.7
		// when the 2.44 s clip ends.
		Key(animation, "stomp", foot, "localPosition.y", 0, -0.7f, 1.5f, 0, 1.75f, -0.7f, 1.85f, -1, 2.3f, -1, 2.44f, -0.7f);
		Key(animation, "stomp", foot, "localPosition.z", 0, 0.3f, 1.5f, 1.4f, 2.3f, 1.4f, 2.44f, 0.3f);
		enemy.AddComponent<enemy_movement>().Ragdoll = ragdoll;
		enemy.AddComponent<enemy_animation>();
		Sounds(enemy.AddComponent<enemy_sound>());
		Make("Body", Vector3.zero, enemy.transform).AddComponent<SkinnedMeshRenderer>();
		foreach (string joint in new[] { "Hips", "Spine", "Head" })
			Make(joint, Vector3.zero, enemy.transform).AddComponent<CharacterJoint>();
		// Both boxes are made at the time-0 values of their curves, so the first sample does not
		// jump them.
		foreach (GameObject attack in new[] { Make(wrist, new Vector3(0.3f, 0.2f, 0.3f), enemy.transform), Make(foot, new Vector3(-0.2f, -0.7f, 0.3f), enemy.transform) }) {
			attack.layer = ignoreRaycast;
			Trigger(attack, new Vector3(0.3f, 0.3f, 0.3f));
			attack.AddComponent<enemy_attack_trigger>();
		}
		return enemy;
	}

	static GameObject Ragdoll() {
		GameObject ragdoll = Make("Ragdoll", Vector3.zero, null);
		Sounds(ragdoll.AddComponent<enemy_ragdoll>());
		ragdoll.AddComponent<ParticleEmitter>();
		Make("Body", Vector3.zero, ragdoll.transform).AddComponent<SkinnedMeshRenderer>();
		// Unlike the live bully's joints, each ragdoll part also gets a Rigidbody.
		foreach (string joint in new[] { "Hips", "Spine", "Head" }) {
			GameObject part = Make(joint, Vector3.zero, ragdoll.transform);
			part.AddComponent<CharacterJoint>();
			part.AddComponent<Rigidbody>();
		}
		return ragdoll;
	}

	static void SpawnPoint(Vector3 position, Vector3 step, GameObject enemy, GameObject player) {
		GameObject point = Make("SpawnPoint", position, null);
		point.tag = "Respawn";
		editor_spawnpoint spawner = point.AddComponent<editor_spawnpoint>();
		spawner.SpawnObject = enemy;
		spawner.huntTarget = player;
		spawner.enemyTextures = new Texture[] { new Texture2D("bully0"), new Texture2D("bully1"), new Texture2D("bully2") };
		GameObject target = Make("Target", step, point.transform);
		Make("Target", step, target.transform);
	}

	// Made at a local position under the parent, or at a world position.
	static GameObject Make(string name, Vector3 position, Transform parent) {
		GameObject go = new GameObject(name);
		// The parent is set before the position, so with a parent the position is local to it;
		// with null, local and world are the same.
		go.transform.parent = parent;
		go.transform.localPosition = position;
		return go;
	}

	static void Solid(GameObject go, Vector3 size, int layer) {
		go.layer = layer;
		go.AddComponent<Collider>().size = size;
		// With layer 0 the object is a collider without a Renderer, as for the bully's body box.
		if (layer != 0)
			go.AddComponent<Renderer>();
	}

	static void Trigger(GameObject go, Vector3 size) {
		Collider box = go.AddComponent<Collider>();
		box.size = size;
		box.isTrigger = true;
	}

	static AnimationClip[] Clips(params object[] namesAndLengths) {
		// The count is halved by integer division, so an odd count drops the last name.
		AnimationClip[] clips = new AnimationClip[namesAndLengths.Length / 2];
		for (int i = 0; i < clips.Length; i++)
			clips[i] = new AnimationClip((string)namesAndLengths[i * 2], Convert.ToSingle(namesAndLengths[i * 2 + 1]));
		return clips;
	}

	// Keys a child's local position in a clip: time, value, time, value...
	static void Key(Animation animation, string clip, string path, string property, params float[] timesAndValues) {
		Keyframe[] keys = new Keyframe[timesAndValues.Length / 2];
		for (int i = 0; i < keys.Length; i++)
			keys[i] = new Keyframe(timesAndValues[i * 2], timesAndValues[i * 2 + 1]);
		// The clip must already be in animation.clips. An unknown name makes Array.Find return
		// null, and the call then throws. SetCurve picks the axis from the end of the property
		// string and does not use the type argument.
		Array.Find(animation.clips, c => c.name == clip).SetCurve(path, typeof(Transform), property, new AnimationCurve(keys));
	}

	// Every clip field of a sound script gets a blank one-second clip, every clip array six.
	static void Sounds(MonoBehaviour script) {
		// GetFields() sees public fields only, so private clip fields stay unset. Clip names come
		// from the field, so an array field named x gets clips x0 to x5.
		foreach (FieldInfo f in script.GetType().GetFields()) {
			if (f.FieldType == typeof(AudioClip))
				f.SetValue(script, new AudioClip(f.Name, 1));
			else if (f.FieldType == typeof(AudioClip[])) {
				AudioClip[] clips = new AudioClip[6];
				for (int i = 0; i < clips.Length; i++)
					clips[i] = new AudioClip(f.Name + i, 1);
				f.SetValue(script, clips);
			}
		}
	}
}
