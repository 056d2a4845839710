/*
 * Tracks the player's blood total and kill counts per enemy type. Blood rises when particles hit
 * the player while player_animation reports harvesting, capped at the Director's win threshold,
 * and falls by hit damage, floored at 0. OnFinish spawns a copy of scoreHolder named ScoreHolder.
 */
using System;
using UnityEngine;

public class player_bloodpoints : MonoBehaviour
{
	public int kills1 = 0;
	public int kills2 = 0;
	public int kills3 = 0;
	public float blood = 0;
	public float bloodPerParticleCollected = 10;
	public float fullBloodPoints = 100;//these are to be overwritten by director vars
	
	float lastGather;
	public float secondsAcceptableBetweenGathers = 0.3f;
	
	private director_tweak_vars directorScript; 
	private player_animation AnimScript;
	
	public GameObject scoreHolder;
	public void  Start (){
		AnimScript = (player_animation)GetComponent(typeof(player_animation));
		directorScript = (director_tweak_vars)GameObject.Find("Director").GetComponent(typeof(director_tweak_vars));
		bloodPerParticleCollected = directorScript.teddyBloodPerParticleCollected;
		fullBloodPoints = directorScript.teddybloodPointsNeededToWin;
	}
	
	public void  OnKillEnemy (object type){
		if(object.Equals(type, 0)) {
			kills1+=1;
		} else if(object.Equals(type, 1)) {
			kills2+=1;
		} else if(object.Equals(type, 2)) {
			kills3+=1;
		}
	}
	
	public void  OnHarvest (){
		lastGather = Time.time;
	}
	
	public void  OnBeingHit (int[] damage){
		// For example, blood 15 with damage 20 gives 0 rather than -5, and damage exactly equal to
		// blood also lands on 0.
		if(blood-damage[0]>0)
			blood-=damage[0];
		else
			blood = 0;
	}
	
	public void  OnParticleCollision (GameObject other){
		// lastGather works as a cooldown. After each gain it is pushed
		// secondsAcceptableBetweenGathers ahead, so with 0.3 at most one gain counts per 0.3 s,
		// and OnHarvest resets it to now so the first particle of a hold counts.
		if(AnimScript.isCollecting == true && lastGather <= Time.time){
			if(blood+bloodPerParticleCollected<=fullBloodPoints)
				blood+=bloodPerParticleCollected;
			else
				blood = fullBloodPoints;
				
			SendMessage("OnHitBlood");	
			lastGather = Time.time + secondsAcceptableBetweenGathers;
		}
	}
	
	public void OnFinish(){		
		GameObject clone = Instantiate(scoreHolder) as GameObject;
		clone.name = "ScoreHolder";
	}
}
