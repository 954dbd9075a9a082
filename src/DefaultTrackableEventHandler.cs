/*
 * Shows or hides everything under a tracked target as Vuforia reports that target's tracking
 * status, and announces each change through static events. Start registers this component with the
 * TrackableBehaviour on the same object, and from then on Vuforia calls OnTrackableStateChanged.
 * That method sends each status change to either OnTrackingFound or OnTrackingLost. The events are
 * static, so their subscribers hear from every object that uses this handler.
 */
using UnityEngine;
using Vuforia;

/*
 * Customized version of the default Vuforia-provided DefaultTrackableEventHandler class.
 */
public class DefaultTrackableEventHandler : MonoBehaviour,
                                            ITrackableEventHandler
{
    #region PRIVATE_MEMBER_VARIABLES
 
    /// <summary>
    /// Set in Start; if the object has no TrackableBehaviour it stays null, nothing is registered
    /// and no state callbacks arrive.
    /// </summary>
    protected TrackableBehaviour mTrackableBehaviour;

    public delegate void ARTrackingFound(string trackerName);
	/// <summary>
	/// Subscribers receive a marker-type label ("black_on_white" or "none"), not the raw trackable
	/// name.
	/// </summary>
	public static event ARTrackingFound OnAR_TrackingFound;

	public delegate void ARTrackingLost();
	/// <summary>
	/// Raised on every transition that is not a find, including the status changes seen while
	/// Vuforia is starting.
	/// </summary>
	public static event ARTrackingLost OnAR_TrackingLost;
    #endregion //PRIVATE_MEMBER_VARIABLES

    #region UNTIY_MONOBEHAVIOUR_METHODS
 
	protected virtual void Start()
	{
		mTrackableBehaviour = GetComponent<TrackableBehaviour>();
		// Unity's bool conversion is false for a missing or destroyed component, so registration
		// is skipped in both cases.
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
		// Any of these three statuses counts as found, so extended tracking keeps the content
		// visible.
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
			// Only a direct TRACKED to NOT_FOUND change is logged as lost; DETECTED to NOT_FOUND
			// falls to the else branch, which hides the content the same way but logs nothing.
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
		// Passing true also collects components on inactive children, so every part of the content
		// is switched.
		Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
		Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);
		Canvas[] canvasComponents = GetComponentsInChildren<Canvas>(true);

		// Raising an event that has no subscribers would throw, so the label is built only when
		// someone is listening.
		if (DefaultTrackableEventHandler.OnAR_TrackingFound != null) {
			string marker_type="none";
			// Contains is case-sensitive, so the name must hold this exact text to give
			// "black_on_white"; any other name gives "none".
			if (trackerName.Contains ("ww-image-marker-black-on-white")) {
				marker_type = "black_on_white";
			}
			// Handlers run before the loops below, so while they run the child components still
			// have their previous enabled state.
			DefaultTrackableEventHandler.OnAR_TrackingFound (marker_type);
		}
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

		// As with the found event, handlers run before any component is disabled.
		if (DefaultTrackableEventHandler.OnAR_TrackingLost != null) {
			DefaultTrackableEventHandler.OnAR_TrackingLost ();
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
