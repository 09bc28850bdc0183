/*
 * Plays one-shot sounds through a shared instance. Each Play overload forwards to one of two full
 * versions. Those create a temporary GameObject holding an AudioSource, start the clip and destroy
 * the object after the clip's length. The Transform version parents the object to the emitter so
 * the sound follows it, while the Vector3 version leaves it at a fixed point.
 */
using UnityEngine;

public class SoundManagerScript : MonoBehaviour {

	public AudioClip seagull;
	public AudioClip coin;
	public AudioClip bottle;
	public AudioClip seaBGM;
	public AudioClip gameLoop;
	public AudioClip littleBoat;

	public static SoundManagerScript instance;

	// Use this for initialization
	void Start () {
		// The first SoundManagerScript to run Start becomes instance and later ones are ignored;
		// callers that run before that Start see null.
		if(instance == null)
			instance = this;
	}

	public AudioSource Play (AudioClip clip, float volume) {
		// Goes through the Transform overload with this manager's own transform, so the sound
		// plays at the manager's position.
		return Play (clip, transform, volume);
	}

	public AudioSource Play (AudioClip clip) {
		return Play (clip, transform, 1f, 1f);
	}
	
	public AudioSource Play (AudioClip clip, Transform emitter) {
		return Play (clip, emitter, 1f, 1f);
	}

	public AudioSource Play (AudioClip clip, Transform emitter, float volume) {
		return Play (clip, emitter, volume, 1f);
	}

	public AudioSource Play (AudioClip clip, Transform emitter, float volume, float pitch){
		//Create an empty game object
		GameObject go = new GameObject ("Audio: " + clip.name);
		go.transform.position = emitter.position;
		go.transform.parent = emitter;
		
		//Create the source
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = clip;
		source.volume = volume;
		source.pitch = pitch;
		source.Play();
		Destroy(go,clip.length);
		return source;
	}
         
	/**
	 * Play a sound at the given point by creating an empty game object with an AudioSource
	 */
	public AudioSource  Play (AudioClip clip, Vector3 point) {
		return Play (clip, point, 1f, 1f);
	}
	
	public AudioSource  Play (AudioClip clip, Vector3 point, float volume) {
		return Play (clip, point, volume, 1f);
	}
	
	public AudioSource Play (AudioClip clip, Vector3 point, float volume, float pitch){
		//Create an empty game object
		GameObject go = new GameObject ("Audio: " + clip.name);
		go.transform.position = point;
		
		//Create the source
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = clip;
		source.volume = volume;
		source.pitch = pitch;
		source.Play();
		Destroy(go,clip.length);
		return source;
	}
}
