/*
 * Shows progress by swapping the material on the progressBar object's MeshRenderer to one of six
 * preset materials, chosen by a ProgressState value.
 */
using UnityEngine;

public class ProgressBarManager : MonoBehaviour {

    public GameObject progressBar;
    public Material pbDefault;
    public Material pb20;
    public Material pb40;
    public Material pb60;
    public Material pb80;
    public Material pb100;

    

    /// <summary>
    /// Each state maps to the Material field with the same suffix. A value outside these six is
    /// still stored, but the renderer keeps its current material.
    /// </summary>
    public enum ProgressState { PB_DEFAULT, PB_20, PB_40, PB_60, PB_80, PB_100 }
    private ProgressState currProgressState;

    private void Start()
    {
       
    }


    public void SetProgressState(ProgressState progressState)
    {
        currProgressState = progressState;

        // The renderer is looked up on every call rather than cached, so it follows whatever
        // progressBar refers to at that moment.
        MeshRenderer renderer = progressBar.GetComponent<MeshRenderer>();

        if (currProgressState == ProgressState.PB_DEFAULT)
        {
            renderer.material = pbDefault;
        }
        else if (currProgressState == ProgressState.PB_20)
        {
            renderer.material = pb20;
        }
        else if (currProgressState == ProgressState.PB_40)
        {
            renderer.material = pb40;
        }
        else if (currProgressState == ProgressState.PB_60)
        {
            renderer.material = pb60;
        }
        else if (currProgressState == ProgressState.PB_80)
        {
            renderer.material = pb80;
        }
        else if (currProgressState == ProgressState.PB_100)
        {
            renderer.material = pb100;
        }
    }

    // Update is called once per frame
    void Update () {
		
	}
}
