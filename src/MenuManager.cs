/*
 * Switches the app's screens by turning a set of UI GameObjects on and off, with one public method
 * per screen or app event. Each method sets only the objects it names, so anything it leaves out
 * keeps whatever state an earlier call gave it, and what the user sees depends on the order of
 * calls. HandleTrackingFound also writes to the shared PlayerPrefsManager singleton.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour
{
    //Language select GameObject
    public GameObject langSelectObj;
    //MainUI GameObject
    public GameObject mainUIObj;
    public GameObject introUIObj;
    public GameObject processingUIObj;
    public GameObject menuUIObj;
    public GameObject howToUIObj;
    public GameObject downloadUIObj;
    public GameObject topBar_backButton;
    public GameObject exploreButton;


    /// <summary>
    /// Shows only the language picker by hiding the main UI, the download panel, the intro and the
    /// back button; the explore button keeps its previous state.
    /// </summary>
    public void SetLanguageSelectView()
    {
        langSelectObj.SetActive(true);
        mainUIObj.SetActive(false);
        downloadUIObj.SetActive(false);
        introUIObj.SetActive(false);
        topBar_backButton.SetActive(false);
    }

    //should be called after user has chosen a language from settings menu
    public void SetPostLanguageSelectedView()
    {
        langSelectObj.SetActive(false);
        mainUIObj.SetActive(true);
        downloadUIObj.SetActive(true);
        introUIObj.SetActive(false);
        topBar_backButton.SetActive(false);
        exploreButton.SetActive(true);
    }

    public void HandleDownloadViewCloseTapped()
    {
        downloadUIObj.SetActive(false);
        introUIObj.SetActive(true);
        topBar_backButton.SetActive(false);
        exploreButton.SetActive(true);
    }

    public void SetInstructionsView()
    {
        downloadUIObj.SetActive(false);
        introUIObj.SetActive(true);
        exploreButton.SetActive(true);
    }

    /// <summary>
    /// Differs from the two restart views below only in that it shows the download panel instead of
    /// hiding it.
    /// </summary>
    public void SetOpeningView()
    {
        Debug.Log("**** Set Opening View ****");
        langSelectObj.SetActive(false);
        downloadUIObj.SetActive(true);
        mainUIObj.SetActive(true);
        topBar_backButton.SetActive(false);
        introUIObj.SetActive(false);
        exploreButton.SetActive(true);
    }

    public void SetRestartOpeningView()
    {
        Debug.Log("**** Set Restart Opening View ****");
        langSelectObj.SetActive(false);
        mainUIObj.SetActive(true);
        downloadUIObj.SetActive(false);
        introUIObj.SetActive(false);
        topBar_backButton.SetActive(false);
        exploreButton.SetActive(true);
    }

    public void SetRestartOpeningViewFromExplore()
    {
        Debug.Log("**** Set Restart Opening View From Explore ****");
        langSelectObj.SetActive(false);
        mainUIObj.SetActive(true);
        downloadUIObj.SetActive(false);
        introUIObj.SetActive(false);
        topBar_backButton.SetActive(false);
        exploreButton.SetActive(true);
    }

    public void HandleTrackingFound()
    {
        introUIObj.SetActive(false);
        // This check has to run before the panel is hidden below. activeInHierarchy is also false
        // when any parent is inactive, so the flag is set only if the panel was actually showing;
        // a hidden panel leaves any earlier flag unchanged.
        if (downloadUIObj.activeInHierarchy) {
            PlayerPrefsManager.instance.SetDownloadUIWasClosed(true);
        }

        downloadUIObj.SetActive(false);
        exploreButton.SetActive(true);
    }

    public void ShowBackButton() {
        topBar_backButton.SetActive(true);
    }

    public void HideBackButton() {
        topBar_backButton.SetActive(false);
    }

    /// <summary>
    /// Brings back the intro and main UI and hides the back button, but leaves the download panel
    /// and explore button as they were.
    /// </summary>
    public void HandleTrackingLost()
    {
        introUIObj.SetActive(true);
        mainUIObj.SetActive(true);
        topBar_backButton.SetActive(false);
    }

    /// <summary>
    /// Explore hides its own entry button. Every other method here that touches the explore button
    /// turns it back on.
    /// </summary>
    public void SetExploreView()
    {
        mainUIObj.SetActive(true);
        topBar_backButton.SetActive(true);
        exploreButton.SetActive(false);
    }

    public void SetQuizView_Begin()
    {
    }

    public void SetQuizView_InProgress()
    {
        mainUIObj.SetActive(true);
        topBar_backButton.SetActive(true);
        exploreButton.SetActive(true);
    }

    /// <summary>
    /// Swaps the main UI out for the processing panel. SetAnswerView reverses this swap and also
    /// hides the language and download panels and the back button.
    /// </summary>
    public void SetProcessingView()
    {
        processingUIObj.SetActive(true);
        mainUIObj.SetActive(false);
        exploreButton.SetActive(true);
    }

    public void SetAnswerView()
    {
        langSelectObj.SetActive(false);
        downloadUIObj.SetActive(false);
        processingUIObj.SetActive(false);
        mainUIObj.SetActive(true);
        topBar_backButton.SetActive(false);
        exploreButton.SetActive(true);
    }

    public void SetTrailerView()
    {
    }

    public void SetSelfieView()
    {
    }

    /// <summary>
    /// The event is static, so the handler must be removed again in OnDisable; otherwise it would
    /// keep being called after this component is disabled or destroyed.
    /// </summary>
    void OnEnable()
    {
        PlayerPrefsManager.OnLanguageSelected += HandleLanguageSelected;
    }

    void OnDisable()
    {
        PlayerPrefsManager.OnLanguageSelected -= HandleLanguageSelected;
    }

    public bool IsLanguagePanelVisible()
    {
        if(langSelectObj.activeInHierarchy)
        {
            return true;
        } else {
            return false;
        }
    }

    public void ShowInstructionsPanel()
    {
        introUIObj.SetActive(true); 
    }

    public bool IsInstructionsPanelVisible()
    {
        if (introUIObj.activeInHierarchy)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    void HandleLanguageSelected(string lang)
    {
       
	}

	// Use this for initialization
	void Start () {
    
    }
	
	// Update is called once per frame
	void Update () {
		
	}   
}
