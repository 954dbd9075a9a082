/*
 * Plays one of six video clips into a RawImage through a VideoPlayer and an AudioSource that
 * InitPlayer adds at runtime, so InitPlayer (run from Start) must come before StartVideo. In
 * English, the video's own audio track 0 is routed to the AudioSource. In French, the video's
 * audio is muted and a separate French track is played through wwAudioManager. StartVideo picks
 * the clip and records which French track matches it, then a coroutine waits for preparation
 * before it shows the texture, starts the audio and plays from frame 0. Pause and resume also
 * pause or resume the French track when the stored preference is French.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;

public class ARVideoPlayerManager : MonoBehaviour
{
    public enum ClipName
    {
        Intro,
        Q1,
        Q2,
        Q3,
        Q4,
        Q5
    }

    public RawImage videoDestinationImage;

    VideoPlayer videoPlayer;

    public VideoClip introClip;
    public VideoClip q1Clip;
    public VideoClip q2Clip;
    public VideoClip q3Clip;
    public VideoClip q4Clip;
    public VideoClip q5Clip;

    public wwAudioManager audioManager;

    AudioSource audioSource;

    // need a container to play a new clip
    Plane videoContainer;

    public ClipName frenchAudioClipName;

    public bool isPaused;

    // Start is called before the first frame update
    void Start()
    {
        // Keeps the player running while the app does not have focus.
        Application.runInBackground = true;
        InitPlayer();
    }

    public void InitPlayer()
    {
        videoPlayer = gameObject.AddComponent<VideoPlayer>();
        audioSource = gameObject.AddComponent<AudioSource>();

        videoPlayer.playOnAwake = false;
        audioSource.playOnAwake = false;

        // The player reads from the VideoClip assigned in StartVideo, not from a URL.
        videoPlayer.source = VideoSource.VideoClip;
    }

    public void StartVideo(ClipName clipName, bool isFrench)
    {
        if (!isFrench)
        {
            // The audio routing is set before Prepare runs in the coroutine, so it applies to the
            // clip being prepared.
            videoPlayer.audioOutputMode = VideoAudioOutputMode.AudioSource;

            // sets the audi track 0 of the video player to the audio source in that obj
            videoPlayer.EnableAudioTrack(0, true);
            videoPlayer.SetTargetAudioSource(0, audioSource);
        }
        else
        {
            // Silences the video's embedded audio so it does not play over the separate French
            // track.
            videoPlayer.audioOutputMode = VideoAudioOutputMode.None;
        }

        if(clipName == ClipName.Intro)
        {
            videoPlayer.clip = introClip;
            // Saved for StartFrenchAudioTrack, which runs only after preparation finishes; it is
            // recorded in English too but only read in the French path.
            frenchAudioClipName = ClipName.Intro;
        }else if(clipName == ClipName.Q1)
        {
            videoPlayer.clip = q1Clip;
            frenchAudioClipName = ClipName.Q1;
        }else if(clipName == ClipName.Q2)
        {
            videoPlayer.clip = q2Clip;
            frenchAudioClipName = ClipName.Q2;
        }else if(clipName == ClipName.Q3)
        {
            videoPlayer.clip = q3Clip;
            frenchAudioClipName = ClipName.Q3;
        }else if(clipName == ClipName.Q4)
        {
            videoPlayer.clip = q4Clip;
            frenchAudioClipName = ClipName.Q4;
        }else if(clipName == ClipName.Q5)
        {
            videoPlayer.clip = q5Clip;
            frenchAudioClipName = ClipName.Q5;
        }

        // Preparation is asynchronous, so playback continues in a coroutine instead of inside this
        // call.
        StartCoroutine(PlayVideo(isFrench));
    }

    IEnumerator PlayVideo(bool isFrench)
    {
        videoPlayer.Prepare();
        // Checks once per frame until the clip is prepared.
        while (!videoPlayer.isPrepared)
        {
            yield return null;
        }

        Debug.Log("Done preparing video");

        // The player's texture is read only after preparation, once the clip is ready.
        videoDestinationImage.texture = videoPlayer.texture;

        if (!isFrench)
        {
            // set audio to 0 and play audio
            audioSource.time = 0f;
            audioSource.Play();
        }
        else
        {
            StartFrenchAudioTrack();
        }

        // Rewinds to the first frame so that replaying a clip starts from the beginning.
        videoPlayer.frame = 0;
        videoPlayer.Play();

    }

    void StartFrenchAudioTrack()
    {
        if(frenchAudioClipName == ClipName.Intro)
        {
            audioManager.PlaySoundEffect(wwAudioManager.SoundEffectName.FRENCH_INTRO);
        }else if(frenchAudioClipName == ClipName.Q1)
        {
            audioManager.PlaySoundEffect(wwAudioManager.SoundEffectName.FRENCH_Q1);
        }else if(frenchAudioClipName == ClipName.Q2)
        {
            audioManager.PlaySoundEffect(wwAudioManager.SoundEffectName.FRENCH_Q2);
        }else if(frenchAudioClipName == ClipName.Q3)
        {
            audioManager.PlaySoundEffect(wwAudioManager.SoundEffectName.FRENCH_Q3);
        }else if(frenchAudioClipName == ClipName.Q4)
        {
            audioManager.PlaySoundEffect(wwAudioManager.SoundEffectName.FRENCH_Q4);
        }else if(frenchAudioClipName == ClipName.Q5)
        {
            audioManager.PlaySoundEffect(wwAudioManager.SoundEffectName.FRENCH_Q5);
        }
    }

    public void PauseVideo()
    {
        // A null clip means no video has been started yet, so there is nothing to pause.
        if(videoPlayer.clip != null)
        {
            if (videoPlayer.isPlaying)
            {
                isPaused = true;
                videoPlayer.Pause();

                // Reads the stored preference at pause time rather than the flag passed to
                // StartVideo, so the French clip is paused only if the preference is still French.
                if (PlayerPrefsManager.instance.GetCurrentLanguagePref().Equals(StringConstants.FRENCH))
                {
                    audioManager.PauseFrenchClip();
                }
            }
        }
        
    }

    public void ResumeVideo()
    {
        if(videoPlayer.clip != null)
        {
            // isPaused is set only by PauseVideo, so this resumes only a video that was paused
            // here, not one that ended by itself.
            if (isPaused)
            {
                isPaused = false;
                videoPlayer.Play();

                if (PlayerPrefsManager.instance.GetCurrentLanguagePref().Equals(StringConstants.FRENCH))
                {
                    audioManager.ResumeFrenchClip();
                }
            }
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
