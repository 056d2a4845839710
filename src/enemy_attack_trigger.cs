/*
 * Opens a damage window for a slap or stomp attack and applies hits through trigger contacts.
 * enemy_movement calls SetBullyScript and SetType before Start, then starts and stops attacks. The
 * timer counts down from the clip's danger-end time, scaled by the bully's speed. Touching the
 * player sends OnBeingHit with damage and attack type. A stomp that meets the ground during its
 * danger window deals splash damage that falls off with distance.
 */
using UnityEngine;

public class enemy_attack_trigger : MonoBehaviour {
	private director_tweak_vars directorScript;
	private enemy_movement bullyScript;
	
	private float timer = 0.0f;

	private int type;

	private float stompStart = 2.16f;    //in seconds
	private float stompEnd = 2.44f;      //chekc events in animation click
	private float slapStart = 1.42f;
	private float slapEnd = 1.90f;
	
	private float stompDangerDuration;
	private float slapDangerDuration;
	
	private float curDangerDuration;
	private int attackType = 0;
	private float stompDamageRange;
	
	public enemy_attack_trigger() {
		// At clip speed 1, a stomp is dangerous for 0.28 seconds and a slap for 0.48.
		stompDangerDuration = stompEnd-stompStart;
		slapDangerDuration = slapEnd-slapStart;
	}
	
	public void SetType(int strength) {
		type = strength;
	}
	
	public void Start() {
		directorScript = GameObject.Find("Director").GetComponent<director_tweak_vars>();
		
		damagePacket = new int[2];
		stompDamageRange = directorScript.enemyStompDamageRange[type];
	}
	
	public void OnDrawGizmos() {
		if (bullyScript)
			Gizmos.DrawSphere(bullyScript.transform.position + bullyScript.transform.forward*1.6f,0.1f);
	}
	
	public void Update () {
		timer -= Time.deltaTime;
	}
	
	public int[] damagePacket;  //damage and type of attack
	//the type is there so that the player_health script can differentiate between
	//a stomp damage and a slap damage (stomp damage cannot be blocked)
	/*
		1 for stomp
		2 for slap
		3for stomprange
	*/
	public void OnTriggerEnter(Collider other) {
		// A timer at or below zero means no attack is running or its hit has already landed.
		if (timer <= 0)
			return;
		if (other.name == "Player") {  //near
			damagePacket[0] = (int)directorScript.enemyDamageDone[type];
			damagePacket[1] = attackType;
			other.SendMessage("OnBeingHit",damagePacket);
			// Setting the timer negative here stops one attack from hitting the player twice.
			timer = -1;

			if (attackType == 1) {
				if (bullyScript)
					bullyScript.gameObject.SendMessage("OnShake");
				GameObject.Find("Main Camera").SendMessage("Shake", 1f);
			}
			else if (attackType == 2)  {
				if (bullyScript)
					bullyScript.gameObject.SendMessage("OnWoosh");
			}
		}
		else if (other.name == "SchoolYard_Ground_Geo" && attackType == 1 && timer < curDangerDuration) 
		{
			if (bullyScript)
					bullyScript.gameObject.SendMessage("OnShake");

			Vector3 bullyLoc = bullyScript.transform.position+bullyScript.transform.forward*1.6f;
			bullyLoc.y = bullyScript.target.transform.position.y;
			float dist = (bullyScript.target.transform.position-bullyLoc).magnitude;
			if (dist < stompDamageRange) {
				damagePacket[1] = 3;
				// Damage falls off linearly: with base damage 10, range 4 and distance 1, it is 10
				// × 0.75 = 7.5, truncated to 7.
				damagePacket[0] = (int)(directorScript.enemyDamageDone[type]*(1-(dist/stompDamageRange)));
				GameObject.Find("Player").SendMessage("OnBeingHit",damagePacket);
				GameObject.Find("Main Camera").SendMessage("Shake", 1-(dist/stompDamageRange));
			}
			timer = -1; //to stop multiple attacks in single leap
			
		}
	}
	
	public void SetBullyScript(enemy_movement script) {
		bullyScript = script;
	}
	
	public void StartAttackSlap() {
		// Both values are divided by the bully's speed, so at speed 2 the slap window closes after
		// 0.95 seconds and its dangerous part is the last 0.24.
		timer = (slapStart+slapDangerDuration) * 1/bullyScript.speed;
		curDangerDuration = slapDangerDuration * 1/bullyScript.speed;
		attackType = 2;
	}
	public void StartAttackStomp() {
		timer = (stompStart+stompDangerDuration) * 1/bullyScript.speed;
		curDangerDuration = stompDangerDuration * 1/bullyScript.speed;
		attackType = 1;
	}
	public void StopAttack() {
		timer = -1.0f;
		attackType = 0;
	}
}
