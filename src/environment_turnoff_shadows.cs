/*
 * On start, shadow casting is turned off for every renderer on this object and its children;
 * renderers added later keep their own setting.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class environment_turnoff_shadows : MonoBehaviour
{
	
	public void Start ()
	{
		IEnumerator enumerator = Boo.Lang.Runtime.RuntimeServices.GetEnumerable(gameObject.GetComponentsInChildren(typeof(Renderer))).GetEnumerator();
		while (enumerator.MoveNext())
		{
			Renderer childRenderer = (Renderer)enumerator.Current;
			{
				childRenderer.castShadows = false;
			}
		}
		
	}
	
	public void Main (){}
}
