/*
 * Starts the jumpstart animation looping on layer 1 when the object starts.
 */
using UnityEngine;

[System.Serializable]
public class girl_animation : MonoBehaviour
{
	
	public void Start ()
	{
		animation.wrapMode = WrapMode.Loop;
		animation["jumpstart"].layer = 1;
		animation.Play("jumpstart");
	}
	
	public void Update ()
	{
	}
	
	public void Main (){}
}
