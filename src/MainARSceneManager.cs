/*
 * Runs a marker-based AR quiz scene as a state machine over MainAR_SceneState. Marker events from
 * two trackable handlers start or resume an intro video and its controls. A tapped AR control
 * plays a tap animation, and the end of that animation records the answer; Update then waits
 * briefly and advances to the next question. Each question replaces the control and indicator
 * prefabs under the tracked container and starts that question's clip. After the last question the
 * match is computed, saved through PlayerPrefsManager and shown as a character prefab, and the
 * answer controls appear once the processing video reports completion.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Video;

public class MainARSceneManager : MonoBehaviour {

    /// <summary>
    /// WAITING_TO_ADVANCE_QUESTION is entered only after an answer's tap animation ends. In that
    /// state Update runs its timer and HandleARControlClicked ignores taps. COMPUTING_RESULT is
    /// entered when the question number passes numQuestions.
    /// </summary>
    public enum MainAR_SceneState { IDLE, DOING_INTRO, WAITING_TO_ADVANCE_QUESTION, DOING_QUESTIONS, COMPUTING_RESULT, VIEWING_A1, EXPLORING}
    /// <summary>
    /// Seconds before the first intro control plays its appearing animation; each further child
    /// adds 0.125 s, so child 2 appears at 5 + 2 × 0.125 = 5.25 s.
    /// </summary>
    float introControlsDelay = 5f;
    /// <summary>
    /// Seconds Update waits in WAITING_TO_ADVANCE_QUESTION before calling AdvanceQuestion, which
    /// gives the tapped control's feedback time to show.
    /// </summary>
    float maxAdvanceQuestionTime = 0.5f;
    /// <summary>
    /// Compared against the float currQuestionNumber; both hold small whole numbers, so the == test
    /// against numQuestions + 1 (6) in AdvanceQuestion is exact. The value 5 matches the five Q1–Q5
    /// prefab sets and clips.
    /// </summary>
    float numQuestions = 5;
    /// <summary>
    /// Overwritten in Start when a language is already chosen, and in HandleLanguageSelected. It
    /// picks the French or English prefabs, clips and sounds, although ShowIntroControls, the
    /// answer branch of SwapQuestionControls and BeginExploring read the stored preference instead.
    /// </summary>
    string currLanguage = StringConstants.ENGLISH;

    public Camera ARCamera;
   	/// <summary>
   	/// HandleTrackingFound reparents mainARContainer under one of these markers, depending on which
   	/// marker name was reported.
   	/// </summary>
   	public GameObject markerWhite;
   	public GameObject markerBlack;
   	public GameObject mainARContainer;
   	public MenuManager menuManager;

    /// <summary>
    /// SwapQuestionControls and ShowIntroControls parent their clones under these containers and
    /// reset the local transform, so the clones follow the tracked content.
    /// </summary>
    public GameObject AR_TargetControlsContainer;
   	public GameObject AR_TargetIndsContainer;
   	public GameObject AR_TargetVideoPanel;
    public GameObject videoPanel;

    public GameObject AR_AnswerPanel;
    public GameObject AnswerCharPanel;

    public GameObject ExplorePanel;
    public GameObject ExploreCharPanel;
    public GameObject exploreUIPrefab;

    public wwAudioManager AudioManager;

    public GameObject progressBarObject;
    /// <summary>
    /// Fetched from progressBarObject in Start. SwapQuestionControls needs it for questions 2–5 and
    /// the answer view, so Start must run before any swap.
    /// </summary>
    ProgressBarManager progressBarManager;
    public QuizManager quizManager;
    public Canvas processing_UI;
    public ProcessingUIManager processingUIManager;
    public GameObject FoundMarkerObj;

    public GameObject Intro_Controls;
    public GameObject Intro_Controls_FRENCH;
    public GameObject Q1_Controls;
    public GameObject Q1_Indicators;
    public GameObject Q1_IndicatorsFR;
    public GameObject Q2_Controls;
    public GameObject Q2_Controls_FR;
    public GameObject Q2_Indicators;
    public GameObject Q2_IndicatorsFR;
    public GameObject Q3_Controls;
    public GameObject Q3_Indicators;
    public GameObject Q3_IndicatorsFR;
    public GameObject Q4_Controls;
    public GameObject Q4_Indicators;
    public GameObject Q4_IndicatorsFR;
    public GameObject Q5_Controls;
    public GameObject Q5_Indicators;
    public GameObject Q5_IndicatorsFR;
    public GameObject Answer_Controls;
    public GameObject Answer_Controls_FRENCH;
    public GameObject A1_Indicators;
    public GameObject maevePrefab;
    public GameObject doloresPrefab;
    public GameObject teddyPrefab;
    public GameObject bernardPrefab;
    public GameObject manInBlackPrefab;
    public GameObject hectorPrefab;
    public GameObject drFordPrefab;
    public GameObject maevePrefabFR;
    public GameObject doloresPrefabFR;
    public GameObject teddyPrefabFR;
    public GameObject bernardPrefabFR;
    public GameObject manInBlackPrefabFR;
    public GameObject hectorPrefabFR;
    public GameObject drFordPrefabFR;

    /// <summary>
    /// The only live clones of the current control set and indicator set. SwapQuestionControls and
    /// BeginExploring destroy them before anything replaces them. ShowIntroControls also stores the
    /// intro controls here, so the first question swap removes them.
    /// </summary>
    GameObject lastQuestionControls;
    GameObject lastQuestionIndicators;

    MainAR_SceneState currState;
    /// <summary>
    /// Keeps a re-found marker during IDLE or DOING_INTRO from running SetupIntro a second time.
    /// Only Start clears it; GoBack calls SetupIntro directly without checking it.
    /// </summary>
    bool HasStartedIntroVideo;
    float advanceQuestionTimer;
    /// <summary>
    /// 0 during the intro, 1–5 while a question is shown, 6 once the last answer has been advanced
    /// past. SwapQuestionControls and BeginVideo branch on it.
    /// </summary>
    float currQuestionNumber;
    bool canTapScreen;

    /// <summary>
    /// Each += here has a matching -= in OnDisable. These are static events, so keep them in pairs;
    /// otherwise a reloaded scene would leave handlers pointing at the old instance. The crosshair
    /// selection goes straight to AdvanceQuestion and skips the tap-animation path.
    /// </summary>
    void OnEnable() {
        DefaultTrackableEventHandler.OnAR_TrackingFound += HandleTrackingFound;
        DefaultTrackableEventHandler_black.OnAR_TrackingFound += HandleTrackingFound;
        Crosshair.ARControlSelected += AdvanceQuestion;
        ScreenTapManager.OnARControlClicked += HandleARControlClicked;
        AR_Control.OnTapAnimationEnd += HandleARControlTapAnimationEnd;
        ProcessingUIManager.OnVideoComplete += HandleEndProcessingSequence;
        DownloadUIManager.OnMenuComplete += HandleDownloadPanelClose;
        DefaultTrackableEventHandler.OnAR_TrackingLost += HandleTrackingLost;
        DefaultTrackableEventHandler_black.OnAR_TrackingLost += HandleTrackingLost;
        PlayerPrefsManager.OnLanguageSelected += HandleLanguageSelected;
    }
    void OnDisable() {
        DefaultTrackableEventHandler.OnAR_TrackingFound -= HandleTrackingFound;
        DefaultTrackableEventHandler_black.OnAR_TrackingFound -= HandleTrackingFound;
        Crosshair.ARControlSelected -= AdvanceQuestion;
        ScreenTapManager.OnARControlClicked -= HandleARControlClicked;
        AR_Control.OnTapAnimationEnd -= HandleARControlTapAnimationEnd;
        ProcessingUIManager.OnVideoComplete -= HandleEndProcessingSequence;
        DownloadUIManager.OnMenuComplete -= HandleDownloadPanelClose;
        DefaultTrackableEventHandler.OnAR_TrackingLost -= HandleTrackingLost;
        DefaultTrackableEventHandler_black.OnAR_TrackingLost -= HandleTrackingLost;
        PlayerPrefsManager.OnLanguageSelected -= HandleLanguageSelected;
    }
    /// <summary>
    /// The outcome depends on where the user is. If the language panel is open, only the menu moves
    /// on. Mid intro or mid quiz, the scene reloads so everything is rebuilt in the new language.
    /// On the answer view, the character and answer controls are rebuilt. In any other state the
    /// language is only stored for the next prefab, clip or sound choice.
    /// </summary>
    void HandleLanguageSelected(string lang) {
        currLanguage = lang;
        if(menuManager.IsLanguagePanelVisible()) {
            menuManager.SetPostLanguageSelectedView();
        }
        else if(currState == MainAR_SceneState.DOING_INTRO || currState == MainAR_SceneState.DOING_QUESTIONS) {
            // Reloading discards the in-memory progress (question number and state). The new
            // instance's Start then decides its view from PlayerPrefsManager.
            SceneManager.LoadScene("2-Main_AR_Scene");
        } 
        else if(currState == MainAR_SceneState.VIEWING_A1) {
            // BeginFromBack destroys the current character and answer controls and instantiates
            // them again, picking the variants from the updated currLanguage.
            BeginFromBack();
        }
        Debug.Log("Language is: " + currLanguage + "....");
    }
    void HandleDownloadPanelClose() {
        menuManager.SetInstructionsView();
    }
    // Use this for initialization
    void Start() {
        progressBarManager = progressBarObject.transform.GetComponent<ProgressBarManager>();
        // There are three entry paths. With no language chosen, the language picker is shown. If
        // the quiz was completed this session, the scene goes straight to the stored result.
        // Otherwise the opening view is shown, in its restart form if the download UI was closed
        // before, and the intro waits for the marker to be tracked.
        if(PlayerPrefsManager.instance.IsLanguageChosen()) {
            currLanguage = PlayerPrefsManager.instance.GetCurrentLanguagePref();
            if(PlayerPrefsManager.instance.IsQuizCompleteThisSession()) {
                Debug.Log("The quiz was completed this session....");
                menuManager.SetAnswerView();
                BeginFromBack();
            }
            else{
                Debug.Log("The quiz was NOT completed this session....");
                HasStartedIntroVideo = false;
                // Only the panel is enabled here; SetupIntro starts the intro video later, from
                // HandleTrackingFound.
                AR_TargetVideoPanel.gameObject.SetActive(true);
                if(PlayerPrefsManager.instance.WasDownloadUIClosed()) {
                    menuManager.SetRestartOpeningView();
                } else {
                    menuManager.SetOpeningView();
                }
            }
        }
        else{
            menuManager.SetLanguageSelectView();
        }
    }

    /// <summary>
    /// Found events are ignored until a language is chosen and the language panel is closed. A
    /// found event then reparents the AR content, plays the found sound and scan animation, adjusts
    /// the menu for the current state, starts the intro once, and resumes a video paused when
    /// tracking was lost.
    /// </summary>
    void HandleTrackingFound(string markerName) {
        if(!PlayerPrefsManager.instance.IsLanguageChosen()) { return; }
        if(menuManager.IsLanguagePanelVisible()) { return; }
        // This runs before SetupIntro further down, and SetupIntro checks
        // wasTrackingFoundAtLeastOnce to choose between starting the intro video and showing the
        // instructions panel.
        PlayerPrefsManager.instance.SetTrackingFoundOnce();
        if(markerName.Equals("black_on_white")) {
            // Setting transform.parent keeps the world position, so the local position is zeroed
            // afterwards to snap the container onto the marker's origin. Any other marker name
            // leaves the container where it is.
            mainARContainer.transform.parent = markerWhite.transform;
            mainARContainer.transform.localPosition = Vector3.zero;
        }
        else if(markerName.Equals("white_on_black")) {
            mainARContainer.transform.parent = markerBlack.transform;
            mainARContainer.transform.localPosition = Vector3.zero;
        }
        AudioManager.PlaySoundEffect(wwAudioManager.SoundEffectName.INIT);
        // The scan animation starts 0.5 s after the found sound, through StartDelayedAnimation.
        Animator scanAnimator = FoundMarkerObj.transform.GetComponent<Animator>();
        StartCoroutine(StartDelayedAnimation(scanAnimator, "appear_anim", 0.5f));
        menuManager.HandleTrackingFound();
        if(currState == MainAR_SceneState.EXPLORING) {
            menuManager.ShowBackButton();
        }
        if(currState == MainAR_SceneState.DOING_QUESTIONS) {
            menuManager.SetQuizView_InProgress();
        }
        // A marker found while questions or the answer view are active does not restart the intro;
        // only IDLE and DOING_INTRO can reach SetupIntro here.
        if(currState == MainAR_SceneState.IDLE || currState == MainAR_SceneState.DOING_INTRO) {
            if(!HasStartedIntroVideo) {
                HasStartedIntroVideo = true;
                SetupIntro();
            }
        }
        // ResumeVideo runs only if the video is paused, which pairs it with the PauseVideo in
        // HandleTrackingLost.
        ARVideoPlayerManager vpManager = AR_TargetVideoPanel.transform.GetComponent<ARVideoPlayerManager>();
        if(vpManager.isPaused) {
            vpManager.ResumeVideo();
        }
    }

    /// <summary>
    /// Lost events are ignored until a language is chosen and the download UI has been closed.
    /// </summary>
    void HandleTrackingLost() {
        Debug.Log("Handled tracking lost...");
        if(PlayerPrefsManager.instance.IsLanguageChosen()) {
            Debug.Log("Language was chosen...");
            if(PlayerPrefsManager.instance.WasDownloadUIClosed()) {
                // The video is paused only during the intro or questions; in the other states the
                // menu still hears about the loss.
                if(currState == MainAR_SceneState.DOING_INTRO || currState == MainAR_SceneState.DOING_QUESTIONS) {
                    ARVideoPlayerManager vpManager = AR_TargetVideoPanel.transform.GetComponent<ARVideoPlayerManager>();
                    vpManager.PauseVideo();
                }
                menuManager.HandleTrackingLost();
            }
        }
    }

    /// <summary>
    /// The tap sound plays for every tap, including taps that are then ignored. Taps in
    /// WAITING_TO_ADVANCE_QUESTION, IDLE, COMPUTING_RESULT or EXPLORING do nothing else. The answer
    /// view uses the quiz handler.
    /// </summary>
    void HandleARControlClicked(GameObject tappedControl) {
        AudioManager.PlaySoundEffect(wwAudioManager.SoundEffectName.BUTTON_TAP);
        if(currState != MainAR_SceneState.WAITING_TO_ADVANCE_QUESTION) {
            if(currState == MainAR_SceneState.DOING_INTRO) {
                Process_Intro_ControlTappedEvent(tappedControl);
            } else if(currState == MainAR_SceneState.DOING_QUESTIONS) {
                Process_Quiz_ControlTappedEvent(tappedControl);
            } else if(currState == MainAR_SceneState.VIEWING_A1) {
                Process_Quiz_ControlTappedEvent(tappedControl);
            }
        }
    }
    void Process_Intro_ControlTappedAnimation(Transform controlTransform) {
        var childPos = controlTransform.position;
        childPos = new Vector3(childPos.x, 0.0f, childPos.z);
        controlTransform.position = childPos;
    }
    /// <summary>
    /// Sets the control's world Y to 0, then switches its Animator to tap_anim with no blend time.
    /// The tap's effect comes later: AR_Control.OnTapAnimationEnd calls
    /// HandleARControlTapAnimationEnd.
    /// </summary>
    void Process_Intro_ControlTappedEvent(GameObject tappedControl) {
        Transform tappedControlTransform = tappedControl.transform;

        var childPos = tappedControlTransform.position;
        childPos = new Vector3(childPos.x, 0.0f, childPos.z);
        tappedControlTransform.position = childPos;
        Animator controlAnimator = tappedControl.transform.GetComponent<Animator>();
        controlAnimator.CrossFade("tap_anim", 0f);

        // The begin control clears the stored results before its tap animation ends and routes the
        // quiz forward.
        if (tappedControl.name == "AR_Control_Begin") {
            PlayerPrefsManager.instance.ResetQuizResults();
        }
    }

    void Process_Quiz_ControlTappedAnimation(Transform controlTransform) {
        var childPos = controlTransform.position;
        childPos = new Vector3(childPos.x, 0.0f, childPos.z);
        controlTransform.position = childPos;
    }

    /// <summary>
    /// The same flatten-and-animate step as the intro, with no check on the control's name; the
    /// answer is recorded only when the animation ends.
    /// </summary>
    void Process_Quiz_ControlTappedEvent(GameObject tappedControl) {
        Transform tappedControlTransform = tappedControl.transform;

        var childPos = tappedControlTransform.position;
        childPos = new Vector3(childPos.x, 0.0f, childPos.z);
        tappedControlTransform.position = childPos;
        Animator controlAnimator = tappedControl.transform.GetComponent<Animator>();
        controlAnimator.CrossFade("tap_anim", 0f);
    }
    /// <summary>
    /// Three control names leave the quiz flow: exploring, the full-screen trailer scene and the
    /// selfie scene. Every other name, including the intro's begin control, is passed to
    /// QuizManager.ProcessResponse as an answer. The state then moves to
    /// WAITING_TO_ADVANCE_QUESTION, and Update calls AdvanceQuestion after 0.5 s.
    /// </summary>
    void HandleARControlTapAnimationEnd(GameObject tappedControl) {
        string controlName = tappedControl.name;
        if(controlName == "AR_Control_Explore") {
            StartExploring();
        } else if(controlName == "AR_Control_Watch_Trailer") {
            SceneManager.LoadScene("4-FullScreenVideo_Scene");
        
        } else if(controlName == "AR_Control_Take_Pic") {
            LaunchSelfieScreen();
        }
        else {
            // The timer is zeroed before the state changes so that Update measures the full 0.5 s
            // from this point.
            UpdateQuizAnswer(tappedControl);
            // Turn off controls
            advanceQuestionTimer = 0f;
            currState = MainAR_SceneState.WAITING_TO_ADVANCE_QUESTION;
            canTapScreen = false;
        }
    }
    /// <summary>
    /// Rebuilds the result from the stored character name, one of the StringConstants names that
    /// WriteResultCharacterToPrefs writes. A name that matches none of these shows Maeve.
    /// </summary>
    void BeginFromBack() {
        // The state must be VIEWING_A1 before SwapQuestionControls runs, because its answer branch
        // tests that state.
        currState = MainAR_SceneState.VIEWING_A1;
        QuizManager.CHARACTER resultCharacter = QuizManager.CHARACTER.Maeve;
        string resultCharName = PlayerPrefsManager.instance.GetCurrentMatchCharacter();
        if(resultCharName.Equals(StringConstants.MAEVE)) {
            resultCharacter = QuizManager.CHARACTER.Maeve;
        }
        else if(resultCharName.Equals(StringConstants.DOLORES)) {
            resultCharacter = QuizManager.CHARACTER.Dolores;
        }
        else if(resultCharName.Equals(StringConstants.TEDDY)) {
            resultCharacter = QuizManager.CHARACTER.Teddy;
        }
        else if(resultCharName.Equals(StringConstants.BERNARD)) {
            resultCharacter = QuizManager.CHARACTER.Bernard;
        }
        else if(resultCharName.Equals(StringConstants.MAN_IN_BLACK)) {
            resultCharacter = QuizManager.CHARACTER.ManInBlack;
        }
        else if(resultCharName.Equals(StringConstants.HECTOR)) {
            resultCharacter = QuizManager.CHARACTER.Hector;
        }
        else if(resultCharName.Equals(StringConstants.DR_FORD)) {
            resultCharacter = QuizManager.CHARACTER.DrFord;
        }
        SetQuizResultsARContent(resultCharacter);
        // SwapQuestionControls builds the answer controls only when currQuestionNumber is outside
        // 1–5, for example 0 after Start or 6 after the last question.
        SwapQuestionControls();   
    }
    /// <summary>
    /// Invoked by ProcessingUIManager.OnVideoComplete after RunQuizResults has already saved and
    /// shown the character. This adds the answer controls and view and plays the character's line.
    /// With currQuestionNumber at 6, the swap takes the answer branch.
    /// </summary>
    void HandleEndProcessingSequence() {
        Debug.Log("Received end processing video callback...");
        currState = MainAR_SceneState.VIEWING_A1;
        SwapQuestionControls();
        menuManager.SetAnswerView();
        PlayCurrAnswerSoundEffect();
    }
    /// <summary>
    /// Recomputes the match from quizManager rather than reading the saved name, so it relies on
    /// quizManager still holding the finished quiz's responses. A match with no branch here plays
    /// no line.
    /// </summary>
    void PlayCurrAnswerSoundEffect() {
        QuizManager.CHARACTER resultCharacter = quizManager.ComputeQuizCharacterMatch();
        bool isFrench = false;
        if(currLanguage.Equals(StringConstants.FRENCH)) {
            isFrench = true;
        }
        if(resultCharacter == QuizManager.CHARACTER.Maeve) {
            if(isFrench) {
                AudioManager.PlaySoundEffect(wwAudioManager.SoundEffectName.FRENCH_CHAR_MAEVE);
            }
            else {
                AudioManager.PlaySoundEffect(wwAudioManager.SoundEffectName.CHAR_MAEVE);
            }
        }
        else if(resultCharacter == QuizManager.CHARACTER.Dolores) {
            if(isFrench) {
                AudioManager.PlaySoundEffect(wwAudioManager.SoundEffectName.FRENCH_CHAR_DELORES);
            }
            else {
                AudioManager.PlaySoundEffect(wwAudioManager.SoundEffectName.CHAR_DELORES);
            }
        }
        else if(resultCharacter == QuizManager.CHARACTER.Teddy) {
            if(isFrench) {
                AudioManager.PlaySoundEffect(wwAudioManager.SoundEffectName.FRENCH_CHAR_TEDDY);
            }
            else {
                AudioManager.PlaySoundEffect(wwAudioManager.SoundEffectName.CHAR_TEDDY);
            }
        }
        else if(resultCharacter == QuizManager.CHARACTER.Bernard) {
            if(isFrench) {
                AudioManager.PlaySoundEffect(wwAudioManager.SoundEffectName.FRENCH_CHAR_BERNARD);
            }
            else {
                AudioManager.PlaySoundEffect(wwAudioManager.SoundEffectName.CHAR_BERNARD);
            }
        }
        else if(resultCharacter == QuizManager.CHARACTER.ManInBlack) {
            if(isFrench) {
                AudioManager.PlaySoundEffect(wwAudioManager.SoundEffectName.FRENCH_CHAR_MiB);
            }
            else {
                AudioManager.PlaySoundEffect(wwAudioManager.SoundEffectName.CHAR_MiB);
            }
        }
        else if(resultCharacter == QuizManager.CHARACTER.Hector) {
            if(isFrench) {
                AudioManager.PlaySoundEffect(wwAudioManager.SoundEffectName.FRENCH_CHAR_HECTOR);
            }
            else {
                AudioManager.PlaySoundEffect(wwAudioManager.SoundEffectName.CHAR_HECTOR);
            }
        }
        else if(resultCharacter == QuizManager.CHARACTER.DrFord) {
            if(isFrench) {
                AudioManager.PlaySoundEffect(wwAudioManager.SoundEffectName.FRENCH_CHAR_FORD);
            }
            else {
                AudioManager.PlaySoundEffect(wwAudioManager.SoundEffectName.CHAR_FORD);
            }
        }
    }
    /// <summary>
    /// The control's GameObject name is the response key, so renaming a control prefab changes
    /// which answer it records.
    /// </summary>
    void UpdateQuizAnswer(GameObject tappedControl) {
        quizManager.ProcessResponse(tappedControl.name);
    }
    /// <summary>
    /// Sets DOING_INTRO and question 0, so any later swap creates no question controls. The intro
    /// video and controls start only if the marker has been tracked at least once; otherwise the
    /// instructions panel is shown.
    /// </summary>
    void SetupIntro() {
        Debug.Log("Setup intro...");
        currState = MainAR_SceneState.DOING_INTRO;
        AR_TargetVideoPanel.gameObject.SetActive(true);
        currQuestionNumber = 0f;
        ARVideoPlayerManager vpManager = AR_TargetVideoPanel.transform.GetComponent<ARVideoPlayerManager>();
        if (vpManager != null) {
            Debug.Log("Found Video Player... starting video");
            // This check, not the found event alone, decides whether the intro plays; the found
            // handler sets the flag before calling here.
            if(PlayerPrefsManager.instance.wasTrackingFoundAtLeastOnce()) {
                bool isFrench = currLanguage.Equals(StringConstants.FRENCH);
                vpManager.StartVideo(ARVideoPlayerManager.ClipName.Intro, isFrench);
                ShowIntroControls();
            }
            else {
                menuManager.ShowInstructionsPanel();
            }
        }
        else {
            Debug.Log("Video player not working...");
        }
    }
    /// <summary>
    /// Any stored language other than English gets the French intro set. Each call creates a new
    /// clone and overwrites lastQuestionControls without destroying the previous one, so callers
    /// clear old controls first.
    /// </summary>
    void ShowIntroControls() {
        GameObject introControlsClone = null;
        if(PlayerPrefsManager.instance.GetCurrentLanguagePref().Equals(StringConstants.ENGLISH)) {
            introControlsClone = Instantiate(Intro_Controls, Vector3.zero, Quaternion.identity); 
        }
        else {
            introControlsClone = Instantiate(Intro_Controls_FRENCH, Vector3.zero, Quaternion.identity); 
        }
        introControlsClone.transform.parent = AR_TargetControlsContainer.transform;
        introControlsClone.transform.localRotation = Quaternion.identity;	
        introControlsClone.transform.localPosition = Vector3.zero;
        lastQuestionControls = introControlsClone;

        int introControlsCount = introControlsClone.transform.childCount;
        // The loop walks the children backwards, but each delay is taken from the child's index,
        // so child 0 still appears first at 5 s and child 1 at 5.125 s. Each child is first
        // snapped to pre_appear_anim so it starts hidden.
        for (int i = introControlsCount - 1; i >= 0; --i) {
            Transform childTransform = introControlsClone.transform.GetChild(i);
            Animator introAnimator = childTransform.GetComponent<Animator>();
            introAnimator.CrossFade("pre_appear_anim", 0f);
            StartCoroutine(StartDelayedAnimation(introAnimator, "appearing_anim", introControlsDelay + (i * 0.125f)));
        }
    }
    public void StartQuiz() {
        BeginQuiz();
    }
    /// <summary>
    /// Clears stored results, sets question 1, starts QuizManager tracking, shows the progress bar
    /// and starts the Q1 clip. The Q1 controls are swapped in 7.5 s later by a coroutine.
    /// </summary>
    void BeginQuiz() {
        PlayerPrefsManager.instance.ResetQuizResults();
        currState = MainAR_SceneState.DOING_QUESTIONS;
        currQuestionNumber = 1;
        quizManager.BeginTrackingQuiz();
        canTapScreen = true;
        menuManager.SetQuizView_InProgress();
        progressBarObject.SetActive(true);
        BeginVideo();
        StartCoroutine(DelayStartQuestionControlsSwap(7.5f)); // wait for the video to end
    }
    IEnumerator DelayStartQuestionControlsSwap(float delayTime) {
        Debug.Log("Called the start delay iterator....");
        yield return new WaitForSeconds(delayTime);
        SwapQuestionControls();
    }

    /// <summary>
    /// During questions, this steps back one question and rolls back QuizManager's last response.
    /// In explore mode it closes the explore panels and returns to the intro or to the stored
    /// result. Any other state ignores it.
    /// </summary>
    public void GoBack() {
        if(currState == MainAR_SceneState.DOING_QUESTIONS) {
            currQuestionNumber--;
            quizManager.RollBackLastResponse();

            // Example: from question 1 the number drops to 0 and the scene returns to the intro;
            // from question 3 it drops to 2 and the Q2 controls and clip are shown again.
            if(currQuestionNumber < 1) {
                currState = MainAR_SceneState.DOING_INTRO;
                menuManager.SetRestartOpeningView();
                progressBarObject.SetActive(false);
                // The swap must come before SetupIntro. With the number at 0 and the state
                // DOING_INTRO, no branch matches, so the swap only destroys the question controls
                // and indicators. Reversed, it would destroy the intro controls that SetupIntro
                // had just built.
                SwapQuestionControls();
                SetupIntro();
            } else {
                SwapQuestionControls();
                BeginVideo();
            }
        } else if(currState == MainAR_SceneState.EXPLORING) {
            Debug.Log("Go back from Explore...");
            // Restore marker found state
            if(PlayerPrefsManager.instance.wasTrackingFoundAtLeastOnce()) {
                menuManager.SetRestartOpeningViewFromExplore();
            }
            else {
                menuManager.SetRestartOpeningView();
            }
            // Clearing the explore panel before hiding it leaves it empty for the next
            // BeginViewing.
            ARExplorePanel currPanel = ExplorePanel.transform.GetComponent<ARExplorePanel>();
            currPanel.ClearPanel();
            ExplorePanel.gameObject.SetActive(false);
            ExploreCharPanel.gameObject.SetActive(false);
            // The session's completion flag decides between replaying the intro and rebuilding the
            // answer view from the saved character.
            if(!PlayerPrefsManager.instance.IsQuizCompleteThisSession()) {
                SetupIntro();
            } else {
                BeginFromBack();
            }
        }
    }
    /// <summary>
    /// After a tap the state is already WAITING_TO_ADVANCE_QUESTION, so the else branch runs even
    /// from the intro: the begin control moves the number from 0 to 1 and shows question 1. The
    /// DOING_INTRO branch runs only when the crosshair selection arrives during the intro.
    /// </summary>
    void AdvanceQuestion() {
        Debug.Log("Advanced question to: " + currQuestionNumber);
        if(currState == MainAR_SceneState.DOING_INTRO) {
            BeginQuiz();
            menuManager.SetQuizView_InProgress();
        } else {
            // Example: after answering question 5 the number becomes 6, which equals numQuestions
            // + 1. The state becomes COMPUTING_RESULT and the results run. The swap then matches
            // no branch and only removes the Q5 set, and BeginVideo starts no clip.
            currQuestionNumber++;
            if(currQuestionNumber <= numQuestions) {
                menuManager.SetQuizView_InProgress();
                canTapScreen = true;
                currState = MainAR_SceneState.DOING_QUESTIONS;
            } else if(currQuestionNumber == (numQuestions + 1)) {
                Debug.Log("In the else on AdvanceQuestion...");
                currState = MainAR_SceneState.COMPUTING_RESULT;
                RunQuizResults();
            }
            SwapQuestionControls();
            BeginVideo();
        }
    }
    /// <summary>
    /// Destroys the current set, then builds one by currQuestionNumber (1–5); failing that, it
    /// builds the answer set if the state is VIEWING_A1, and otherwise builds nothing. Question n
    /// sets the progress bar to (n − 1) × 20 percent, so Q2 is 20 and Q5 is 80, and the answer view
    /// is 100. Q1 only enables the bar. Only Q2 has a French control prefab; every indicator set
    /// has a French variant.
    /// </summary>
    void SwapQuestionControls() {
        // destroy existing controls
        // load new controls
        bool isFrench = false;
        if(currLanguage.Equals(StringConstants.FRENCH)) {
            isFrench = true;
        }

        // Unity's Destroy takes effect at the end of the frame, so the old and new clones exist
        // together for the rest of this frame.
        if(lastQuestionControls != null) {
            Destroy(lastQuestionControls.gameObject);           
        }

        if(lastQuestionIndicators != null) {
            Destroy(lastQuestionIndicators.gameObject);
        }

        GameObject targetControlsClone = null;
        GameObject targetIndicatorsClone = null;
        Vector3 controlsPosition = Vector3.zero;
        // Each question's button group receives DealControls right after it is instantiated,
        // before it is parented into the container.
        if(currQuestionNumber == 1) {
            targetControlsClone = Instantiate(Q1_Controls, Vector3.zero, Quaternion.identity); 
            ButtonGroup_Q1 tapControls = targetControlsClone.GetComponent<ButtonGroup_Q1>();
            tapControls.DealControls();
            // Show progress bar
            progressBarObject.SetActive(true);
            // Indicator
            if(isFrench) {
                targetIndicatorsClone = Instantiate(Q1_IndicatorsFR, Vector3.zero, Quaternion.identity);
            }
            else {
                targetIndicatorsClone = Instantiate(Q1_Indicators, Vector3.zero, Quaternion.identity);
            }
        } else if(currQuestionNumber == 2) {
            if(isFrench) {
                targetControlsClone = Instantiate(Q2_Controls_FR, Vector3.zero, Quaternion.identity); 
                targetIndicatorsClone = Instantiate(Q2_IndicatorsFR, Vector3.zero, Quaternion.identity);
            }
            else {
                targetControlsClone = Instantiate(Q2_Controls, Vector3.zero, Quaternion.identity); 
                targetIndicatorsClone = Instantiate(Q2_Indicators, Vector3.zero, Quaternion.identity);
            }
            // Indicator
            progressBarManager.SetProgressState(ProgressBarManager.ProgressState.PB_20);
            ButtonGroup_Q2 tapControls = targetControlsClone.GetComponent<ButtonGroup_Q2>();
            tapControls.DealControls();
        } else if(currQuestionNumber == 3) {
            targetControlsClone = Instantiate(Q3_Controls, Vector3.zero, Quaternion.identity); 
            if(isFrench) {
                targetIndicatorsClone = Instantiate(Q3_IndicatorsFR, Vector3.zero, Quaternion.identity);
            }
            else {
                targetIndicatorsClone = Instantiate(Q3_Indicators, Vector3.zero, Quaternion.identity);
            }
            // Indicator
            progressBarManager.SetProgressState(ProgressBarManager.ProgressState.PB_40);
            ButtonGroup_Q3 tapControls = targetControlsClone.GetComponent<ButtonGroup_Q3>();
            tapControls.DealControls();
        } else if(currQuestionNumber == 4) {
            targetControlsClone = Instantiate(Q4_Controls, Vector3.zero, Quaternion.identity); 
            if(isFrench) {
                targetIndicatorsClone = Instantiate(Q4_IndicatorsFR, Vector3.zero, Quaternion.identity);
            }
            else {
                targetIndicatorsClone = Instantiate(Q4_Indicators, Vector3.zero, Quaternion.identity);
            }
            // Indicator
            progressBarManager.SetProgressState(ProgressBarManager.ProgressState.PB_60);
            ButtonGroup_Q4 tapControls = targetControlsClone.GetComponent<ButtonGroup_Q4>();
            tapControls.DealControls();
        } else if(currQuestionNumber == 5) {
            targetControlsClone = Instantiate(Q5_Controls, Vector3.zero, Quaternion.identity); 
            if(isFrench) {
                targetIndicatorsClone = Instantiate(Q5_IndicatorsFR, Vector3.zero, Quaternion.identity);
            }
            else {
                targetIndicatorsClone = Instantiate(Q5_Indicators, Vector3.zero, Quaternion.identity);
            }
            // Indicator
            progressBarManager.SetProgressState(ProgressBarManager.ProgressState.PB_80);
            ButtonGroup_Q5 tapControls = targetControlsClone.GetComponent<ButtonGroup_Q5>();
            tapControls.DealControls();
        } else if(currState == MainAR_SceneState.VIEWING_A1) {
            if(PlayerPrefsManager.instance.GetCurrentLanguagePref().Equals(StringConstants.ENGLISH)) {
                targetControlsClone = Instantiate(Answer_Controls, Vector3.zero, Quaternion.identity);
            }
            else {
                targetControlsClone = Instantiate(Answer_Controls_FRENCH, Vector3.zero, Quaternion.identity);
            }
            targetControlsClone.transform.parent = AR_TargetControlsContainer.transform;
            // The answer controls sit at a fixed local offset from the container origin instead of
            // at zero.
            controlsPosition = new Vector3(0.002f, 0f, -0.013f);
        
            targetIndicatorsClone = Instantiate(A1_Indicators, Vector3.zero, Quaternion.identity);
            AR_TargetVideoPanel.gameObject.SetActive(false);
            menuManager.SetAnswerView();
            progressBarManager.SetProgressState(ProgressBarManager.ProgressState.PB_100);
        }
        // Each branch that creates controls also creates indicators, so the indicator clone is
        // used without its own null check; a new branch must set both.
        if(targetControlsClone != null ) {
            // Assigning transform.parent keeps the world position and rotation. The local values
            // are therefore set afterwards: the container origin, offset for the answer controls.
            targetControlsClone.transform.parent = AR_TargetControlsContainer.transform;
            targetControlsClone.transform.localPosition = controlsPosition;
            targetControlsClone.transform.localRotation = Quaternion.identity;	
            lastQuestionControls = targetControlsClone;

            // The indicators get the same reparent-then-reset-local order as the controls, under
            // the indicators container.
            targetIndicatorsClone.transform.parent = AR_TargetIndsContainer.transform;
            targetIndicatorsClone.transform.localPosition = Vector3.zero;
            targetIndicatorsClone.transform.localRotation = Quaternion.identity;	
            lastQuestionIndicators = targetIndicatorsClone;
        }
    }
    IEnumerator InsertDelayShowControl(int ind, float startDelay) {
        yield return new WaitForSeconds(startDelay);
    }
    /// <summary>
    /// Waits the given seconds, then switches the Animator to the named state with a zero-length
    /// crossfade, meaning an immediate cut.
    /// </summary>
    IEnumerator StartDelayedAnimation(Animator animator, string animState, float startDelayTime) {
        // wait for a specified time
        yield return new WaitForSeconds(startDelayTime);
        animator.CrossFade(animState, 0f);
    }
    /// <summary>
    /// The video panel is hidden while the new clip starts and shown 0.5 s later. Numbers outside
    /// 1–5 start no clip but still run the delayed show.
    /// </summary>
    void BeginVideo() {
        ARVideoPlayerManager vpManager = AR_TargetVideoPanel.transform.GetComponent<ARVideoPlayerManager>();
        videoPanel.SetActive(false);
        bool isFrench = currLanguage.Equals(StringConstants.FRENCH);
        if(currQuestionNumber == 1) {
            vpManager.StartVideo(ARVideoPlayerManager.ClipName.Q1, isFrench);
        } else if(currQuestionNumber == 2) {
            vpManager.StartVideo(ARVideoPlayerManager.ClipName.Q2, isFrench);
        } else if(currQuestionNumber == 3) {
            vpManager.StartVideo(ARVideoPlayerManager.ClipName.Q3, isFrench);
        } else if(currQuestionNumber == 4) {
            vpManager.StartVideo(ARVideoPlayerManager.ClipName.Q4, isFrench);
        } else if(currQuestionNumber == 5) {
            vpManager.StartVideo(ARVideoPlayerManager.ClipName.Q5, isFrench);
        }
        // RunPlayStartVisibilityDelay turns videoPanel back on after 0.5 s.
        StartCoroutine(RunPlayStartVisibilityDelay());
    }
    IEnumerator RunPlayStartVisibilityDelay() {
        yield return new WaitForSeconds(0.5f);
        videoPanel.SetActive(true);
    }

    void RunProcessingUI() {
        menuManager.SetProcessingView();
        processingUIManager.PlayProcessingSequence();
    }

    /// <summary>
    /// Starts the processing sequence, whose completion event later calls
    /// HandleEndProcessingSequence. It then computes the match, saves it and builds the character
    /// at once, so the character is in place when the answer view opens.
    /// </summary>
    void RunQuizResults() {
        menuManager.SetProcessingView();
        processingUIManager.PlayProcessingSequence();
        Debug.Log("You are matched to: " + quizManager.ComputeQuizCharacterMatch());
        QuizManager.CHARACTER resultCharacter = quizManager.ComputeQuizCharacterMatch();
        WriteResultCharacterToPrefs(resultCharacter);
        // The character is built from the value just computed and does not reread the saved name.
        SetQuizResultsARContent(resultCharacter);
    }
    /// <summary>
    /// These names are read back by BeginFromBack.
    /// </summary>
    void WriteResultCharacterToPrefs(QuizManager.CHARACTER resultCharacter) {
        // A character with no branch below is saved as this empty value.
        string resultName = string.Empty;
        if(resultCharacter == QuizManager.CHARACTER.Maeve) {
            resultName = StringConstants.MAEVE;
        }
        else if(resultCharacter == QuizManager.CHARACTER.Dolores) {
            resultName = StringConstants.DOLORES;
        }
        else if(resultCharacter == QuizManager.CHARACTER.Teddy) {
            resultName = StringConstants.TEDDY;
        }
        else if(resultCharacter == QuizManager.CHARACTER.Bernard) {
            resultName = StringConstants.BERNARD;
        }
        else if(resultCharacter == QuizManager.CHARACTER.ManInBlack) {
            resultName = StringConstants.MAN_IN_BLACK;
        }
        else if(resultCharacter == QuizManager.CHARACTER.Hector) {
            resultName = StringConstants.HECTOR;
        }
        else if(resultCharacter == QuizManager.CHARACTER.DrFord) {
            resultName = StringConstants.DR_FORD;
        }
        PlayerPrefsManager.instance.SetCurrMatchCharacter(resultName);
    }
    /// <summary>
    /// Removes any earlier character under the panel (the removal takes effect at frame end), shows
    /// both answer panels and instantiates the language variant. Its local scale and position are
    /// reset and it takes the panel's world rotation. A character with no branch leaves the panel
    /// empty.
    /// </summary>
    void SetQuizResultsARContent(QuizManager.CHARACTER resultCharacter) {
        // Needed because BeginFromBack can run more than once in a session, for example after a
        // language change or a return from explore.
        foreach (Transform child in AnswerCharPanel.transform) {
            Destroy(child.gameObject);
        }
        GameObject resultObj = null;
        AR_AnswerPanel.gameObject.SetActive(true);
        AnswerCharPanel.gameObject.SetActive(true);
        bool isFrench = false;
        if(currLanguage.Equals(StringConstants.FRENCH)) {
            isFrench = true;
        }
        if(resultCharacter == QuizManager.CHARACTER.Maeve) {
            if(isFrench) {
                resultObj = Instantiate(maevePrefabFR);
            }
            else{
                resultObj = Instantiate(maevePrefab);
            }
            // Parenting keeps world values, so scale and position are reset afterwards to fit the
            // panel.
            resultObj.transform.parent = AnswerCharPanel.transform;
            resultObj.transform.localScale = Vector3.one;
            resultObj.transform.localPosition = Vector3.zero;
            resultObj.transform.rotation = AnswerCharPanel.transform.rotation;
        }
        else if(resultCharacter == QuizManager.CHARACTER.Dolores) {
            if(isFrench) {
                resultObj = Instantiate(doloresPrefabFR);
            }
            else{
                resultObj = Instantiate(doloresPrefab);
            }
            resultObj.transform.parent = AnswerCharPanel.transform;
            resultObj.transform.localScale = Vector3.one;
            resultObj.transform.localPosition = Vector3.zero;
            resultObj.transform.rotation = AnswerCharPanel.transform.rotation;
        }
        else if(resultCharacter == QuizManager.CHARACTER.Teddy) {
            if(isFrench) {
                resultObj = Instantiate(teddyPrefabFR);
            }
            else{
                resultObj = Instantiate(teddyPrefab);
            }
            resultObj.transform.parent = AnswerCharPanel.transform;
            resultObj.transform.localScale = Vector3.one;
            resultObj.transform.localPosition = Vector3.zero;
            resultObj.transform.rotation = AnswerCharPanel.transform.rotation;
        }
        else if(resultCharacter == QuizManager.CHARACTER.Bernard) {
            if(isFrench) {
                resultObj = Instantiate(bernardPrefabFR);
            }
            else{
                resultObj = Instantiate(bernardPrefab);
            }
            resultObj.transform.parent = AnswerCharPanel.transform;
            resultObj.transform.localScale = Vector3.one;
            resultObj.transform.localPosition = Vector3.zero;
            resultObj.transform.rotation = AnswerCharPanel.transform.rotation;
        }
        else if(resultCharacter == QuizManager.CHARACTER.ManInBlack) {
            if(isFrench) {
                resultObj = Instantiate(manInBlackPrefabFR);
            }
            else{
                resultObj = Instantiate(manInBlackPrefab);
            }
            resultObj.transform.parent = AnswerCharPanel.transform;
            resultObj.transform.localScale = Vector3.one;
            resultObj.transform.localPosition = Vector3.zero;
            resultObj.transform.rotation = AnswerCharPanel.transform.rotation;
        }
        else if(resultCharacter == QuizManager.CHARACTER.Hector) {
            if(isFrench) {
                resultObj = Instantiate(hectorPrefabFR);
            }
            else{
                resultObj = Instantiate(hectorPrefab);
            }
            resultObj.transform.parent = AnswerCharPanel.transform;
            resultObj.transform.localScale = Vector3.one;
            resultObj.transform.localPosition = Vector3.zero;
            resultObj.transform.rotation = AnswerCharPanel.transform.rotation;
        }
        else if(resultCharacter == QuizManager.CHARACTER.DrFord) {
            if(isFrench) {
                resultObj = Instantiate(drFordPrefabFR);
            }
            else{
                resultObj = Instantiate(drFordPrefab);
            }
            resultObj.transform.parent = AnswerCharPanel.transform;
            resultObj.transform.localScale = Vector3.one;
            resultObj.transform.localPosition = Vector3.zero;
            resultObj.transform.rotation = AnswerCharPanel.transform.rotation;
        }
    }
    public void StartExploring() {
        BeginExploring();
    }
    /// <summary>
    /// A French voice clip is stopped before leaving the answer view. The controls and indicators
    /// are destroyed, so a later SwapQuestionControls finds the stored references equal to null
    /// under Unity's destroyed-object comparison. GoBack undoes the panel changes made here.
    /// </summary>
    public void BeginExploring() {
        if(PlayerPrefsManager.instance.GetCurrentLanguagePref().Equals(StringConstants.FRENCH)) {
            AudioManager.StopFrenchClip();
        }
        // The references are not cleared, but Unity treats destroyed objects as null, so the null
        // checks elsewhere still hold.
        if(lastQuestionControls != null) {
            Destroy(lastQuestionControls.gameObject);           
        }

        if(lastQuestionIndicators != null) {
            Destroy(lastQuestionIndicators.gameObject);
        }
        currState = MainAR_SceneState.EXPLORING;
        // Change into explore panel
        menuManager.SetExploreView();
        AR_TargetVideoPanel.gameObject.SetActive(false);
        AR_AnswerPanel.gameObject.SetActive(false);
        AnswerCharPanel.gameObject.SetActive(false);
        ExplorePanel.gameObject.SetActive(true);
        ExploreCharPanel.gameObject.SetActive(true);
        ARExplorePanel currPanel = ExplorePanel.transform.GetComponent<ARExplorePanel>();
        currPanel.BeginViewing();
    }
    public void ToggleExploreRight() {
        ARExplorePanel currPanel = ExplorePanel.transform.GetComponent<ARExplorePanel>();
        currPanel.ToggleRight();
    }
    public void ToggleExploreLeft() {
        ARExplorePanel currPanel = ExplorePanel.transform.GetComponent<ARExplorePanel>();
        currPanel.ToggleLeft();
    }
    void SetCurrentExploreView() {
        Debug.Log("Asked to swap explore panel view");
        if(lastQuestionIndicators != null) {
            Destroy(lastQuestionIndicators.gameObject);
        }
        GameObject targetIndicatorsClone = null;
        if(targetIndicatorsClone != null ) {
            targetIndicatorsClone.transform.parent = AR_TargetIndsContainer.transform;
            targetIndicatorsClone.transform.localPosition = Vector3.zero;
            targetIndicatorsClone.transform.localRotation = Quaternion.identity;	
            lastQuestionIndicators = targetIndicatorsClone;
        }
    }
    /// <summary>
    /// Loads by build index 2, whereas HandleLanguageSelected loads by scene name.
    /// </summary>
    public void ReloadApp() {
        SceneManager.LoadScene(2);
    }

    public void LaunchSelfieScreen() {
        SceneManager.LoadScene("3-Selfie_Screen");
    }
    public void WriteStateToPrefs() {
    }
    /// <summary>
    /// The timer runs only in WAITING_TO_ADVANCE_QUESTION, and it is reset before AdvanceQuestion
    /// so the next wait starts from zero.
    /// </summary>
    void Update() {
        if(currState == MainAR_SceneState.WAITING_TO_ADVANCE_QUESTION) {
            // The timer grows by one frame's time per step, so the wait can run past 0.5 s by up
            // to one frame.
            advanceQuestionTimer += Time.deltaTime;
            if(advanceQuestionTimer >= maxAdvanceQuestionTime) {
                advanceQuestionTimer = 0f;
                AdvanceQuestion();
            }
        }
    }
}
