/*
 * On start, resets every Respawn-tagged spawn point to tier 0 and places three enemies in an arc
 * around the hunt target. Each frame, releasing Menu loads scene 0, and the player's blood,
 * compared with the director's two thresholds, picks tier 0, 1 or 2 for every spawn point.
 */
using System;
using UnityEngine;

[Serializable]
public class director_enemy_spawns : MonoBehaviour
{
	public Transform spawnType;
	public GameObject huntTarget;
	public double spawnDelay = 0;
	public bool spawnAnything = true;
	private double nextSpawn;
	private int SPREAD = 30;
	private director_tweak_vars varsScript;
	private player_bloodpoints playerBloodScript;
	private bool menuButtonDown = false;
	
	public GameObject[] SpawnPoints;
	
	// Use this for initialization
	public void Start ()
	{	
		// Update reads both scripts every frame, so a Player object with player_bloodpoints and
		// this object's director_tweak_vars must exist.
		varsScript=(director_tweak_vars)GetComponent(typeof(director_tweak_vars));
		playerBloodScript=(player_bloodpoints)GameObject.Find("Player").GetComponent(typeof(player_bloodpoints));
		
		SpawnPoints=GameObject.FindGameObjectsWithTag("Respawn");
		foreach (GameObject x in SpawnPoints) {
			((editor_spawnpoint)x.GetComponent(typeof(editor_spawnpoint))).spawnType=0;
		}
		
		
		nextSpawn = spawnDelay;
		SpawnBaddie();
	}
	
	public void SpawnBaddie ()
	{
		Vector3 center = huntTarget.transform.position;
		
		// The arc starts at -175 degrees; enemy i sits at offset + i*angle, with angle re-rolled
		// per enemy between 10 and 29 degrees.
		float offset = -175 * Mathf.Deg2Rad;
		int shift = 20;
		for (int i=0; i<3; i++) 
		{	
			var enemy = Instantiate(spawnType) as Transform;
			enemy.transform.Translate(huntTarget.transform.position);
			float angle = (10 + UnityEngine.Random.Range(0, shift)) * Mathf.Deg2Rad;
			// Integer Range excludes its maximum, hence 12+1 for a radius of 9 to 12 inclusive.
			int radius = UnityEngine.Random.Range(9, 12+1);
			Vector3 enemyPos = enemy.transform.position;
			// Example: i=1, angle 15 degrees, radius 10 gives -160 degrees, about (-9.4, -3.4)
			// from the centre.
			enemyPos.x = center.x + Mathf.Cos(offset + i * angle ) * (radius);
			enemyPos.z = center.z + Mathf.Sin(offset + i * angle ) * (radius);
			enemy.transform.position = enemyPos;
			enemy.transform.Rotate(Vector3.up, offset * Mathf.Rad2Deg + i * shift);
			enemy.SendMessage("SetType", (object)0);
			enemy.name="Enemy";
			
			((enemy_movement)enemy.GetComponent(typeof(enemy_movement))).target=huntTarget;
		
		}
	}
	
	// Update is called once per frame
	public void Update ()
	{
		// Holding the button sets the flag, and the first frame after it is released triggers the
		// load.
		if (Input.GetButton("Menu")) menuButtonDown=true;
		else if (menuButtonDown) Application.LoadLevel(0);
		
		
		// The higher threshold is tested first, so blood above both picks tier 2; with thresholds
		// 20 and 60, blood 45 gives tier 1.
		if (playerBloodScript.blood>=varsScript.bloodToBulliesOfThrdRank) {
		foreach (GameObject x in SpawnPoints) {
			((editor_spawnpoint)x.GetComponent(typeof(editor_spawnpoint))).spawnType=2;
		}}
		else if (playerBloodScript.blood>=varsScript.bloodToBulliesOfSecRank) {
		foreach (GameObject x in SpawnPoints) {
			((editor_spawnpoint)x.GetComponent(typeof(editor_spawnpoint))).spawnType=1;
		}}
		else {
			foreach (GameObject x in SpawnPoints) {
				((editor_spawnpoint)x.GetComponent(typeof(editor_spawnpoint))).spawnType=0;
			}
		}
	}
}
