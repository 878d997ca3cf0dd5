/*
 * Turns game events into sound on three AudioSources set in the Inspector. Effects all go through
 * PlayOneShot on effectSource, so quick repeats overlap instead of cutting each other off. The fly
 * and fuse loops each hold a source of their own, so switching one off leaves the other loop and
 * any effects sounding.
 */
using UnityEngine;

/// <summary>
/// Plays the game's sounds. Effects are one-shots on effectSource. The fuse and the performer's
/// flight loop on their own sources and are switched on and off.
/// </summary>
public class SoundManager : MonoBehaviour {

	public AudioSource effectSource;
	public AudioSource fuseSource;
	public AudioSource flySource;

	public AudioClip charlieFly;
	public AudioClip cannonExplosion;
	public AudioClip ding;
	public AudioClip cannonPopup;
	public AudioClip cannonTurn;
	public AudioClip cannonRecieve;
	public AudioClip poleHit;
	public AudioClip cakeSplat;
	public AudioClip cannonShoot;
	public AudioClip charlieJump;
	public AudioClip cannonFuse;
	public AudioClip completeScreenStartMusic;
	public AudioClip cakeFinale;
	public AudioClip redBeard;
	public AudioClip punch;
	public AudioClip noGo;
	public AudioClip[] animalSounds;

	public void PlayCharlieFly(bool play) {
		PlayLoop(flySource, charlieFly, play);
	}

	public void PlayCannonFuse(bool play) {
		PlayLoop(fuseSource, cannonFuse, play);
	}

	/// <summary>
	/// Sets fuseSource alone; the level lasts through later stops and starts of the fuse loop until
	/// it is set again.
	/// </summary>
	public void SetFuseVolume(float volume) {
		fuseSource.volume = volume;
	}

	public void PlayCannonExplosion() {
		effectSource.PlayOneShot(cannonExplosion);
	}

	public void PlayDing() {
		effectSource.PlayOneShot(ding);
	}

	public void PlayCannonPopup() {
		effectSource.PlayOneShot(cannonPopup);
	}

	public void PlayCannonTurn() {
		effectSource.PlayOneShot(cannonTurn);
	}

	public void PlayCannonRecieve() {
		effectSource.PlayOneShot(cannonRecieve);
	}

	public void PlayPoleHit() {
		effectSource.PlayOneShot(poleHit);
	}

	public void PlayCakeSplat() {
		effectSource.PlayOneShot(cakeSplat);
	}

	public void PlayCannonShoot() {
		effectSource.PlayOneShot(cannonShoot);
	}

	public void PlayCharlieJump() {
		effectSource.PlayOneShot(charlieJump);
	}

	public void PlayCompleteScreenStartMusic() {
		effectSource.PlayOneShot(completeScreenStartMusic);
	}

	public void PlayCakeFinale() {
		effectSource.PlayOneShot(cakeFinale);
	}

	public void PlaySoundRedBeard() {
		effectSource.PlayOneShot(redBeard);
	}

	public void PlayPunch() {
		effectSource.PlayOneShot(punch);
	}

	public void PlaySoundNoGo() {
		effectSource.PlayOneShot(noGo);
	}

	/// <summary>
	/// The number wraps over the clips, as ObstacleController wraps it over its prefabs.
	/// </summary>
	public void PlayAnimalSound(int animalNumber) {
		// With four clips, animal 6 plays clip 2, since 6 % 4 = 2.
		effectSource.PlayOneShot(animalSounds[animalNumber % animalSounds.Length]);
	}

	private void PlayLoop(AudioSource source, AudioClip clip, bool play) {
		if (play) {
			// Clip and loop are set on every start, and Play on a source that is already sounding
			// restarts it, so a repeated true starts the loop over from its beginning.
			source.clip = clip;
			source.loop = true;
			source.Play();
		} else {
			// Stop leaves the clip assigned; the next true sets it again anyway.
			source.Stop();
		}
	}
}
