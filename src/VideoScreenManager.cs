/*
 * Starts the promo video half a second after the scene starts. After a further 0.15 s it tells the
 * UI controls to begin tracking the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VideoScreenManager : MonoBehaviour
{

    public GameObject videoPanel;

    private VideoPlayerManager_FullScreen videoPlayerManager;

    public VideoUIControlsManager videoUIControlsManager;

    // Use this for initialization
    void Start()
    {

        // videoPanel must carry the full-screen manager, whose OnEnable adds the VideoPlayer.
        videoPlayerManager = videoPanel.GetComponent<VideoPlayerManager_FullScreen>();

        StartCoroutine(StartVideo());
    }

    IEnumerator StartVideo() {

        yield return new WaitForSeconds(0.5f);

        videoPlayerManager.StartVideo(VideoPlayerManager_FullScreen.ClipName.PROMO_1);

        yield return new WaitForSeconds(0.15f);

        videoUIControlsManager.InitiatePlay();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
