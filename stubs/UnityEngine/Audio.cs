// Stand-in for Unity's audio: a silent device. A looping clip plays from Play until Stop; any other
// sound is over at once.
namespace UnityEngine;

public class AudioClip : Object {
	public AudioClip (string name) {
		this.name = name;
	}
}

public class AudioSource : Behaviour {
	public AudioClip clip;
	public bool loop;
	public float volume = 1;
	bool playing;

	public bool isPlaying { get { return playing && loop; } }
	public void Play () { playing = clip != null; }
	public void Stop () { playing = false; }

	// Silent: the shot is over at once.
	public void PlayOneShot (AudioClip clip, float volumeScale = 1) {
	}
}
