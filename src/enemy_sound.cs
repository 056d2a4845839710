/*
 * Plays an enemy's voice and footstep sounds. Start reads the step pace from the Director's
 * enemySpeed, indexed by the value given to SetType, and creates two lasting sources for the left
 * and right feet. The walk and backup handlers alternate those two sources on a timer. One-shot
 * sounds each go on a throwaway source through PlayLayeredSound, and speakSource stops idle and
 * attack voice lines from overlapping.
 */
using UnityEngine;

[System.Serializable]
public class enemy_sound : MonoBehaviour
{
	/// <summary>
	/// SetType fills this and Start uses it as the key into enemySpeed, so SetType has to run
	/// before Start to affect the pace.
	/// </summary>
	private System.Object type;
	
	public float Volume =  1f;
	public float enemyRolloffFactor =  0.5f;
	private AudioSource speakSource;
	/// <summary>
	/// These hold step timestamps, and both being 0 means no step cycle has begun since Start or
	/// the last hit.
	/// </summary>
	private System.Object startOfRight;
	private System.Object startOfLeft;
	private AudioSource rightSource;
	private AudioSource leftSource;
	public float stepsVolume =  0.3f;
	public float secondsBetweenLeftRight =  0.5f;
	public float secondsBetweenLeftRightBack =  0.5f;
	public AudioClip[] leftFootClips;
	public AudioClip[] rightFootClips;
	public AudioClip[] hitClips;
	public float splatVolume =  1f;
	public AudioClip[] splatClips;
	public AudioClip[] attackClips;
	public float stompVolume =  1f;
	public AudioClip[] stompClips;
	public float wooshVolume =  1f;
	public AudioClip[] wooshClips;
	private System.Object idleStart;
	private int idleDelay;
	public int minSecondsBetweenIdleSounds =  2;
	public int maxSecondsBetweenIdleSounds =  10;
	public AudioClip[] idleClips;
	
	public AudioSource PlayLayeredSound (AudioClip clip, float volume, System.Object sounddesc) 
	{
		var audioSource = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
		audioSource.clip = clip;
		audioSource.volume = volume;
		audioSource.Play();
		// The returned reference becomes false once this destroy happens, and that is what lets
		// speakSource accept a new voice clip.
		Destroy(audioSource, (clip.length + 1));
		return audioSource;
	}
	
	public void PlayFootStep (AudioSource source, System.Object orientation)
	{
		// Any orientation other than the string "Left" picks a right-foot clip.
		source.clip = ((Boo.Lang.Runtime.RuntimeServices.EqualityOperator(orientation, "Left"))? leftFootClips[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(leftFootClips, UnityEngine.Random.Range(0, leftFootClips.Length))] : rightFootClips[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(rightFootClips, UnityEngine.Random.Range(0, rightFootClips.Length))]);
		source.Play();
	}
	
