// Builds what the Unity scene 4-FullScreenVideo_Scene would hold (the host's part): the promo video panel, its controls and the way back.
using UnityEngine;
using UnityEngine.UI;

static class VideoScene
{
    public static void Build()
    {
        // The camera is tagged MainCamera so lookups by that tag find it.
        GameObject mainCamera = Kit.Obj("Main Camera");
        mainCamera.tag = "MainCamera";
        Kit.Add<Camera>(mainCamera);

        GameObject canvas = Kit.Obj("VideoCanvas");
        Kit.Add<Canvas>(canvas);

        GameObject layout = Kit.Obj("VideoLayout", canvas.transform);
        // The rotation manager is given the three LayoutElements made below.
        VideoRotationManager rotationManager = Kit.Add<VideoRotationManager>(layout);

        GameObject topSpacer = Kit.Obj("TopSpacer", layout.transform);
        rotationManager.topSpacer = Kit.Add<LayoutElement>(topSpacer);
        // The flexible heights are 0.325, 0.35 and 0.325, which add to 1.0.
        rotationManager.topSpacer.flexibleHeight = 0.325f;

        GameObject middleSection = Kit.Obj("MiddleSection", layout.transform);
        rotationManager.middleSection = Kit.Add<LayoutElement>(middleSection);
        rotationManager.middleSection.flexibleHeight = 0.35f;

        GameObject bottomSpacer = Kit.Obj("BottomSpacer", layout.transform);
        rotationManager.bottomSpacer = Kit.Add<LayoutElement>(bottomSpacer);
        rotationManager.bottomSpacer.flexibleHeight = 0.325f;

        // The top bar sits inside the top spacer, and its back button calls MenuUIManager on the
        // same object.
        GameObject topBar = Kit.Obj("TopBar", topSpacer.transform);
        MenuUIManager menuUIManager = Kit.Add<MenuUIManager>(topBar);
        Kit.Button("BackButton", topBar.transform, menuUIManager.HandleBackButtonClick);

        // The home button is made without a listener because its handler is a component on the
        // button's own object, added next and then wired.
        Button homeButton = Kit.Button("HomeButton", topBar.transform, null);
        NonMainAR_BackButtonHandler backHandler = Kit.Add<NonMainAR_BackButtonHandler>(homeButton.gameObject);
        homeButton.onClick.AddListener(backHandler.GoBack);
        // This label is what the language setter gets as menuHome.
        Text homeLabel = Kit.Label("HomeLabel", homeButton.transform, "RETURN HOME");

        GameObject videoPanel = Kit.Obj("VideoPanel", middleSection.transform);
        VideoPlayerManager_FullScreen playerManager = Kit.Add<VideoPlayerManager_FullScreen>(videoPanel);
        // Each language gets its own clip; 600 frames at 30 fps is 20 seconds.
        playerManager.videoClip = Kit.Video("promo_EN", 600, 30);
        playerManager.videoClipFR = Kit.Video("promo_FR", 600, 30);
        // The player's picture goes to a RawImage on a child of the video panel.
        playerManager.videoDestinationImage = Kit.Add<RawImage>(Kit.Obj("VideoImage", videoPanel.transform));

        GameObject controls = Kit.Obj("VideoControls", bottomSpacer.transform);
        VideoUIControlsManager controlsManager = Kit.Add<VideoUIControlsManager>(controls);
        controlsManager.videoPlayerObj = videoPanel;
        controlsManager.videoControlsAnimator = Kit.Add<Animator>(controls);
        // The controls animator gets two named states, 0.25 and 0.5 seconds long.
        controlsManager.videoControlsAnimator.AddState("appear_anim", 0.25f);
        controlsManager.videoControlsAnimator.AddState("fade_anim", 0.5f);

        // The slider runs from 0 to 1000 and starts at 0. The lambda drops the new value and calls
        // ManualSetVideoPosition on each change.
        controlsManager.portraitSlider = Kit.Slider("VideoSlider", controls.transform, 0f, 1000f, value => controlsManager.ManualSetVideoPosition());
        Kit.Add<SliderManager>(controlsManager.portraitSlider.gameObject);

        controlsManager.playButton = Kit.Button("PlayButton", controls.transform, controlsManager.ResumeVideo);
        // The play button is hidden at start, so only pause shows.
        controlsManager.playButton.gameObject.SetActive(false);
        controlsManager.pauseButton = Kit.Button("PauseButton", controls.transform, controlsManager.PauseVideo);

        GameObject screenManagerObj = Kit.Obj("VideoScreenManager", canvas.transform);
        VideoScreenManager screenManager = Kit.Add<VideoScreenManager>(screenManagerObj);
        // The screen manager is given the video panel and the controls manager.
        screenManager.videoPanel = videoPanel;
        screenManager.videoUIControlsManager = controlsManager;
        Kit.Add<VideoScreenTapManager>(screenManagerObj);

        UILanguageSetterFSV languageSetter = Kit.Add<UILanguageSetterFSV>(screenManagerObj);
        // Only the home label is handed to the language setter.
        languageSetter.menuHome = homeLabel;
    }
}
