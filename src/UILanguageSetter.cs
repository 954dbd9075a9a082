/*
 * Fills the start-screen, settings, menu, how-to and processing labels with English or French
 * strings. Start applies the language stored in the PlayerPrefsManager singleton. While enabled,
 * the component also listens to that class's static language event, so a later choice relabels
 * every label at once. Any language string other than English, including the undefined value
 * returned before a choice is made, produces the French text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILanguageSetter: MonoBehaviour{

	//BEGIN Start UI components
	
	public Text instructions1;
	public Text instructions2;

	public Text settingsHeader;
	public Text settingsLangHeader;

	public Text menuHowTo;
	public Text menuSettings;
	public Text menuSelfie;
	public Text menuExplore;
	public Text menuHome;

	public Text howToPlay;
	public Text howToDescription;
	public Text howToInstructions;
	public Text howToBubbles;
	public Text howToNotifications;
	public Text howToProducedBy;
    public GameObject rowSpecialThanks;

    public Text processingText;
	//END UI


	//subscribe to language change event
	void OnEnable() {
		// Subscribing in OnEnable and unsubscribing in OnDisable keeps the static event from
		// calling this component while it is disabled or after it is destroyed.
		PlayerPrefsManager.OnLanguageSelected += HandleLanguageSelected;
	}

	//unsubscribe to the language change event
	void OnDisable() {
		PlayerPrefsManager.OnLanguageSelected -= HandleLanguageSelected;
	}

	//Handle PlayerPrefsManager Start() language setting
	void Start()
	{
		SetAllTextElements ();
	}

	void HandleLanguageSelected(string lang) {
		//update all text elements
		SetAllTextElements(lang);
	}

	private void SetAllTextElements()
	{
		// Before any language is chosen, this returns the undefined string, so the screens show
		// French text until SetEnglish or SetFrench fires the event.
		string lang = PlayerPrefsManager.instance.GetCurrentLanguagePref ();
		SetAllTextElements (lang);
	}

	/// <summary>
	/// Each setter handles its own group of labels. A new label has to be assigned in both the
	/// English branch and the other branch of one of these methods.
	/// </summary>
	private void SetAllTextElements(string lang)
	{
		SetInstructionsText (lang);
		SetSettingsText (lang);
		SetMenuText (lang);
		SetHowToText (lang);
		SetProcessingText (lang);
	}

	private void SetInstructionsText(string lang)
	{

		// The comparison is against the exact English constant, so a value that differs even in
		// letter case falls through to the French branch.
		if (lang.Equals(StringConstants.ENGLISH)) {
			instructions1.text = "SCAN ";
			instructions2.text = " TO BEGIN";
		} else {
			instructions1.text = "Numériser ";
			instructions2.text = " pour commencer";
		}
	}

	private void SetMenuText(string lang)
	{
		if (lang.Equals(StringConstants.ENGLISH)) {
			menuHowTo.text = "HOW TO USE";
			menuSettings.text = "SETTINGS";
			menuSelfie.text = "TAKE A SELFIE";
			menuExplore.text = "EXPLORE";
			menuHome.text = "RETURN HOME";
		} else {
			menuHowTo.text = "COMMENT UTILISER";
			menuSettings.text = "PARAMÈTRES";
			menuSelfie.text = "PRENDRE UN SELFIE";
			menuExplore.text = "EXPLORER";
			menuHome.text = "PAGE D’ACCUEIL";
		}
	}

	private void SetHowToText(string lang)
	{
		if (lang.Equals(StringConstants.ENGLISH)) {
			howToPlay.text = "HOW TO PLAY";
			howToDescription.text = "Find Yourself in Westworld is an Augmented Reality personality quiz for smartphones and tablets.";
			howToInstructions.text = "Simply print out or use any of the following Westworld logos to begin the AR experience from www.quizmarker.example/logo-marker ";
			howToBubbles.text = "Answer 5 simple, interactive questions to find out which character you would be on the show. ";
            howToNotifications.text = "Be sure to check back more for exclusive content updates!";
            howToProducedBy.text = "Created & Produced by: ";
            // The special-thanks row is shown only for English; the other branch hides it.
            rowSpecialThanks.SetActive(true);
		} else {
			howToPlay.text = "COMMENT JOUER";
			howToDescription.text = "Retrouvez-vous dans Westworld est un test de personnalité en réalité augmentée pour les téléphones intelligents et les tablettes.";
			howToInstructions.text = "Il suffit d'imprimer ou d'utiliser l'un des logos Westworld suivants pour commencer l'expérience de réalité augmentée à partir de www.quizmarker.example/logo-marker ";
			howToBubbles.text = "Répondez à 5 questions simples et interactives pour découvrir quel personnage de la série vous seriez.";
            howToNotifications.text = "Assurez-vous de revenir pour être à l’affût de tout nouveau contenu exclusif!";
            howToProducedBy.text = "Créé et dévéloppé par: ";
            rowSpecialThanks.SetActive(false);
		}
	}

	private void SetSettingsText(string lang)
	{
		if (lang.Equals (StringConstants.ENGLISH)) {
			settingsHeader.text = "SETTINGS";
			settingsLangHeader.text = "LANGUAGE SETTINGS";
		}
		else {
			settingsHeader.text = "PARAMÈTRES";
			settingsLangHeader.text = "PARAMÈTRES DE LANGUE";
		}
	}

	private void SetProcessingText(string lang)
	{
		if (lang.Equals(StringConstants.ENGLISH)) {
			processingText.text = "PREPARING YOUR INDIVIDUATION ASSESSMENT RESULTS...";
		}
		else {
			processingText.text = "PRÉPARATION DE VOS RÉSULTATS D’INDIVIDUATION...";
		}
	}
}
