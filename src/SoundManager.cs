using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Sound manager.
/// </summary>
public class SoundManager : MonoBehaviour {

	/// <summary>
	/// The file format of the sound file.
	/// This ought to be present inside key Resources folder.
	/// </summary>
	private const string FILE_FORMAT = "Sounds/{0}";

	/// <summary>
	/// Max sounds that can be played simultaneously.
	/// </summary>
	private const int MAX_CONCURRENT_SOUNDS = 4;

	/// <summary>
	/// The instance.
	/// </summary>
	public static SoundManager Instance {get; private set;}

	/// <summary>
	/// Stack with the name of every music played.
	/// </summary>
	private Stack<AudioClip> musicNameStack;

	/// <summary>
	/// The name of the current music in use.
	/// </summary>
	private string currentMusicName = string.Empty;

	/// <summary>
	/// The sound instance.
	/// </summary>
	private AudioSource soundInstance;

	/// <summary>
	/// The music instance.
	/// </summary>
	private AudioSource musicInstance;

	/// <summary>
	/// The current sounds count.
	/// </summary>
	private Dictionary<string, int> currentSoundsCount;

	/// <summary>
	/// The sound instance GO.
	/// </summary>
	private GameObject soundInstanceGO;

	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="SoundManager"/> is active.
	/// </summary>
	/// <value><c>true</c> if is active; otherwise, <c>false</c>.</value>
	public bool isActive {get; private set;}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake() {
		isActive = true;
		soundInstanceGO = gameObject;
		Instance = this;
		// Adding the Audio source component
		soundInstance = (AudioSource) soundInstanceGO.AddComponent( typeof(AudioSource) );
		musicInstance = (AudioSource) soundInstanceGO.AddComponent( typeof(AudioSource) );
		// The dictionary with the current sounds
		currentSoundsCount = new Dictionary<string, int>();
		// The music list
		musicNameStack = new Stack<AudioClip>();
	}

	/// <summary>
	/// Plays the sound.
	/// </summary>
	/// <param name="soundName">Sound name.</param>
	public void PlaySound( string soundName, GameObject target ) {
		PlaySound(soundName, target, GameManager.Instance.soundVolume);
	}


	/// <summary>
	/// Plays the sound.
	/// </summary>
	/// <param name="soundName">Sound name.</param>
	public void PlaySound( string soundName, GameObject target, float volume ) {
		// Checking if we can play the sound or if there is too many playing already		
		if (isActive) {
			// Checking the dictionary status based on the sound name
			if (!currentSoundsCount.ContainsKey(soundName)) {
				currentSoundsCount.Add (soundName, 0);
			}
			// Checking if we haven't reached the max concurrent sounds yet
			if (currentSoundsCount[soundName] < MAX_CONCURRENT_SOUNDS) {
				// Loads the sound based on its file name
				AudioClip sound = (AudioClip)Resources.Load(string.Format(FILE_FORMAT, soundName), typeof(AudioClip));
				if (target != null) {
					// If the sound is not GUI, the volume is increased 2x
					if (!soundName.Contains("GUI")) {
						volume *= 2f;
					}
					// Adding the Audio source component
					AudioSource targetSoundInstance = (AudioSource) target.AddComponent(typeof(AudioSource));
					targetSoundInstance.loop = false;
					targetSoundInstance.PlayOneShot(sound, volume);
					targetSoundInstance.dopplerLevel = 0f;
					// Destroying the player component
					Destroy(targetSoundInstance, sound.length);
				} else {
					// Play the one shot of the sound
					soundInstance.loop = false;
					soundInstance.PlayOneShot(sound, volume);
				}
				// Increasing the current sounds
				currentSoundsCount[soundName] ++;
				// Deacreasing remove number after the end of the sound
				StartCoroutine(WaitAndDecreaseSoundCount(soundName, sound.length));
			}
		}
	}
	
