/*
 * Drives the player's character animations and turns Kill, Harvest and Scare input into attack,
 * harvest and scare states, which other components read through isAttacking, isCollecting and
 * isScaring. Start sets wrap modes, layers and speeds on named clips, with the speeds taken from
 * the Director's tweak values. Update then runs the input state machines each frame and broadcasts
 * SendMessage events such as OnAttack, OnHarvest and OnScare, handled by this and sibling
 * components. Messages about movement and hits, such as OnWalkUpdate or OnBeingHit, cross-fade to
 * the matching clip.
 */
using System;
using UnityEngine;

public class player_animation : MonoBehaviour
{
	public bool isAttacking;
	public bool isCollecting;
	public bool isScaring;
	public float secondsToScareEffect = 1;
	
	private float attackStartTime;
	private int attackType;
	private float scareStartTime;
	
	private player_movement MoveScript;
	private object controller;
	public Transform mixTransform;
	
	private director_tweak_vars directorScript; 
	
	public void  Start (){
		MoveScript = (player_movement)GetComponent(typeof(player_movement));
		directorScript = (director_tweak_vars)GameObject.Find("Director").GetComponent(typeof(director_tweak_vars));
		
		// Loop is the default, and one-shot clips are switched to Once so they stop at their end
		// instead of repeating.
		animation.wrapMode = WrapMode.Loop;
		animation["jumpstart"].wrapMode = WrapMode.Once;
		animation["jumpend"].wrapMode = WrapMode.Once;
		animation["slash"].wrapMode = WrapMode.Once;
		animation["quickslash"].wrapMode = WrapMode.Once;
		animation["stomped"].wrapMode = WrapMode.Once;
		animation["slapped"].wrapMode = WrapMode.Once;
		animation["shake"].wrapMode = WrapMode.Once;
		animation["scare"].wrapMode = WrapMode.Once;
		
		// A higher layer overrides lower ones while it plays, so jump, slash, hit and scare clips
		// take over from walk, idle and harvest at layer -1.
		animation["walk"].layer = -1;
		animation["idle"].layer = -1;
		animation["jumpstart"].layer = 3;
		animation["jumpmid"].layer = -1;
		animation["jumpend"].layer = 4;
		animation["slash"].layer = 2;
		animation["quickslash"].layer = 3;
		animation["stomped"].layer = 2;
		animation["slapped"].layer = 2;
		animation["shake"].layer = 3;
		animation["harvest"].layer = -1;
		animation["scare"].layer = 2;
		
		animation["walk"].speed = directorScript.playerSpeed*0.4f;
		// Hit clips play faster when playerBeingHitDelay is shorter. For example, a delay of 0.5
		// gives stomped a speed of 1/0.5*1.8 = 3.6 and slapped a speed of 1.8.
		animation["stomped"].speed = 1/directorScript.playerBeingHitDelay*1.8f;
		animation["slapped"].speed = 1/directorScript.playerBeingHitDelay*0.9f;
		
		// A copy of harvest is added under a new name and limited to the bones under mixTransform,
		// so harvesting plays on the upper body while walk or idle drive the rest.
		animation.AddClip( animation["harvest"].clip,"HarvestUpperBody");
		
		animation["HarvestUpperBody"].AddMixingTransform(mixTransform);
		animation.Stop();
		animation.Play("idle");
	}
	
