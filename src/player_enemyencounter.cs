/*
 * Exposes values for enemy encounters: scare and attack radii, mostly copied from the Director,
 * whether a scare is in progress, and a counter that limits how many bullies may attack at once.
 * The scare state follows the OnScare and OnScareEnd messages sent by player_animation. While the
 * player is attacking, touching a collider named Enemy spawns a short-lived splatter.
 */
using System;
using UnityEngine;

public class player_enemyencounter : MonoBehaviour
{
	public float scareRadius=6;
	public float minAttackRadius;
	public float maxAttackRadius;
	public float idleRadius;
	
	public int maxBullyAttack;
	
	Rigidbody rigidBody;
	
	AudioClip soundHit;
	
	bool isScaring=false;
	bool isKilling=false;
	int curBullyCanAttack;
	
	public GameObject splater;
	
	private director_tweak_vars directorScript;
	private player_animation animScript;
	
	public void  Start (){
		directorScript = (director_tweak_vars)GameObject.Find("Director").GetComponent(typeof(director_tweak_vars));
		animScript = (player_animation)GetComponent(typeof(player_animation));
		scareRadius = directorScript.enemyScareRadius;
		minAttackRadius = 1.5f;
		maxAttackRadius = 1.8f;
		idleRadius = directorScript.enemyIdleRadius;
		maxBullyAttack = directorScript.enemyMaxBulliesToAttackAtATime;
		// curBullyCanAttack counts free attack slots. StartAttack takes one and EndAttack returns
		// one with no bounds check, so the count stays right only if each StartAttack has a
		// matching EndAttack. For example, a maximum of 2 lets CanAttack return true for two
		// concurrent attackers.
		curBullyCanAttack = maxBullyAttack;
		rigidBody = (Rigidbody)GetComponent(typeof(Rigidbody));
	}
	
	public void  Update (){
				
	}
	
	public bool  IsScaring (){
		return isScaring;
	}
	
	public bool  CanAttack (){
		return curBullyCanAttack>0;
	}
	
	public void  StartAttack (){
		curBullyCanAttack-=1;
	}
	
	public void  EndAttack (){
		curBullyCanAttack+=1;
	}
	
	public void  OnScare (){
		isScaring = true;
	}
	
	public void  OnScareEnd (){
		isScaring = false;
	}
	//PLAYER COLIDING WITH ENEMIES HERE
	public void  OnTriggerEnter ( Collider other  ){
		// The splatter appears only while attacking and only for colliders named exactly Enemy,
		// and each copy is destroyed after 0.5 s.
		if(animScript.isAttacking) {
			if(other.name == "Enemy"){
				UnityEngine.Object clone;
				clone = Instantiate(splater, other.gameObject.transform.position, Quaternion.identity);
				Destroy(clone,0.5f);
			}
		}
	}
}
