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

	// Use this for initialization
    void Start()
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

        // Fires on every frame once 4 seconds have passed and the video reports complete.
        // Subscribers must tolerate repeated calls. The timer also runs before any sequence
        // starts.
        if (displayTimer >= 4f && videoPlayerManager.IsVideoComplete() && OnVideoComplete != null)
        {
            Debug.Log("Firing end processing video event...");
            OnVideoComplete();
        }
	}
}
