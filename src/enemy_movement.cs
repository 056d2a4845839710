using UnityEngine;

public class enemy_movement : MonoBehaviour {
	/// <summary>
	/// Vision and detour casts only see colliders on layer 9.
	/// </summary>
	private int AI_COLLIDER_MASK  = 1 << 9;

	//links to other objects
	public GameObject target;
	public GameObject Ragdoll;

	//tweak variables
	public float speed;
	public int numHitPoints;
	public float turnSpeed = 10.0f;
	public int type;
		
	public int DIE_FORCE = 100;
	private float TURN_SPEED;
	
	private State state;
	
	private float timer = 0.0f;
	private Rigidbody rigidBody;
	private player_enemyencounter playerScript;
	private int hitPoints;
	private director_tweak_vars directorScript = null;

	public float AI_INTERVAL = 1.0f;
	public float angularInterval = 10;
	private float ANGULAR_INTERVAL;
	private Vector3 intermediateTarget;
	private Ray curRay;
	
	private UnityScript.Lang.Array targetList = new UnityScript.Lang.Array();
	//for wandering
	private float wanderRadius = 3.0f;
	private float wanderDistance = 30.0f;
	private float wanderJitter = 0.1f;
	private Vector3 wanderTarget;

	private Vector3 turnTarget = new Vector3(0,0,0);
	private float WANDER_TURN_INTERVAL = 5.0f;
	private float WANDER_TURN_INTERVAL_JITTER = 2.0f;  //making sure they don't exactly
												  //turns on the same interval
	
	private enemy_attack_trigger slapScript;
	private enemy_attack_trigger stompScript;
	
	/// <summary>
	/// Taken from the fields as set on the object; 10 degrees becomes about 0.1745 radians per
	/// search step.
	/// </summary>
	public void Awake() {
		TURN_SPEED = turnSpeed;
		ANGULAR_INTERVAL = angularInterval * Mathf.Deg2Rad;
	}
	
	public void SetType(int strength) {
		type = strength;
	}
	
	/// <summary>
	/// Per-type tuning is read here, so SetType must run before Start.
	/// </summary>
	public void Start () {
		directorScript = GameObject.Find("Director").GetComponent<director_tweak_vars>();
		speed = directorScript.enemySpeed[type];
		numHitPoints = (int)directorScript.enemyNoOfHitsTakenToKill[type];
		DIE_FORCE = directorScript.enemyAddedForceOnKill;
		minDelayBetweenAttack = directorScript.enemyMinDelayBetweenAttacks[type];
		maxDelayBetweenAttack = directorScript.enemyMaxDelayBetweenAttacks[type];
		
		SetState(State.WAYPOINTS);
		
		if (target)	
			playerScript = target.transform.GetComponent<player_enemyencounter>();
			
		hitPoints = numHitPoints;	
		
		Vector3 lastTarget = target ? target.transform.position : Vector3.zero;
		
		float randomize = Random.Range(0.0f,AI_INTERVAL);
		
		//set the attack scripts for the two attack points
		enemy_attack_trigger[] attackScripts = GetComponentsInChildren<enemy_attack_trigger>();
		foreach (enemy_attack_trigger script in attackScripts) {
			script.SetBullyScript(GetComponent<enemy_movement>());
			// Triggers are matched by exact joint name; any other enemy_attack_trigger child gets
			// the bully but no role.
			if (script.name == "Bully_For_Animating1:R_Wrist_Jnt") {
				slapScript = script;
				slapScript.SetType(type);
			}
			else if (script.name=="Bully_For_Animating1:L_Ball_Jnt") {
				stompScript = script;
				stompScript.SetType(type);
			}
		}
	}
	
	/* extra variables for searching mode */
	private float minDelayBetweenAttack;
	private float maxDelayBetweenAttack;
	
