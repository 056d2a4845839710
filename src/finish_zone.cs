/*
 * Ends the level once the player stands in this trigger with blood at or above fullBloodPoints, by
 * sending OnFinish to the player's collider object.
 */
using UnityEngine;

[System.Serializable]
public class finish_zone : MonoBehaviour
{
	private GameObject scoreHolder;
	private bool isFinished =  false;
	public int timeToNextSceneOnFinish =  5;
	
	public void Start ()
	{
		GameObject.Find("Player").GetComponent(typeof(player_bloodpoints));
	}
	
	public void OnTriggerStay (Collider other)
	{
		if (other.name == "Player")
		Debug.Log(" Hello world! ");
		if (((other.name == "Player") && (!isFinished) && Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", Boo.Lang.Runtime.RuntimeServices.GetProperty(other.GetComponent(typeof(player_bloodpoints)), "blood"), Boo.Lang.Runtime.RuntimeServices.GetProperty(other.GetComponent(typeof(player_bloodpoints)), "fullBloodPoints")))))
		{
			other.SendMessage("OnFinish");
			// This flag lets OnFinish go out only once, even though the trigger keeps reporting
			// every physics step.
			isFinished = true;
		}
	}
	
	public void Main (){}
}
