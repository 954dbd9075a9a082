/*
 * Runs single scripts inside the test process on the engine's scene lifecycle. StartScene
 * registers a builder as the only scene, starts it and runs one frame; a test then calls
 * components directly, or feeds Input and advances time with Engine.Run. Engine state and the
 * scripts' static events are shared across tests, so parallel runs are turned off for the assembly
 * and each test removes its event handlers in finally. The cases cover quiz scoring, ties and
 * roll-back, explore stepping, hierarchy search, tap and gaze input, rotation and floor following.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// The rules the jobs rest on, run through the scripts on the stand-in engine's lifecycle.
public class RulesTests
{
    /// <summary>
    /// Every StartScene call shares this one writer; the tests read nothing from it.
    /// </summary>
    static readonly StringWriter log = new StringWriter();

    /// Builds a one-scene app from the given builder and runs its first frame (Start).
    static void StartScene(Action build)
    {
        Engine.Log = log;
        // Drops the scenes of earlier tests, so this builder becomes scene 0, the one started
        // next.
        Engine.ClearScenes();
        Engine.AddScene("test", build);
        Engine.Start(0);
        // Tests that need more Updates call Engine.Frame or Engine.Run themselves.
        Engine.Frame();
    }

    static QuizManager StartQuiz()
    {
        // The builder runs inside StartScene, so quiz is set by the time StartScene returns.
        QuizManager quiz = null;
        StartScene(() => quiz = new GameObject("QuizManager").AddComponent<QuizManager>());
        // The quiz is begun, then answers go straight to ProcessResponse, with no taps and no
        // waits between questions.
        quiz.BeginTrackingQuiz();
        return quiz;
    }

    [Fact]
    public void QuizScoresEachAnswerForItsCharacters()
    {
        QuizManager quiz = StartQuiz();
        foreach (string answer in new[] { "AR_Control_PythonPass", "AR_Control_Solitude", "Cowboy_Hat_White",
                     "AR_Control_Bills", "AR_Control_AceClubs" })
            quiz.ProcessResponse(answer);
        // These are JobTests' Quiz answers without Begin, so the score here matches the end-to-end
        // result there.
        Assert.Equal(QuizManager.CHARACTER.Maeve, quiz.ComputeQuizCharacterMatch());
    }

    [Fact]
    public void QuizTieGoesToTheLaterCharacterAndNoAnswersGiveDrFord()
    {
        QuizManager quiz = StartQuiz();
        // The empty quiz is checked first, on the same instance that then scores the answers.
        Assert.Equal(QuizManager.CHARACTER.DrFord, quiz.ComputeQuizCharacterMatch());
        // Dolores and Teddy end with 4 points each.
        foreach (string answer in new[] { "AR_Control_Abernathy", "AR_Control_Hope", "Cowboy_Hat_White",
                     "AR_Control_Chips", "AR_Control_JackDiamonds" })
            quiz.ProcessResponse(answer);
        // Dolores and Teddy tie and Teddy wins; JobTests Job8 reaches the same result through
        // Back.
        Assert.Equal(QuizManager.CHARACTER.Teddy, quiz.ComputeQuizCharacterMatch());
    }

    [Fact]
    public void QuizRollBackTakesBackEveryPointOfTheLastAnswer()
    {
        QuizManager quiz = StartQuiz();
        quiz.ProcessResponse("AR_Control_LasMudas");
        quiz.ProcessResponse("AR_Control_Hate");
        // Takes back Hate, the second answer, so the count returns to 1 and Truth answers question
        // 2 in its place.
        quiz.RollBackLastResponse();
        Assert.Equal(1, quiz.currQuizNumber);
        quiz.ProcessResponse("AR_Control_Truth");
        // Without the roll-back the Man in Black would tie Bernard at 2 and win the tie.
        Assert.Equal(QuizManager.CHARACTER.Bernard, quiz.ComputeQuizCharacterMatch());

        // Abernathy credits Dolores and Teddy; a Dolores point left behind would beat Maeve.
        quiz = StartQuiz();
        // Second case on a fresh quiz: an answer that credits two characters must lose both points
        // when it is rolled back.
        quiz.ProcessResponse("AR_Control_Abernathy");
        quiz.RollBackLastResponse();
        quiz.ProcessResponse("AR_Control_PythonPass");
        Assert.Equal(QuizManager.CHARACTER.Maeve, quiz.ComputeQuizCharacterMatch());
    }

    [Fact]
    public void QuizRollBackAfterTheFifthAnswerTakesThatAnswerBackAndLaterAnswersScoreNothing()
    {
        QuizManager quiz = StartQuiz();
        // Six answers go to five questions. The count stops at 5, and the sixth AceClubs scores
        // nothing.
        foreach (string answer in new[] { "AR_Control_Unknown", "AR_Control_Unknown", "AR_Control_Unknown",
                     "AR_Control_Chips", "AR_Control_AceClubs", "AR_Control_AceClubs" })
            quiz.ProcessResponse(answer);
        Assert.Equal(5, quiz.currQuizNumber);
        // Rolling back at 5 removes the fifth answer's AceClubs points once, which leaves Dolores
        // as the match.
        quiz.RollBackLastResponse();
        Assert.Equal(QuizManager.CHARACTER.Dolores, quiz.ComputeQuizCharacterMatch());
    }

    static string ShownCharacter(ARExplorePanel panel)
    {
        // Returns the name of the last active direct child, or null when none is active;
        // grandchildren are not looked at.
        string shown = null;
        foreach (Transform child in panel.transform)
            if (child.gameObject.activeSelf) shown = child.name;
        return shown;
    }

    [Fact]
    public void ExploreStepsThroughTheSevenCharactersAndClampsAtTheEnds()
    {
        ARExplorePanel panel = null;
        StartScene(() =>
        {
            GameObject go = new GameObject("ExplorePanel");
            panel = go.AddComponent<ARExplorePanel>();
            // The panel's own object is given as its ExplorePanel.
            panel.ExplorePanel = go;
            // The clone names checked below are these prefab names plus (Clone).
            panel.maeveObj = Engine.Prefab("Maeve");
            panel.doloresObj = Engine.Prefab("Dolores");
            panel.teddyObj = Engine.Prefab("Teddy");
            panel.bernardObj = Engine.Prefab("Bernard");
            panel.manInblackObj = Engine.Prefab("ManInBlack");
            panel.hectorObj = Engine.Prefab("Hector");
            panel.drFordObj = Engine.Prefab("DrFord");
            // The arrows are bare objects; only their active flag is checked.
            panel.leftArrow = new GameObject("LeftArrow");
            panel.rightArrow = new GameObject("RightArrow");
        });
        panel.BeginViewing();
        Assert.Equal("Maeve(Clone)", ShownCharacter(panel));
        Assert.False(panel.leftArrow.activeSelf);

        // Seven steps right from index 0 would reach 7, but the index stops at 6, the last of
        // seven characters.
        for (int i = 0; i < 7; i++) panel.ToggleRight();
        Engine.Frame();
        Assert.Equal(6, panel.currentIndex);
        Assert.Equal("DrFord(Clone)", ShownCharacter(panel));
        Assert.False(panel.rightArrow.activeSelf);
        // Seven children, one per character, so stepping past the end added no extra clone.
        Assert.Equal(7, panel.transform.childCount);

        // Six steps left go from 6 back to 0, where the left arrow hides again and the right arrow
        // shows.
        for (int i = 0; i < 6; i++) panel.ToggleLeft();
        Assert.Equal("Maeve(Clone)", ShownCharacter(panel));
        Assert.False(panel.leftArrow.activeSelf);
        Assert.True(panel.rightArrow.activeSelf);
    }

    [Fact]
    public void FindChildTransformByObjectNameSearchesTheWholeHierarchy()
    {
        GameObject root = null;
        StartScene(() =>
        {
            root = new GameObject("Root");
            GameObject a = new GameObject("A");
            a.transform.parent = root.transform;
            new GameObject("B").transform.parent = root.transform;
            new GameObject("Deep").transform.parent = a.transform;
        });
        // Deep is a grandchild, so the search goes below the first level.
        Assert.Equal("Deep", ObjectUtilities.FindChildTransformByObjectName(root, "Deep").name);
        // The root itself is returned when its own name matches.
        Assert.Same(root, ObjectUtilities.FindChildTransformByObjectName(root, "Root"));
        // No match anywhere gives null.
        Assert.Null(ObjectUtilities.FindChildTransformByObjectName(root, "Missing"));
    }

    [Fact]
    public void ScreenTapRaisesOnceATouchAndOnlyForTheTaggedControlUnderIt()
    {
        Camera camera = null;
        GameObject control = null, plain = null;
        StartScene(() =>
        {
            camera = new GameObject("ARCamera").AddComponent<Camera>();
            // ScreenTapManager casts rays from this camera. VideoScreenTapManager on the same
            // object raises the plain screen tap and release events.
            camera.gameObject.AddComponent<ScreenTapManager>().ARCamera = camera;
            camera.gameObject.AddComponent<VideoScreenTapManager>();
            control = new GameObject("AR_Control_Begin");
            // Only objects tagged ARControl raise the click; the scenery below has a collider but
            // no tag.
            control.tag = "ARControl";
            // The control sits left of centre and the scenery right, both 2 units ahead, so each
            // projects to its own screen point.
            control.transform.position = new Vector3(-0.3f, 0f, 2f);
            control.AddComponent<SphereCollider>().radius = 0.1f;
            plain = new GameObject("Scenery");
            plain.transform.position = new Vector3(0.3f, 0f, 2f);
            plain.AddComponent<SphereCollider>().radius = 0.1f;
        });
        GameObject tapped = null;
        int clicks = 0, screenTaps = 0, screenReleases = 0;
        ScreenTapManager.ARControlClicked handler = go => { tapped = go; clicks++; };
        VideoScreenTapManager.ScreenTap onTap = () => screenTaps++;
        VideoScreenTapManager.ScreenRelease onRelease = () => screenReleases++;
        ScreenTapManager.OnARControlClicked += handler;
        VideoScreenTapManager.OnScreenTap += onTap;
        VideoScreenTapManager.OnScreenRelease += onRelease;
        try
        {
            // A touch on the untagged scenery hits a collider, yet no control click follows.
            Input.Touch(camera.WorldToScreenPoint(plain.transform.position));
            Engine.Run(0.1f);
            Assert.Null(tapped);
            // A click at screen point 5,5, near a corner, hits nothing.
            Input.Click(new Vector2(5f, 5f));
            Engine.Run(0.1f);
            Assert.Null(tapped);
            // A click on the control's projected point raises the click with that object.
            Input.Click(camera.WorldToScreenPoint(control.transform.position));
            Engine.Run(0.1f);
            Assert.Same(control, tapped);
            // A phone reports a touch as the mouse too; it still counts once.
            Input.Touch(camera.WorldToScreenPoint(control.transform.position));
            Engine.Run(0.1f);
            // Two control clicks, one from the click and one from the touch. Four inputs give four
            // taps and four releases, so the touch also seen as a mouse press counts once.
            Assert.Equal((2, 4, 4), (clicks, screenTaps, screenReleases));
        }
        finally
        {
            // Static events outlive the test, so the handlers are removed even when an assertion
            // fails.
            ScreenTapManager.OnARControlClicked -= handler;
            VideoScreenTapManager.OnScreenTap -= onTap;
            VideoScreenTapManager.OnScreenRelease -= onRelease;
        }
    }

    [Fact]
    public void CameraRayCasterSelectsOnlyAControlHeldForTwoSeconds()
    {
        GameObject control = null;
        StartScene(() =>
        {
            GameObject camera = new GameObject("ARCamera");
            GameObject crosshairObj = new GameObject("Crosshair");
            crosshairObj.transform.parent = camera.transform;
            Crosshair crosshair = crosshairObj.AddComponent<Crosshair>();
            crosshair.crosshair_view = crosshairObj.AddComponent<SpriteRenderer>();
            // The crosshair hangs under the camera and is handed to the ray caster, which changes
            // its sprite while gazing, as Job7 shows.
            camera.AddComponent<CameraRayCaster>().crosshairObject = crosshairObj;
            control = new GameObject("AR_Control_Begin");
            control.tag = "ARControl";
            // Straight ahead of the camera at 2 units, so the gaze ray hits it from the first
            // frame.
            control.transform.position = new Vector3(0f, 0f, 2f);
            control.AddComponent<SphereCollider>().radius = 0.1f;
        });
        int selected = 0;
        CameraRayCaster.OnARControlSelected handler = () => selected++;
        CameraRayCaster.ARControlSelected += handler;
        try
        {
            // 1.5 s of gaze, short of two seconds.
            Engine.Run(1.5f);
            // The ray now hits nothing at all: the gaze ends.
            control.transform.position = new Vector3(2f, 0f, 2f);
            // Had the timer kept the 1.5 s, another second would pass two seconds; no selection
            // comes.
            Engine.Run(1f);
            Assert.Equal(0, selected);
            control.transform.position = new Vector3(0f, 0f, 2f);
            // A fresh gaze of 2.1 s passes two seconds and selects once.
            Engine.Run(2.1f);
            Assert.Equal(1, selected);
        }
        finally
        {
            CameraRayCaster.ARControlSelected -= handler;
        }
    }

    [Fact]
    public void RotaterTurnsItsObjectAndCamFollowerKeepsToTheFloorUnderTheCamera()
    {
        Rotater rotater = null;
        CamFollower follower = null;
        StartScene(() =>
        {
            rotater = new GameObject("ScanRing").AddComponent<Rotater>();
            // 90 degrees a second about y.
            rotater.RotationPerSecond = new Vector3(0f, 90f, 0f);
            GameObject camera = new GameObject("ARCamera");
            // The camera is raised 1.2 units and set off in x and z.
            camera.transform.position = new Vector3(0.5f, 1.2f, -2f);
            follower = new GameObject("Floor").AddComponent<CamFollower>();
            follower.ARCamTransform = camera.transform;
        });
        Engine.Run(0.98f);
        // xUnit's precision argument rounds both values to one decimal before comparing.
        Assert.Equal(90f, rotater.transform.localEulerAngles.y, 1);
        Vector3 floor = follower.transform.position;
        // The follower takes the camera's x and z and keeps y at 0: (0.5, 1.2, -2) gives (0.5, 0,
        // -2).
        Assert.Equal((0.5f, 0f, -2f), (floor.x, floor.y, floor.z));
    }
}
