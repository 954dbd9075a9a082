// Builds what the Unity scene 2-Main_AR_Scene would hold (the host's part): AR camera, markers, AR content, audio, menus and the prefabs its scripts instantiate.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Vuforia;

/// <summary>
/// Builds the main AR scene in one pass. It creates objects, adds components, and then hands the
/// results to the managers through their public fields. Objects are wired after they exist, so each
/// manager's field block comes after everything it points to has been made.
/// </summary>
static class MainARScene
{
    /// <summary>
    /// The distance along x between neighbouring controls in a ControlsPrefab row. The Q4 prop x
    /// positions −0.225, −0.075, 0.075 and 0.225 follow the same 0.15 step.
    /// </summary>
    const float ControlSpacing = 0.15f;
    /// <summary>
    /// The local y of every control in a ControlsPrefab row and the world y of every Q4 prop, so
    /// all tappable controls sit at one height.
    /// </summary>
    const float ControlHeight = 0.05f;

    public static void Build()
    {
        // ---- AR camera ------------------------------------------------------------------------
        GameObject camObj = Kit.Obj("ARCamera");
        camObj.tag = "MainCamera";
        camObj.transform.position = new Vector3(0f, 0.6f, -1.2f);
        camObj.transform.rotation = Quaternion.identity; // looks level, above every control
        Camera arCamera = Kit.Add<Camera>(camObj);
        Kit.Add<VuforiaBehaviour>(camObj);
        Kit.Add<VuforiaInitialization>(camObj);
        // ScreenTapManager is given the same Camera component that is later handed to
        // MainARSceneManager.ARCamera.
        Kit.Add<ScreenTapManager>(camObj).ARCamera = arCamera;

        GameObject crosshairObj = Kit.Obj("Crosshair", camObj.transform);
        crosshairObj.transform.localPosition = Vector3.zero;
        crosshairObj.transform.localRotation = Quaternion.identity;
        // The crosshair is a child at the camera's own origin, so it moves and turns with the
        // camera.
        Crosshair crosshair = Kit.Add<Crosshair>(crosshairObj);
        crosshair.redCrosshair = Kit.Sprite("crosshair_red");
        crosshair.blackCrosshair = Kit.Sprite("crosshair_black");
        crosshair.whiteCrosshiar = Kit.Sprite("crosshair_white");
        crosshair.crosshair_view = Kit.Add<SpriteRenderer>(crosshairObj);
        // The renderer starts on the black sprite. The red and white sprites are only stored on
        // Crosshair.
        crosshair.crosshair_view.sprite = crosshair.blackCrosshair;
        // CameraRayCaster sits on the camera object and receives the crosshair's GameObject rather
        // than the Crosshair component.
        Kit.Add<CameraRayCaster>(camObj).crosshairObject = crosshairObj;

        Kit.Add<ARManager>(Kit.Obj("ARManager"));

        // ---- Image targets ---------------------------------------------------------------------
        GameObject markerWhite = Kit.Obj("ww-image-marker-black-on-white");
        // TrackableName is set to the object's own name. Program's WhiteMarker and BlackMarker
        // constants use these exact strings for its see and lose commands.
        Kit.Add<TrackableBehaviour>(markerWhite).TrackableName = "ww-image-marker-black-on-white";
        Kit.Add<DefaultTrackableEventHandler>(markerWhite);
        GameObject markerBlack = Kit.Obj("ww-image-marker-white-on-black");
        Kit.Add<TrackableBehaviour>(markerBlack).TrackableName = "ww-image-marker-white-on-black";
        // The white-on-black target gets the _black variant of the event handler. The
        // black-on-white target uses the default one.
        Kit.Add<DefaultTrackableEventHandler_black>(markerBlack);

        // ---- Audio -----------------------------------------------------------------------------
        GameObject audioObj = Kit.Obj("AudioManager");
        wwAudioManager audio = Kit.Add<wwAudioManager>(audioObj);
        audio.BackgroundSource = Kit.Add<AudioSource>(Kit.Obj("BackgroundSource", audioObj.transform));
        // The background clip is 180 s long and not played on awake, so any playback is left to
        // the scripts.
        audio.BackgroundSource.clip = Kit.Audio("ww_background_music", 180f);
        audio.BackgroundSource.playOnAwake = false;
        audio.SFXSource = Kit.Add<AudioSource>(Kit.Obj("SFXSource", audioObj.transform));
        // French character lines get their own source, FR_SFXSource, apart from the English
        // SFXSource.
        audio.FR_SFXSource = Kit.Add<AudioSource>(Kit.Obj("FR_SFXSource", audioObj.transform));
        audio.sfxInit = Kit.Audio("sfx_init", 0.5f);
        audio.sfxButtonTap = Kit.Audio("sfx_button_tap", 0.5f);
        audio.sfxTransition = Kit.Audio("sfx_transition", 0.5f);
        audio.charMaeve = Kit.Audio("char_maeve", 4f);
        audio.charDelores = Kit.Audio("char_dolores", 4f);
        audio.charTeddy = Kit.Audio("char_teddy", 4f);
        audio.charBernard = Kit.Audio("char_bernard", 4f);
        audio.charMiB = Kit.Audio("char_man_in_black", 4f);
        audio.charHector = Kit.Audio("char_hector", 4f);
        audio.charFord = Kit.Audio("char_ford", 4f);
        // Each French character clip mirrors an English one above with an fr_ prefix and the same
        // 4 s length.
        audio.FRcharMaeve = Kit.Audio("fr_char_maeve", 4f);
        audio.FRcharDelores = Kit.Audio("fr_char_dolores", 4f);
        audio.FRcharTeddy = Kit.Audio("fr_char_teddy", 4f);
        audio.FRcharBernard = Kit.Audio("fr_char_bernard", 4f);
        audio.FRcharMiB = Kit.Audio("fr_char_man_in_black", 4f);
        audio.FRcharHector = Kit.Audio("fr_char_hector", 4f);
        audio.FRcharFord = Kit.Audio("fr_char_ford", 4f);

        // The AR videos and their French narration share lengths: intro 12 s, q1 12 s, q2 16 s,
        // q3 14 s, q4 13 s, q5 20 s.
        float[] videoSeconds = { 12f, 12f, 16f, 14f, 13f, 20f };
        // Each index here must match the AR video of the same index. For example, index 2 gives
        // both fr_q2_audio and ar_q2 16 s, so the two stay the same length.
        audio.introFr_Audio = Kit.Audio("fr_intro_audio", videoSeconds[0]);
        audio.q1Fr_Audio = Kit.Audio("fr_q1_audio", videoSeconds[1]);
        audio.q2Fr_Audio = Kit.Audio("fr_q2_audio", videoSeconds[2]);
        audio.q3Fr_Audio = Kit.Audio("fr_q3_audio", videoSeconds[3]);
        audio.q4Fr_Audio = Kit.Audio("fr_q4_audio", videoSeconds[4]);
        audio.q5Fr_Audio = Kit.Audio("fr_q5_audio", videoSeconds[5]);

        // QuizManager lives on its own root object and is reached only through
        // MainARSceneManager.quizManager.
        QuizManager quizManager = Kit.Add<QuizManager>(Kit.Obj("QuizManager"));

        // ---- UI --------------------------------------------------------------------------------
        GameObject canvas = Kit.Obj("MenuCanvas");
        Kit.Add<Canvas>(canvas);
        // The menu canvas carries MenuManager, MenuUIManager, UILanguageSetter and
        // LanguageToggleManager together. Buttons below call into them through lambdas that
        // capture these locals.
        MenuManager menu = Kit.Add<MenuManager>(canvas);
        MenuUIManager menuUI = Kit.Add<MenuUIManager>(canvas);
        UILanguageSetter texts = Kit.Add<UILanguageSetter>(canvas);
        LanguageToggleManager toggle = Kit.Add<LanguageToggleManager>(canvas);
        Transform ui = canvas.transform;

        // Like every menu panel here, this one is created with the extra false argument. Each such
        // panel is later handed to MenuManager or MenuUIManager.
        GameObject langPanel = Kit.Obj("LanguageSelectPanel", ui, false);
        LanguageSelectManager langSelect = Kit.Add<LanguageSelectManager>(langPanel);
        // The language buttons get fixed captions in their own language. Their labels are not
        // given to UILanguageSetter.
        LabelledButton("EnglishButton", langPanel.transform, () => langSelect.HandleEnglishSelected(), "EnglishLabel").text = "ENGLISH";
        LabelledButton("FrenchButton", langPanel.transform, () => langSelect.HandleFrenchSelected(), "FrenchLabel").text = "FRANÇAIS";

        GameObject mainUI = Kit.Obj("MainUI", ui, false);
        GameObject topBar = Kit.Obj("TopBar", mainUI.transform);
        // The back and explore buttons are kept as GameObjects for MenuManager. The home button is
        // not kept. ExploreButton and MenuExploreButton both call ClickExplore.
        GameObject backButton = Kit.Button("BackButton", topBar.transform, () => menuUI.HandleBackButtonClick()).gameObject;
        Kit.Button("HomeButton", topBar.transform, () => menuUI.HandleHomeButtonClick());
        GameObject exploreButton = Kit.Button("ExploreButton", topBar.transform, () => menuUI.ClickExplore()).gameObject;

        GameObject introUI = Kit.Obj("InstructionsPanel", ui, false);
        // The labels stored on UILanguageSetter are created without text, unlike fixed captions
        // such as SPECIAL THANKS or the slider labels.
        texts.instructions1 = Kit.Label("Instructions1Label", introUI.transform);
        Kit.Add<RawImage>(Kit.Obj("InstructionsMarkerImage", introUI.transform)).texture = Kit.Tex("ww_logo_marker");
        texts.instructions2 = Kit.Label("Instructions2Label", introUI.transform);

        GameObject processingUI = Kit.Obj("ProcessingUI", ui, false);
        // ProcessingUI has its own Canvas. That component, not the GameObject, is what
        // MainARSceneManager gets as processing_UI.
        Canvas processingCanvas = Kit.Add<Canvas>(processingUI);
        ProcessingUIManager processing = Kit.Add<ProcessingUIManager>(processingUI);
        VideoPlayerManager_FullScreen glitchPlayer = Kit.Add<VideoPlayerManager_FullScreen>(processingUI);
        glitchPlayer.videoDestinationImage = Kit.Add<RawImage>(Kit.Obj("ProcessingVideoImage", processingUI.transform));
        // This uses the same frames-at-30 reckoning as the AR clips, so 90 frames is 3 s. The
        // French slot reuses the same clip, so both languages show the same glitch video.
        glitchPlayer.videoClip = Kit.Video("results_glitch", 90, 30);
        glitchPlayer.videoClipFR = glitchPlayer.videoClip;
        processing.videoPlayerManager = glitchPlayer;
        texts.processingText = Kit.Label("ProcessingLabel", processingUI.transform);

        GameObject menuPanel = Kit.Obj("MenuPanel", ui, false);
        Transform m = menuPanel.transform;
        texts.menuHowTo = LabelledButton("HowToButton", m, () => menuUI.ClickHowToUse(), "MenuHowToLabel");
        texts.menuSettings = LabelledButton("SettingsButton", m, () => menuUI.ClickSettings(), "MenuSettingsLabel");
        texts.menuSelfie = LabelledButton("SelfieButton", m, () => menuUI.ClickTakeSelfie(), "MenuSelfieLabel");
        texts.menuExplore = LabelledButton("MenuExploreButton", m, () => menuUI.ClickExplore(), "MenuExploreLabel");
        texts.menuHome = LabelledButton("ReturnHomeButton", m, () => menuUI.ClickHome(), "MenuHomeLabel");
        // The reload button is created with no click action. Its ResetAppHandler can only be added
        // once the button object exists, so the listener is attached afterwards.
        GameObject reloadButton = Kit.Button("ReloadButton", m, null).gameObject;
        ResetAppHandler resetHandler = Kit.Add<ResetAppHandler>(reloadButton);
        reloadButton.GetComponent<Button>().onClick.AddListener(() => resetHandler.ReloadApp());

        GameObject howToPanel = Kit.Obj("HowToPanel", ui, false);
        Transform h = howToPanel.transform;
        texts.howToPlay = Kit.Label("HowToPlayLabel", h);
        texts.howToDescription = Kit.Label("HowToDescriptionLabel", h);
        texts.howToInstructions = Kit.Label("HowToInstructionsLabel", h);
        texts.howToBubbles = Kit.Label("HowToBubblesLabel", h);
        texts.howToNotifications = Kit.Label("HowToNotificationsLabel", h);
        texts.howToProducedBy = Kit.Label("HowToProducedByLabel", h);
        // The special-thanks row is handed over as a whole GameObject holding a fixed label, not
        // as a Text.
        texts.rowSpecialThanks = Kit.Obj("RowSpecialThanks", h);
        Kit.Label("SpecialThanksLabel", texts.rowSpecialThanks.transform, "SPECIAL THANKS");
        Kit.Button("HowToCloseButton", h, () => menuUI.HandleHowToCloseButtonClick());

        GameObject settingsPanel = Kit.Obj("SettingsPanel", ui, false);
        Transform s = settingsPanel.transform;
        texts.settingsHeader = Kit.Label("SettingsHeaderLabel", s);
        texts.settingsLangHeader = Kit.Label("SettingsLangHeaderLabel", s);
        Kit.Label("SliderFrenchLabel", s, "FRANÇAIS");
        // The slider runs from 0 to 1. The lambda drops the new value, so HandleSliderValChanged
        // is called with no argument.
        toggle.slider = Kit.Slider("LanguageSlider", s, 0f, 1f, v => toggle.HandleSliderValChanged());
        Kit.Label("SliderEnglishLabel", s, "ENGLISH");
        Kit.Button("SettingsCloseButton", s, () => menuUI.HandleSettingsCloseButtonClick());

        GameObject downloadPanel = Kit.Obj("DownloadPanel", ui, false);
        DownloadUIManager download = Kit.Add<DownloadUIManager>(downloadPanel);
        // DownloadUIManager is given its own panel as myPanel.
        download.myPanel = downloadPanel;
        Kit.Button("DownloadCloseButton", downloadPanel.transform, () => download.HandleCloseButtonClick());
        Kit.Button("DownloadButton", downloadPanel.transform, () => download.HandleDownloadClick());
        // This second download button routes to MenuUIManager instead of DownloadUIManager.
        Kit.Button("DownloadButton2", downloadPanel.transform, () => menuUI.HandleDownloadClickButton());

        menu.langSelectObj = langPanel;
        menu.mainUIObj = mainUI;
        menu.introUIObj = introUI;
        menu.processingUIObj = processingUI;
        menu.menuUIObj = menuPanel;
        menu.howToUIObj = howToPanel;
        menu.downloadUIObj = downloadPanel;
        menu.topBar_backButton = backButton;
        menu.exploreButton = exploreButton;
        menuUI.menuPanel = menuPanel;
        menuUI.settingsPanel = settingsPanel;
        menuUI.howToPanel = howToPanel;

        // Created after the menu canvas, so LanguageToggleManager.Start (which may announce the stored
        // language) runs while this manager is still idle, before its own Start picks the view.
        MainARSceneManager sceneManager = Kit.Add<MainARSceneManager>(Kit.Obj("MainARSceneManager"));
        menuUI.mainARSceneManager = sceneManager;

        // ---- AR content, under the black-on-white target at its origin -------------------------
        GameObject container = Kit.Obj("MainARContainer", markerWhite.transform);
        container.transform.localPosition = Vector3.zero;
        container.transform.localRotation = Quaternion.identity;
        Transform c = container.transform;

        // The controls container sits at the marker origin. It is presumably the parent for the Q
        // controls prefabs.
        GameObject controlsContainer = Place(Kit.Obj("AR_TargetControlsContainer", c), Vector3.zero);
        GameObject indsContainer = Place(Kit.Obj("AR_TargetIndsContainer", c), new Vector3(0f, 0.2f, 0.1f));

        // The video panel and the answer panel share the position (0, 0.35, 0.25), and the two
        // char panels and ExplorePanel also share spots.
        GameObject videoTarget = Place(Kit.Obj("AR_TargetVideoPanel", c), new Vector3(0f, 0.35f, 0.25f));
        ARVideoPlayerManager videoManager = Kit.Add<ARVideoPlayerManager>(videoTarget);
        GameObject videoPanel = Place(Kit.Obj("VideoPanel", videoTarget.transform), Vector3.zero);
        videoManager.videoDestinationImage = Kit.Add<RawImage>(Place(Kit.Obj("VideoImage", videoPanel.transform), Vector3.zero));
        // Frame counts come from the shared seconds table at 30 per second. For example, intro
        // gives 12 × 30 = 360 frames, and q5 gives 20 × 30 = 600 frames.
        videoManager.introClip = Kit.Video("ar_intro", (ulong)(videoSeconds[0] * 30), 30);
        videoManager.q1Clip = Kit.Video("ar_q1", (ulong)(videoSeconds[1] * 30), 30);
        videoManager.q2Clip = Kit.Video("ar_q2", (ulong)(videoSeconds[2] * 30), 30);
        videoManager.q3Clip = Kit.Video("ar_q3", (ulong)(videoSeconds[3] * 30), 30);
        videoManager.q4Clip = Kit.Video("ar_q4", (ulong)(videoSeconds[4] * 30), 30);
        videoManager.q5Clip = Kit.Video("ar_q5", (ulong)(videoSeconds[5] * 30), 30);
        // The video manager shares the one wwAudioManager, which holds the French narration clips
        // of matching length.
        videoManager.audioManager = audio;

        GameObject answerPanel = Place(Kit.Obj("AR_AnswerPanel", c, false), new Vector3(0f, 0.35f, 0.25f));
        Kit.Add<Canvas>(answerPanel);
        // This reload button calls MainARSceneManager.ReloadApp, while the menu's ReloadButton
        // goes through ResetAppHandler.
        Kit.Button("ReloadAppButton", answerPanel.transform, () => sceneManager.ReloadApp());
        GameObject answerCharPanel = Place(Kit.Obj("AnswerCharPanel", c, false), new Vector3(0f, 0.15f, 0.15f));

        GameObject explorePanel = Place(Kit.Obj("ExplorePanel", c, false), new Vector3(0f, 0.15f, 0.15f));
        Kit.Add<Canvas>(explorePanel);
        ARExplorePanel explore = Kit.Add<ARExplorePanel>(explorePanel);
        explore.ExplorePanel = explorePanel;
        // The arrow buttons call the scene manager's toggles, not ARExplorePanel. The panel only
        // keeps the arrow GameObjects.
        explore.leftArrow = Kit.Button("ExploreLeftArrow", explorePanel.transform, () => sceneManager.ToggleExploreLeft()).gameObject;
        explore.rightArrow = Kit.Button("ExploreRightArrow", explorePanel.transform, () => sceneManager.ToggleExploreRight()).gameObject;
        explore.exploreHeaderTxt = Kit.Label("ExploreHeaderLabel", explorePanel.transform, "EXPLORE");
        // The explore text label starts empty.
        explore.exploreTextTxt = Kit.Label("ExploreTextLabel", explorePanel.transform, "");
        GameObject exploreCharPanel = Place(Kit.Obj("ExploreCharPanel", c, false), new Vector3(0f, 0.3f, 0.25f));
        Kit.Add<MeshRenderer>(exploreCharPanel).material = Kit.Mat("explore_backdrop");

        GameObject foundMarker = Place(Kit.Obj("FoundMarkerObj", c), Vector3.zero);
        Animator scanAnimator = Kit.Add<Animator>(foundMarker);
        // The found-marker animator has a single 1 s state named appear_anim.
        scanAnimator.AddState("appear_anim", 1f);
        Kit.Add<MeshRenderer>(foundMarker).material = Kit.Mat("scan_marker");
        GameObject scanRing = Place(Kit.Obj("ScanRing", foundMarker.transform), Vector3.zero);
        Kit.Add<MeshRenderer>(scanRing).material = Kit.Mat("scan_ring");
        // The ring turns 45° per second about y, so it makes one full turn every 8 s.
        Kit.Add<Rotater>(scanRing).RotationPerSecond = new Vector3(0f, 45f, 0f);

        GameObject progressBar = Place(Kit.Obj("ProgressBar", c, false), new Vector3(0f, 0.01f, -0.15f));
        MeshRenderer progressRenderer = Kit.Add<MeshRenderer>(progressBar);
        // ProgressBarManager is handed its own GameObject as progressBar, along with six
        // materials: default, then 20 to 100 in steps of 20.
        ProgressBarManager progress = Kit.Add<ProgressBarManager>(progressBar);
        progress.progressBar = progressBar;
        progress.pbDefault = Kit.Mat("pb_default");
        progress.pb20 = Kit.Mat("pb_20");
        progress.pb40 = Kit.Mat("pb_40");
        progress.pb60 = Kit.Mat("pb_60");
        progress.pb80 = Kit.Mat("pb_80");
        progress.pb100 = Kit.Mat("pb_100");
        // The renderer starts on pbDefault.
        progressRenderer.material = progress.pbDefault;

        GameObject floorFollower = Kit.Obj("CamFloorFollower");
        Kit.Add<MeshRenderer>(floorFollower).material = Kit.Mat("floor_ring");
        // The floor follower is a root object, not under a marker, and is given the camera's
        // transform to follow.
        Kit.Add<CamFollower>(floorFollower).ARCamTransform = camObj.transform;

        // ---- Prefabs ---------------------------------------------------------------------------
        GameObject introControls = ControlsPrefab("Intro_Controls", new[] { "AR_Control_Begin" }, new[] { "BEGIN" });
        GameObject introControlsFR = ControlsPrefab("Intro_Controls_FRENCH", new[] { "AR_Control_Begin" }, new[] { "COMMENCER" });

        GameObject q1Controls = ControlsPrefab("Q1_Controls",
            new[] { "AR_Control_Abernathy", "AR_Control_Agave", "AR_Control_LasMudas", "AR_Control_Pariah", "AR_Control_PythonPass" },
            new[] { "ABERNATHY RANCH", "AGAVE", "LAS MUDAS", "PARIAH", "PYTHON PASS" });
        // Each ButtonGroup script is added to the prefab root, above the controls that
        // ControlsPrefab created.
        Kit.Add<ButtonGroup_Q1>(q1Controls);

        // The English and French Q2 prefabs share these control names, so both languages yield
        // identically named controls. Only the captions differ.
        string[] q2Names = { "AR_Control_Hate", "AR_Control_Hope", "AR_Control_Lust", "AR_Control_Power", "AR_Control_Solitude", "AR_Control_Truth" };
        GameObject q2Controls = ControlsPrefab("Q2_Controls", q2Names,
            new[] { "HATE", "HOPE", "LUST", "POWER", "SOLITUDE", "TRUTH" });
        Kit.Add<ButtonGroup_Q2>(q2Controls);
        GameObject q2ControlsFR = ControlsPrefab("Q2_Controls_FR", q2Names,
            new[] { "HAINE", "ESPOIR", "DÉSIR", "POUVOIR", "SOLITUDE", "VÉRITÉ" });
        Kit.Add<ButtonGroup_Q2>(q2ControlsFR);

        GameObject q3Controls = ControlsPrefab("Q3_Controls",
            new[] { "Cowboy_Hat_Black", "Cowboy_Hat_White" }, new string[2]);
        Kit.Add<ButtonGroup_Q3>(q3Controls);

        // Q4_Controls holds no controls itself. Its four props are separate prefabs handed to
        // ButtonGroup_Q4.
        GameObject q4Controls = Engine.Prefab("Q4_Controls");
        ButtonGroup_Q4 q4Group = Kit.Add<ButtonGroup_Q4>(q4Controls);
        // The props sit at world x −0.225, −0.075, 0.075 and 0.225, which is the same centring a
        // four-control ControlsPrefab would give. The z values alternate between 0.05 and −0.05.
        q4Group.mirrorPrefab = PropPrefab("Mirror_Prop", "AR_Control_Mirror", new Vector3(-0.225f, ControlHeight, 0.05f));
        q4Group.cigarPrefab = PropPrefab("Cigar_Prop", "AR_Control_Cigar", new Vector3(-0.075f, ControlHeight, -0.05f));
        q4Group.billsPrefab = PropPrefab("Bills_Prop", "AR_Control_Bills", new Vector3(0.075f, ControlHeight, -0.05f));
        q4Group.chipsPrefab = PropPrefab("Chips_Prop", "AR_Control_Chips", new Vector3(0.225f, ControlHeight, 0.05f));

        GameObject q5Controls = ControlsPrefab("Q5_Controls",
            new[] { "AR_Control_AceClubs", "AR_Control_JackDiamonds", "AR_Control_JackSpades", "AR_Control_Joker", "AR_Control_KingSpades", "AR_Control_QueenHearts" },
            new string[6]);
        Kit.Add<ButtonGroup_Q5>(q5Controls);

        // As with Q2, the answer prefabs share control names across languages.
        string[] answerNames = { "AR_Control_Explore", "AR_Control_Watch_Trailer", "AR_Control_Take_Pic" };
        GameObject answerControls = ControlsPrefab("Answer_Controls", answerNames,
            new[] { "EXPLORE", "WATCH THE TRAILER", "TAKE A SELFIE" });
        GameObject answerControlsFR = ControlsPrefab("Answer_Controls_FRENCH", answerNames,
            new[] { "EXPLORER", "VOIR LA BANDE-ANNONCE", "PRENDRE UN SELFIE" });

        sceneManager.ARCamera = arCamera;
        sceneManager.markerWhite = markerWhite;
        sceneManager.markerBlack = markerBlack;
        sceneManager.mainARContainer = container;
        sceneManager.menuManager = menu;
        sceneManager.AR_TargetControlsContainer = controlsContainer;
        sceneManager.AR_TargetIndsContainer = indsContainer;
        sceneManager.AR_TargetVideoPanel = videoTarget;
        sceneManager.videoPanel = videoPanel;
        sceneManager.AR_AnswerPanel = answerPanel;
        sceneManager.AnswerCharPanel = answerCharPanel;
        sceneManager.ExplorePanel = explorePanel;
        sceneManager.ExploreCharPanel = exploreCharPanel;
        // exploreUIPrefab is a plain text prefab, separate from the ExplorePanel built under the
        // marker.
        sceneManager.exploreUIPrefab = TextPrefab("ExploreUI", "EXPLORE");
        sceneManager.AudioManager = audio;
        sceneManager.progressBarObject = progressBar;
        sceneManager.quizManager = quizManager;
        sceneManager.processing_UI = processingCanvas;
        sceneManager.processingUIManager = processing;
        sceneManager.FoundMarkerObj = foundMarker;

        sceneManager.Intro_Controls = introControls;
        sceneManager.Intro_Controls_FRENCH = introControlsFR;
        sceneManager.Q1_Controls = q1Controls;
        sceneManager.Q2_Controls = q2Controls;
        sceneManager.Q2_Controls_FR = q2ControlsFR;
        sceneManager.Q3_Controls = q3Controls;
        sceneManager.Q4_Controls = q4Controls;
        sceneManager.Q5_Controls = q5Controls;
        sceneManager.Answer_Controls = answerControls;
        sceneManager.Answer_Controls_FRENCH = answerControlsFR;
        sceneManager.Q1_Indicators = TextPrefab("Q1_Indicators", "WHERE WOULD YOU GO?");
        sceneManager.Q1_IndicatorsFR = TextPrefab("Q1_IndicatorsFR", "OÙ IRIEZ-VOUS?");
        sceneManager.Q2_Indicators = TextPrefab("Q2_Indicators", "WHAT DRIVES YOU?");
        sceneManager.Q2_IndicatorsFR = TextPrefab("Q2_IndicatorsFR", "QU'EST-CE QUI VOUS MOTIVE?");
        sceneManager.Q3_Indicators = TextPrefab("Q3_Indicators", "CHOOSE YOUR HAT");
        sceneManager.Q3_IndicatorsFR = TextPrefab("Q3_IndicatorsFR", "CHOISISSEZ VOTRE CHAPEAU");
        sceneManager.Q4_Indicators = TextPrefab("Q4_Indicators", "PICK AN OBJECT");
        sceneManager.Q4_IndicatorsFR = TextPrefab("Q4_IndicatorsFR", "CHOISISSEZ UN OBJET");
        sceneManager.Q5_Indicators = TextPrefab("Q5_Indicators", "PICK A CARD");
        sceneManager.Q5_IndicatorsFR = TextPrefab("Q5_IndicatorsFR", "CHOISISSEZ UNE CARTE");
        // A1_Indicators has no French counterpart.
        sceneManager.A1_Indicators = TextPrefab("A1_Indicators", "100%");

        // Each chained assignment gives the scene manager and ARExplorePanel the same prefab
        // object. The English slots on ARExplorePanel end in Obj, while the French ones end in
        // PrefabFR.
        sceneManager.maevePrefab = explore.maeveObj = CharacterPrefab("Maeve_EN", "MAEVE MILLAY", "You are Maeve.");
        sceneManager.doloresPrefab = explore.doloresObj = CharacterPrefab("Dolores_EN", "DOLORES ABERNATHY", "You are Dolores.");
        sceneManager.teddyPrefab = explore.teddyObj = CharacterPrefab("Teddy_EN", "TEDDY FLOOD", "You are Teddy.");
        sceneManager.bernardPrefab = explore.bernardObj = CharacterPrefab("Bernard_EN", "BERNARD LOWE", "You are Bernard.");
        sceneManager.manInBlackPrefab = explore.manInblackObj = CharacterPrefab("ManInBlack_EN", "THE MAN IN BLACK", "You are the Man in Black.");
        sceneManager.hectorPrefab = explore.hectorObj = CharacterPrefab("Hector_EN", "HECTOR ESCATON", "You are Hector.");
        sceneManager.drFordPrefab = explore.drFordObj = CharacterPrefab("DrFord_EN", "DR. ROBERT FORD", "You are Dr. Ford.");
        sceneManager.maevePrefabFR = explore.maevePrefabFR = CharacterPrefab("Maeve_FR", "MAEVE MILLAY", "Vous êtes Maeve.");
        sceneManager.doloresPrefabFR = explore.doloresPrefabFR = CharacterPrefab("Dolores_FR", "DOLORES ABERNATHY", "Vous êtes Dolores.");
        sceneManager.teddyPrefabFR = explore.teddyPrefabFR = CharacterPrefab("Teddy_FR", "TEDDY FLOOD", "Vous êtes Teddy.");
        sceneManager.bernardPrefabFR = explore.bernardPrefabFR = CharacterPrefab("Bernard_FR", "BERNARD LOWE", "Vous êtes Bernard.");
        sceneManager.manInBlackPrefabFR = explore.manInBlackPrefabFR = CharacterPrefab("ManInBlack_FR", "L'HOMME EN NOIR", "Vous êtes l'Homme en noir.");
        sceneManager.hectorPrefabFR = explore.hectorPrefabFR = CharacterPrefab("Hector_FR", "HECTOR ESCATON", "Vous êtes Hector.");
        sceneManager.drFordPrefabFR = explore.drFordPrefabFR = CharacterPrefab("DrFord_FR", "DR ROBERT FORD", "Vous êtes le Dr Ford.");
    }

