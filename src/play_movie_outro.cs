/*
 * Plays the outro movie full-screen with its audio, then loads the post_highscore level once 16
 * seconds have passed since the level loaded or once a held input is released. The movie is
 * started once, guarded by played, and only when the texture is a MovieTexture.
 */
using UnityEngine;

public class play_movie_outro : MonoBehaviour
{
	public GUITexture movie;
	public AudioSource audio2;
	public bool palying;
	
	private bool played = false;
	public bool buttonDown = false;
	
	public void Update(){
		Texture videoTex = movie.texture;
		
		if(!played){
			transform.position = Vector3.zero;
			transform.localScale = Vector3.zero;
		
			movie.pixelInset = new Rect(0,0, Screen.width, Screen.height);
	
			if (videoTex is MovieTexture) {
				((MovieTexture)videoTex).Play();
				audio2.clip = ((MovieTexture)videoTex).audioClip;
				audio2.Play();
				palying = ((MovieTexture)videoTex).isPlaying;
				played = true;
			}
		}
		
		if(Time.timeSinceLevelLoad > 16) Application.LoadLevel("post_highscore");
		
		// The level loads on release, not on press. buttonDown is set on any frame where an input
		// is held, and the first later frame with none held triggers the load.
		if(Input.GetMouseButton(0) || Input.GetKeyDown("return") || Input.GetButton("Kill") || Input.GetButton("Scare") || Input.GetButton("Harvest") || Input.GetButton("Jump") || Input.GetButton("Menu")) buttonDown = true;
		else if(buttonDown == true) Application.LoadLevel("post_highscore");
	}
}