	public void Update () {
		timer -= Time.deltaTime;
		
		if (target) {
		
		
		//CALCULATE DISTANCE <for sheer code reusability>
		Vector3 offsetFromTarget = transform.position - target.transform.position;
		offsetFromTarget.y = 0;
		float distance = offsetFromTarget.magnitude;
        
        
        //IF THE PLAYER IS DEAD
		if (target.GetComponent<player_movement>().hasFailed)
			SetState(State.WANDER);
		//IF THE PLAYER HAS STARTED
		if (target.GetComponent<player_movement>().hasStarted)
			SetState(State.IDLE);
			
		switch(state) {

		//CASE WAYPOINTS ////////////////////////////////////////////////////////////////////
		case State.WAYPOINTS :
			// Waypoints are taken in order and dropped once within 0.2 units horizontally; an
			// empty list leads to WANDER.
			if (targetList.length>0) {
				FaceTarget((Vector3)targetList[0]);
				transform.Translate(0,0, speed * Time.deltaTime);
				Vector3 toWaypoint = (Vector3)targetList[0]-transform.position;
				toWaypoint.y = 0.0f;
				if (toWaypoint.magnitude < 0.2f) {
					targetList.RemoveAt(0);
				}
			}
			else {
				SetState(State.WANDER);
			}
			break;
		//CASE WANDER ////////////////////////////////////////////////////////////////////
		case State.WANDER:
			// A turn starts when the timer runs out or something lies within 2 units ahead; a zero
			// turnTarget means no turn is in progress.
			if (timer<=0.0f || Physics.Raycast(transform.position,transform.forward,2)) {
				if (turnTarget.magnitude == 0.0f) {
				//randomize turnTarget
					float rand = Random.Range(0.0f,Mathf.PI*2);
					turnTarget = new Vector3(Mathf.Cos(rand)*3,0,Mathf.Sin(rand)*3);
				}
				FaceTarget(turnTarget + transform.position);
				// The turn ends once turnTarget is no longer more than 0.1 to the right, and the
				// next turn is due in 3 to 7 seconds.
				if (Vector3.Dot(transform.right,turnTarget)<0.1f) {
					turnTarget.x = turnTarget.z = 0;
					timer = WANDER_TURN_INTERVAL + Random.Range(WANDER_TURN_INTERVAL_JITTER * -1, WANDER_TURN_INTERVAL_JITTER);
				}
			}
			else {
				//JITTER
				wanderTarget.x = Random.Range(wanderJitter * -1, wanderJitter);
				wanderTarget.z = Random.Range(wanderJitter * -1, wanderJitter);
				wanderTarget.Normalize();
				wanderTarget *= wanderRadius;
			
				FaceTarget(transform.position + transform.forward*wanderDistance + wanderTarget);
			}
			
			transform.Translate(0,0,speed*Time.deltaTime);
			
			//SEE IF THE ENEMY HAS SEEN THE PLAYER			
			if (distance < playerScript.idleRadius) {
				if (CanSeePlayer())
					SetState(State.NORMAL);
				else
					SetState(State.SEARCH);
			}	
			break;
			
		//CASE IDLE////////////////////////////////////////////////////////////////////	
		case State.IDLE:
			if (timer<=0.0f)
				SetState(State.WANDER);
			FaceTarget(target.transform.position);
			break;
			
		//CASE SEARCH////////////////////////////////////////////////////////////////////	
		case State.SEARCH:
			if (distance > playerScript.idleRadius)
				SetState(State.WANDER);
			else if (CanSeePlayer())
				SetState(State.NORMAL);
			else {
			// A new detour point is picked every AI_INTERVAL seconds while the player stays out of
			// sight.
			if (timer <= 0.0f) {
				intermediateTarget = FindIntermediateTarget(target);
				//select  a new intermediate target
				timer = AI_INTERVAL;
				}
			Debug.DrawRay(curRay.origin, curRay.direction*10, Color.green);
			FaceTarget(intermediateTarget);
			transform.Translate(0,0,speed*Time.deltaTime);
			SendMessage("OnWalkUpdate");
			}//search
			break;
			
		//CASE NORMAL////////////////////////////////////////////////////////////////////	
		case State.NORMAL:
			FaceTarget(target.transform.position);
			//attack minimum radius logic
			float minAttackRadius = playerScript.minAttackRadius;
			//attack maximum radius logic
			float maxAttackRadius = playerScript.maxAttackRadius;
			//whether player's scaring
			bool scaring = playerScript.IsScaring();
			//AND CAN PLAYER ATTACK  NOTE: CanAttack() checks if the bully is actually attacking
			bool canPlayer = Vector3.Dot(target.transform.position-transform.position,transform.right) < 0.2f;
			
			// A scaring player pushes both radii out and keeps the bully from starting an attack.
			if (scaring) {
				minAttackRadius += playerScript.scareRadius;
				maxAttackRadius += playerScript.scareRadius;
			}
			//ATTACK MIN RADIUS LOGIC
            if (distance < minAttackRadius) {
            	//just move back
            	transform.Translate(0,0,speed*-1*0.5f * Time.deltaTime);
            	
            	SendMessage("OnBackupUpdate", SendMessageOptions.DontRequireReceiver);
            	//ensure that the bully isn't already attacking
				if (timer <= 0.0f && !scaring) {
					if (canPlayer && playerScript.CanAttack()) {
						SetState(State.ATTACK);
					}
				}
			}
			else if (distance > maxAttackRadius) {
				//IF THE TARGET OBJECT IS TO THE FRONT
				if (!Physics.Raycast(transform.position,transform.forward,1)) {
					// Each probe looks 1 unit: move forward if that is free, otherwise sidestep
					// right, then left, at half speed.
					transform.Translate(0,0,speed*Time.deltaTime);
					SendMessage("OnWalkUpdate");
				}
				//ELSE IF THE TARGET OBJECT IS TO THE RIGHT
				else if (!Physics.Raycast(transform.position,transform.right,1)) {
					transform.Translate(speed*0.5f*Time.deltaTime,0,0);
					animation.CrossFade("idle");
				}
				//ELSE IF THE TARGET OBJECT IS TO THE LEFT
				else if (!Physics.Raycast(transform.position,-transform.right,1)) {
					transform.Translate(speed*-1*0.5f*Time.deltaTime,0,0);
					animation.CrossFade("idle");
				}
				else
				{
					animation.CrossFade("idle");
				}
			}
			else {
					animation.CrossFade("idle");
	            	//ensure that the bully isn't already attacking
					if (timer <= 0.0f && !scaring)
						if (playerScript.CanAttack()) {
							SetState(State.ATTACK);
						}
			}
			if (distance > playerScript.idleRadius) {
				SetState(State.WANDER);
			}
			else if (!CanSeePlayer())
				SetState(State.SEARCH);
			//normal
			break;
			
		//CASE ATTACK////////////////////////////////////////////////////////////////////
		case State.ATTACK:
			// Relies on slap and stomp being set to play once in enemy_animation.
			if (!(animation.IsPlaying("slap") || animation.IsPlaying("stomp")))
				SetState(State.NORMAL);
			//attack
			break;
			
		//CASE HIT////////////////////////////////////////////////////////////////////
		case State.HIT:
			if (!animation.IsPlaying("hit"))
				SetState(State.NORMAL);
			break;
			
		}//end switch
		}//if (target)
	}
	
