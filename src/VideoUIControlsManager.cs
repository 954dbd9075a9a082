/*
 * Ties a progress slider, play and pause buttons and a fade animation to a VideoPlayer found on
 * videoPlayerObj. InitiatePlay must run after that player exists; until then videoPlayer is null
 * and Update, pause and resume do nothing. Static tap and release events from the slider and the
 * screen, subscribed while enabled, decide who owns the slider value and when the controls hide. A
 * screen release starts a countdown that fades them out, and a tap shows them again. Dragging
 * pauses playback and records a frame that is sought on release.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class VideoUIControlsManager : MonoBehaviour
{
    public Slider portraitSlider;

    public GameObject videoPlayerObj;

    private VideoPlayer videoPlayer;

    public Button playButton;
    public Button pauseButton;
    private long numFrames;
    private long currFrame;

    private float sliderMaxValue;

    private bool videoPaused;

    private bool fingerIsOnSlider;

    private bool toldToHide;

    private float preHideSliderTimer;
    /// <summary>
    /// The first auto-hide waits 2 seconds. HideSliderControls raises this to 3 for later ones.
    /// </summary>
    private float maxHideSliderTimer = 2.0f;

    public Animator videoControlsAnimator;

    void OnEnable()
    {
        SliderManager.OnSliderTap += SetSliderTapped;
        SliderManager.OnSliderRelease += SetSliderUntapped;
        VideoScreenTapManager.OnScreenTap += HandleCanvasTapOn;
        VideoScreenTapManager.OnScreenRelease += HandleCanvesTapOff;
    }

    void OnDisable()
    {
        SliderManager.OnSliderTap -= SetSliderTapped;
        SliderManager.OnSliderRelease -= SetSliderUntapped;
        VideoScreenTapManager.OnScreenTap -= HandleCanvasTapOn;
        VideoScreenTapManager.OnScreenRelease -= HandleCanvesTapOff;
    }

    // Start is called before the first frame update
    void Start()
    {
        sliderMaxValue = portraitSlider.maxValue;

        videoPaused = false;

        // Starting as told to hide makes the controls fade out after the first countdown without
        // any tap.
        toldToHide = true;

        SetVideoControlsEnabled(true);

        ShowSliderControls();
    }

    void SetVideoControlsEnabled(bool isEnabled) {

        playButton.enabled = isEnabled;
        pauseButton.enabled = isEnabled;

        portraitSlider.enabled = isEnabled;
    }

    void ShowSliderControls() {

        if (videoControlsAnimator != null)
        {

            // A zero transition time switches the animation state at once.
            videoControlsAnimator.CrossFade("appear_anim", 0.0f);
        }
    }

    void HideSliderControls() {

        SetVideoControlsEnabled(false);

        // Clearing toldToHide stops Update from calling this again each frame. A later release
        // sets it again, and the tap before it resets the timer.
        toldToHide = false;

        maxHideSliderTimer = 3.0f;

        if (videoControlsAnimator != null)
        {

            videoControlsAnimator.CrossFade("fade_anim", 0.0f);
        }

    }

    /**
	 * Used for when the user taps on the canvas to 
	 * show the video controls.
	 */
    public void HandleCanvasTapOn() {

        toldToHide = false;
        preHideSliderTimer = 0;

        SetVideoControlsEnabled(true);

        ShowSliderControls();
    }

    /**
	 * Used for when the user un-taps on the canvas
	 * so the controls can be hid at some point.
	 */
    public void HandleCanvesTapOff() {

        toldToHide = true;

    }

    void SetSliderTapped() {

        fingerIsOnSlider = true;
    }

    void SetSliderUntapped() {

        fingerIsOnSlider = false;

        // Releasing the slider seeks to the frame chosen while dragging and plays, even if the
        // video was paused before.
        ResumeVideo();
    }

    public void InitiatePlay() {

        videoPlayer = videoPlayerObj.GetComponent<VideoPlayer>();
        numFrames = (long)videoPlayer.frameCount;
        videoPaused = false;

        playButton.gameObject.SetActive(false);
        pauseButton.gameObject.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        if (videoPlayer != null) {

            numFrames = (long)videoPlayer.frameCount;

            // While the finger is on the slider, the user owns its value, so playback progress
            // doesn't overwrite it. Until the clip is prepared there are no frames to divide by.
            if (!fingerIsOnSlider && numFrames > 0) {

                currFrame = videoPlayer.frame;

                // Example: frame 150 of 300 gives 0.5, which on a slider with maximum 100 shows
                // 50.
                float newValue = (float)currFrame / numFrames;

                portraitSlider.value = sliderMaxValue * newValue;
            }

            if (toldToHide && !fingerIsOnSlider) {

                preHideSliderTimer += Time.deltaTime;

                if (preHideSliderTimer >= maxHideSliderTimer)
                {

                    HideSliderControls();
                }

            }

        }
    }

    public void PauseVideo() {

        if (videoPlayer != null) {

            videoPlayer.Pause();

            playButton.gameObject.SetActive(true);
            pauseButton.gameObject.SetActive(false);
        }
    }

    public void ResumeVideo() {

        if (videoPlayer != null) {

            // currFrame is either the last frame Update read or the frame picked by dragging.
            videoPlayer.frame = currFrame;

            // Play follows after the 0.25 s delay in ResumeVideoPlay.
            StartCoroutine(ResumeVideoPlay());

            playButton.gameObject.SetActive(false);
            pauseButton.gameObject.SetActive(true);
        }
    }

    public void ManualSetVideoPosition() {

        if (videoPlayer != null) {

            // Acts only while a finger is on the slider, so value changes made by Update don't
            // seek.
            if (fingerIsOnSlider) {

                // videoPaused limits the pause to once per drag, and ResumeVideoPlay clears it.
                if (!videoPaused) {
                    videoPlayer.Pause();
                    videoPaused = true;
                }

                float sliderValue = portraitSlider.value;

                // Example: a slider at 25 of 100 over 300 frames gives frame 75. The cast
                // truncates toward zero.
                float valRatio = sliderValue / sliderMaxValue;
                long newFrame = (long)(numFrames * valRatio);

                currFrame = newFrame;
            }
        }

    }

    IEnumerator ResumeVideoPlay() {

        yield return new WaitForSeconds(0.25f);

        videoPaused = false;

        videoPlayer.Play();
    }
}
