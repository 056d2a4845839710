/*
 * Moves the player each frame with a CharacterController in a camera-relative direction, handling
 * jumping, gravity, stuns and hard position limits. Update first clamps the position to fixed
 * bounds, then sets speed from the stun and scare states, applies jump and gravity, moves the
 * controller and reads isGrounded from its collision flags. State changes go out through
 * SendMessage (OnJump, OnJumpUpdate, OnLand, OnWalkUpdate, OnIdle, OnIdleUpdate), several of which
 * player_animation turns into clips. Awake loads speed, jump speed and stun length from the
 * Director.
 */
using UnityEngine;

[RequireComponent (typeof(CharacterController))]
public class player_movement : MonoBehaviour
{
	public float speed = 3;
	
	public float jumpSpeed = 8;
	public float gravity = 20;
	
	public float smoothSpeed = 10;
	public float smoothDirection = 10;
	
	public bool canJump = true;
	
	public float walkThreshold = 0.1f;
	
	Vector3 moveDirection;
	float verticalSpeed;
	float moveSpeed;
	
	public bool isGrounded;
	public bool isJumping;
	public bool isIdle;
	public bool hasFailed;
	public bool hasStarted = true;
	public bool isStunned;
	float stunStartTime;
	public float stunDelay = 2f;
	
	
	private director_tweak_vars directorScript; 
	private player_animation animScript;
	
	float targetAngle;
	
	public void  Awake (){
		
		// moveDirection starts as the object's forward, so the first frames face that way before
		// any input arrives.
		moveDirection = transform.TransformDirection(Vector3.forward);
		
		directorScript = (director_tweak_vars)GameObject.Find("Director").GetComponent(typeof(director_tweak_vars));
		speed = directorScript.playerSpeed;
		jumpSpeed = directorScript.playerJumpSpeed;
		stunDelay = directorScript.playerBeingHitDelay;
		animScript = (player_animation)GetComponent(typeof(player_animation));
		// Two seconds after Awake, OnNotStarted clears hasStarted.
		Invoke("OnNotStarted",2);
	}
	
	
	public void  UpdateSmoothedMovementDirection (){
		
		Transform cameraTransform = Camera.main.transform;
		// Forward vector relative to the camera along the x-z plane	
		Vector3 forward = cameraTransform.TransformDirection(Vector3.forward);
		forward.y = 0;
		forward = forward.normalized;
		
		// Right vector relative to the camera
		// Always orthogonal to the forward vector
		Vector3 right = new Vector3(forward.z, 0, -forward.x);
		Vector3 targetDirection = Input.GetAxis("Horizontal") * right + Input.GetAxis("Vertical") * forward;
		
		if(targetDirection != Vector3.zero)
		{
			// Direction eases toward the input at smoothDirection per second and is renormalised.
			// With no input the last direction is kept, so the player keeps facing it.
			moveDirection = Vector3.Lerp(moveDirection, targetDirection, smoothDirection * Time.deltaTime);
			moveDirection = moveDirection.normalized;
		}
		
		var curSmooth = smoothSpeed * Time.deltaTime;
		
		// In the air, speed changes half as fast, which makes mid-jump steering slower.
		if(isGrounded == false) curSmooth*=0.5f;
		
		// Target speed is input magnitude times speed. Full diagonal input gives a magnitude of
		// about 1.41, so speed can reach 1.41*speed.
		moveSpeed = Mathf.Lerp(moveSpeed, targetDirection.magnitude*speed, curSmooth);
	}

