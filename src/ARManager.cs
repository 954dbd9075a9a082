using UnityEngine;
using Vuforia;

/// <summary>
/// Chooses which Vuforia image target dataset is loaded and activated at startup.
/// </summary>
public class ARManager : MonoBehaviour
{
    public enum AlteDex_Scene
    {
        Main_AR_Scene
    }

    AlteDex_Scene AR_Scene;

    // Start is called before the first frame update
    void Start()
    {
        InitAR();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void InitAR()
    {
        UpdateConfiguration(AlteDex_Scene.Main_AR_Scene);
    }

    public void UpdateConfiguration(AlteDex_Scene scene)
    {
        VuforiaConfiguration vuforiaConfig = VuforiaConfiguration.Instance;
        VuforiaConfiguration.DatabaseLoadConfiguration loadConf = vuforiaConfig.DatabaseLoad;

        // deactivate all dataset + clear list of known dataset to load
        loadConf.DataSetsToActivate = new string[] { };
        loadConf.DataSetsToLoad = new string[] { };

        // Allows up to 4 image targets to be tracked at the same time.
        vuforiaConfig.Vuforia.MaxSimultaneousImageTargets = 4;

        switch (scene)
        {
            case AlteDex_Scene.Main_AR_Scene:
                // The same array is used for both load and activate, so the named dataset is
                // loaded and activated together.
                loadConf.DataSetsToActivate = loadConf.DataSetsToLoad = new string[] { "Westworld_AR_ImageTargets" };
                break;
        }
    }
}
