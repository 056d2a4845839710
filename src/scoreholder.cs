/*
 * Captures the player's three kill counts and the seconds left in the level when it wakes, and
 * keeps the object alive across scene loads. It then loads scene index 6, so the stored values
 * outlive the level. OnTerminate destroys the holder.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class scoreholder : MonoBehaviour
{
	public int kills1;
	public int kills2;
	public int kills3;
	private System.Object SecondsToEnd;
	public int remainingTime;
	private player_bloodpoints bloodScript;
	
	public scoreholder() : base()
	{
		this.kills1 = 0;
		this.kills2 = 0;
		this.kills3 = 0;
		// Holds -1 only until Awake overwrites it.
		this.remainingTime = -1;
	}
	
	public virtual void Awake()
	{
		// Called on a component, so the whole GameObject and its hierarchy survive the load below.
		UnityEngine.Object.DontDestroyOnLoad(this);
		this.bloodScript = (player_bloodpoints)GameObject.Find("Player").GetComponent(typeof(player_bloodpoints));
		this.kills1 = this.bloodScript.kills1;
		this.kills2 = this.bloodScript.kills2;
		this.kills3 = this.bloodScript.kills3;
		this.SecondsToEnd = RuntimeServices.GetProperty(((director_tweak_vars)GameObject.Find("Director").GetComponent(typeof(director_tweak_vars))), "SecondsToLevelEnd");
		// SecondsToLevelEnd minus the time since the level loaded. For example, 300 and 120 give
		// 180, and the result turns negative once the limit has passed.
		this.remainingTime = RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Subtraction", this.SecondsToEnd, UnityEngine.Time.timeSinceLevelLoad));
		// The load comes only after every value above has been captured.
		Application.LoadLevel(6);
	}
	
	public virtual void OnTerminate()
	{
		UnityEngine.Object.Destroy(gameObject);
	}
	
	public virtual void Main()
	{
	}
}
