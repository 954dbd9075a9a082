/*
 * Drives the selfie screen between two views: the live camera with a facial guide, and a results
 * view where a robot overlay fades in over the paused frame, with branding chosen by language.
 * TakeSelfie enters the results view, and HideResultsView leaves it. Saving is spread over frames:
 * CaptureImage hides the controls and sets a flag, the next Update starts the save, and after
 * maxSavingTimer seconds the hidden canvases are shown again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SelfieManager : MonoBehaviour
{
    public GameObject selfieCameraObj;
    private SelfieCam selfieCam;

    public Canvas facialGuide;
    public Canvas selfieControlsCanvas;
    public Canvas wwBrandingCanvas;
    public Canvas wwBrandingCanvasFR;

    public Canvas filterControlsCanvas;

    public Canvas selfieCamCanvas;
    public RawImage selfieCamImage;

    public Canvas selfieRobotCanvas;
    public RawImage selfieRobotImage;

    bool showingFilterView;
    bool isApplyingFilter;
    float currFilterAlpha = 0f;

    Color[] robotColorPixelsDefault;
    Color[] robotColorPixels;

    Texture2D screenshotTexture;

    Vector2 newTextureDims;

    public Canvas mainUICanvas;

    public wwAudioManager audioManager;

    public bool toldToSaveImage = false;
    public bool isSavingImage = false;
    public float savingTimer;
    public float maxSavingTimer = 0.75f;

    // Use this for initialization
    void Start()
    {

        currFilterAlpha = 0f;

        selfieCam = selfieCameraObj.transform.GetComponent<SelfieCam>();
    }

    public void HandleBackButtonTap()
    {

        // Either branding canvas being active means the results view is up, so back returns to the
        // camera. Otherwise back leaves for the main AR scene.
        if (wwBrandingCanvas.gameObject.activeInHierarchy || wwBrandingCanvasFR.gameObject.activeInHierarchy)
        {
            HideResultsView();
        }
        else
        {
            SceneManager.LoadScene("2-Main_AR_Scene");
        }

    }

    void Update()
    {

        if (showingFilterView)
        {
            // On Android the hardware back key arrives as Escape.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                HideResultsView();
            }

            if (isApplyingFilter)
            {

                UpdateFilteredSelfie();
            }

        }

        // The flag is cleared before saving, so each CaptureImage leads to one save, one frame
        // after the canvases were hidden.
        if (toldToSaveImage) {

            toldToSaveImage = false;

            RunSaveProcedure();

        }

        if (isSavingImage) {

            savingTimer += Time.deltaTime;

            // Example: at 60 fps about 45 frames pass before 0.75 s is reached and the filter
            // controls and main UI come back.
            if (savingTimer >= maxSavingTimer) {

                isSavingImage = false;


                filterControlsCanvas.gameObject.SetActive(true);
                mainUICanvas.gameObject.SetActive(true);

            }


        }

    }

    public void HideResultsView()
    {

        // UI
            selfieCamCanvas.gameObject.SetActive(true);

        facialGuide.gameObject.SetActive(true);
        selfieControlsCanvas.gameObject.SetActive(true);

        // This undoes the pause made in TakeSelfie.
        selfieCam.ResumeCamera();

        selfieRobotCanvas.gameObject.SetActive(false);
        filterControlsCanvas.gameObject.SetActive(false);
        wwBrandingCanvas.gameObject.SetActive(false);
        wwBrandingCanvasFR.gameObject.SetActive(false);

        showingFilterView = false;

        isApplyingFilter = false;

        // The next TakeSelfie then fades the overlay in from transparent.
        currFilterAlpha = 0f;
    }

    void UpdateFilteredSelfie()
    {
        // At 0.65 per second, full opacity takes about 1.54 s. The value is then clamped to 1 and
        // the fade stops.
        currFilterAlpha += 0.65f * Time.deltaTime;

        if (currFilterAlpha >= 1) {

            isApplyingFilter = false;

            currFilterAlpha = 1;

        }

        Color currColor = selfieRobotImage.color;
        currColor.a = currFilterAlpha;

        selfieRobotImage.color = currColor;
    }

    public void TakeSelfie()
    {
        facialGuide.gameObject.SetActive(false);
        selfieControlsCanvas.gameObject.SetActive(false);

        selfieCam.PauseCamera();

        filterControlsCanvas.gameObject.SetActive(true);
        selfieRobotCanvas.gameObject.SetActive(true);

		// Any language other than the English constant gets the French branding.
		if (PlayerPrefsManager.instance.GetCurrentLanguagePref ().Equals (StringConstants.ENGLISH)) {
			wwBrandingCanvas.gameObject.SetActive (true);
		} else {
			wwBrandingCanvasFR.gameObject.SetActive (true);
		}

        // camera image stuff
        currFilterAlpha = 0f;

        // Together these two flags start the per-frame fade in Update.
        showingFilterView = true;
        isApplyingFilter = true;

    }
    
    public void CaptureImage() {

        audioManager.PlayTransitionSound();

        filterControlsCanvas.gameObject.SetActive(false);
        mainUICanvas.gameObject.SetActive(false);
        

        toldToSaveImage = true;

    }

    void RunSaveProcedure() {

        isSavingImage = true;

        // The countdown in Update is measured from this frame.
        savingTimer = 0;

        System.DateTime dateTime = System.DateTime.Now;
        // The name holds the day, month, year, hour and minute, so two saves within the same
        // minute get the same name.
        string dateString = dateTime.ToString("_dd_MM_yyyy_HH_mm");
        string filename = "WW_Selfie" + dateString + ".png";

        ScreenshotManager.SaveScreenshot(filename, "MyScreenshots", "jpg", new Rect());

    }

}