	public void PlayLoopedSound( string soundName, float volume ) {
		// Checking if we can play the sound or if there is too many playing already		
		if (isActive) {
			// Loads the sound based on its file name
			AudioClip sound = (AudioClip)Resources.Load(string.Format(FILE_FORMAT, soundName), typeof(AudioClip));
			soundInstance.loop = true;
			soundInstance.volume = volume;
			soundInstance.clip = sound;
			soundInstance.Play();
		}
	}

	public void StopLoopedSound() {
		if (soundInstance != null) {
			soundInstance.Stop();
		}
	}

	public void PlayMusic( string musicName ) {
		PlayMusic(musicName, 1f);
	}

	/// <summary>
	/// Plays a music.
	/// </summary>
	/// <param name="soundName">Music name.</param>
	public void PlayMusic( string musicName, float volume ) {
		if (isActive) {
			if (musicNameStack.Count == 0 || musicNameStack.Peek().name != musicName) {
				// Loads the sound based on its file name
				musicInstance.clip = (AudioClip)Resources.Load(string.Format(FILE_FORMAT, musicName), typeof(AudioClip));
				musicInstance.loop = true;
				musicInstance.volume = volume;
				// Keep track of the music being played
				musicNameStack.Push(musicInstance.clip);
			}
			// Play the one shot of the sound
			musicInstance.Play();
		}
	}
	
	public void PauseMusic() {
		if (musicInstance != null) {
			musicInstance.Pause();
		}
	}

	public void ResumeMusic() {
		if (musicInstance != null) {
			if (musicInstance.clip != null) {
				musicInstance.Play();
		    } else if (musicNameStack.Count > 0 && musicNameStack.Peek() != null) {
				musicInstance.clip = musicNameStack.Peek();
				musicInstance.volume = GameManager.Instance.soundVolume;
				musicInstance.Play();
            }
		}
	}
	
	public void StopMusic() {
		if (musicInstance != null && musicInstance.clip != null) {
			musicInstance.Stop();
			musicInstance.clip = null;
			musicNameStack.Pop();
		}
	}

	public float GetMusicTime() {
		if (musicInstance != null && musicInstance.clip != null) {
			return ( (float)musicInstance.timeSamples / musicInstance.clip.frequency );
		}
		return 0.0f;
	}

	public bool GetMusicState() {
		if (musicInstance != null && musicInstance.clip != null && isActive) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Stops the sound.
	/// </summary>
	public void StopSound() {
		isActive = false;
	}

	/// <summary>
	/// Updates the music pitch.
	/// </summary>
	public void UpdateMusicPitch( float newPitch ) {
		if (musicInstance != null) {
			musicInstance.pitch = newPitch;
		}
	}

	/// <summary>
	/// Gets the music pitch.
	/// </summary>
	public float GetMusicPitch() {
		if (musicInstance != null) {
			return musicInstance.pitch;
		}
		return -1f;
	}

	/// <summary>
	/// Waits for some time for decreasing the concurrent sounds.
	/// </summary>
	/// <param name="soundName">Sound name.</param>
	/// <param name="time">Time.</param>
	private IEnumerator WaitAndDecreaseSoundCount(string soundName, float time) {
		yield return new WaitForSeconds(time);
		currentSoundsCount[soundName] --;
	}


	public void FadeOutMusic() {
		if (isActive && musicInstance != null && musicInstance.isPlaying) {
			StartCoroutine(FadeOutMusicRoutine());
		}
	}
	
	private IEnumerator FadeOutMusicRoutine() {
		string fadingMusicName = currentMusicName;
		float startVolume = musicInstance.volume; // recovering de volume
		while (musicInstance != null && (musicInstance.isPlaying && fadingMusicName == currentMusicName)) {
			if (musicInstance.volume > 0.01f) {
				musicInstance.volume -= 0.01f;
			} else {
				StopMusic();
				musicInstance.volume = startVolume;
			}
			yield return null;
		}
	}
}
