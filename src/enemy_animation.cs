/*
 * Sets up and plays an enemy's animation clips. Awake loops the base clips, makes stomp, slap and
 * hit play once, and puts those three on higher layers so they override idle, walk and backup.
 * Start scales clip speeds by the director's speed for this enemy type, and each On handler
 * cross-fades to one clip. SetType must run before Start, since the type indexes the director's
 * arrays.
 */
using UnityEngine;

[System.Serializable]
public class enemy_animation : MonoBehaviour {
	private int type;
	
	public void SetType(int strength) {
		type = strength;
	}
	
	public void Awake () {
		animation.wrapMode = WrapMode.Loop;
		animation["stomp"].wrapMode = WrapMode.Once;
		animation["slap"].wrapMode = WrapMode.Once;
		animation["hit"].wrapMode = WrapMode.Once;
		
		animation["idle"].layer = -1;
		animation["walk"].layer = -1;
		animation["backup"].layer = -1;
		animation["slap"].layer = 1;
		animation["stomp"].layer = 2;	
		animation["hit"].layer = 3;
		
		animation.Stop ();
	}
	
	public void Start () {
		director_tweak_vars directorScript = GameObject.Find("Director").GetComponent<director_tweak_vars>();
		
		if (directorScript) {
			// With an enemy speed of 2, walk plays at 0.75 and backup at 2.
			animation["walk"].speed = directorScript.enemySpeed[type] * 0.375f;
			animation["backup"].speed = directorScript.enemySpeed[type];
			// Slap and stomp run at 0.8 of the enemy speed, so at speed 2 they play at 1.6.
			animation["slap"].speed = directorScript.enemySpeed[type] * 0.8f;
			animation["stomp"].speed = directorScript.enemySpeed[type] * 0.8f;	
		}
	}
	
	public void Update () {
	}
	
	public void OnIdle() {
		animation.CrossFade("idle");
	}
	
	public void OnWalk() {
		animation.CrossFade("walk");
	}
	
	public void OnWalkUpdate() {
		animation.CrossFade("walk");
	}
	
	public void OnBeingHit() {
		animation.CrossFade("hit");
	}
	
	public void OnBackupUpdate() {
		animation.CrossFade("backup");
	}
	
	public void OnSlap() {		
		animation.CrossFade("slap");
	}
	
	public void OnStomp() {
		animation.CrossFade("stomp");
	}
}
