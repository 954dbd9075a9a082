/*
 * Loads the main AR scene when GoBack is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class NonMainAR_BackButtonHandler : MonoBehaviour
{
	void Start(){
		
	}

	public void GoBack(){
		SceneManager.LoadScene ("2-Main_AR_Scene");
	}

	void Update()
	{
		
	}
}