	public void Start ()
	{
		System.Object directorScript = GameObject.Find("Director").GetComponent(typeof(director_tweak_vars));
		// The step gap is the reciprocal of the speed times 1.3, so an enemySpeed of 2 gives 0.65
		// s between feet. Backing up uses 0.5 instead, which gives 0.25 s.
		secondsBetweenLeftRight = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Multiply", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Division", 1, Boo.Lang.Runtime.RuntimeServices.GetSlice(directorScript, "enemySpeed", new System.Object[]{type})), 1.3f));
		secondsBetweenLeftRightBack = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Multiply", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Division", 1, Boo.Lang.Runtime.RuntimeServices.GetSlice(directorScript, "enemySpeed", new System.Object[]{type})), 0.5f));
		rightSource = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
		leftSource = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
		rightSource.volume = (leftSource.volume = stepsVolume);
		rightSource.rolloffFactor = (leftSource.rolloffFactor = enemyRolloffFactor);
		// Zero in both marks the cycle as idle, so the first walk update plays a left step.
		startOfRight = (startOfLeft = 0);
		idleStart = Time.time;
		idleDelay = UnityEngine.Random.Range(minSecondsBetweenIdleSounds, maxSecondsBetweenIdleSounds);
	}
	
	public void Update ()
	{
		// The delay is drawn each time the idle timer restarts. Integer Random.Range excludes the
		// maximum, so each draw lies from 2 to 9 s.
		if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", idleStart, idleDelay), Time.time)))
		{
			// An idle line is skipped while a voice clip is still alive, but the timer restarts
			// either way.
			if (!speakSource)
			{
				speakSource = PlayLayeredSound(idleClips[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(idleClips, UnityEngine.Random.Range(0, idleClips.Length))], Volume, "IdleSound");
			}
			
			idleStart = Time.time;
			idleDelay = UnityEngine.Random.Range(minSecondsBetweenIdleSounds, maxSecondsBetweenIdleSounds);
		}
		
	}
	
	public void OnWalkUpdate ()
	{
		if (leftSource && rightSource)
		{
			// This starts a fresh cycle: the left foot plays now and the right foot is due one gap
			// later. With a gap of 0.5 at time 10, startOfLeft is 10 and startOfRight is 10.5.
			if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(startOfRight, 0) && Boo.Lang.Runtime.RuntimeServices.EqualityOperator(startOfLeft, 0) && !rightSource.isPlaying && !leftSource.isPlaying)
			{
				startOfLeft = Time.time;
				startOfRight = (Time.time + secondsBetweenLeftRight);
				PlayFootStep(leftSource, "Left");
			}
			else
			{
				// Continuing the example, at 10.5 the right foot plays and sets startOfRight to
				// 10.5 and startOfLeft to 11. The left branch below then fires at 11, so the feet
				// alternate every gap, and each foot also waits for its own source to finish.
				if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", startOfLeft, secondsBetweenLeftRight), Time.time)) && !rightSource.isPlaying)
				{
					startOfRight = Time.time;
					startOfLeft = (Time.time + secondsBetweenLeftRight);
					PlayFootStep(rightSource, "Right");
				}
				else
				{
					if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", startOfRight, secondsBetweenLeftRight), Time.time)) && !leftSource.isPlaying)
					{
						startOfLeft = Time.time;
						startOfRight = (Time.time + secondsBetweenLeftRight);
						PlayFootStep(leftSource, "Left");
					}
					
				}
				
			}
			
		}
		
	}
	
	public void OnBackupUpdate ()
	{
		// This uses the same alternation as OnWalkUpdate, timed with secondsBetweenLeftRightBack.
		if (leftSource && rightSource)
		{
			if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(startOfRight, 0) && Boo.Lang.Runtime.RuntimeServices.EqualityOperator(startOfLeft, 0) && !rightSource.isPlaying && !leftSource.isPlaying)
			{
				startOfLeft = Time.time;
				startOfRight = (Time.time + secondsBetweenLeftRightBack);
				PlayFootStep(leftSource, "Left");
			}
			else
			{
				if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", startOfLeft, secondsBetweenLeftRightBack), Time.time)) && !rightSource.isPlaying)
				{
					startOfRight = Time.time;
					startOfLeft = (Time.time + secondsBetweenLeftRightBack);
					PlayFootStep(rightSource, "Right");
				}
				else
				{
					if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", startOfRight, secondsBetweenLeftRightBack), Time.time)) && !leftSource.isPlaying)
					{
						startOfLeft = Time.time;
						startOfRight = (Time.time + secondsBetweenLeftRightBack);
						PlayFootStep(leftSource, "Left");
					}
					
				}
				
			}
			
		}
		
	}
	
	public void OnBeingHit ()
	{
		PlayLayeredSound(hitClips[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(hitClips, UnityEngine.Random.Range(0, hitClips.Length))], Volume, "HitSound");
		PlayLayeredSound(splatClips[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(splatClips, UnityEngine.Random.Range(0, splatClips.Length))], splatVolume, "SplatSound");
		// Clearing both times makes the next walk or backup update restart with a left step once
		// both step sources are silent.
		startOfRight = (startOfLeft = 0);
	}
	
	public void OnStomp ()
	{
		// Stomp and slap share attackClips and are dropped while another voice clip is still held
		// in speakSource.
		if (!speakSource)
		{
			speakSource = PlayLayeredSound(attackClips[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(attackClips, UnityEngine.Random.Range(0, attackClips.Length))], Volume, "AttackSound");
		}
	}
	
	public void OnSlap ()
	{
		if (!speakSource)
		{
			speakSource = PlayLayeredSound(attackClips[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(attackClips, UnityEngine.Random.Range(0, attackClips.Length))], Volume, "AttackSound");
		}
	}
	
	public void OnShake ()
	{
		// Shake sounds come from stompClips and are layered without checking speakSource.
		PlayLayeredSound(stompClips[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(stompClips, UnityEngine.Random.Range(0, stompClips.Length))], stompVolume, "StompSound");
	}
	
	public void OnWoosh ()
	{
		PlayLayeredSound(wooshClips[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(wooshClips, UnityEngine.Random.Range(0, wooshClips.Length))], wooshVolume, "WooshSound");
	}
	
	public void SetType (int strength)
	{
		// Only Start reads this boxed value.
		this.type = strength;
	}
	
	public void Main (){}
}
