/*
 * Plays background music, English sound effects and French narration on three separate
 * AudioSources. Callers pick a sound by enum value, and PlaySoundEffect sends it to the matching
 * clip and source. French clips play on their own source, so narration can be paused, resumed or
 * stopped without cutting off the other sound effects.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.SceneManagement;
using Vuforia;

/// <summary>
/// Plays background music, sound effects and French narration clips.
/// </summary>

public class wwAudioManager : MonoBehaviour
{
	// ========================== PROPERTIES ===========================
	public AudioSource BackgroundSource;
	/// <summary>
	/// Shared by every non-French effect, so starting one replaces whatever clip this source was
	/// playing.
	/// </summary>
	public AudioSource SFXSource;
	/// <summary>
	/// Kept apart from SFXSource so narration can be paused and resumed without affecting other
	/// effects.
	/// </summary>
	public AudioSource FR_SFXSource;
	/// <summary>
	/// Values before FRENCH_INTRO play on SFXSource; FRENCH_INTRO and the values after it play on
	/// FR_SFXSource.
	/// </summary>
	public enum SoundEffectName { INIT, BUTTON_TAP, TRANSITION,
		CHAR_MAEVE, CHAR_DELORES, CHAR_TEDDY, CHAR_BERNARD,
		CHAR_MiB, CHAR_HECTOR, CHAR_FORD,
		
		FRENCH_INTRO,
		FRENCH_Q1, FRENCH_Q2, FRENCH_Q3, FRENCH_Q4, FRENCH_Q5,
		FRENCH_CHAR_MAEVE, FRENCH_CHAR_DELORES, FRENCH_CHAR_TEDDY, FRENCH_CHAR_BERNARD,
		FRENCH_CHAR_MiB, FRENCH_CHAR_HECTOR, FRENCH_CHAR_FORD};
	public AudioClip sfxInit, sfxButtonTap, sfxTransition,
		charMaeve, charDelores, charTeddy, charBernard, charMiB, charHector, charFord;
	
	// FR_Character audio clips
	public AudioClip introFr_Audio, q1Fr_Audio, q2Fr_Audio, q3Fr_Audio, q4Fr_Audio,
		q5Fr_Audio, FRcharMaeve, FRcharDelores, FRcharTeddy, FRcharBernard,
		FRcharMiB, FRcharHector, FRcharFord;

	/// <summary>
	/// Background music starts once, when the component starts, and only if a source is assigned.
	/// </summary>
	void Start()
	{
		if (BackgroundSource != null){
			BackgroundSource.Play();
		}
	}

	/// <summary>
	/// Does nothing when no SFX source is assigned.
	/// </summary>
	public void PlayTransitionSound()
	{
		if (SFXSource != null)
		{
			SFXSource.clip = sfxTransition;
			SFXSource.Play();
		}
	}

	/// <summary>
	/// Same clip and source as the BUTTON_TAP case of PlaySoundEffect, but the volume is not reset
	/// here.
	/// </summary>
	public void PlayButtonTapSound()
	{
		SFXSource.clip = sfxButtonTap;
		SFXSource.Play();
	}

	/* PlaySoundEffect assigns the clip for the specified sound effect to the matching
	 * AudioSource and plays it. French clips use the French AudioSource.
	 */
	public void PlaySoundEffect(SoundEffectName soundEffectName)
	{
		// The whole method is guarded by SFXSource, so when it is null even French clips are not
		// played.
		if (SFXSource != null)
		{
			// Applied on every call, and only to SFXSource; the French source keeps its own
			// volume.
			SFXSource.volume = 0.90f;
			if (soundEffectName == SoundEffectName.INIT)
			{
				SFXSource.clip = sfxInit;
				SFXSource.Play();
			}
			else if (soundEffectName == SoundEffectName.BUTTON_TAP)
			{
				SFXSource.clip = sfxButtonTap;
				SFXSource.Play();
			}
			else if (soundEffectName == SoundEffectName.TRANSITION)
			{
				SFXSource.clip = sfxTransition;
				SFXSource.Play();
			}
			// Characters audio
			else if (soundEffectName == SoundEffectName.CHAR_MAEVE)
			{
				SFXSource.clip = charMaeve;
				SFXSource.Play();
			}
			else if (soundEffectName == SoundEffectName.CHAR_DELORES)
			{
				SFXSource.clip = charDelores;
				SFXSource.Play();
			}
			else if (soundEffectName == SoundEffectName.CHAR_TEDDY)
			{
				SFXSource.clip = charTeddy;
				SFXSource.Play();
			}
			else if (soundEffectName == SoundEffectName.CHAR_BERNARD)
			{
				SFXSource.clip = charBernard;
				SFXSource.Play();
			}
			else if (soundEffectName == SoundEffectName.CHAR_MiB)
			{
				SFXSource.clip = charMiB;
				SFXSource.Play();
			}
			else if (soundEffectName == SoundEffectName.CHAR_HECTOR)
			{
				SFXSource.clip = charHector;
				SFXSource.Play();
			}
			else if (soundEffectName == SoundEffectName.CHAR_FORD)
			{
				SFXSource.clip = charFord;
				SFXSource.Play();
			}
			else if (soundEffectName == SoundEffectName.FRENCH_INTRO)
			{
				// Assigning a clip and calling Play restarts narration from the beginning, even if
				// another French clip was paused.
				FR_SFXSource.clip = introFr_Audio;
				FR_SFXSource.Play();
			}
			else if (soundEffectName == SoundEffectName.FRENCH_Q1)
			{
				FR_SFXSource.clip = q1Fr_Audio;
				FR_SFXSource.Play();
			}
			else if (soundEffectName == SoundEffectName.FRENCH_Q2)
			{
				FR_SFXSource.clip = q2Fr_Audio;
				FR_SFXSource.Play();
			}
			else if (soundEffectName == SoundEffectName.FRENCH_Q3)
			{
				FR_SFXSource.clip = q3Fr_Audio;
				FR_SFXSource.Play();
			}
			else if (soundEffectName == SoundEffectName.FRENCH_Q4)
			{
				FR_SFXSource.clip = q4Fr_Audio;
				FR_SFXSource.Play();
			}
			else if (soundEffectName == SoundEffectName.FRENCH_Q5)
			{
				FR_SFXSource.clip = q5Fr_Audio;
				FR_SFXSource.Play();
			}
			else if (soundEffectName == SoundEffectName.FRENCH_CHAR_MAEVE)
			{
				FR_SFXSource.clip = FRcharMaeve;
				FR_SFXSource.Play();
			}
			else if (soundEffectName == SoundEffectName.FRENCH_CHAR_DELORES)
			{
				FR_SFXSource.clip = FRcharDelores;
				FR_SFXSource.Play();
			}
			else if (soundEffectName == SoundEffectName.FRENCH_CHAR_TEDDY)
			{
				FR_SFXSource.clip = FRcharTeddy;
				FR_SFXSource.Play();
			}
			else if (soundEffectName == SoundEffectName.FRENCH_CHAR_BERNARD)
			{
				FR_SFXSource.clip = FRcharBernard;
				FR_SFXSource.Play();
			}
			else if (soundEffectName == SoundEffectName.FRENCH_CHAR_MiB)
			{
				FR_SFXSource.clip = FRcharMiB;
				FR_SFXSource.Play();
			}
			else if (soundEffectName == SoundEffectName.FRENCH_CHAR_HECTOR)
			{
				FR_SFXSource.clip = FRcharHector;
				FR_SFXSource.Play();
			}
			else if (soundEffectName == SoundEffectName.FRENCH_CHAR_FORD)
			{
				FR_SFXSource.clip = FRcharFord;
				FR_SFXSource.Play();
			}
		}
	}

	// Pause/Play French SFX
	public void PauseFrenchClip()
	{
		// Pause keeps the playback position, so ResumeFrenchClip continues from where the clip was
		// paused.
		FR_SFXSource.Pause();
		Debug.Log("Paused French clip...");
	}
	public void ResumeFrenchClip() 
	{
		// After Pause this continues from the saved position; after Stop it starts the clip from
		// the beginning.
		FR_SFXSource.Play();
		Debug.Log("Resumed French clip...");
	}
	// Stop the French clip
	public void StopFrenchClip()
	{
        // Stop resets the playback position, and the assigned clip stays on the source.
        FR_SFXSource.Stop();
		Debug.Log("Stopped French clip...");
	}

	// Called once per frame
	void Update()
	{

	}
}
