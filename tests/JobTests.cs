/*
 * Runs the app end to end, one user job per test, through AppRun. Each test types a script of
 * waits, clicks, taps, gazes and marker sightings into a fresh process, then checks the printed
 * `show` blocks and log lines with regular expressions. The shared scripts chain in a fixed order:
 * English or French picks the language and closes the download panel, ToIntro finds the marker and
 * runs the intro, and Quiz answers the questions. Tests that must see a choice survive a relaunch
 * pass the same data folder to two runs, so the second process reads what the first one saved.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

/// One test a job of the app, each starting it fresh as a user does and typing commands.
public class JobTests
{
    /// <summary>
    /// The wait of 3 lets the launch get past the splash and loading scenes that Job1 walks
    /// through, so the clicks reach the main scene. The first click picks the language and the
    /// second closes the download panel that the choice opens, as Job2 shows.
    /// </summary>
    const string English = "wait 3; click EnglishButton; click DownloadCloseButton";
    /// <summary>
    /// Same as English but with French, so labels and character prefabs take their _FR or _FRENCH
    /// forms in the checks.
    /// </summary>
    const string French = "wait 3; click FrenchButton; click DownloadCloseButton";
    /// <summary>
    /// Starts with the separator so it can be appended straight to English or French. Seeing the
    /// white marker starts the intro, and the wait of 6 gives it time to show the Begin control
    /// that Quiz taps first and Job7 gazes at.
    /// </summary>
    const string ToIntro = "; see white; wait 6";
    /// Begin, then one answer a question, each once its controls have appeared; the answers match Maeve.
    const string Quiz = "; tap AR_Control_Begin; wait 5.5; tap AR_Control_PythonPass; wait 12; tap AR_Control_Solitude; wait 9;"
        + " tap Cowboy_Hat_White; wait 8.5; tap AR_Control_Bills; wait 16; tap AR_Control_AceClubs; wait 7";

    /// <summary>
    /// The Regex gets no options, so ^ anchors at the start of the whole text. For a Show block
    /// that is the scene name right after the split marker. Patterns use [^\n]* to stay on one line
    /// and \n to require the next line.
    /// </summary>
    static void Has(string pattern, string text) => Assert.Matches(new Regex(pattern), text);

    /// <summary>
    /// Fails if the pattern matches anywhere in the text, so an alternation such as
    /// MainUI|DownloadPanel forbids both names at once.
    /// </summary>
    static void HasNot(string pattern, string text) => Assert.DoesNotMatch(new Regex(pattern), text);

    [Fact]
    public void Job1_LaunchGoesThroughTheLoadingSceneToTheMainScene()
    {
        // Shows at 0 s, 2.1 s and 3.1 s of game time catch the splash, loading and main scenes in
        // turn.
        string output = AppRun.Run("show; wait 2.1; show; wait 1; show");
        // Each block begins with the scene name and its build index in parentheses, which ^ pins
        // to the start of the block.
        Has(@"^0-Splash \(0\)", AppRun.Show(output, 0));
        string loading = AppRun.Show(output, 1);
        Has(@"^1-Loading \(1\)", loading);
        // The loading scene says it is initializing Vuforia, the step that holds it before the
        // main scene opens.
        Has("Text \"Initializing Vuforia...\"", loading);
        string main = AppRun.Show(output, 2);
        Has(@"^2-Main_AR_Scene \(2\)", main);
        // The main scene enables Vuforia with the same target database both loaded and activated,
        // and raises the simultaneous target limit from the configuration's default of 1 to 4.
        Has(@"VuforiaBehaviour enabled load=\[Westworld_AR_ImageTargets\] activate=\[Westworld_AR_ImageTargets\] maxTargets=4", main);
        // t=[0-9.]+ accepts any playback time, since the time depends on how far the clock has
        // run.
        Has("BackgroundSource \\| AudioSource clip=ww_background_music t=[0-9.]+ playing", main);
    }

    [Fact]
    public void Job1_FromAnObbItCopiesTheReadableTargetFilesFirst()
    {
        // Two empty folders: one is the streaming source that holds the target XML, the other is
        // the data folder the app starts with, where the copy must land.
        string streaming = AppRun.NewDataFolder(), data = AppRun.NewDataFolder();
        Directory.CreateDirectory(Path.Combine(streaming, "Vuforia"));
        File.WriteAllText(Path.Combine(streaming, "Vuforia", "AlteDex_Targets.xml"), "<targets/>");
        // These variables make the app run as on Android with its data path inside an .obb file,
        // the case in which the app copies the target files out before going on.
        Dictionary<string, string> android = new Dictionary<string, string> {
            ["WW_PLATFORM"] = "Android", ["WW_DATA_PATH"] = "/data/app/quiz/main.obb", ["WW_STREAMING"] = streaming };

        // At 4 s the app still shows the loading scene, though a plain launch reached the main
        // scene by 3.1 s in Job1. By 6 s the main scene is open.
        string output = AppRun.Run("wait 4; show; wait 2; show", data, android);
        Has(@"^1-Loading", AppRun.Show(output, 0));
        Has(@"^2-Main_AR_Scene", AppRun.Show(output, 1));
        // The XML that exists in the source arrives with its content unchanged. The .dat, absent
        // from the source, must not be created.
        Assert.Equal("<targets/>", File.ReadAllText(Path.Combine(data, "Vuforia", "AlteDex_Targets.xml")));
        Assert.False(File.Exists(Path.Combine(data, "Vuforia", "AlteDex_Targets.dat")));
    }

    [Fact]
    public void Job2_TheFirstLanguageChoiceIsShownAndKept()
    {
        string data = AppRun.NewDataFolder();
        // Shows before the choice, after clicking French, and after closing the download panel.
        string output = AppRun.Run("wait 3; show; click FrenchButton; show; click DownloadCloseButton; show", data);
        string first = AppRun.Show(output, 0);
        Has("LanguageSelectPanel", first);
        // Before any choice neither the main UI nor the download panel may show.
        HasNot("MainUI|DownloadPanel", first);
        string chosen = AppRun.Show(output, 1);
        HasNot("LanguageSelectPanel", chosen);
        Has("MainUI", chosen);
        Has("DownloadPanel", chosen);
        // The instruction label is checked only once the download panel is closed, and its text
        // must be the French one.
        Has("Instructions1Label \\| Text \"Numériser \"", AppRun.Show(output, 2));

        // A second run on the same data folder checks that the choice was saved: no language
        // panel, and the menu that HomeButton opens is labelled in French.
        string again = AppRun.Run("wait 3; click HomeButton; show", data);
        HasNot("LanguageSelectPanel", again);
        Has("MenuHowToLabel \\| Text \"COMMENT UTILISER\"", AppRun.LastShow(again));
    }

    [Fact]
    public void Job3_TheSettingsSliderChangesTheLanguageAndReloadsTheIntro()
    {
        string data = AppRun.NewDataFolder();
        // A first run picks English and saves it, so the next run skips the language panel.
        AppRun.Run(English, data);
        // The second run closes the download panel at once, starts the intro with the marker, then
        // opens settings through the menu and slides the language to 0.
        string output = AppRun.Run("wait 3; click DownloadCloseButton; see white; wait 1; click HomeButton; click SettingsButton;"
            + " show; slide LanguageSlider 0; wait 1; show", data);
        string before = AppRun.Show(output, 0);
        Has("SettingsHeaderLabel \\| Text \"SETTINGS\"", before);
        // Sliders print as value/max, so English is 1 on a 0..1 range. Sliding to 0 therefore
        // picks French, which the log line checked next confirms.
        Has("LanguageSlider \\| Slider value=1/1", before);
        Assert.Contains("Language is: French....", output);
        string after = AppRun.Show(output, 1);
        // After the switch the intro restarts with the video muted and the narration on its own
        // French source, the same setup that Job5 checks for a French launch.
        Has("VideoPlayer clip=ar_intro [^\n]* audio=None", after);
        Has("FR_SFXSource \\| AudioSource clip=fr_intro_audio t=[0-9.]+ playing", after);
        Has("Intro_Controls_FRENCH\\(Clone\\)", after);
    }

    [Fact]
    public void Job3_OnTheResultViewTheCharacterIsRebuiltInTheNewLanguage()
    {
        string data = AppRun.NewDataFolder();
        AppRun.Run(English, data);
        // The whole quiz runs in English; the language is then switched to French on the result
        // view, half a second before the last show.
        string output = AppRun.Run("wait 3; click DownloadCloseButton" + ToIntro + Quiz
            + "; click HomeButton; click SettingsButton; slide LanguageSlider 0; wait 0.5; show", data);
        string result = AppRun.LastShow(output);
        // The result character and its answer controls are replaced by their French prefabs, and
        // no English character is left behind.
        Has("Maeve_FR\\(Clone\\)", result);
        HasNot("Maeve_EN", result);
        Has("Answer_Controls_FRENCH\\(Clone\\)", result);
    }

    [Fact]
    public void Job4_TheDownloadPanelOpensTheMarkerPageAndClosesToTheInstructions()
    {
        // Both download buttons print a page address. The panel stays open after them, and only
        // the close button hides it.
        string output = AppRun.Run("wait 3; click EnglishButton; click DownloadButton; click DownloadButton2; show;"
            + " click DownloadCloseButton; show");
        Assert.Contains("https://ar-marker.example/logo-marker/", output);
        Assert.Contains("https://ar-companion.example/logo-marker/", output);
        Has("DownloadPanel", AppRun.Show(output, 0));
        string closed = AppRun.Show(output, 1);
        HasNot("DownloadPanel", closed);
        // Closing the panel lands on the English instructions.
        Has("Instructions1Label \\| Text \"SCAN \"", closed);
    }

    [Fact]
    public void Job5_FindingTheMarkerStartsTheIntroAndLosingItPauses()
    {
        // The white marker is seen, lost and seen again, with a second after each change so the
        // trackable's Update has picked it up before the show.
        string output = AppRun.Run(English + "; see white; wait 1; show; lose white; wait 1; show; see white; wait 1; show");
        string found = AppRun.Show(output, 0);
        // The \n and two spaces require MainARContainer on the line right after the marker's
        // target, indented one level as its child.
        Has("ww-image-marker-black-on-white \\| [^\n]*\n  MainARContainer", found);
        Has("FoundMarkerObj \\| Animator state=appear_anim", found);
        // In English the intro video plays its own sound through an AudioSource.
        Has("VideoPlayer clip=ar_intro frame=[0-9]+/[0-9]+ playing audio=AudioSource", found);
        Has("Intro_Controls\\(Clone\\)", found);
        string lost = AppRun.Show(output, 1);
        // Losing the marker pauses the video rather than stopping it and brings the instructions
        // back. The third show checks that seeing the marker again resumes playback.
        Has("VideoPlayer clip=ar_intro [^\n]* paused", lost);
        Has("InstructionsPanel", lost);
        Has("VideoPlayer clip=ar_intro [^\n]* playing", AppRun.Show(output, 2));
    }

    [Fact]
    public void Job5_InFrenchTheBlackMarkerPlaysTheMutedVideoWithTheNarration()
    {
        // In French the black marker is used, so the container hangs under the white-on-black
        // target.
        string output = AppRun.Run(French + "; see black; wait 1; show; lose black; wait 1; show");
        string found = AppRun.Show(output, 0);
        Has("ww-image-marker-white-on-black \\| [^\n]*\n  MainARContainer", found);
        // The video plays muted while the French narration plays on FR_SFXSource. Losing the
        // marker pauses the narration too.
        Has("VideoPlayer clip=ar_intro [^\n]* playing audio=None", found);
        Has("FR_SFXSource \\| AudioSource clip=fr_intro_audio t=[0-9.]+ playing", found);
        Has("FR_SFXSource \\| AudioSource clip=fr_intro_audio t=[0-9.]+ paused", AppRun.Show(output, 1));
    }

    [Fact]
    public void Job5_FindingTheMarkerOverTheDownloadPanelCountsAsClosingIt()
    {
        // The download panel is left open here. Finding the marker must close it as the close
        // button would, and log that a language was chosen.
        string output = AppRun.Run("wait 3; click EnglishButton; see white; wait 1; show; lose white; wait 0.5; show");
        HasNot("DownloadPanel", AppRun.Show(output, 0));
        Assert.Contains("Language was chosen...", output);
        // Half a second after the marker is lost, the English instructions show, as after a normal
        // close.
        Has("Instructions1Label \\| Text \"SCAN \"", AppRun.Show(output, 1));
    }

    [Fact]
    public void Job6_TappingThroughTheQuizShowsTheMatchedCharacter()
    {
        // Splits the 12 s wait after question 1 into 1 + 11. One second in, a tap at screen point
        // 5,5 that hits no control is made and the second question is shown.
        string quizWithChecks = Quiz.Replace("wait 12;", "wait 1; tap 5 5; show; wait 11;");
        string output = AppRun.Run(English + ToIntro + quizWithChecks + "; show");
        string q2 = AppRun.Show(output, 0);
        Has("Q2_Controls\\(Clone\\)", q2);
        Has("Q2_Indicators\\(Clone\\)", q2);
        Has("VideoPlayer clip=ar_q2", q2);
        // The progress bar material changes with the question; the result check below expects
        // pb_100.
        Has("ProgressBar \\| MeshRenderer material=pb_20", q2);
        Assert.Contains("You are matched to: Maeve", output);
        string result = AppRun.Show(output, 1);
        // The character clone must be on the line after AnswerCharPanel, which places it under
        // that panel.
        Has("AnswerCharPanel[^\n]*\n *Maeve_EN\\(Clone\\)", result);
        Has("Answer_Controls\\(Clone\\)", result);
        Has("ProgressBar \\| MeshRenderer material=pb_100", result);
        Has("SFXSource \\| AudioSource clip=char_maeve t=[0-9.]+ playing", result);
    }

    [Fact]
    public void Job6_TapsWhileWaitingToAdvanceAreIgnored()
    {
        // Pariah answers question 1. PythonPass comes 0.6 s later, while the app is still moving
        // on to question 2.
        string output = AppRun.Run(English + ToIntro + "; tap AR_Control_Begin; wait 5.5; tap AR_Control_Pariah; wait 0.6;"
            + " tap AR_Control_PythonPass; wait 0.6; show");
        // Only two responses are processed, Begin and Pariah; the PythonPass tap in the waiting
        // time is dropped.
        Assert.Equal(2, Regex.Matches(output, "Processing question response").Count);
        Has("Q2_Controls\\(Clone\\)", AppRun.LastShow(output));
    }

    [Fact]
    public void Job7_GazingAtBeginForTwoSecondsStartsTheQuiz()
    {
        // A 1.5 s gaze that is broken off selects nothing. A new gaze turns the crosshair red
        // after 0.5 s and selects Begin once it passes two seconds (0.5 + 1.6 = 2.1 s). Ending the
        // gaze and waiting 7.5 s lets question 1's controls appear.
        string output = AppRun.Run(English + ToIntro + "; gaze AR_Control_Begin; wait 1.5; gaze none; wait 1; show;"
            + " gaze AR_Control_Begin; wait 0.5; show; wait 1.6; show; gaze none; wait 7.5; show");
        // Still on the intro, so the broken-off 1.5 s did not count toward the new gaze.
        Has("VideoPlayer clip=ar_intro", AppRun.Show(output, 0));
        Has("Crosshair \\| Crosshair; SpriteRenderer sprite=crosshair_red", AppRun.Show(output, 1));
        // The video switches to question 1 as soon as Begin is selected; the controls are checked
        // in the next show.
        Has("VideoPlayer clip=ar_q1", AppRun.Show(output, 2));
        string q1 = AppRun.Show(output, 3);
        Has("Q1_Controls\\(Clone\\)", q1);
        Has("VideoPlayer clip=ar_q1", q1);
    }

    [Fact]
    public void Job8_BackReturnsToThePreviousQuestionAndThenToTheIntro()
    {
        // Answers question 1, then clicks Back twice, starting 2 s into the wait for question 2.
        string output = AppRun.Run(English + ToIntro + "; tap AR_Control_Begin; wait 5.5; tap AR_Control_PythonPass; wait 2;"
            + " click BackButton; show; click BackButton; show");
        string q1 = AppRun.Show(output, 0);
        Has("Q1_Controls\\(Clone\\)", q1);
        // The first Back removes question 2 and replays question 1. The second Back returns to the
        // intro, where no progress bar shows.
        HasNot("Q2_Controls", q1);
        Has("VideoPlayer clip=ar_q1", q1);
        string intro = AppRun.Show(output, 1);
        Has("Intro_Controls\\(Clone\\)", intro);
        Has("VideoPlayer clip=ar_intro", intro);
        HasNot("ProgressBar", intro);
    }

    [Fact]
    public void Job8_BackTakesBackEveryPointTheAnswerGave()
    {
        // Abernathy gives Dolores and Teddy a point; with both taken back Teddy wins the tie with Dolores.
        string quiz = Quiz.Replace("AR_Control_PythonPass", "AR_Control_Abernathy; wait 2; click BackButton; wait 5.5; tap AR_Control_Pariah")
            .Replace("AR_Control_Solitude", "AR_Control_Hope").Replace("AR_Control_Bills", "AR_Control_Chips")
            .Replace("AR_Control_AceClubs", "AR_Control_JackDiamonds");
        // The answers match the tie case in RulesTests except that Pariah replaces Abernathy, so
        // Teddy only wins if Back removed both of Abernathy's points.
        Assert.Contains("You are matched to: Teddy", AppRun.Run(English + ToIntro + quiz));
    }

    [Fact]
    public void Job9_TheResultIsShownAgainWhenTheMainSceneReopens()
    {
        // After the French quiz the reload button reopens the main scene in the same process. The
        // app logs that the quiz was completed and puts the French result back.
        string output = AppRun.Run(French + ToIntro + Quiz + "; click ReloadAppButton; wait 1; show");
        Assert.Contains("The quiz was completed this session....", output);
        string result = AppRun.LastShow(output);
        Has("AnswerCharPanel[^\n]*\n *Maeve_FR\\(Clone\\)", result);
        Has("Answer_Controls_FRENCH\\(Clone\\)", result);
    }

    [Fact]
    public void Job10_ExploreStepsThroughTheCharactersAndBackReturnsToTheIntro()
    {
        // Six steps right go from the first of seven characters to the last.
        string rights = string.Concat(System.Linq.Enumerable.Repeat("; click ExploreRightArrow", 6));
        // Explore is opened without finding the marker. After the six steps right, one step left
        // goes back by one.
        string output = AppRun.Run(English + "; click ExploreButton; show" + rights + "; show; click ExploreLeftArrow; show;"
            + " click BackButton; show");
        string first = AppRun.Show(output, 0);
        Has("Maeve_EN\\(Clone\\)", first);
        // The first character has no left arrow and the last has no right arrow.
        HasNot("ExploreLeftArrow", first);
        string last = AppRun.Show(output, 1);
        Has("DrFord_EN\\(Clone\\)", last);
        HasNot("ExploreRightArrow", last);
        // One step left from DrFord shows Hector, the character before him.
        Has("Hector_EN\\(Clone\\)", AppRun.Show(output, 2));
        string back = AppRun.Show(output, 3);
        // Back from explore, with no quiz finished, returns to the instructions.
        HasNot("ExplorePanel", back);
        Has("InstructionsPanel", back);
    }

    [Fact]
    public void Job10_AfterAFinishedQuizBackFromExploreReturnsToTheResult()
    {
        // Explore is tapped as an AR control on the result view. Back then restores the result,
        // not the instructions as in the test above.
        string output = AppRun.Run(English + ToIntro + Quiz + "; tap AR_Control_Explore; wait 1; show; click BackButton; show");
        string exploring = AppRun.Show(output, 0);
        Has("ExplorePanel", exploring);
        // The answer controls are hidden while exploring and come back with the result.
        HasNot("Answer_Controls", exploring);
        string result = AppRun.Show(output, 1);
        HasNot("ExplorePanel", result);
        Has("AnswerCharPanel[^\n]*\n *Maeve_EN\\(Clone\\)", result);
        Has("Answer_Controls\\(Clone\\)", result);
    }

    [Fact]
    public void Job11_TheMenuOpensItsPanelsAndLeavesForOtherScenes()
    {
        // The How-To and Settings panels each close back to the menu. ReturnHome and Reload then
        // reopen the main scene, and Selfie leaves for the selfie scene. Each wait of 0.1 s lets a
        // scene change happen.
        string output = AppRun.Run(English + "; click HomeButton; show; click HowToButton; show; click HowToCloseButton;"
            + " click SettingsButton; click SettingsCloseButton; show; click ReturnHomeButton; wait 0.1; show; click HomeButton;"
            + " click ReloadButton; wait 0.1; click HomeButton; click SelfieButton; wait 0.1; show");
        Has("MenuPanel", AppRun.Show(output, 0));
        string howTo = AppRun.Show(output, 1);
        Has("HowToPlayLabel \\| Text \"HOW TO PLAY\"", howTo);
        HasNot("MenuPanel", howTo);
        Has("MenuPanel", AppRun.Show(output, 2));
        string home = AppRun.Show(output, 3);
        Has("^2-Main_AR_Scene", home);
        HasNot("MenuPanel", home);
        // The message is counted across the whole output, so any extra log of it fails the test.
        Assert.Equal(2, Regex.Matches(output, "The quiz was NOT completed this session").Count);
        Has("^3-Selfie_Screen", AppRun.Show(output, 4));
    }

    [Fact]
    public void Job12_TheTrailerPlaysWithControlsThatFadeReturnPauseAndSeek()
    {
        // The trailer opens from the result. It plays at 1.2 s, its controls fade 2 s later, and a
        // tap anywhere brings them back. Pause then stops playback, and pressing, sliding to 500
        // and releasing the slider seeks.
        string output = AppRun.Run(English + ToIntro + Quiz + "; tap AR_Control_Watch_Trailer; wait 1.2; show; wait 2; show;"
            + " tap 500 500; show; click PauseButton; wait 1; show; press VideoSlider; slide VideoSlider 500; release VideoSlider;"
            + " wait 0.5; show; turn landscape; show; click HomeButton; wait 0.1; show");
        string playing = AppRun.Show(output, 0);
        Has("^4-FullScreenVideo_Scene", playing);
        // The frame out of 600 must be at least 1, so playback has started.
        Has("VideoPlayer clip=promo_EN frame=([1-9][0-9]*)/600 playing", playing);
        Has("VideoSlider \\| Slider value=[1-9][0-9.]*/1000", playing);
        Has("HomeLabel \\| Text \"RETURN HOME\"", playing);
        string faded = AppRun.Show(output, 1);
        Has("VideoControls \\| VideoUIControlsManager; Animator state=fade_anim", faded);
        // While the controls are faded, the pause button is disabled as well.
        Has("PauseButton \\| Button disabled", faded);
        Has("Animator state=appear_anim", AppRun.Show(output, 2));
        string paused = AppRun.Show(output, 3);
        Has("VideoPlayer clip=promo_EN [^\n]* paused", paused);
        Has("PlayButton \\| Button", paused);
        // The slider runs to 1000, so 500 seeks to frame 300 of 600. Half a second of playing
        // after that keeps the frame in the 300s.
        Has("VideoPlayer clip=promo_EN frame=(3[0-9][0-9])/600 playing", AppRun.Show(output, 4));
        string landscape = AppRun.Show(output, 5);
        // Landscape collapses the top spacer and gives the middle section the free height. \b
        // stops the match on 0.5 or 10.
        Has("TopSpacer \\| LayoutElement flexibleHeight=0\\b", landscape);
        Has("MiddleSection \\| LayoutElement flexibleHeight=1\\b", landscape);
        // Home from the trailer goes back to the main scene.
        Has("^2-Main_AR_Scene", AppRun.Show(output, 6));
    }

    [Fact]
    public void Job13_TheSelfieFadesInTheFilterAndSavesThePicture()
    {
        string data = AppRun.NewDataFolder();
        // Opens the selfie scene in French and takes a selfie. It checks the filter fade at 0.7 s
        // and 1.7 s, captures, leaves the filter view with escape, then goes back.
        string output = AppRun.Run(French + "; click HomeButton; click SelfieButton; wait 0.5; show; click TakeSelfieButton;"
            + " wait 0.7; show; wait 1; show; click CaptureButton; show; wait 1; show; key escape; show; click BackButton; wait 0.1; show", data);
        string camera = AppRun.Show(output, 0);
        Has("^3-Selfie_Screen", camera);
        // The selfie scene turns off Vuforia and its video background and shows the device camera
        // through a WebCamTexture.
        Has("VuforiaBehaviour disabled[^\n]*VideoBackgroundBehaviour disabled", camera);
        Has("WebCamTexture playing", camera);
        Has("SelfieInstructionLabel \\| Text \"REGARDER LA CAMÉRA\"", camera);
        string fading = AppRun.Show(output, 1);
        // 0.7 s after TakeSelfie, alpha has its first decimal between 1 and 9, so the filter is
        // partly faded in and the camera picture is frozen.
        Has("SelfieRobotImage \\| RawImage texture=robot_filter alpha=0\\.[1-9]", fading);
        Has("WWBrandingCanvasFR", fading);
        Has("WebCamTexture paused", fading);
        // A second later alpha is exactly 1; \b rules out digits after the 1.
        Has("SelfieRobotImage \\| RawImage texture=robot_filter alpha=1\\b", AppRun.Show(output, 2));
        string capturing = AppRun.Show(output, 3);
        Has("SFXSource \\| AudioSource clip=sfx_transition", capturing);
        // While capturing, the capture button and main UI canvas are hidden and a transition sound
        // plays. A second later the button is back.
        HasNot("CaptureButton|MainUICanvas", capturing);
        Has("CaptureButton", AppRun.Show(output, 4));
        // Exactly one file matching WW_Selfie_*.png is written under MyScreenshots in the data
        // folder.
        Assert.Single(Directory.GetFiles(Path.Combine(data, "MyScreenshots"), "WW_Selfie_*.png"));
        // Escape leaves the filter view: the camera is live again and the filter and branding
        // canvases are gone. Back then returns to the main scene.
        string back = AppRun.Show(output, 5);
        Has("WebCamTexture playing", back);
        HasNot("SelfieRobotCanvas|WWBrandingCanvasFR", back);
        Has("^2-Main_AR_Scene", AppRun.Show(output, 6));
    }

    [Fact]
    public void Job13_WithoutACameraTheSelfieStillFadesInTheFilter()
    {
        // WW_CAMERA=none starts the app without a camera. The selfie flow logs this, yet the
        // filter still reaches alpha 1 within 2 s and escape still closes it.
        string output = AppRun.Run(English + "; click HomeButton; click SelfieButton; wait 0.5; click TakeSelfieButton; wait 2; show;"
            + " key escape; show", environment: new Dictionary<string, string> { ["WW_CAMERA"] = "none" });
        Assert.Contains("No camera detected", output);
        Has("SelfieRobotImage \\| RawImage texture=robot_filter alpha=1\\b", AppRun.Show(output, 0));
        Has("CaptureButton", AppRun.Show(output, 0));
        HasNot("SelfieRobotCanvas", AppRun.Show(output, 1));
    }
}
