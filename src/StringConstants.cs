using UnityEngine;

//Stores all static string variable, so I won't have to worry about misspelling the same string
//Successful misspelling protection relies on IntelliSense.  Change will be broken with incorrect spelling
public class StringConstants
{
    /// <summary>
    /// UNDEFINED means no language has been chosen yet.
    /// </summary>
    public enum Language { ENGLISH, FRENCH, UNDEFINED }
    public static string MAEVE = "Maeve";
    public static string DOLORES = "Dolores";
    public static string TEDDY = "Teddy";
    public static string BERNARD = "Bernard";
    public static string MAN_IN_BLACK = "ManInBlack";
    public static string HECTOR = "Hector";
    public static string DR_FORD = "DrFord";
    /// <summary>
    /// These strings are what PlayerPrefs stores for the language. If FRENCH changes, previously
    /// saved choices read back as English.
    /// </summary>
    public static string ENGLISH = "English";
    public static string FRENCH = "French";
    /// <summary>
    /// Marks both "no language" and "no match character", so it must differ from every character
    /// and language name.
    /// </summary>
    public static string UNDEFINED = "Undefined";
}
