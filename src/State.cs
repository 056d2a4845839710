/*
 * Named states, stored as ints that count up from zero at WAYPOINTS.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public enum State
{
	WAYPOINTS,
	IDLE,
	WANDER,
	SEARCH,
	NORMAL,
	ATTACK,
	HIT,
	FLYING,
	FADING
}
