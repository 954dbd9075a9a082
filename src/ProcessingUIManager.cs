using UnityEngine;

public class ProcessingUIManager : MonoBehaviour {

    public delegate void VideoComplete();
    public static event VideoComplete OnVideoComplete;


    public VideoPlayerManager_FullScreen videoPlayerManager;
    //duration of entire processing view experience
    private float maxDisplayTime = 7f;
    private float displayTimer;
    private bool hasPlayStarted;
    private bool hasPlayCompleted;

	// Use this for initialization. Awake runs as soon as the view is shown, so the flags are set
	// before PlayProcessingSequence starts a sequence, not after it.
    void Awake()
    {
        displayTimer = 0;

        hasPlayCompleted = false;
        hasPlayStarted = false;
    }

    /// <summary>
    /// Resets the timer so the 4-second minimum counts from the start of this sequence.
    /// </summary>
    public void PlayProcessingSequence()
    {
        hasPlayStarted = true;
        hasPlayCompleted = false;
        Debug.Log("Started the processing sequence... hasPlayStared: " + hasPlayStarted);
        displayTimer = 0;

        //start video player
        videoPlayerManager.StartCurrentClipVideo();
    }
	
	// Update is called once per frame
	void Update () {

        displayTimer += Time.deltaTime;

        // Fires once per started sequence, once 4 seconds have passed and the video reports
        // complete.
        if (hasPlayStarted && !hasPlayCompleted && displayTimer >= 4f && videoPlayerManager.IsVideoComplete() && OnVideoComplete != null)
        {
            Debug.Log("Firing end processing video event...");
            hasPlayCompleted = true;
            OnVideoComplete();
        }
	}
}
