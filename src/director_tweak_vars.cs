using System;
using UnityEngine;

[Serializable]
public class director_tweak_vars : MonoBehaviour
{
//---variable formatting - ordering of variables matters

//player
	public int SecondsToLevelEnd=5*60;
	public float playerSpeed=5;
	public float playerJumpSpeed=8;
	public float playerBeingHitDelay=2;

//teddys
	public float teddyBloodPerParticleCollected = 10;
	public int teddybloodPointsNeededToWin = 100;

//enemies
	public float enemyScareRadius = 3;//if player comes comes closer than this, start fleeing(assuming his "hp" is 0)
	public float enemyIdleRadius = 15;//if player is further than this, stay put in random wandering mode
	public int enemyMaxBulliesToAttackAtATime = 2;//how many at a time will be actually attacking
		//per level of bully - bully[speed, #hits, delayMin, delayMax, damage, delayBetweenSpawns, stompRange]
	public float enemySpeed1 = 2;
	public float enemySpeed2 = 3;
	public float enemySpeed3 = 4;
	public float enemyNoOfHitsTakenToKill1=2;
	public float enemyNoOfHitsTakenToKill2=4;
	public float enemyNoOfHitsTakenToKill3=6;
	public float enemyMinDelayBetweenAttacks1=0;
	public float enemyMinDelayBetweenAttacks2=.5F;
	public float enemyMinDelayBetweenAttacks3=1;
	public float enemyMaxDelayBetweenAttacks1=2;
	public float enemyMaxDelayBetweenAttacks2=3;
	public float enemyMaxDelayBetweenAttacks3=4;
	public float enemyDamageDone1=5;
	public float enemyDamageDone2=10;
	public float enemyDamageDone3=15;
	public float enemyStompDamageRange1=1.5F;
	public float enemyStompDamageRange2=2;
	public float enemyStompDamageRange3=2.5F;
	public float enemySpawnDelay1 = 15;
	public float enemySpawnDelay2 = 10;
	public float enemySpawnDelay3 = 8;
	public int enemyAddedForceOnKill = 150;
	public int bloodToBulliesOfSecRank = 20;//how much blood points before a new set of spawns with stronger bullies added to the pool
	/// <summary>
	/// Tiers are compared with &gt;=. Keep this above bloodToBulliesOfSecRank, or tier 1 is
	/// skipped.
	/// </summary>
	public int bloodToBulliesOfThrdRank = 60;
	
	public int enemyMaxBulliesOnScreen=50;
	public int enemyRagdollsInAir=3;//how many at a time
	
//---variable formatting - keep as is - unless you want to add a new bully difficulty level(then u need to keep adding an arry element for each var...)
	public float[] enemySpeed;
	public float[] enemyNoOfHitsTakenToKill;
	public float[] enemyMinDelayBetweenAttacks;
	public float[] enemyMaxDelayBetweenAttacks;
	public float[] enemyDamageDone;
	public float[] enemyStompDamageRange;
	public UnityScript.Lang.Array enemySpawnDelay;
	
	public int enemyRagdolls=0;
	private int curNumBullies = 0;
	
	/// <summary>
	/// Packs the per-tier fields into arrays indexed by tier 0 to 2, matching
	/// editor_spawnpoint.spawnType. Awake runs before any Start, so spawn points find these filled.
	/// Later inspector edits to the numbered fields are not copied.
	/// </summary>
	public void Awake()
	{//---variable formatting
		// Elements are boxed floats; readers must cast them back to float.
		enemySpawnDelay=new UnityScript.Lang.Array(new object[]{enemySpawnDelay1,enemySpawnDelay2,enemySpawnDelay3});
		enemySpeed=new float[]{enemySpeed1,enemySpeed2,enemySpeed3};
		enemyNoOfHitsTakenToKill=new float[]{enemyNoOfHitsTakenToKill1,enemyNoOfHitsTakenToKill2,enemyNoOfHitsTakenToKill3};
		enemyMinDelayBetweenAttacks=new float[]{enemyMinDelayBetweenAttacks1,enemyMinDelayBetweenAttacks2,enemyMinDelayBetweenAttacks3};
		enemyMaxDelayBetweenAttacks=new float[]{enemyMaxDelayBetweenAttacks1,enemyMaxDelayBetweenAttacks2,enemyMaxDelayBetweenAttacks3};
		enemyDamageDone=new float[]{enemyDamageDone1,enemyDamageDone2,enemyDamageDone3};
		enemyStompDamageRange=new float[]{enemyStompDamageRange1,enemyStompDamageRange2,enemyStompDamageRange3};
	}
	
	public bool CanAddBully()
	{
		return curNumBullies<enemyMaxBulliesOnScreen;
	}
	
	public int GetNumBullies()
	{
		return curNumBullies;
	}
	
	public void IncNumBullies()
	{
		curNumBullies++;
	}
	
	/// <summary>
	/// Each IncNumBullies needs a matching call here when a bully goes, or the cap drifts. Nothing
	/// stops the count going negative.
	/// </summary>
	public void DecNumBullies()
	{
		curNumBullies--;
	}
}
