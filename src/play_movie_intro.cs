/*
 * Plays the intro. On the first frame whose texture is a MovieTexture, the movie is stretched to
 * full screen and both its video and its audio clip through audio2 are started. The level "first"
 * loads after 36 seconds, or once a mouse click, Return or one of the named buttons is let go.
 */
using UnityEngine;

[System.Serializable]
public class play_movie_intro : MonoBehaviour
{
	public GUITexture movie;
	public AudioSource audio2;
	public bool palying;
	private bool played =  false;
	public bool buttonDown =  false;
	
	
	public void Update ()
	{
		object videoTex = movie.texture;
		if(!played)
		{
			transform.position = Vector3.zero;
			transform.localScale = Vector3.zero;
			movie.pixelInset =  new Rect(0, 0, Screen.width, Screen.height);
			if (videoTex is MovieTexture)
			{
				UnityScript.Lang.UnityRuntimeServices.Invoke(videoTex, "Play", new object[]{}, typeof(MonoBehaviour));
				audio2.clip = (AudioClip)Boo.Lang.Runtime.RuntimeServices.Coerce(Boo.Lang.Runtime.RuntimeServices.GetProperty(videoTex, "audioClip"), typeof(AudioClip));
				audio2.Play();
				palying = Boo.Lang.Runtime.RuntimeServices.UnboxBoolean(Boo.Lang.Runtime.RuntimeServices.GetProperty(videoTex, "isPlaying"));
				played = true;
			}
		}
		
		if (Time.timeSinceLevelLoad > 36)
		{
			Application.LoadLevel("first");
		}
		
		if ((Input.GetMouseButton(0) || Input.GetKeyDown("return") || Input.GetButton("Kill") || Input.GetButton("Scare") || Input.GetButton("Harvest") || Input.GetButton("Jump") || Input.GetButton("Menu")))
		{
			// Loading happens on the first frame when none of the listed inputs is active, not on
			// the press itself.
			buttonDown = true;
		}
		else
		{
			if (buttonDown)
			{
				Application.LoadLevel("first");
			}
			
		}
	}
	
	public void Main (){}
}
