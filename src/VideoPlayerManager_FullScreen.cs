/*
 * Plays a full-screen clip through a VideoPlayer and an AudioSource that it adds to its own
 * GameObject on first enable, and renders it into a RawImage. InitPlayer sets the player to read a
 * VideoClip and routes audio track 0 into the AudioSource. StartVideo picks the English or French
 * clip by language preference and runs PlayVideo, which waits for preparation, hooks up the
 * texture and starts audio and video from frame 0. The seek handler is attached while enabled and
 * detached on disable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Video;
using UnityEngine;
using UnityEngine.UI;

public class VideoPlayerManager_FullScreen : MonoBehaviour {

    public enum ClipName
    {
        PROMO_1,
        RESULTS_GLITCH,
    };

    public RawImage videoDestinationImage;

    private VideoPlayer videoPlayer;
    public VideoClip videoClip;
    public VideoClip videoClipFR;
    private AudioSource audioSource;
    private Plane videoContainer;

    // Use this for initialization
    void Start () {
    }

    void OnEnable()
    {
        Application.runInBackground = true;
        // The player is added on the first enable only; a later enable takes its seek handler back.
        if (videoPlayer == null) {
            InitPlayer();
        } else {
            videoPlayer.seekCompleted += HandleSeekOpCompleted;
        }
    }

    void OnDisable() {
        if (videoPlayer != null){
            videoPlayer.seekCompleted -= HandleSeekOpCompleted;
        }
    }

    public void InitPlayer() {

        // The components are added at runtime, so each call adds another player and audio source.
        // OnEnable's null check limits it to one call.
        videoPlayer = gameObject.AddComponent<VideoPlayer>();
        audioSource = gameObject.AddComponent<AudioSource>();

        videoPlayer.playOnAwake = false;
        audioSource.playOnAwake = false;

        videoPlayer.seekCompleted += HandleSeekOpCompleted;

        videoPlayer.source = VideoSource.VideoClip;

        // Track 0 is routed into the AudioSource here, before PlayVideo calls Prepare.
        videoPlayer.audioOutputMode = VideoAudioOutputMode.AudioSource;

        videoPlayer.EnableAudioTrack(0, true);
        videoPlayer.SetTargetAudioSource(0, audioSource);

    }

    public void StartVideo(ClipName clipName) {

        if (videoPlayer == null)
        {
            Debug.Log("Can't find the video player");
        }

        if (videoClip == null) {
            Debug.Log("Can't find the video clip");
        }

		if (PlayerPrefsManager.instance.GetCurrentLanguagePref ().Equals (StringConstants.ENGLISH)) {
			videoPlayer.clip = videoClip;
		} else {
			videoPlayer.clip = videoClipFR;
		}
			

        StartCoroutine(PlayVideo());
    }

    /// <summary>
    /// Always uses the English clip field, whatever the language preference.
    /// </summary>
    public void StartCurrentClipVideo() {

        Debug.Log("Started the active video clip...");

        videoPlayer.clip = videoClip;
        StartCoroutine(PlayVideo());
    }

    /// <summary>
    /// Complete once the current frame index reaches the last frame, frameCount - 1. Before
    /// playback starts the frame index is below zero, so this returns false.
    /// </summary>
    public bool IsVideoComplete() {

        bool isComplete = false;

        // Example: with 300 frames, the clip counts as complete from frame 299.
        long numFrames = (long)videoPlayer.frameCount;
        Debug.Log("Num frames in video: " + numFrames);

        if (videoPlayer.frame >= numFrames - 1) {
            Debug.Log("Curr frame: " + videoPlayer.frame);
            isComplete = true;
        }

        return isComplete;

    }

    IEnumerator PlayVideo() {

        videoPlayer.Prepare();
        // Polls once per frame until preparation finishes.
        while (!videoPlayer.isPrepared) {
            yield return null;
        }

        // The player's texture is taken only after preparation, when it is available.
        videoDestinationImage.texture = videoPlayer.texture;

        audioSource.time = 0;
        audioSource.Play();

        // Rewinds to the first frame, so a second call restarts the clip.
        videoPlayer.frame = 0;

        videoPlayer.Play();
    }

    void HandleSeekOpCompleted(VideoPlayer vidPlayer) {
    }

    void Update () {
    }
}