    /// <summary>
    /// Sets the local position, resets the local rotation to identity, and returns the same object
    /// so the call can wrap Kit.Obj inline.
    /// </summary>
    static GameObject Place(GameObject go, Vector3 localPosition)
    {
        go.transform.localPosition = localPosition;
        go.transform.localRotation = Quaternion.identity;
        return go;
    }

    // A UI button with a text child; returns the text.
    static Text LabelledButton(string name, Transform parent, UnityAction onClick, string labelName)
    {
        Button button = Kit.Button(name, parent, onClick);
        // Callers keep only the returned Text. The button is reachable as its parent.
        return Kit.Label(labelName, button.transform);
    }

    // A tappable, gazeable AR control: tag ARControl, a small sphere collider, AR_Control and
    // its animator with the tap animation's end event.
    static GameObject Control(string name, Transform parent, Vector3 localPosition, string caption)
    {
        GameObject control = Place(Kit.Obj(name, parent), localPosition);
        control.tag = "ARControl";
        // A radius of 0.05 with 0.15 spacing leaves a 0.05 gap between neighbouring colliders in a
        // row.
        Kit.Add<SphereCollider>(control).radius = 0.05f;
        Kit.Add<AR_Control>(control);
        Animator animator = Kit.Add<Animator>(control);
        // The two appear states add up to 0.6 s. Only tap_anim carries an event,
        // TriggerTapAnimationEnd.
        animator.AddState("pre_appear_anim", 0.1f);
        animator.AddState("appearing_anim", 0.5f);
        animator.AddState("tap_anim", 0.5f, "TriggerTapAnimationEnd");
        // The material name is derived from the control name. For example, AR_Control_Agave gets
        // AR_Control_Agave_mat.
        Kit.Add<MeshRenderer>(control).material = Kit.Mat(name + "_mat");
        // Props and the caption-less Q3 and Q5 rows pass null here and get no label.
        if (caption != null)
            Kit.Label(name + "_Caption", control.transform, caption);
        return control;
    }