	public void AddWaypoint(Vector3 destination) {
		targetList.Add(destination);
	}
	
	/// <summary>
	/// Only the hit that brings hitPoints to exactly zero returns true; every hit also restarts
	/// HIT.
	/// </summary>
	public bool Hit() {
		SetState(State.HIT);
		hitPoints--;
		if (hitPoints == 0)
			return true;
		else
			return false;
	}
	
	public void Kill() {	
		directorScript.DecNumBullies();
		animation.Stop();//leave it on ground		
		//instantiate ragadoll at the same place
		GameObject ragdoll = (GameObject)Instantiate(Ragdoll);
		ragdoll.transform.position = transform.position;
		ragdoll.transform.rotation = transform.rotation;
		
		//pass over material
		ragdoll.transform.GetComponentInChildren<SkinnedMeshRenderer>().material.mainTexture = 
			GetComponentInChildren<SkinnedMeshRenderer>().material.mainTexture;
			
		//makes sure all joints are at their orders
		CharacterJoint[] origJoints = gameObject.GetComponentsInChildren<CharacterJoint>();
		CharacterJoint[] newJoints = ragdoll.GetComponentsInChildren<CharacterJoint>();
		// The pose is copied by index, so both hierarchies must list their joints in the same
		// order and the ragdoll needs at least as many.
		for(int i=0;i<origJoints.Length;i++)
			newJoints[i].transform.localRotation = origJoints[i].transform.localRotation;
			
		//destroy the original			
		Destroy(gameObject);
		
		
		
		//ragdoll is created... now add a force to it
		Rigidbody[] rigidBodies = ragdoll.GetComponentsInChildren<Rigidbody>();
		// Destroy takes effect at the end of the frame, so transform is still readable here; every
		// body part gets the same impulse away from the player.
		Vector3 direction = transform.position - target.transform.position;
		foreach (Rigidbody body in rigidBodies) {
			body.AddForce(direction.normalized * DIE_FORCE,ForceMode.Impulse); //it's actually just a multiplication factor
		}
	}
	
