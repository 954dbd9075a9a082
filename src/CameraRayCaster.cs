/*
 * Casts a ray forward from this object every physics step and tracks how long it stays on a
 * collider tagged ARControl. After two seconds of unbroken gaze it raises the static
 * ARControlSelected event, then resets the timer so a new selection needs another full gaze. The
 * crosshair, when active, is set black each step and red while over a control.
 */
using UnityEngine;

public class CameraRayCaster : MonoBehaviour {

    // signature that represents an event that a script can respond to
    public delegate void OnARControlSelected();
    public static event OnARControlSelected ARControlSelected;

    public GameObject crosshairObject;

    private Crosshair crosshair;

    private bool IsOverARControl;
    private float OverARControlTimer;
    /// <summary>
    /// Seconds of gaze needed to select; at 0.02-second fixed steps that is 100 consecutive hits.
    /// </summary>
    private float OverARControlMaxTime = 2.0f;

	// Use this for initialization
	void Start () {
        crosshair = crosshairObject.transform.GetComponent<Crosshair>();

        IsOverARControl = false;
        OverARControlTimer = 0.0f;
	}
	
	// Update is called once per frame
	void Update () {
    }

    void FixedUpdate () {
        if (crosshair.gameObject.activeInHierarchy)
        {
            crosshair.SetCrosshairType(Crosshair.CrosshairType.black);
        }

        // send a raycast
        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.forward, out hit))
        {
            string targetTag = hit.collider.tag;

            if (targetTag == "ARControl")
            {
                // Only the first hit of a gaze zeroes the timer; later hits keep accumulating.
                if (!IsOverARControl)
                {
                    IsOverARControl = true;
                    OverARControlTimer = 0.0f;
                }

                if (crosshair.gameObject.activeInHierarchy)
                {
                    crosshair.SetCrosshairType(Crosshair.CrosshairType.red);
                }
            }
            else 
            {
                IsOverARControl = false;
                OverARControlTimer = 0.0f;
            }
            
        }
        else
        {
            // A ray that misses everything also ends the gaze, so the control must be held.
            IsOverARControl = false;
            OverARControlTimer = 0.0f;
        }
        if (IsOverARControl)
        {
            OverARControlTimer += Time.deltaTime;
            if (OverARControlTimer >= OverARControlMaxTime)
            {
                Debug.Log("SELECTED A CONTROL!!!!!");
                // The event is null when no script has subscribed, and invoking it then would
                // throw.
                if (ARControlSelected != null)
                {
                    ARControlSelected();
                }
                // Clearing the gaze stops the event from firing again on every following step.
                IsOverARControl = false;
                OverARControlTimer = 0.0f;
                if (crosshair.gameObject.activeInHierarchy)
                {
                    crosshair.SetCrosshairType(Crosshair.CrosshairType.black);
                }
            }
        }
    }
}
