/*
 * Sets the selfie screen's return-home label and camera instruction in English or French. The text
 * is first taken from the stored preference in Start, then updated on each language event while
 * the component is enabled. Any value other than English, including undefined, gives the French
 * text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILanguageSetterSelfie : MonoBehaviour {

    //BEGIN Start UI components

    public Text menuHome;
    public Text selfieInstruction;

    //subscribe to language change event
    void OnEnable()
    {
        PlayerPrefsManager.OnLanguageSelected += HandleLanguageSelected;
    }

    //unsubscribe to the language change event
    void OnDisable()
    {
        PlayerPrefsManager.OnLanguageSelected -= HandleLanguageSelected;
    }

    //Handle PlayerPrefsManager Start() language setting
    void Start()
    {
        SetAllTextElements();
    }

    /// <summary>
    /// The event passes the new language directly, so this path skips reading the preference back
    /// from PlayerPrefsManager.
    /// </summary>
    void HandleLanguageSelected(string lang)
    {
        //update all text elements
        SetAllTextElements(lang);
    }

    private void SetAllTextElements()
    {
        string lang = PlayerPrefsManager.instance.GetCurrentLanguagePref();
        SetAllTextElements(lang);
    }

    private void SetAllTextElements(string lang)
    {
        SetMenuText(lang);
        SetSelfieInstructionsText(lang);
    }

    private void SetMenuText(string lang)
    {
        if (lang.Equals(StringConstants.ENGLISH))
        {
            menuHome.text = "RETURN HOME";
        }
        else {
            menuHome.text = "PAGE D’ACCUEIL";
        }
    }

    private void SetSelfieInstructionsText(string lang)
    {
        if (lang.Equals(StringConstants.ENGLISH))
        {
            selfieInstruction.text = "FACE THE CAMERA";
        }
        else {
            selfieInstruction.text = "REGARDER LA CAMÉRA";
        }
    }

}
