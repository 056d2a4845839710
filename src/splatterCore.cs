/*
 * On Awake, casts a random burst of rays from this object against layer1 within 10 units. Each hit
 * spawns a drip that sits just off the surface and is aligned to its normal. The drip is shrunk
 * randomly in x and z, spun about the normal, and destroyed after 5 s.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class splatterCore : MonoBehaviour
{
	public GameObject drip;
	public RaycastHit hit;
	public LayerMask layer1;
	
	public splatterCore() : base()
	{
	}
	
	public virtual void Awake()
	{
		int i = -1;
		// Range with ints excludes 80, so count is 40 to 79. The loop runs for i from -1 to count,
		// which gives count+2 rays, from 42 to 81.
		int count = UnityEngine.Random.Range(40, 80);
		while (i <= count)
		{
			i = checked(i + 1);
			// The direction is uniformly random, so rotating it into this object's space keeps the
			// spread even.
			Vector3 direction = base.transform.TransformDirection(UnityEngine.Random.onUnitSphere * 5);
			if (Physics.Raycast(base.transform.position, direction, out this.hit, 10f, this.layer1))
			{
				System.Object dripInstance;
				// The 0.1 lift avoids sitting inside the surface. FromToRotation turns the drip's
				// up axis onto the hit normal.
				dripInstance = UnityEngine.Object.Instantiate(this.drip, this.hit.point + this.hit.normal * 0.1f, Quaternion.FromToRotation(Vector3.up, this.hit.normal));
				float scaleFactor;
				// One factor from 0 to 1 scales both x and z, so the footprint keeps its
				// proportions while y is unchanged. For example, (2,1,2) at 0.5 becomes (1,1,2
				// times 0.5), which is (1,1,1).
				scaleFactor = UnityEngine.Random.value;
				System.Object scaledX;
				scaledX = RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.GetProperty(RuntimeServices.GetProperty(RuntimeServices.GetProperty(dripInstance, "transform"), "localScale"), "x"), scaleFactor);
				System.Object transformX;
				transformX = RuntimeServices.GetProperty(dripInstance, "transform");
				System.Object scaleX;
				scaleX = RuntimeServices.GetProperty(transformX, "localScale");
				RuntimeServices.SetProperty(scaleX, "x", scaledX);
				// localScale is a struct, so setting x on the fetched copy has no effect until
				// this writes it back through the transform to the drip.
				UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[] { new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(transformX, "localScale", scaleX), new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(dripInstance, "transform", transformX) });
				System.Object scaledZ;
				scaledZ = RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.GetProperty(RuntimeServices.GetProperty(RuntimeServices.GetProperty(dripInstance, "transform"), "localScale"), "z"), scaleFactor);
				System.Object transformZ;
				transformZ = RuntimeServices.GetProperty(dripInstance, "transform");
				System.Object scaleZ;
				scaleZ = RuntimeServices.GetProperty(transformZ, "localScale");
				RuntimeServices.SetProperty(scaleZ, "z", scaledZ);
				UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[] { new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(transformZ, "localScale", scaleZ), new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(dripInstance, "transform", transformZ) });
				// Integer Range excludes 359, so the angle is 0 to 358 degrees.
				int angle = UnityEngine.Random.Range(0, 359);
				// The drip sits on the line through the hit point along the normal, so this spin
				// turns it in place without moving it.
				UnityScript.Lang.UnityRuntimeServices.Invoke(RuntimeServices.GetProperty(dripInstance, "transform"), "RotateAround", new object[] { this.hit.point, this.hit.normal, angle }, typeof(MonoBehaviour));
				UnityEngine.Object.Destroy((UnityEngine.Object)RuntimeServices.Coerce(dripInstance, typeof(UnityEngine.Object)), 5f);
			}
		}
	}
	
	public virtual void Main()
	{
	}
}
