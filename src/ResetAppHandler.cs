using UnityEngine;
using UnityEngine.SceneManagement;

public class ResetAppHandler : MonoBehaviour {
    // Use this for initialization
    void Start () {
		
	}
	
	public void ReloadApp()
    {
        // Loads by build index 2, so the scene order in the build settings decides which scene
        // this is.
        SceneManager.LoadScene(2); 
    }

	// Update is called once per frame
	void Update () {
		
	}
}
