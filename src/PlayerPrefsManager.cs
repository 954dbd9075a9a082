using UnityEngine;

//Class centralizes all playerPrefs operation and interface
public class PlayerPrefsManager {
    /// <summary>
    /// Raised after both the field and the stored preference change, so subscribers that query the
    /// manager read the new language.
    /// </summary>
    public delegate void LanguageSelected(string lang);
    public static event LanguageSelected OnLanguageSelected;
    //determines whether marker was detected
    private bool wasTrackingFoundOnce = false;
    //determines whether person has chosen their language preference
    private StringConstants.Language language;
    //stores if a quiz was done this session and the result to display if it was
    private bool isQuizCompletedThisSession = false;
    /// <summary>
    /// The constructor always overwrites this value, so it never survives construction.
    /// </summary>
    private string currMatchCharacter = StringConstants.MAEVE;
    private bool wasDownloadUiClosed = false;
	/// <summary>
	/// Indexed by PreferenceIndex, so these keys must stay in the same order as the enum values.
	/// </summary>
	private string[] preferenceKeys = new string[4]{"language", "isQuizCompleteThisSession", "currMatchCharacter", "wasDownloadUIClosed"};

	private static PlayerPrefsManager prefsManager = null;
    /// <summary>
    /// Each value is an index into preferenceKeys; adding a value needs a matching key at the same
    /// position.
    /// </summary>
    public enum PreferenceIndex { LANGUAGE, QUIZ_COMPLETE_THIS_SESSION, MATCH_CHARACTER_THIS_SESSION, DOWNLOAD_UI_CLOSED };

	/// <summary>
	/// Created on first access, and the constructor reads stored prefs then, so that first access
	/// decides when saved values load.
	/// </summary>
	public static PlayerPrefsManager instance
	{
		get 
		{
			if(prefsManager == null) {
				prefsManager = new PlayerPrefsManager ();
			}
			return prefsManager;
		}
	}

	private PlayerPrefsManager()
	{
		//BEGIN immediate checks
		SetAppOpenLanguagePrefs ();
		SetAppOpenQuizResultPrefs ();
		//END immediate checks
	}

	//Get language from last time app opened
	private void SetAppOpenLanguagePrefs()
	{
		// Any stored value other than the French constant reads as English. Only a missing key
		// leaves the language UNDEFINED.
		if (PlayerPrefs.HasKey (preferenceKeys[(int)PreferenceIndex.LANGUAGE])) {
			string lang = PlayerPrefs.GetString (preferenceKeys[(int)PreferenceIndex.LANGUAGE]);
			if (lang.Equals(StringConstants.FRENCH)) {
				language = StringConstants.Language.FRENCH;
			} else {
				language = StringConstants.Language.ENGLISH;
			}

			Debug.Log ("The language is...." + lang);
		} else {
			language = StringConstants.Language.UNDEFINED;
			Debug.Log ("The language is UNDEFINED....");
		}
	}

    public void SetTrackingFoundOnce()
    {
        wasTrackingFoundOnce = true;
    }

    public void SetTrackingFoundOnce(bool found)
    {
        wasTrackingFoundOnce = found;
    }

    public bool wasTrackingFoundAtLeastOnce()
    {
        return wasTrackingFoundOnce;
    }

	//Returns if the language is already CURRENTLY chosen
	public bool IsLanguageChosen()
	{
		if (language != StringConstants.Language.UNDEFINED) {
			return true;
		}
		return false;
	}

	//Get quizResult from last time app opened
	private void SetAppOpenQuizResultPrefs()
	{
		// A stored int other than 0 or 1 leaves the field at its default of false.
		if (PlayerPrefs.HasKey (preferenceKeys[(int)PreferenceIndex.QUIZ_COMPLETE_THIS_SESSION])) {
			int result = PlayerPrefs.GetInt (preferenceKeys[(int)PreferenceIndex.QUIZ_COMPLETE_THIS_SESSION]);

			if (result == 0) {
				isQuizCompletedThisSession = false;
			} else if (result == 1){
				isQuizCompletedThisSession = true;
			}
		} else {
			isQuizCompletedThisSession = false;
		}

		//character pref
		if (PlayerPrefs.HasKey (preferenceKeys[(int)PreferenceIndex.MATCH_CHARACTER_THIS_SESSION])) {
			string matchChar = PlayerPrefs.GetString (preferenceKeys[(int)PreferenceIndex.MATCH_CHARACTER_THIS_SESSION]);

			// An empty stored name is handled like a missing key: the match becomes UNDEFINED.
			if (matchChar != string.Empty) {
				currMatchCharacter = matchChar;
			} else {
				currMatchCharacter = StringConstants.UNDEFINED;
			}
		} else {
			currMatchCharacter = StringConstants.UNDEFINED;
		}
	}