	public Vector3 FindIntermediateTarget(GameObject player) {
		RaycastHit hit;
		// With no collider on layer 9 between the bully and the player, this returns the world
		// origin.
		if (!Physics.Linecast(transform.position, player.transform.position, out hit, AI_COLLIDER_MASK)) {
			Debug.Log("Bug in enemy_movement.FindIntermediateTarget() : There is no collision to player");
			return new Vector3(0,0,0);
		}//if the linecast is false, means the player is not around
		float orginalDistance = hit.distance;
			
		//check the angle difference between the target and the line to the player
		Vector3 direction;
		direction = player.transform.position - transform.position;
		direction.y = 0;
		direction.Normalize();
		curRay = new Ray(transform.position, direction);
			
		int angleOffset;
		// The sweep direction depends on which side of the bully the player lies.
		if (Vector3.Dot(direction, transform.right) < 0)
			angleOffset = -1;
		else
			angleOffset = 1;
		
		//rotate the ray step by step until it finds a free way
		Vector3 intermediateTarget = Vector3.zero;
		// Up to 100 steps of ANGULAR_INTERVAL; the first free direction gives a point 5 units out,
		// and if every step is blocked the result is Vector3.zero.
		for(int stepsLeft = 100; stepsLeft>0; stepsLeft--) {
			float oldX = curRay.direction.x;
			float oldZ = curRay.direction.z;
			Vector3 rotated = curRay.direction;
			rotated.x = oldX * Mathf.Cos((ANGULAR_INTERVAL)*angleOffset) - oldZ*Mathf.Sin((ANGULAR_INTERVAL)*angleOffset);
			curRay.direction = rotated;
			rotated = curRay.direction;
			rotated.z = oldZ * Mathf.Cos((ANGULAR_INTERVAL)*angleOffset) + oldX*Mathf.Sin((ANGULAR_INTERVAL)*angleOffset);
			curRay.direction = rotated;
			// A step is blocked if a hit lies within the last distance plus 5; that hit becomes
			// the new reference distance.
			if (Physics.Raycast(curRay,out hit,orginalDistance + 10,AI_COLLIDER_MASK) && hit.distance <= orginalDistance + 5) {
				orginalDistance = hit.distance;
			} //record the orginalDistance while were checking...
			else {//will assume if angle is large enough, they won't find anything
				intermediateTarget = curRay.GetPoint(5);				
				break;
			}
		}

		return intermediateTarget;
	}
	
	public bool CanSeePlayer() {
		if (target)
			return !Physics.Linecast(transform.position, target.transform.position, AI_COLLIDER_MASK);
		return false;
	}
	
	/// <summary>
	/// Cleanup for the old state runs before setup for the new one, even when both states are the
	/// same.
	/// </summary>
	public void SetState(State wanted) {
		//CLEANUPS////////////////////////////////////////////////////////////////////
			switch(state) {
			case State.WAYPOINTS :
				animation.CrossFade("idle");
				break;
			case State.IDLE :
				//short break
				timer = Random.Range(0.0f,0.5f);
				break;
			case State.WANDER :
			case State.SEARCH :
			case State.NORMAL :
				break;
			case State.ATTACK :
				// Undoes the kinematic flag a stomp sets, and stops both triggers so no late hit
				// lands.
				playerScript.EndAttack();
				GetComponent<Rigidbody>().isKinematic = false;
				slapScript.StopAttack();
				stompScript.StopAttack();
				break;
			case State.HIT :
				animation.Stop("slap");
				animation.Stop("stomp");
				break;
			}
			
		//PREPARATIONS////////////////////////////////////////////////////////////////////	
			switch (wanted) {
			case State.WAYPOINTS :
				SendMessage("OnWalk", SendMessageOptions.DontRequireReceiver);
				break;
			case State.IDLE :
				SendMessage("OnIdle", SendMessageOptions.DontRequireReceiver);
				break;
			case State.WANDER :
				wanderTarget = transform.forward;
				wanderTarget.y = 0;
				timer = WANDER_TURN_INTERVAL + Random.Range(WANDER_TURN_INTERVAL_JITTER * -1, WANDER_TURN_INTERVAL_JITTER);
				SendMessage("OnWalk", SendMessageOptions.DontRequireReceiver);
				break;
			case State.SEARCH :
				intermediateTarget = FindIntermediateTarget(target);
				timer = AI_INTERVAL;
				break;
			case State.NORMAL :
				timer = Random.Range(minDelayBetweenAttack,maxDelayBetweenAttack);	
				break;
			case State.ATTACK :
				playerScript.StartAttack();
				// Slap and stomp have even odds; a stomp keeps the body kinematic until ATTACK
				// ends.
				if (Random.Range(0.0f,1.0f)<0.5f) {
					SendMessage("OnSlap", SendMessageOptions.DontRequireReceiver);
					slapScript.StartAttackSlap();
				}
				else {
					SendMessage("OnStomp", SendMessageOptions.DontRequireReceiver);
					stompScript.StartAttackStomp();
					GetComponent<Rigidbody>().isKinematic = true;
				}
				break;
			case State.HIT :
				SendMessage("OnBeingHit", SendMessageOptions.DontRequireReceiver);
				break;
			}//end of switch
		state = wanted;

	}
	
	public void FaceTarget(Vector3 curTarget) {
		// Forward turns toward the target by a fraction of deltaTime times TURN_SPEED, about 0.17
		// at 60 fps; only the yaw of the result is applied.
		Vector3 delta = Vector3.Slerp(transform.forward, curTarget - transform.position, Time.deltaTime * TURN_SPEED);
		Vector3 localTarget = transform.InverseTransformPoint(delta + transform.position);
		float angle = Mathf.Atan2(localTarget.x, localTarget.z) * Mathf.Rad2Deg;
		transform.Rotate(0, angle,0);
	}
}
