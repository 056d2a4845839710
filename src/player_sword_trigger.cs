/*
 * Reacts when this trigger collider touches an object named Enemy while the Player's animation
 * reports an attack. It emits blood and calls the enemy's Hit. A true result counts as a kill: it
 * sends OnKillEnemy upward, spawns a splat and calls Kill; otherwise it sends OnHitEnemy.
 * SendMessageUpwards reaches this object and its parents, where handlers such as player_sound's
 * may pick the messages up.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class player_sword_trigger : MonoBehaviour
{
	private AudioClip soundHit;
	private player_animation AnimationScript;
	public GameObject splat;
	public ParticleEmitter bloodEmitter;
	
	public player_sword_trigger() : base()
	{
	}
	
	public virtual void Start()
	{
		// The attack flag is read from the object named Player, not from a parent of this trigger.
		this.AnimationScript = (player_animation)GameObject.Find("Player").GetComponent(typeof(player_animation));
	}
	
	public virtual void OnTriggerEnter(Collider other)
	{
		// Only the exact name Enemy matches. A clone keeps Unity's "(Clone)" suffix unless it is
		// renamed.
		if (other.name == "Enemy" && this.AnimationScript.isAttacking)
		{
			this.bloodEmitter.Emit(30);
			// Hit's return value, converted to bool, decides between a kill and a plain hit.
			if (RuntimeServices.ToBool(RuntimeServices.Invoke(((enemy_movement)other.GetComponent(typeof(enemy_movement))), "Hit", new object[0])))
			{
				SendMessageUpwards("OnKillEnemy", RuntimeServices.GetProperty(((enemy_movement)other.GetComponent(typeof(enemy_movement))), "type"), SendMessageOptions.DontRequireReceiver);
				UnityEngine.Object splatInstance = UnityEngine.Object.Instantiate(this.splat, other.gameObject.transform.position, Quaternion.identity);
				// The splat is removed half a second after it appears.
				UnityEngine.Object.Destroy(splatInstance, 0.5f);
				// Kill runs after the splat has been placed at the enemy's position.
				UnityScript.Lang.UnityRuntimeServices.Invoke(((enemy_movement)other.GetComponent(typeof(enemy_movement))), "Kill", new object[0], typeof(MonoBehaviour));
			}
			else
			{
				SendMessageUpwards("OnHitEnemy", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	public virtual void Main()
	{
	}
}
