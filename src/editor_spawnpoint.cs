/*
 * Spawn point that needs a child named Target with its own child Target. In the editor it draws
 * lines and icons to both. At start it flattens them to y=0. Each frame it counts down and, while
 * the director allows more enemies, spawns one textured by its tier and routes it through both
 * waypoints.
 */
using System;
using UnityEngine;

[Serializable]
public class editor_spawnpoint : MonoBehaviour
{
 	public GameObject SpawnObject;
	public GameObject huntTarget;
	/// <summary>
	/// The first spawn comes 3 seconds after start.
	/// </summary>
	private float nextSpawn=3;
	public int spawnType=0;
	public Texture[] enemyTextures;
	private director_tweak_vars directorScript;
	
 	public void OnDrawGizmos()
 	{
		var target=this.transform.Find("Target");
		var targetChild=target.Find("Target");
		Gizmos.color=Color.red;
		Gizmos.DrawLine(this.transform.position,target.position);
		Gizmos.color=Color.green;
		Gizmos.DrawLine(target.position,targetChild.position);
		
		Gizmos.DrawIcon(this.transform.position, "spawn_point.png");
		Gizmos.DrawIcon(target.position, "target.png");
		Gizmos.DrawIcon(targetChild.position, "target.png");
	}
	
	
	public void Start ()
	{	
		var target=this.transform.Find("Target");
		var targetChild=target.Find("Target");
		var targetPos= target.position;
		targetPos.y=0;
		target.position=targetPos;
		targetPos= targetChild.position;
		targetPos.y=0;
		targetChild.position=targetPos;//just incase someone was stupid enough to add more waypoints' y!=0 then the first one's
		
		directorScript=(director_tweak_vars)GameObject.Find("Director").GetComponent(typeof(director_tweak_vars));
	}
	
	public void Update ()
	{
		nextSpawn -= Time.deltaTime;
		if (nextSpawn <= 0 && (directorScript.CanAddBully())) { 
			directorScript.IncNumBullies();
			// Adding the delay rather than resetting carries any overshoot into the next interval;
			// while the director is full, the timer keeps falling and a spawn fires on the first
			// frame a slot frees. spawnType indexes the director's three delays, so it must be 0,
			// 1 or 2.
			nextSpawn = nextSpawn + (float)directorScript.enemySpawnDelay[spawnType]; 
			SpawnBaddie(); 
		}
	}
	
	public void SpawnBaddie ()
	{
		var target=this.transform.Find("Target");
		var targetChild=target.Find("Target");
		var enemy = Instantiate(SpawnObject) as GameObject;
		enemy.SendMessage("SetType", spawnType);
		// A spawnType outside 0 to 2 keeps the prefab's own texture.
		switch (spawnType)
		{
			case 0:
				((SkinnedMeshRenderer)enemy.GetComponentInChildren(typeof(SkinnedMeshRenderer))).material.mainTexture = enemyTextures[0];
				break;
			case 1:
				((SkinnedMeshRenderer)enemy.GetComponentInChildren(typeof(SkinnedMeshRenderer))).material.mainTexture = enemyTextures[1];
				break;
			case 2:
				((SkinnedMeshRenderer)enemy.GetComponentInChildren(typeof(SkinnedMeshRenderer))).material.mainTexture = enemyTextures[2];
				break;
		}
		enemy.name="Enemy";
		
		// Translate uses the instance's own axes by default, moving it by this point's position
		// from the prefab's pose.
		enemy.transform.Translate(this.transform.position);
		
		var enemyMovementScript=(enemy_movement)enemy.GetComponent(typeof(enemy_movement));
		enemyMovementScript.target=huntTarget;
		// The enemy gets the Target child first, then that child's child.
		enemyMovementScript.AddWaypoint(target.position);
		enemyMovementScript.AddWaypoint(targetChild.position);
	}
}
