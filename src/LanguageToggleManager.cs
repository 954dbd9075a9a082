using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The slider maps right (1) to English and left (0) to French.
/// </summary>
public class LanguageToggleManager : MonoBehaviour
{
    public Slider slider;

    // Start is called before the first frame update
    void Start()
    {
        SetOpenSliderVal();
    }

    void SetOpenSliderVal()
    {
        if(PlayerPrefsManager.instance.GetCurrentLanguagePref() == StringConstants.ENGLISH)
        {
            slider.value = 1;  // set to right   
        }
        else
        {
            slider.value = 0;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void HandleSliderValChanged()
    {
        float val = slider.value;
        Debug.Log("Slider val is: " + val);


        // Any nonzero value counts as English.
        if(val == 0)
        {
            // set fren
            PlayerPrefsManager.instance.SetFrench();
        }
        else
        {
            PlayerPrefsManager.instance.SetEnglish();
        }
    }
}
