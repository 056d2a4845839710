/*
 * Adds a GUITexture on start and shows whatever texture OnAlpha receives in it, placed at the same
 * screen rectangle gui uses for the teddy icon.
 */
using UnityEngine;

[System.Serializable]
public class gui2 : MonoBehaviour
{
	private GUITexture fromTex;
	private player_bloodpoints bloodScript;
	
	public gui2 ()
	{
	}
	
	public void Start ()
	{
		bloodScript = (player_bloodpoints)GameObject.Find("Player").GetComponent(typeof(player_bloodpoints));
		fromTex = (GUITexture)gameObject.AddComponent(typeof(GUITexture));
	}
	
	public void Update ()
	{
	}
	
	public void OnGUI ()
	{
	}
	
	public void OnAlpha (Texture2D fromTexture)
	{
		fromTex.transform.position = Vector3.zero;
		fromTex.transform.localScale = Vector3.zero;
		fromTex.pixelInset = new Rect(Screen.width - 86, Screen.height - 205, 70f, 86f);
		fromTex.texture = fromTexture;
	}
	
	public void Main (){}
}
