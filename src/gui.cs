/*
 * Draws the level countdown and a teddy icon that fills with the player's blood. OnGUI works out
 * the seconds left from the Director's SecondsToLevelEnd, which Awake reads. It then picks which
 * of eleven blood stages the player is in and shows that stage's texture, faded by how far into
 * the stage the blood is. It also sends the previous stage's texture to otherTextureObj through
 * OnAlpha. Update watches countDown, which OnGUI sets, and fires OnFailed once when it reaches
 * zero.
 */
using UnityEngine;

[System.Serializable]
public class gui : MonoBehaviour
{
	public GUIStyle teddyStyle;
	public GUITexture GUITEXT;
	public GameObject otherTextureObj;
	public Texture2D[] teddyTexture;
	private GUITexture toTex;
	private int shownTexIdx;
	private int sendTexIdx;
	private int SecondsToEnd;
	public int countDown;
	private bool full;
	private bool failed;
	private player_bloodpoints bloodScript;
	
	public gui ()
	{
		shownTexIdx = 1;
		sendTexIdx = 0;
		// Four minutes, which Awake replaces with the Director's value.
		SecondsToEnd = (4 * 60);
		full = false;
		failed = false;
	}
	
	public void Awake ()
	{
		SecondsToEnd = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(Boo.Lang.Runtime.RuntimeServices.GetProperty(GameObject.Find("Director").GetComponent(typeof(director_tweak_vars)), "SecondsToLevelEnd"));
		countDown = SecondsToEnd;
		bloodScript = (player_bloodpoints)GameObject.Find("Player").GetComponent(typeof(player_bloodpoints));
		// The teddy texture is added at runtime, while GUITEXT starts fully transparent and is
		// only shown on failure.
		toTex = (GUITexture)gameObject.AddComponent(typeof(GUITexture));
		Color hiddenColor = GUITEXT.color;
		hiddenColor.a = 0f;
		GUITEXT.color = hiddenColor;
	}
	
	public void Update ()
	{
		// if the time has run out and we havnt failed the game yet.
		if (((countDown < 1) && (!failed)))
		{
			//send that we lost!
			bloodScript.gameObject.SendMessage("OnFailed");
			//its only goes done once.
			failed = true;
			//finally make the message visible.
			Color shownColor = GUITEXT.color;
			shownColor.a = 1f;
			GUITEXT.color = shownColor;
		}
		
	}
	
	public void OnGUI ()
	{
		// The value is clamped at zero and truncated, so a 240 s limit at 59.6 s in gives 180,
		// shown as 3:00.
		countDown = ((((SecondsToEnd - Time.timeSinceLevelLoad) > 0))? (int)(SecondsToEnd - Time.timeSinceLevelLoad) : 0);
		int minutes = (countDown / 60);
		int seconds = (countDown % 60);
		full = false;
		// Each stage is fullBloodPoints / 11 wide. With fullBloodPoints 110, a blood of 25 first
		// passes the third test (up to 29), so texture 3 shows and texture 2 is sent behind it.
		// Blood past every stage sets full and leaves shownTexIdx unchanged.
		if ((bloodScript.blood <= ((bloodScript.fullBloodPoints / 11) - 1)))
		{
			shownTexIdx = 1;
			sendTexIdx = 0;
		}
		else
		{
			if ((bloodScript.blood <= (((bloodScript.fullBloodPoints / 11) * 2) - 1)))
			{
				shownTexIdx = 2;
				sendTexIdx = 1;
			}
			else
			{
				if ((bloodScript.blood <= (((bloodScript.fullBloodPoints / 11) * 3) - 1)))
				{
					shownTexIdx = 3;
					sendTexIdx = 2;
				}
				else
				{
					if ((bloodScript.blood <= (((bloodScript.fullBloodPoints / 11) * 4) - 1)))
					{
						shownTexIdx = 4;
						sendTexIdx = 3;
					}
					else
					{
						if ((bloodScript.blood <= (((bloodScript.fullBloodPoints / 11) * 5) - 1)))
						{
							shownTexIdx = 5;
							sendTexIdx = 4;
						}
						else
						{
							if ((bloodScript.blood <= (((bloodScript.fullBloodPoints / 11) * 6) - 1)))
							{
								shownTexIdx = 6;
								sendTexIdx = 5;
							}
							else
							{
								if ((bloodScript.blood <= (((bloodScript.fullBloodPoints / 11) * 7) - 1)))
								{
									shownTexIdx = 7;
									sendTexIdx = 6;
								}
								else
								{
									if ((bloodScript.blood <= (((bloodScript.fullBloodPoints / 11) * 8) - 1)))
									{
										shownTexIdx = 8;
										sendTexIdx = 7;
									}
									else
									{
										if ((bloodScript.blood <= (((bloodScript.fullBloodPoints / 11) * 9) - 1)))
										{
											shownTexIdx = 9;
											sendTexIdx = 8;
										}
										else
										{
											if ((bloodScript.blood <= (((bloodScript.fullBloodPoints / 11) * 10) - 1)))
											{
												shownTexIdx = 10;
												sendTexIdx = 9;
											}
											else
											{
												if ((bloodScript.blood <= (((bloodScript.fullBloodPoints / 11) * 11) - 1)))
												{
													shownTexIdx = 11;
													sendTexIdx = 10;
												}
												else
												{
													full = true;
													sendTexIdx = 11;
												}
												
											}
											
										}
										
									}
									
								}
								
							}
							
						}
						
					}
					
				}
				
			}
			
		}
		
		// Seconds are padded to two digits, so 3 minutes 5 seconds reads 3:05.
		string seconds_txt = (((seconds < 10))? Boo.Lang.Runtime.RuntimeServices.op_Addition("0", seconds.ToString()) : seconds.ToString());
		GUI.Label(new Rect(Screen.width - 100, 10f, 100f, 114f), new GUIContent((Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(minutes.ToString(), ":"), seconds_txt))), teddyStyle);
		toTex.transform.position = Vector3.zero;
		toTex.transform.localScale = Vector3.zero;
		// With position and scale zeroed above, pixelInset is in screen pixels from the
		// bottom-left corner. The 70 by 86 icon therefore sits 86 px from the right edge, with its
		// bottom 205 px below the top.
		toTex.pixelInset = new Rect(Screen.width - 86, Screen.height - 205, 70f, 86f);
		toTex.texture = teddyTexture[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(teddyTexture, shownTexIdx)];
		otherTextureObj.SendMessage("OnAlpha", teddyTexture[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(teddyTexture, sendTexIdx)]);
		float alpha = 1f;
		if (full == false)
		{
			// This is how much of the current stage is filled: with a stage width of 10, blood 25
			// and sendTexIdx 2, it computes (25 - 20) / 10.
			alpha = ((bloodScript.blood - ((bloodScript.fullBloodPoints / 11) * sendTexIdx)) / (bloodScript.fullBloodPoints / 11));
		}
		
		Color teddyColor = toTex.color;
		teddyColor.a = alpha;
		toTex.color = teddyColor;
	}
	
	public void Main (){}
}
