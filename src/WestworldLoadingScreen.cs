/*
 * Loading screen that starts Vuforia and, on Android builds whose data path points into an
 * expansion .obb, copies the target database files from streaming assets into persistent storage.
 * Update runs setup once. Each frame after that it checks two flags set by coroutines: obbisok for
 * the file copy and isVuforiaConfigured for the runtime. When both are true it starts loading the
 * main AR scene once. A spinner coroutine and a status text show progress in the meantime.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Vuforia;

public class WestworldLoadingScreen : MonoBehaviour
{
    private RawImage mUISpinner;
    private string nextScene = "2-Main_AR_Scene";
    /// <summary>
    /// Relative paths under streaming assets, each copied to the same relative path under
    /// persistentDataPath.
    /// </summary>
    string[] paths = new string[2] {
       "Vuforia/AlteDex_Targets.dat",
       "Vuforia/AlteDex_Targets.xml",
   };
    bool startedSetup = false;
    bool isSetupComplete = false;
    bool obbisok = false;
    bool loading = false;
    bool isVuforiaConfigured = false;
    /// <summary>
    /// While false, files already in persistent storage are kept and not copied again.
    /// </summary>
    private bool replacefiles = false;

    public Text loadingTextInd;

    private void StartupVuforia()
    {
        // Initialize and start Vuforia
        VuforiaRuntime.Instance.InitVuforia();

        // Enable Vuforia if it exists
        // This is done to allow the Workspace to process Vuforia License key before switching Vuforia On
        if (VuforiaBehaviour.Instance)
            VuforiaBehaviour.Instance.enabled = true;
    }

    void Awake()
    {
        if (VuforiaBehaviour.Instance != null)
            VuforiaBehaviour.Instance.enabled = false;
    }

    void Start()
    {
        // Quiz results are cleared each time this screen starts.
        PlayerPrefsManager.instance.ResetQuizResults();

        mUISpinner = GetComponentInChildren<RawImage>();
        StartCoroutine(RotateSpinner());
    }

    void Update()
    {
        if (!startedSetup)
        {
            startedSetup = true;

            if (Application.platform == RuntimePlatform.Android)
            {

                // Off Android, or without an obb in the data path, nothing is copied and the file
                // gate opens at once.
                if (Application.dataPath.Contains(".obb") && !obbisok)
                {
                    DisplayText("Loading resources...");
                    StartCoroutine(CheckSetUp());
                }
                else
                {
                    obbisok = true;
                }
            }
            else
            {
                obbisok = true;
            }

            // The copy coroutine and the Vuforia start run side by side from this frame.
            DisplayText("Initializing Vuforia...");
            StartupVuforia();

            StartCoroutine(CheckVuforiaInit());
        }

        // The loading flag makes StartApp run once, although Update keeps running while the scene
        // loads.
        if (!isSetupComplete && obbisok && isVuforiaConfigured)
            isSetupComplete = true;

        if (isSetupComplete && !loading)
        {
            loading = true;
            StartApp();
        }

    }

    IEnumerator RotateSpinner()
    {
        while (true)
        {
            if (mUISpinner)
                mUISpinner.rectTransform.Rotate(Vector3.up, 120 * Time.deltaTime);

            yield return null;
        }
    }

    IEnumerator CheckSetUp()
    {
        for (int i = 0; i < paths.Length; i++)
        {
            // Each copy is awaited before the next one starts.
            yield return StartCoroutine(PullStreamingAssetFromObb(paths[i]));
        }
        //this seems to help timing issue when you have 2 apps on the device for test purposes
        yield return new WaitForSeconds(3);
        // A copy that hit an error also ends up here, because PullStreamingAssetFromObb only
        // stops, so the gate opens either way.
        obbisok = true;
    }

    /// <summary>
    /// Pull Asset from OBB
    /// </summary>
    public IEnumerator PullStreamingAssetFromObb(string sapath)
    {
        // Only missing files are fetched, unless replacefiles is set.
        if (!File.Exists(UnityEngine.Application.persistentDataPath + "/" + sapath) || replacefiles)
        {
            // On Android, streaming assets sit inside the compressed package, so they are read
            // through WWW rather than File.
            WWW unpackerWWW = new WWW(UnityEngine.Application.streamingAssetsPath + "/" + sapath);

            while (!unpackerWWW.isDone)
            {
                DisplayText("Waiting on WWW...");
                yield return null;
            }

            if (!string.IsNullOrEmpty(unpackerWWW.error))
            {
                DisplayText("Error unpacking:" + unpackerWWW.error + " path: " + unpackerWWW.url);
                yield break;
            }

            DisplayText("Extracting " + sapath + " to Persistant Data");

            // Check if Directory exists first
            if (!Directory.Exists(Path.GetDirectoryName(UnityEngine.Application.persistentDataPath + "/" + sapath)))
            {

                Directory.CreateDirectory(Path.GetDirectoryName(UnityEngine.Application.persistentDataPath + "/" + sapath));
                DisplayText("Created directory: " + Path.GetDirectoryName(UnityEngine.Application.persistentDataPath + "/" + sapath));
            }
            // The whole file is written from the fetched bytes, replacing any existing one.
            File.WriteAllBytes(UnityEngine.Application.persistentDataPath + "/" + sapath, unpackerWWW.bytes);
        }

        yield return null;
    }

    IEnumerator CheckVuforiaInit()
    {
        while (!isVuforiaConfigured)
        {
            // Polls every 0.05 s until the runtime reports initialized, with no time limit.
            if (!VuforiaRuntime.Instance.HasInitialized)
            {
                DisplayText("Initializing Vuforia...");
                yield return new WaitForSeconds(0.05f);
            }
            else
                isVuforiaConfigured = true;
        }
        yield return null;
    }

    private void LoadNextSceneAsync()
    {
        // The load is asynchronous, so this screen and its spinner stay up until the next scene is
        // ready.
        SceneManager.LoadSceneAsync(nextScene);
    }

    public void StartApp()
    {
        DisplayText("Starting app...");
        LoadNextSceneAsync();
    }

    private void DisplayText(string textToShow)
    {
        if (loadingTextInd)
            loadingTextInd.text = textToShow;
    }
}
