using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Same pattern as UILanguageSetter for a screen with only the home label; anything other than
/// English gets French text.
/// </summary>
public class UILanguageSetterFSV : MonoBehaviour {

    //BEGIN Start UI components

    public Text menuHome;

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
        // Reads the stored choice at Start because a change event raised before this object
        // subscribed never reached it.
        SetAllTextElements();
    }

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
}
