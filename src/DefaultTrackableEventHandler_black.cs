/*
 * Shows or hides everything under a tracked target as Vuforia reports its tracking status, with
 * its own static events separate from the other handler class. Start registers the component with
 * the TrackableBehaviour on the same object, and Vuforia then calls OnTrackableStateChanged. That
 * method sends each change to OnTrackingFound or OnTrackingLost, which switch the child renderers,
 * colliders and canvases. Subscribers to this class's events do not hear about markers that use
 * the other handler class, and the reverse also holds.
 */
using UnityEngine;
using Vuforia;

/*
 * Customized version of the default Vuforia-provided DefaultTrackableEventHandler class.
 */
public class DefaultTrackableEventHandler_black : MonoBehaviour,
                                            ITrackableEventHandler
{
    #region PRIVATE_MEMBER_VARIABLES
 
    /// <summary>
    /// Stays null when the object has no TrackableBehaviour; nothing is then registered and no
    /// callbacks arrive.
    /// </summary>
    protected TrackableBehaviour mTrackableBehaviour;

	public delegate void ARTrackingFound(string trackerName);
	/// <summary>
	/// Carries "white_on_black" or "none" instead of the trackable name, and is shared by every
	/// instance of this class.
	/// </summary>
	public static event ARTrackingFound OnAR_TrackingFound;

	public delegate void ARTrackingLost();
	/// <summary>
	/// Fires on every lost or not-yet-found transition, including those seen at startup.
	/// </summary>
	public static event ARTrackingLost OnAR_TrackingLost;
    #endregion //PRIVATE_MEMBER_VARIABLES

    #region UNTIY_MONOBEHAVIOUR_METHODS
 
	protected virtual void Start()
	{
		mTrackableBehaviour = GetComponent<TrackableBehaviour>();
		// A missing or destroyed component converts to false, so registration is skipped in both
		// cases.
		if (mTrackableBehaviour)
			mTrackableBehaviour.RegisterTrackableEventHandler(this);
	}
 
	#endregion //UNTIY_MONOBEHAVIOUR_METHODS
 
 
 
 
	#region PUBLIC_METHODS
 
	/// <summary>
	/// Implementation of the ITrackableEventHandler function called when the
	/// tracking state changes.
	/// </summary>
	public void OnTrackableStateChanged(
		TrackableBehaviour.Status previousStatus,
		TrackableBehaviour.Status newStatus)
	{
		// DETECTED, TRACKED and EXTENDED_TRACKED all count as found.
		if (newStatus == TrackableBehaviour.Status.DETECTED ||
			newStatus == TrackableBehaviour.Status.TRACKED ||
			newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
		{
			Debug.Log("Trackable " + mTrackableBehaviour.TrackableName +
								" found");
			OnTrackingFound(mTrackableBehaviour.TrackableName);
		}
		else if (previousStatus == TrackableBehaviour.Status.TRACKED &&
				 newStatus == TrackableBehaviour.Status.NOT_FOUND)
		{
			// Logged only when the status drops straight from TRACKED to NOT_FOUND; other
			// non-found changes go to the else branch, which hides the content without logging.
			Debug.Log("Trackable " + mTrackableBehaviour.TrackableName +
								" lost");
			OnTrackingLost();
		}
		else
		{
			// For combo of previousStatus=UNKNOWN + newStatus=UNKNOWN|NOT_FOUND
			// Vuforia is starting, but tracking has not been lost or found yet
			// Call OnTrackingLost() to hide the augmentations
			OnTrackingLost();
		}        
	}

	#endregion //PUBLIC_METHODS
 
 
 
 
	#region PROTECTED_METHODS
	protected virtual void OnTrackingFound(string trackerName)
	{
		// The null check stops an invoke with no subscribers from throwing.
		if (DefaultTrackableEventHandler_black.OnAR_TrackingFound != null) {
			string marker_type="none";
			// A case-sensitive substring test: a name holding this exact text gives
			// "white_on_black", and every other name gives "none".
			if (trackerName.Contains ("ww-image-marker-white-on-black")) {
				marker_type = "white_on_black";
			}
			// The event fires before the child components are collected and enabled.
			DefaultTrackableEventHandler_black.OnAR_TrackingFound (marker_type);
		}
		// The true argument also includes components on inactive children.
		Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
		Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);
		Canvas[] canvasComponents = GetComponentsInChildren<Canvas>(true);
		// Enable rendering:
		foreach (Renderer component in rendererComponents)
			component.enabled = true;

		// Enable colliders:
		foreach (Collider component in colliderComponents)
			component.enabled = true;

		// Enable canvas':
		foreach (Canvas component in canvasComponents)
			component.enabled = true;
	}


	protected virtual void OnTrackingLost()
	{
		Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
		Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);
		Canvas[] canvasComponents = GetComponentsInChildren<Canvas>(true);

		// Subscribers are told of the loss before anything is disabled.
		if (DefaultTrackableEventHandler_black.OnAR_TrackingLost != null) {
			DefaultTrackableEventHandler_black.OnAR_TrackingLost ();
		}
		// Disable rendering:
		foreach (Renderer component in rendererComponents)
			component.enabled = false;

		// Disable colliders:
		foreach (Collider component in colliderComponents)
			component.enabled = false;

		// Disable canvas':
		foreach (Canvas component in canvasComponents)
			component.enabled = false;
	}

    #endregion //PROTECTED_METHODS
}
