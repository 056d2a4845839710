// The host's part: starts the intro scene, turns a steps file into held input, runs frames at 60 a
// second and prints a line a second, a line at each level load and what Debug.Log says.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Game {
	public const float frame = 1f / 60;
	// The level the scene now holds, and whether a level outside this code was asked for.
	public static object level;
	public static bool over;
	public static Action<string> print = Console.WriteLine;
	static int frames;

	public static void Main(string[] args) {
		Start("intro");
		foreach (string line in File.ReadAllLines(args[0])) {
			string[] parts = line.Split('#')[0].Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length > 0 && !over)
				Run(float.Parse(parts[0], CultureInfo.InvariantCulture), parts[1..]);
		}
		for (int i = 0; i < 400 * 60 && !over; i++)
			Run(frame);
		if (!over)
			print("time cap reached in level " + level);
	}

	// A fresh scene holding the given level.
	public static void Start(object first) {
		Engine.Reset();
		Engine.print = line => print(line);
		Engine.loadLevel = Load;
		UnityEngine.Random.seed = 1;
		level = null;
		over = false;
		frames = 0;
		Load(first);
	}

	static void Load(object asked) {
		level = asked;
		print("-- level " + asked + " loaded at " + Time.time.ToString("f2", CultureInfo.InvariantCulture) + " s");
		if (asked.Equals("intro"))
			Scenes.Movie(typeof(play_movie_intro), 40);
		else if (asked.Equals("first"))
			Scenes.First();
		else if (asked.Equals(6))
			Scenes.Movie(typeof(play_movie_outro), 20);
		else {
			over = true;
			GameObject kept = GameObject.Find("ScoreHolder");
			if (kept)
				print("score holder: kills " + kept.GetComponent<scoreholder>().kills1 + "/" + kept.GetComponent<scoreholder>().kills2 + "/" + kept.GetComponent<scoreholder>().kills3 + ", seconds left " + kept.GetComponent<scoreholder>().remainingTime);
			print("level " + asked + " is not part of this code: the run ends");
		}
	}

	// Runs frames for the given seconds with what is held: buttons, keys, mouse0, Axis=value and
	// Mouse=x,y.
	public static void Run(float seconds, params string[] held) {
		Input.held.Clear();
		Input.axes.Clear();
		foreach (string token in held) {
			string[] pair = token.Split('=');
			if (pair.Length == 1)
				Input.held.Add(token);
			else if (pair[0] == "Mouse") {
				string[] xy = pair[1].Split(',');
				Input.mousePosition = new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture), 0);
			}
			else
				Input.axes[pair[0]] = float.Parse(pair[1], CultureInfo.InvariantCulture);
		}
		for (int i = 0; i < Mathf.Max(1, (int)Math.Round(seconds / frame)) && !over; i++) {
			Engine.Step(frame);
			if (++frames % 60 == 0)
				print(Status());
		}
	}

	public static string Status() {
		string line = "[" + level + "] t=" + Time.timeSinceLevelLoad.ToString("f1", CultureInfo.InvariantCulture);
		GameObject player = GameObject.Find("Player");
		GameObject director = GameObject.Find("Director");
		if (!player || !director)
			return line;
		player_bloodpoints blood = player.GetComponent<player_bloodpoints>();
		line += " player " + player.transform.position + (player.GetComponent<player_movement>().isStunned ? " stunned" : "") + " blood " + blood.blood + " kills " + blood.kills1 + "/" + blood.kills2 + "/" + blood.kills3;
		line += " bullies " + director.GetComponent<director_tweak_vars>().GetNumBullies();
		line += " label " + string.Join(" ", Engine.labels);
		GameObject stats = GameObject.Find("Stats");
		if (stats)
			line += " | " + stats.GetComponent<GUIText>().text;
		return line;
	}
}