    // A controls-group prefab whose controls sit in a row along x, centred, 0.15 apart.
    static GameObject ControlsPrefab(string prefabName, string[] controlNames, string[] captions)
    {
        GameObject prefab = Engine.Prefab(prefabName);
        // captions must have at least controlNames.Length entries, or captions[i] throws. An empty
        // name array yields an empty prefab.
        int n = controlNames.Length;
        for (int i = 0; i < n; i++)
        {
            // The formula centres the row on x = 0. For n = 5 it gives (0 − 2) × 0.15 = −0.3 up to
            // (4 − 2) × 0.15 = 0.3. For n = 6 it gives −0.375 to 0.375. For n = 2 it gives ±0.075.
            float x = (i - (n - 1) * 0.5f) * ControlSpacing;
            Control(controlNames[i], prefab.transform, new Vector3(x, ControlHeight, 0f), captions[i]);
        }
        return prefab;
    }

    // A Q4 prop: a wrapper at its world position holding the control, so the clone's root is
    // "X_Prop(Clone)" while the tapped control keeps its exact name.
    static GameObject PropPrefab(string prefabName, string controlName, Vector3 worldPosition)
    {
        GameObject prefab = Engine.Prefab(prefabName);
        // The prefab root has no parent, so position is its world position. The control inside is
        // placed at local zero.
        prefab.transform.position = worldPosition;
        Control(controlName, prefab.transform, Vector3.zero, null);
        return prefab;
    }

    static GameObject TextPrefab(string prefabName, string text)
    {
        GameObject prefab = Engine.Prefab(prefabName);
        // The label is named after the prefab, so Q1_Indicators holds Q1_IndicatorsLabel.
        Kit.Label(prefabName + "Label", prefab.transform, text);
        return prefab;
    }

    static GameObject CharacterPrefab(string prefabName, string title, string text)
    {
        GameObject prefab = Engine.Prefab(prefabName);
        // Material and label names all derive from prefabName. For example, Maeve_EN gets
        // Maeve_EN_model, Maeve_ENTitle and Maeve_ENLabel.
        Kit.Add<MeshRenderer>(prefab).material = Kit.Mat(prefabName + "_model");
        Kit.Label(prefabName + "Title", prefab.transform, title);
        Kit.Label(prefabName + "Label", prefab.transform, text);
        return prefab;
    }
}
