using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class teddy_script : MonoBehaviour
{
	public teddy_script() : base()
	{
	}
	
	public virtual void Start()
	{
		// For every active Rigidbody on this object and its children, turns off collision
		// detection and turns gravity on. The parts fall under gravity without colliding with
		// anything. GetComponentsInChildren includes this object's own Rigidbody.
		System.Object bodies = gameObject.GetComponentsInChildren(typeof(Rigidbody));
		Rigidbody rigidbody;
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(bodies);
		while (enumerator.MoveNext())
		{
			rigidbody = (Rigidbody)RuntimeServices.Coerce(enumerator.Current, typeof(Rigidbody));
			rigidbody.detectCollisions = false;
			UnityRuntimeServices.Update(enumerator, rigidbody);
			rigidbody.useGravity = true;
			UnityRuntimeServices.Update(enumerator, rigidbody);
		}
	}
	
	public virtual void Main()
	{
	}
}