	public void  Update (){
		// A new attack starts only when none is running and the player is not stunned, and its
		// start time is kept so Update can end it by elapsed time.
		if(Input.GetButtonDown("Kill") && !isAttacking && !MoveScript.isStunned)
		{
			attackStartTime = Time.time;
			attackType = 1;
			SendMessage("OnAttack",attackType,SendMessageOptions.DontRequireReceiver);
			isAttacking = true;
		}
		
		if(isAttacking)
		{
			// The attack ends on elapsed time measured against the clip length, not on the clip's
			// own state. For example, a 0.8 s slash clears isAttacking on the first frame at least
			// 0.8 s after the press.
			var attackTime = Time.time-attackStartTime;
			if(attackType == 1)
			{
				// During the attack, send a message to the player so that
				// it can detect collisions
				SendMessage("OnAttackUpdate",animation["slash"].time,SendMessageOptions.DontRequireReceiver);
				if(attackTime >= animation["slash"].length)
					isAttacking = false;
			}
			else if(attackType == 2)
			{
				SendMessage("OnAttackUpdate",animation["quickslash"].time,SendMessageOptions.DontRequireReceiver);
				if(attackTime >= animation["quickslash"].length)
					isAttacking = false;
			}
		}
		
		// Harvesting
		if(Input.GetButton("Harvest") && !isAttacking && !MoveScript.isStunned && !isScaring)
		{	
			// OnHarvest goes out once per hold, on its first frame, while OnHarvestUpdate goes out
			// every frame the button stays held.
			if(isCollecting == false)
				SendMessage("OnHarvest",SendMessageOptions.DontRequireReceiver);
				
			isCollecting = true;
			animation.CrossFade("HarvestUpperBody");
			SendMessage("OnHarvestUpdate",SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			// Releasing the button fades the upper-body harvest weight to 0 over 0.5 s instead of
			// cutting it off.
			animation.Blend("HarvestUpperBody", 0, 0.5f);
			isCollecting = false;
		}
		
		// Scaring
		if(Input.GetButtonDown("Scare") && !isAttacking && !MoveScript.isStunned && !isScaring && !MoveScript.isJumping)
		{
			// Unlike attacking and harvesting, a scare is also refused mid-jump.
			isScaring = true;
			scareStartTime = Time.time;
			SendMessage("OnScare",SendMessageOptions.DontRequireReceiver);
		}
		
		if(isScaring)
		{
			var scareTime = Time.time - scareStartTime;
			SendMessage("OnScareUpdate",animation["scare"].time,SendMessageOptions.DontRequireReceiver);
			// OnScareEnd is sent once, when elapsed time reaches the scare clip length.
			if(scareTime >= animation["scare"].length)
			{
				isScaring= false;
				SendMessage("OnScareEnd",SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	/// <summary>
	/// type[1] picks the reaction and type[0] scales the shake stun, so the array needs at least
	/// two entries, and the stun length is written into player_movement.stunDelay. With
	/// playerBeingHitDelay 2 and type[0] 5, a shake stuns for 2*5*0.1 = 1 s. A type-3 hit while
	/// airborne only cancels the actions below.
	/// </summary>
	public void  OnBeingHit (int[] type){
		if(type[1] == 1)
		{
			MoveScript.stunDelay = directorScript.playerBeingHitDelay;
			animation.CrossFade("stomped");
		}
		else if(type[1] == 3)
		{
			if(MoveScript.isGrounded) {
				MoveScript.stunDelay = directorScript.playerBeingHitDelay*type[0]*0.1f;
				animation.CrossFade("shake");
			}
		}
		else
		{
			MoveScript.stunDelay = directorScript.playerBeingHitDelay;
			animation.CrossFade("slapped");
		}
		
		// Stop the possible attacks if the player is hit during the action
		if(isScaring)
		{
			isScaring = false;
			SendMessage("OnScareEnd",SendMessageOptions.DontRequireReceiver);
		}
		
		// Slash, scare and harvest clips are stopped on any hit, but isAttacking is left for
		// Update to clear by time.
		animation.Stop("scare");
		animation.Stop("slash");
		animation.Stop("HarvestUpperBody"); // mix transform
	}			
	public void  OnIdleUpdate (){
		animation.CrossFade("idle");
	}
	
	public void  OnWalkUpdate (){
		animation.CrossFade("walk");
	}
	
	public void  OnAttack (object type){
		// type arrives boxed through SendMessage, so object.Equals compares the boxed int values.
		if(object.Equals(type, 1))
			animation.CrossFade("slash");
		else if(object.Equals(type, 2))
			animation.CrossFade("quickslash");
	}
	
	public void  OnJump (){
		animation.CrossFade("jumpstart");
	}
	
	public void  OnJumpUpdate (){
		animation.CrossFade("jumpmid");
	}
	
	public void  OnLand (){
		animation.CrossFade("jumpend");
	}
	
	public void  OnScare (){
		animation.CrossFade("scare");
	}
}
