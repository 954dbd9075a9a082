/*
 * Drives the in-scene menu, the settings panel and the how-to panel, and handles navigation
 * between scenes. The Home button toggles the menu. Opening either sub-panel hides the menu, and
 * closing it through its close handler brings the menu back. The other buttons load the main AR
 * scene or the selfie scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuUIManager : MonoBehaviour
{
	public GameObject menuPanel;
	/// <summary>
	/// Tracks whether menuPanel is shown; HandleHomeButtonClick uses it to decide between showing
	/// and hiding the menu.
	/// </summary>
	public bool showingMenu;
	/// <summary>
	/// May be null in scenes without it; HandleBackButtonClick and ClickExplore check for null
	/// before using it.
	/// </summary>
	public MainARSceneManager mainARSceneManager;
	public GameObject settingsPanel;
	public bool showingSettings;
	public GameObject howToPanel;

	void Start(){
		showingMenu = false;
		showingSettings = false;
	}

	void Update()
	{
		
	}

	public void HandleBackButtonClick(){
		// In the main AR scene the back step is left to mainARSceneManager; from any other scene
		// the main AR scene is reloaded.
		if (SceneManager.GetActiveScene().name.Equals ("2-Main_AR_Scene")) {
			if (mainARSceneManager != null) {
				mainARSceneManager.GoBack ();
			}
		} else {
			SceneManager.LoadScene ("2-Main_AR_Scene");
		}
	}



	public void HandleHomeButtonClick(){
		// Toggles the menu: the flag and the panel's active state are changed together so they
		// stay in step.
		if (showingMenu == true) {
			showingMenu = false;
			menuPanel.SetActive (false);
		} else {
			showingMenu = true;
			menuPanel.SetActive (true);
		}
	}

	void HideMenuPanel(){
		menuPanel.SetActive (false);
		showingMenu = false;
	}

	public void ClickHowToUse(){
		ShowHowToMenu ();
	}

	public void ClickSettings(){
		ShowSettingsMenu ();
	}

	public void ClickTakeSelfie(){
		HideMenuPanel ();
		SceneManager.LoadScene ("3-Selfie_Screen");
	}

	/// <summary>
	/// Clears the quiz results and the tracking-found flag before reloading, so the main scene
	/// starts fresh.
	/// </summary>
	public void ClickHome(){
		PlayerPrefsManager.instance.ResetQuizResults ();
		PlayerPrefsManager.instance.SetTrackingFoundOnce (false);
		HideMenuPanel ();
		SceneManager.LoadSceneAsync ("2-Main_AR_Scene");
	}

	public void ClickExplore(){
		HideMenuPanel ();
		if (mainARSceneManager != null)
		{
			mainARSceneManager.StartExploring();
		}
	}



	/// <summary>
	/// Closing a sub-panel through this handler reopens the menu, while CloseHowToPanel only hides
	/// the panel.
	/// </summary>
	public void HandleHowToCloseButtonClick(){
		howToPanel.SetActive (false);
		ShowMenu ();
	}

	public void HandleSettingsCloseButtonClick(){
		settingsPanel.SetActive (false);
		ShowMenu ();
	}




	public void ShowMenu(){
		showingMenu = true;
		menuPanel.SetActive (true);
	}

	public void ShowHowToMenu(){
		howToPanel.SetActive (true);
		HideMenuPanel ();
	}

	public void CloseHowToPanel(){
		howToPanel.SetActive (false);
	}

	public void CloseSettingsPanel(){
		settingsPanel.SetActive (false);
	}

	public void ShowSettingsMenu(){
		settingsPanel.SetActive (true);
		HideMenuPanel ();
	}

	public void HandleDownloadClickButton(){
		// Opens the marker download page through the platform's URL handler.
		Application.OpenURL ("https://ar-companion.example/logo-marker/");
	}
}
