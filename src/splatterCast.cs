/*
 * On each left click, casts a ray through the cursor from the Camera on this object. It spawns a
 * splat 2.5 units off the hit surface along its normal and removes it after half a second.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class splatterCast : MonoBehaviour
{
	public GameObject splat;
	
	public splatterCast() : base()
	{
	}
	
	public virtual void Update()
	{
		if (UnityEngine.Input.GetMouseButtonDown(0))
		{
			Ray ray = base.camera.ScreenPointToRay(UnityEngine.Input.mousePosition);
			RaycastHit raycastHit = new RaycastHit();
			if (Physics.Raycast(ray, out raycastHit, float.PositiveInfinity))
			{
				UnityEngine.Object splatInstance = UnityEngine.Object.Instantiate(this.splat, raycastHit.point + raycastHit.normal * 2.5f, Quaternion.identity);
				UnityEngine.Object.Destroy(splatInstance, 0.5f);
			}
		}
	}
	
	public virtual void Main()
	{
	}
}
