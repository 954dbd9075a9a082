/*
 * Waits loadingDelay seconds after the object starts, then loads the scene one build index after
 * the active one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class AsyncSceneLoader : MonoBehaviour {

    public float loadingDelay = 2f;

    // Use this for initialization
    void Start () {
        StartCoroutine(LoadNextSceneAfter(loadingDelay));
    }

    // Now Load the new scene.
    private IEnumerator LoadNextSceneAfter(float seconds)
    {
        yield return new WaitForSeconds(seconds);

        // With active index 2, this loads index 3.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }
}
