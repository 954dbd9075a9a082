using UnityEngine;

public class OrientationManager : MonoBehaviour
{
    public bool isPortrait = false;
	// Use this for initialization
	void Start ()
	{
	    // Only forces portrait. When the flag is false, orientation is left as configured.
	    if(isPortrait)
            Screen.orientation = ScreenOrientation.Portrait;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