	//sets english as the language presef and calls delegate
	public void SetEnglish()
	{
		SetCurrentLanguagePref (StringConstants.ENGLISH);
	}
	//sets french as the language presef and calls delegate
	public void SetFrench()
	{
		SetCurrentLanguagePref (StringConstants.FRENCH);
	}

	//handles both english and french preferences choices
	private void SetCurrentLanguagePref(string lang)
	{
		//order is important to updating subscribing objects
		if (lang.Equals (StringConstants.ENGLISH)) {
			language = StringConstants.Language.ENGLISH;
			PlayerPrefs.SetString(preferenceKeys[(int)PreferenceIndex.LANGUAGE], StringConstants.ENGLISH);
		} else {
			// Any value other than the English constant is treated and stored as French.
			language = StringConstants.Language.FRENCH;
			PlayerPrefs.SetString(preferenceKeys[(int)PreferenceIndex.LANGUAGE], StringConstants.FRENCH);
		}

		//publish language change to SUBSCRIBING classes
		if (OnLanguageSelected != null) {
			// Subscribers receive the string passed in, which from SetEnglish and SetFrench is
			// always one of the two constants.
			OnLanguageSelected (lang);
		}

	}

	public string GetCurrentLanguagePref()
	{
		if (language == StringConstants.Language.ENGLISH) {
			return StringConstants.ENGLISH;
		} else if (language == StringConstants.Language.FRENCH) {
			return StringConstants.FRENCH;
		}

		// Returned until a language is chosen; the UI setters show French for anything that isn't
		// English.
		return StringConstants.UNDEFINED;
	}

	public void SetCurrQuizResultPref(bool isQuizDoneThisSession)
	{
		//convert boolean to int
		int result = 0; //IF FALSE SET RESULT TO NO
		if (isQuizDoneThisSession) {
			result = 1; //true
		} 

		isQuizCompletedThisSession = isQuizDoneThisSession;
		PlayerPrefs.SetInt (preferenceKeys[(int)PreferenceIndex.QUIZ_COMPLETE_THIS_SESSION], result);
	}

	public bool IsQuizCompleteThisSession ()
	{
		return isQuizCompletedThisSession;
	}
	
	/// <summary>
	/// Setting a match also marks the quiz as complete for this session.
	/// </summary>
	public void SetCurrMatchCharacter(string matchCharacter)
	{
		SetCurrQuizResultPref (true);
		currMatchCharacter = matchCharacter;
		PlayerPrefs.SetString (preferenceKeys[(int)PreferenceIndex.MATCH_CHARACTER_THIS_SESSION], matchCharacter);
	}

	public bool IsMatchCharacterSetThisSession()
	{
		if (currMatchCharacter != StringConstants.UNDEFINED) {
			return true;
		}
		return false;
	}

    public string GetCurrentMatchCharacter()
    {
        return currMatchCharacter;
    }

	/// <summary>
	/// Clears the in-memory result and its two stored keys. Language and the download flag are
	/// kept.
	/// </summary>
	public void ResetQuizResults()
	{
		isQuizCompletedThisSession = false;
		currMatchCharacter = StringConstants.UNDEFINED;
		PlayerPrefs.DeleteKey (preferenceKeys[(int)PreferenceIndex.QUIZ_COMPLETE_THIS_SESSION]);
		PlayerPrefs.DeleteKey (preferenceKeys[(int)PreferenceIndex.MATCH_CHARACTER_THIS_SESSION]);
    }

    /// <summary>
    /// Held in memory only, never written to PlayerPrefs, so it starts false on each launch.
    /// </summary>
    public void SetDownloadUIWasClosed(bool wasClosed)
    {
        wasDownloadUiClosed = wasClosed;
    }

    public bool WasDownloadUIClosed()
    {
        return wasDownloadUiClosed;
    }
    
}
