/*
 * Keeps the Vuforia behaviour off from Awake until Start has initialized the Vuforia runtime, then
 * switches it on.
 */
using UnityEngine;
using Vuforia;

public class VuforiaInitialization : MonoBehaviour
{
    private void InitVuforia()
    {
        // Initialize and start Vuforia
        VuforiaRuntime.Instance.InitVuforia();

        if (VuforiaBehaviour.Instance)
            VuforiaBehaviour.Instance.enabled = true;
    }

    void Awake()
    {
        if (VuforiaBehaviour.Instance != null)
            VuforiaBehaviour.Instance.enabled = false;
    }

    void Start()
    {
        InitVuforia();
    }
}
