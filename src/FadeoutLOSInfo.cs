/*
 * Holds one renderer's original and alpha material sets, marked for fading by default.
 */
using UnityEngine;

[System.Serializable]
public class FadeoutLOSInfo {
	
	public Renderer renderer;
	public Material[] originalMaterials;
	public Material[] alphaMaterials;
	
	public bool needFadeOut;
	
	public FadeoutLOSInfo()
	{
		needFadeOut=true;
	}
}
