/*
 * Runs a dead enemy's ragdoll until it is removed. On start it plays one random killed clip and
 * one random die clip. The body then flies for TIME_DEAD seconds. After that it gets a transparent
 * copy of its skin material, every child rigidbody is frozen, and its alpha fades to zero over
 * TIME_FADEOUT before the object is destroyed. The Director's enemyRagdolls count caps how many
 * ragdolls keep their particle emitter on.
 */
using UnityEngine;

[System.Serializable]
public class enemy_ragdoll : MonoBehaviour
{
	private int TIME_DEAD =  4;
	private float TIME_FADEOUT =  0.5f;
	private float timer;
	private State state;
	private SkinnedMeshRenderer skinRenderer;
	public float killedVolume =  1f;
	public AudioClip[] killedClips;
	public AudioClip[] dieClips;
	private ParticleEmitter emitter;
	private director_tweak_vars directorScript;
	
	public AudioSource PlayLayeredSound (AudioClip clip, float volume, System.Object sounddesc) 
	{
		// Each call adds its own AudioSource so that clips layer instead of cutting each other
		// off. The source is destroyed one second after its clip ends, and sounddesc is never
		// read.
		var audioSource = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
		audioSource.clip = clip;
		audioSource.volume = volume;
		audioSource.rolloffFactor = 0.1f;
		audioSource.Play();
		Destroy(audioSource, (clip.length + 1));
		return audioSource;
	}
	
	public void Start ()
	{
		directorScript = (director_tweak_vars)GameObject.Find("Director").GetComponent(typeof(director_tweak_vars));
		timer = TIME_DEAD;
		state = State.FLYING;
		PlayLayeredSound(killedClips[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(killedClips, UnityEngine.Random.Range(0, killedClips.Length))], killedVolume, "KilledSound");
		PlayLayeredSound(dieClips[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(dieClips, UnityEngine.Random.Range(0, dieClips.Length))], killedVolume, "DieSound");
		emitter = (ParticleEmitter)gameObject.GetComponentInChildren(typeof(ParticleEmitter));
		// With enemyRagdollsInAir at 3 and 3 already counted, this ragdoll's emitter is switched
		// off and the count is left as it is.
		if ((directorScript.enemyRagdolls < directorScript.enemyRagdollsInAir))
		{
			directorScript.enemyRagdolls = (directorScript.enemyRagdolls + 1);
		}
		else
		{
			emitter.emit = false;
		}
		
	}
	
	public void Update ()
	{
		timer -= Time.deltaTime;
		switch (state)
		{
		case State.FLYING:
			if ((timer <= 0))
			{
				skinRenderer = (SkinnedMeshRenderer)gameObject.GetComponentInChildren(typeof(SkinnedMeshRenderer));
				Material fadingMaterial = new Material(Shader.Find("Transparent/Diffuse"));
				fadingMaterial.mainTexture = skinRenderer.material.mainTexture;
				fadingMaterial.color = skinRenderer.material.color;
				Color opaqueColor = fadingMaterial.color;
				opaqueColor.a = 1f;
				fadingMaterial.color = opaqueColor;
				Destroy(skinRenderer.material);
				skinRenderer.material = fadingMaterial;				
				Component[] rigidBodies = (gameObject.GetComponentsInChildren(typeof(Rigidbody)));
				foreach (Rigidbody body in rigidBodies){
					body.isKinematic = true;
					body.freezeRotation = true;
					body.detectCollisions = false;
				}
				state = State.FADING;
				// An emitter that is still on marks a ragdoll that took a slot in Start, so only
				// those ragdolls decrement the count.
				if (emitter.emit)
				{
					directorScript.enemyRagdolls = (directorScript.enemyRagdolls - 1);
					emitter.emit = false;
				}
				
				timer = TIME_FADEOUT;
			}
			
			break;
		case State.FADING:
			if ((timer <= 0))
			{
				Destroy(skinRenderer.material);
				Destroy(gameObject);
			}
			
			Color fadeColor = skinRenderer.material.color;
			// Alpha falls linearly with the time left, so 0.25 s left of 0.5 gives 0.5.
			fadeColor.a = timer / TIME_FADEOUT;
			skinRenderer.material.color = fadeColor;
			break;
		}
	}
	
	public void Main (){}
}
