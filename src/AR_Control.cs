using UnityEngine;
using UnityEngine.Video;


public class AR_Control : MonoBehaviour
{	
    // OnTapAnimationEnd ------------------------------------------------------------
    public delegate void TapAnimationEnd(GameObject tappedControl);
    /// <summary>
    /// Static, so one subscriber list is shared by every AR_Control, and handlers tell sources
    /// apart only by the object passed.
    /// </summary>
    public static event TapAnimationEnd OnTapAnimationEnd;


    
    // Start is called before the first frame update
    void Start()
    {
        
    }

	// OnTapAnimationEnd -----------------------------------------------------------
    public void TriggerTapAnimationEnd()
    {
        // The event is null with no subscribers, and invoking it then would throw.
        if (OnTapAnimationEnd != null)
        {
            OnTapAnimationEnd(gameObject); // Invoke all events
        }
    }





    // Update is called once per frame
    void Update()
    {
        
    }
}
