using UnityEngine;
using UnityEngine.UI;

public class DownloadUIManager : MonoBehaviour
{
    public GameObject myPanel;

    public delegate void MenuComplete();
    public static event MenuComplete OnMenuComplete;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Saves that the panel was closed before notifying listeners, so they see the updated
    /// preference.
    /// </summary>
    public void HandleCloseButtonClick()
    {
        myPanel.SetActive(false);
        PlayerPrefsManager.instance.SetDownloadUIWasClosed(true);

        if (OnMenuComplete != null)
        {
            OnMenuComplete();
        }
    }

    public void HandleDownloadClick()
    {
        Application.OpenURL("https://ar-marker.example/logo-marker/");
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
