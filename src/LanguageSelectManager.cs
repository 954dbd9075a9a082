using UnityEngine;

public class LanguageSelectManager : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Button handlers that store the chosen language through PlayerPrefsManager.
    /// </summary>
    public void HandleEnglishSelected()
    {
        PlayerPrefsManager.instance.SetEnglish();
    }

    public void HandleFrenchSelected()
    {
        PlayerPrefsManager.instance.SetFrench();
    }
}