	public void Update(){
		
		// Position is clamped to x in [-66, 66] and z in [-26.5, 26.5] before any movement this
		// frame.
		if((transform).position.x < (66*-1)){
			(transform).position = new Vector3( (66*-1), (transform).position.y, (transform).position.z);
		}
		
		if((transform).position.x > 66){
			(transform).position = new Vector3( 66, (transform).position.y, (transform).position.z);
		}
		
		if((transform).position.z < (26.5f*-1)){
			(transform).position = new Vector3( (transform).position.x, (transform).position.y, (26.5f*-1));
		}
		
		if((transform).position.z > 26.5f){
			(transform).position = new Vector3( (transform).position.x, (transform).position.y, 26.5f);
		}
//CABINET		
		if((transform).position.x < (64.87605f*-1)){
			// Two narrow strips push the player back out. One applies when x is below -64.87605
			// while z is between 15.93383 and 18.50845, and the other when z is below -23.15333
			// while x is between -1.206846 and 0.9929994.
			if((transform).position.z > 15.93383f){
			if((transform).position.z < 18.50845f){
			(transform).position = new Vector3( (64.87605f*-1), (transform).position.y, (transform).position.z);
			}
			}
		}
		
		if((transform).position.z < (23.15333f*-1)){
			if((transform).position.x < 0.9929994f){
			if((transform).position.x > (1.206846f*-1)){
			(transform).position = new Vector3( (transform).position.x, (transform).position.y, (23.15333f*-1));
			}
			}
		}
//STAIR BOX		
		Vector3 curCubeLocation = new Vector3(25.72924f,3.339405f,3.774205f);
		// Below height 3.339405, two rules keep the player out of a box. The first pushes x to the
		// pedestal x + 0.2 inside a 0.4-wide band around it, and the second pushes z to the cube z
		// + 0.2 inside a 0.2-deep band in front of it.
		Vector3 curTedPedestalLocation = new Vector3(24.27268f,3.339405f,5.159105f);//T.pedestal
		if( transform.position.x < (curTedPedestalLocation.x+0.2f) && 
		    	transform.position.x > (curTedPedestalLocation.x-0.2f) &&
		    	transform.position.z > (curCubeLocation.z-0.2f) && 
		    	transform.position.z < (curTedPedestalLocation.z) &&
		    	transform.position.y < curCubeLocation.y ) {
			transform.position = new Vector3( (curTedPedestalLocation.x+0.2f), (transform.position.y), (transform.position.z) );
		}
		
		if( transform.position.z < (curCubeLocation.z+0.2f) && 
		    	transform.position.z > curCubeLocation.z &&
		    	transform.position.x > curTedPedestalLocation.x && 
		    	transform.position.x < curCubeLocation.x &&
		    	transform.position.y < curCubeLocation.y) {
			transform.position = new Vector3( (transform.position.x), (transform.position.y), (curCubeLocation.z+0.2f) );
		}

		// There are three cases. Free movement updates direction and speed, scaring zeroes speed
		// and blocks jumping, and otherwise the player is stunned, with speed 0 until
		// stunStartTime + stunDelay passes. Since isStunned is rechecked only in that last branch,
		// a stun cannot expire while isScaring is true.
		if( isStunned == false && animScript.isScaring == false) {
			// Forward vector relative to the camera along the x-z plane	
			UpdateSmoothedMovementDirection();
		canJump = true;
		}
		else if(animScript.isScaring == true) {
			moveSpeed = 0;
			canJump = false;
		}else {
			if(Time.time >= stunStartTime+stunDelay) isStunned = false;
			else isStunned = true;
			moveSpeed = 0;
			canJump = false;
		}
		
		if(isGrounded) {
			// Vertical speed resets to 0 on the ground, but gravity is still subtracted below, so
			// each grounded frame pushes slightly downward and keeps CollidedBelow set.
			verticalSpeed = 0.0f;
			if(canJump && Input.GetButtonDown("Jump")) {
				verticalSpeed = jumpSpeed;
				// OnJump fires only at the start of a new jump, not on repeated presses.
				if(isJumping == false)
					SendMessage("OnJump",SendMessageOptions.DontRequireReceiver);
				
				isJumping = true;
			}
		} else
			SendMessage("OnJumpUpdate",SendMessageOptions.DontRequireReceiver);
		// Apply gravity
		verticalSpeed -= gravity * Time.deltaTime;
		
		// Calculate actual motion
		var movement = moveDirection * moveSpeed + new Vector3 (0, verticalSpeed, 0);
		movement *= Time.deltaTime;
		
		transform.rotation = Quaternion.LookRotation(moveDirection);
		CharacterController controller = (CharacterController)GetComponent(typeof(CharacterController));
		// isGrounded comes from this move, so the next frame's jump and landing checks use this
		// frame's contact.
		CollisionFlags collisionFlags = controller.Move(movement);
		
		isGrounded = (collisionFlags & CollisionFlags.CollidedBelow) != 0;
		
		// Walk and idle events are held back while jumping, attacking or scaring. OnIdle fires
		// once on becoming idle, and OnIdleUpdate fires every idle frame.
		if(isJumping == false && animScript.isAttacking == false && animScript.isScaring == false)	
			if(moveSpeed > walkThreshold) 
			{
				SendMessage("OnWalkUpdate",SendMessageOptions.DontRequireReceiver);
				isIdle = false;
			}
			else
			{
				if(isIdle == false)
				{
					SendMessage("OnIdle",SendMessageOptions.DontRequireReceiver);
					isIdle = true;
				}
				
				SendMessage("OnIdleUpdate",SendMessageOptions.DontRequireReceiver);
			}
		else
			isIdle = false;
			
		// Landing is detected on the first grounded frame after a jump, which clears isJumping and
		// sends OnLand.
		if(isGrounded && isJumping) {
			isJumping = false;
			SendMessage("OnLand",SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public float GetSpeed (){
		return moveSpeed;
	}
	
	public bool IsJumping (){
		return isJumping;
	}
	
	public Vector3 GetDirection (){
		return moveDirection;
	}

	/// <summary>
	/// A hit starts a stun only when grounded, and its length is whatever stunDelay holds at that
	/// moment.
	/// </summary>
	public void OnBeingHit (){
		if(isGrounded) {
			stunStartTime = Time.time;
			isStunned = true;
		}
	}
	
	public void OnFailed (){
		// Starting the stun 100 s ahead keeps Time.time below stunStartTime + stunDelay for over
		// 100 s, so the player stays frozen.
		stunStartTime = Time.time+100;
		hasFailed = true;
		isStunned = true;
	}
	
	public void OnNotStarted (){
		hasStarted = false;
	}
}
