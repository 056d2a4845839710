/*
 * Plays the player's sounds in reply to messages such as OnAttack, OnWalkUpdate or OnBeingHit sent
 * to this GameObject. Most sounds get their own short-lived AudioSource from PlayLayeredSound. The
 * bear, girl and attack voices are held in slots, and a new line of a voice plays only after the
 * previous source has been destroyed, because a destroyed Unity object tests false. Footsteps use
 * two lasting sources that alternate by timestamp. Update turns the harvest and hit timestamps
 * into repeated OnDoingBad and OnDoingGood messages. Start must run before any handler, since it
 * finds the Director and the sibling scripts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class player_sound : MonoBehaviour
{
	/// <summary>
	/// Bear voice slot: while it holds a live source, the bear lines for idle, hurt, hit, kill,
	/// fill, doing good and doing bad are skipped, so bear lines never overlap.
	/// </summary>
	private AudioSource bearSource;
	/// <summary>
	/// Girl voice slot shared by the hit, jump and hurt sounds.
	/// </summary>
	private AudioSource girlSource;
	public float bearVolume;
	public float girlVolume;
	/// <summary>
	/// Boxed times in seconds for each foot's step. Zero on both feet marks a reset cycle, and
	/// OnAttackUpdate and OnIdleUpdate reset it.
	/// </summary>
	private System.Object startOfRight;
	private System.Object startOfLeft;
	private AudioSource rightSource;
	private AudioSource leftSource;
	public float stepsVolume;
	public float secondsBetweenLeftRight;
	public AudioClip[] leftFootClips;
	public AudioClip[] rightFootClips;
	public AudioClip[] girlJumpClips;
	public float landVolume;
	public AudioClip[] footLandClips;
	private AudioSource attackSource;
	public float slashVolume;
	public float slashSoundDelay;
	private bool slashGoing;
	public AudioClip[] slashClips;
	private System.Object startIdle;
	private bool isIdle;
	public float secondsBetweenIdleSound;
	public AudioClip[] idleClips;
	public AudioClip[] hurtClips;
	public AudioClip[] girlHurtClips;
	public AudioClip[] hitClips;
	public AudioClip[] girlHitClips;
	public AudioClip[] killClips;
	public AudioClip[] bearFillClips;
	private bool playedFullInstruct;
	public AudioClip[] bearFullClips;
	public float fillVolume;
	public AudioClip[] fillClips;
	public float leakVolume;
	public AudioClip[] leakClips;
	public AudioClip bells;
	public AudioClip firstClip;
	public AudioClip failClip;
	private bool scareGoing;
	public float scareSoundDelay;
	public AudioClip[] scareClips;
	/// <summary>
	/// Stays unset until the first OnHitBlood, so Update sends no OnDoingBad before the first
	/// harvest.
	/// </summary>
	private System.Object lastHarvestTimer;
	public int secondsToDoingBadSound;
	public AudioClip[] badClips;
	/// <summary>
	/// Stays unset until the first OnBeingHit, so Update sends no OnDoingGood before the first hit.
	/// </summary>
	private System.Object lastBeingHitTimer;
	public int secondsToDoingGoodSound;
	public AudioClip[] goodClips;
	private AudioSource scrapeSource;
	public float scrapeVolume;
	public AudioClip[] scrapeClips;
	private director_tweak_vars directorScript;
	private player_bloodpoints bloodScript;
	private player_animation animScript;
	private CharacterController controller;
	
	public player_sound() : base()
	{
		this.bearVolume = 1f;
		this.girlVolume = 1f;
		this.stepsVolume = 0.3f;
		this.secondsBetweenLeftRight = 0.5f;
		this.landVolume = 0.3f;
		this.slashVolume = 1f;
		this.slashSoundDelay = 0.4f;
		this.slashGoing = false;
		this.isIdle = false;
		this.secondsBetweenIdleSound = 15f;
		this.playedFullInstruct = false;
		this.fillVolume = 1f;
		this.leakVolume = 1f;
		this.scareGoing = false;
		this.scareSoundDelay = 0.4f;
		this.secondsToDoingBadSound = 20;
		this.secondsToDoingGoodSound = 20;
		this.scrapeVolume = 1f;
	}
	
	/// <summary>
	/// Needs a GameObject named Director in the scene and CharacterController, player_animation and
	/// player_bloodpoints components on this object.
	/// </summary>
	public virtual void Start()
	{
		this.controller = (CharacterController)GetComponent(typeof(CharacterController));
		this.directorScript = (director_tweak_vars)GameObject.Find("Director").GetComponent(typeof(director_tweak_vars));
		this.animScript = (player_animation)GetComponent(typeof(player_animation));
		this.bloodScript = (player_bloodpoints)GetComponent(typeof(player_bloodpoints));
		// Derives the step interval from the director's playerSpeed and replaces any value set in
		// the Inspector.
		this.secondsBetweenLeftRight = 1 / this.directorScript.playerSpeed * 1.25f;
		// These two sources are never destroyed. Each foot reuses its own source, so a new step
		// cuts off that foot's previous one.
		this.rightSource = (AudioSource)this.gameObject.AddComponent(typeof(AudioSource));
		this.leftSource = (AudioSource)this.gameObject.AddComponent(typeof(AudioSource));
		this.rightSource.volume = this.leftSource.volume = this.stepsVolume;
		// Both marks at zero mean no step cycle is running, so a walk from the first frame starts one.
		this.startOfRight = this.startOfLeft = 0;
		// The first clip takes the bear slot, so no other bear line starts until its source is
		// destroyed.
		this.bearSource = PlayLayeredSound(this.firstClip, this.bearVolume, "firstSound");
	}
	
	/// <summary>
	/// Adds a new AudioSource for each call so that sounds layer instead of cutting each other off.
	/// The source is destroyed one second after the clip's length, and that empties whichever voice
	/// slot holds the returned reference.
	/// </summary>
	public virtual AudioSource PlayLayeredSound(AudioClip clip, float volume, object sounddesc)
	{
		AudioSource audioSource = (AudioSource)this.gameObject.AddComponent(typeof(AudioSource));
		audioSource.clip = clip;
		audioSource.volume = volume;
		audioSource.Play();
		UnityEngine.Object.Destroy(audioSource, clip.length + 1f);
		return audioSource;
	}
	
	public virtual void PlayFootStep(AudioSource source, object orientation)
	{
		AudioClip audioClip;
		// Only the exact string "Left" picks the left clips. Any other value picks the right
		// clips.
		if (RuntimeServices.EqualityOperator(orientation, "Left"))
		{
			// Random.Range with ints excludes the upper bound, so the index runs from 0 to
			// Length-1.
			audioClip = leftFootClips[RuntimeServices.NormalizeArrayIndex(leftFootClips, UnityEngine.Random.Range(0, this.leftFootClips.Length))];
		}
		else
		{
			audioClip = rightFootClips[RuntimeServices.NormalizeArrayIndex(rightFootClips, UnityEngine.Random.Range(0, this.rightFootClips.Length))];
		}
		source.clip = audioClip;
		source.Play();
	}
	
	/// <summary>
	/// SendMessage delivers to every component on this GameObject, including this script's own
	/// OnDoingBad and OnDoingGood.
	/// </summary>
	public virtual void Update()
	{
		// While blood stays at zero or below after a harvest, a bad line is requested every
		// secondsToDoingBadSound. For example, a harvest at 30 s with the default 20 s gives
		// messages at 50 s and 70 s. Resetting the timer makes the message repeat.
		if (RuntimeServices.ToBool(this.lastHarvestTimer) && !(bloodScript.blood > 0) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", RuntimeServices.InvokeBinaryOperator("op_Addition", this.lastHarvestTimer, this.secondsToDoingBadSound), UnityEngine.Time.time)))
		{
			SendMessage("OnDoingBad");
			this.lastHarvestTimer = UnityEngine.Time.time;
		}
		// The mirror case: while blood stays above zero after a hit, OnDoingGood fires every
		// secondsToDoingGoodSound seconds.
		if (RuntimeServices.ToBool(this.lastBeingHitTimer) && bloodScript.blood > 0 && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", RuntimeServices.InvokeBinaryOperator("op_Addition", this.lastBeingHitTimer, this.secondsToDoingGoodSound), UnityEngine.Time.time)))
		{
			SendMessage("OnDoingGood");
			this.lastBeingHitTimer = UnityEngine.Time.time;
		}
	}
	
	public virtual void OnAttack()
	{
		// Clears the flag so that OnAttackUpdate plays exactly one slash for this attack.
		this.slashGoing = false;
		if (!girlSource)
		{
			girlSource = PlayLayeredSound(girlHitClips[RuntimeServices.NormalizeArrayIndex(girlHitClips, UnityEngine.Random.Range(0, this.girlHitClips.Length))], this.girlVolume, "HitSound");
		}
	}
	
	public virtual void OnAttackUpdate(object animTime)
	{
		// The slash starts on the first update whose animTime reaches slashSoundDelay. With 0.4,
		// an update at 0.38 plays nothing, one at 0.41 plays the slash, and later updates are
		// blocked by slashGoing.
		if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", animTime, this.slashSoundDelay)) && !this.slashGoing)
		{
			attackSource = PlayLayeredSound(slashClips[RuntimeServices.NormalizeArrayIndex(slashClips, UnityEngine.Random.Range(0, this.slashClips.Length))], this.slashVolume, "AttackSound");
			this.slashGoing = true;
		}
		// Resets the step cycle, so walking after an attack starts again with the left foot.
		startOfRight = (startOfLeft = 0);
	}
	
	public virtual void OnScare()
	{
		this.scareGoing = false;
	}
	
	public virtual void OnScareUpdate(object animTime)
	{
		if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", this.scareSoundDelay, animTime)) && !this.scareGoing)
		{
			// Uses slashVolume and the attack slot, so OnBeingHit can cut the scare sound off just
			// like a slash.
			attackSource = PlayLayeredSound(scareClips[RuntimeServices.NormalizeArrayIndex(scareClips, UnityEngine.Random.Range(0, this.scareClips.Length))], this.slashVolume, "ScareSound");
			this.scareGoing = true;
		}
	}
	
	public virtual void OnWalkUpdate()
	{
		// Starts a cycle with the left foot only when both marks are zero and both foot sources
		// are silent.
		if (RuntimeServices.EqualityOperator(startOfRight, 0) && RuntimeServices.EqualityOperator(startOfLeft, 0) && !this.rightSource.isPlaying && !this.leftSource.isPlaying)
		{
			this.startOfLeft = UnityEngine.Time.time;
			// Each branch sets the other foot's mark one interval ahead so the same foot can't
			// fire twice in a row. With a 0.5 s interval, a left step at 10.0 s gives right
			// 10.0+0.5, so the right step fires at 10.5 s. The next left step then needs 10.5+0.5,
			// which is 11.0 s.
			this.startOfRight = this.secondsBetweenLeftRight + UnityEngine.Time.time;
			PlayFootStep(this.leftSource, "Left");
		}
		else if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", RuntimeServices.InvokeBinaryOperator("op_Addition", this.startOfLeft, this.secondsBetweenLeftRight), UnityEngine.Time.time)) && !this.rightSource.isPlaying)
		{
			this.startOfRight = UnityEngine.Time.time;
			this.startOfLeft = this.secondsBetweenLeftRight + UnityEngine.Time.time;
			PlayFootStep(this.rightSource, "Right");
		}
		else if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", RuntimeServices.InvokeBinaryOperator("op_Addition", this.startOfRight, this.secondsBetweenLeftRight), UnityEngine.Time.time)) && !this.leftSource.isPlaying)
		{
			this.startOfLeft = UnityEngine.Time.time;
			this.startOfRight = this.secondsBetweenLeftRight + UnityEngine.Time.time;
			PlayFootStep(this.leftSource, "Left");
		}
		// Keeps a scrape sound going while walking. Because each source lingers one second past
		// its clip, consecutive scrapes are spaced by about that second.
		if (!this.scrapeSource)
		{
			scrapeSource = PlayLayeredSound(scrapeClips[RuntimeServices.NormalizeArrayIndex(scrapeClips, UnityEngine.Random.Range(0, this.scrapeClips.Length))], this.scrapeVolume, "ScrapeSound");
		}
	}
	
	public virtual void OnLand()
	{
		// The landing sound has no slot, so every landing plays even if others overlap.
		PlayLayeredSound(footLandClips[RuntimeServices.NormalizeArrayIndex(footLandClips, UnityEngine.Random.Range(0, this.footLandClips.Length))], this.landVolume, "LandSound");
	}
	
	public virtual void OnJump()
	{
		if (!girlSource)
		{
			girlSource = PlayLayeredSound(girlJumpClips[RuntimeServices.NormalizeArrayIndex(girlJumpClips, UnityEngine.Random.Range(0, this.girlJumpClips.Length))], this.girlVolume, "JumpSound");
		}
	}
	
	public virtual void OnIdle()
	{
		// The idle timer starts here, and OnIdleUpdate reads it.
		this.startIdle = UnityEngine.Time.time;
	}
	
	public virtual void OnIdleUpdate()
	{
		// With the default 15 s, idling from 100 s gives a line at 115 s at the earliest, then 15
		// s after that. A line is skipped while the bear slot is busy.
		if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", RuntimeServices.InvokeBinaryOperator("op_Addition", this.startIdle, this.secondsBetweenIdleSound), UnityEngine.Time.time)) && !this.bearSource)
		{
			bearSource = PlayLayeredSound(idleClips[RuntimeServices.NormalizeArrayIndex(idleClips, UnityEngine.Random.Range(0, this.idleClips.Length))], this.bearVolume, "idleSound");
			this.startIdle = UnityEngine.Time.time;
		}
		startOfRight = (startOfLeft = 0);
	}
	
	public virtual void OnBeingHit()
	{
		// The leak sound plays only while there is blood left to lose.
		if (bloodScript.blood > 0)
		{
			PlayLayeredSound(leakClips[RuntimeServices.NormalizeArrayIndex(leakClips, UnityEngine.Random.Range(0, this.leakClips.Length))], this.leakVolume, "leakSound");
		}
		if (!bearSource)
		{
			bearSource = PlayLayeredSound(hurtClips[RuntimeServices.NormalizeArrayIndex(hurtClips, UnityEngine.Random.Range(0, this.hurtClips.Length))], this.bearVolume, "hurtSound");
		}
		if (this.attackSource)
		{
			// Destroys the source itself, which cuts a slash or scare sound off mid-play.
			UnityEngine.Object.Destroy(attackSource);
		}
		if (!girlSource)
		{
			girlSource = PlayLayeredSound(girlHurtClips[RuntimeServices.NormalizeArrayIndex(girlHurtClips, UnityEngine.Random.Range(0, this.girlHurtClips.Length))], this.girlVolume, "HurtSound");
		}
		// Restarts the timer that Update uses for OnDoingGood.
		this.lastBeingHitTimer = UnityEngine.Time.time;
	}
	
	public virtual void OnHitEnemy()
	{
		if (!this.bearSource)
		{
			bearSource = PlayLayeredSound(hitClips[RuntimeServices.NormalizeArrayIndex(hitClips, UnityEngine.Random.Range(0, this.hitClips.Length))], this.bearVolume, "hitSound");
		}
	}
	
	public virtual void OnKillEnemy()
	{
		if (!this.bearSource)
		{
			bearSource = PlayLayeredSound(killClips[RuntimeServices.NormalizeArrayIndex(killClips, UnityEngine.Random.Range(0, this.killClips.Length))], this.bearVolume, "killSound");
		}
	}
	
	public virtual void OnHitBlood()
	{
		PlayLayeredSound(fillClips[RuntimeServices.NormalizeArrayIndex(fillClips, UnityEngine.Random.Range(0, this.fillClips.Length))], this.fillVolume, "fillSound");
		// The first time blood reaches fullBloodPoints, any bear line is stopped so the sixth
		// entry of bearFullClips is heard. That array therefore needs at least six clips.
		if (bloodScript.blood >= bloodScript.fullBloodPoints)
		{
			if (!this.playedFullInstruct)
			{
				if (this.bearSource)
				{
					this.bearSource.Stop();
				}
				bearSource = PlayLayeredSound(this.bearFullClips[5], this.bearVolume, "FullSound");
				this.playedFullInstruct = true;
			}
			// On later full harvests a random full clip plays, but only if the bear slot is free.
			// On the first time it is still busy with the clip just started.
			if (!this.bearSource)
			{
				bearSource = PlayLayeredSound(bearFullClips[RuntimeServices.NormalizeArrayIndex(bearFullClips, UnityEngine.Random.Range(0, this.bearFullClips.Length))], this.bearVolume, "bearFullSound");
			}
		}
		else if (!this.bearSource)
		{
			bearSource = PlayLayeredSound(bearFillClips[RuntimeServices.NormalizeArrayIndex(bearFillClips, UnityEngine.Random.Range(0, this.bearFillClips.Length))], this.bearVolume, "bearFillSound");
		}
		// Restarts the timer that Update uses for OnDoingBad.
		this.lastHarvestTimer = UnityEngine.Time.time;
	}
	
	public virtual void OnFinish()
	{
	}
	
	public virtual void OnDoingBad()
	{
		if (!this.bearSource)
		{
			bearSource = PlayLayeredSound(badClips[RuntimeServices.NormalizeArrayIndex(badClips, UnityEngine.Random.Range(0, this.badClips.Length))], this.bearVolume, "doingBadSound");
		}
	}
	
	public virtual void OnDoingGood()
	{
		if (!this.bearSource)
		{
			bearSource = PlayLayeredSound(goodClips[RuntimeServices.NormalizeArrayIndex(goodClips, UnityEngine.Random.Range(0, this.goodClips.Length))], this.bearVolume, "doingGoodSound");
		}
	}
	
	public virtual void OnFailed()
	{
		// The bells play at once, the fail line plays 3 s later, and the menu loads 8 s after
		// that, 11 s in total.
		PlayLayeredSound(this.bells, 0.7f, "BellSound");
		Invoke("SayFail", 3f);
	}
	
	public virtual void SayFail()
	{
		if (this.bearSource)
		{
			// Stops any bear line so the fail line is not cut short or overlapped.
			this.bearSource.Stop();
		}
		bearSource = PlayLayeredSound(this.failClip, this.bearVolume, "FailSound");
		Invoke("GoMenu", 8f);
	}
	
	public virtual void GoMenu()
	{
		// Loads scene index 0 in the build settings.
		Application.LoadLevel(0);
	}
	
	/// <summary>
	/// Stops every AudioSource on this GameObject except the given one, including both footstep
	/// sources. If the argument is null, every source stops. Stopped layered sources are still
	/// destroyed on their own timers.
	/// </summary>
	public virtual void SilenceEverySoundBut(AudioSource specific)
	{
		System.Object sources = GetComponents(typeof(AudioSource));
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(sources);
		while (enumerator.MoveNext())
		{
			AudioSource audioSource = (AudioSource)RuntimeServices.Coerce(enumerator.Current, typeof(AudioSource));
			if (audioSource != specific)
			{
				audioSource.Stop();
				UnityRuntimeServices.Update(enumerator, audioSource);
			}
		}
	}
	
	public virtual void Main()
	{
	}
}
