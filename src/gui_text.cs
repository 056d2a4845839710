using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(GUIText))]		
public class gui_text : MonoBehaviour
{
	// Attach this script to a GUIText object to make a frames/second indicator.
	//
	// It calculates frames/second over each updateInterval, so the display does not
	// keep changing wildly.
	//
	// It is also fairly accurate at very low FPS counts (<10).
	// We do this not by simply counting frames per interval, but by
	// accumulating FPS for each frame. This way we end up with correct overall FPS
	// even if the interval renders something like 5.5 frames.
	
	public float updateInterval =  0.5f;
	
	private float accum =  0f;
	private int frames =  0;
	private float timeleft;
	private director_tweak_vars directorScript;
	private player_bloodpoints bloodScript;
	
	public void Start ()
	{
		// RequireComponent normally adds the GUIText. This check disables the script if the
		// GUIText is gone anyway.
		if (!guiText)
		{
			print("FramesPerSecond needs a GUIText component!");
			enabled = false;
			return;
		}
		
		timeleft = updateInterval;
		bloodScript = (player_bloodpoints)GameObject.Find("Player").GetComponent(typeof(player_bloodpoints));
		directorScript = (director_tweak_vars)GameObject.Find("Director").GetComponent(typeof(director_tweak_vars));
	}
	
	public void Update ()
	{
		timeleft -= Time.deltaTime;
		// Dividing timeScale by deltaTime makes slowed game time report a lower rate.
		accum += (Time.timeScale / Time.deltaTime);
		++ frames;
		if (timeleft <= 0f)
		{
			// Shows the interval's average FPS with two decimals, followed by the bully count and
			// the player's blood.
			guiText.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, (accum / frames).ToString("f2")), " bullies: "), directorScript.GetNumBullies()), " blood: "), bloodScript.blood);
			timeleft = updateInterval;
			accum = 0f;
			frames = 0;
		}
		
	}
	
	public void Main (){}
}
