using UnityEngine;
using System.Collections;

[System.Serializable]
public class environment_turnoff_shadows : MonoBehaviour
{
	
	/// <summary>
	/// Runs once. Renderers added under this object later keep casting shadows.
	/// </summary>
	public void Start ()
	{
		IEnumerator tempEnumerator = Boo.Lang.Runtime.RuntimeServices.GetEnumerable(gameObject.GetComponentsInChildren(typeof(Renderer))).GetEnumerator();
		while (tempEnumerator.MoveNext())
		{
			Renderer i = (Renderer)tempEnumerator.Current;
			{
				i.castShadows = false;
			}
		}
		
	}
	
	public void Main (){}
}
