/*
 * Listens to Vuforia tracking status for the trackable on the same GameObject, shows or hides
 * child renderers, colliders and canvases, and reports found and lost events by trackable name to
 * a VuforiaTrack in the scene. Start registers the handler. After that, each status change picks
 * one of three branches from the previous and new status.
 */
using UnityEngine;
using Vuforia;

/// <summary>
/// A custom handler that implements the ITrackableEventHandler interface.
/// </summary>
public class DefaultTrackableEventHandler : MonoBehaviour,
                                            ITrackableEventHandler
{
    #region PROTECTED_MEMBER_VARIABLES

    /// <summary>
    /// Set in Start. It stays null when the GameObject has no TrackableBehaviour, and then no
    /// events are ever received.
    /// </summary>
    protected TrackableBehaviour mTrackableBehaviour;

    #endregion // PROTECTED_MEMBER_VARIABLES



    #region UNTIY_MONOBEHAVIOUR_METHODS

    protected virtual void Start()
    {
        mTrackableBehaviour = GetComponent<TrackableBehaviour>();
        if (mTrackableBehaviour)
        {
            mTrackableBehaviour.RegisterTrackableEventHandler(this);
        }
    }

    #endregion // UNTIY_MONOBEHAVIOUR_METHODS



    #region PUBLIC_METHODS

    /// <summary>
    /// Implementation of the ITrackableEventHandler function called when the
    /// tracking state changes.
    /// </summary>
    public void OnTrackableStateChanged(
                                    TrackableBehaviour.Status previousStatus,
                                    TrackableBehaviour.Status newStatus)
    {
        // Any of the three pose states counts as found, so moving from TRACKED to EXTENDED_TRACKED
        // runs this branch and reports found again.
        if (newStatus == TrackableBehaviour.Status.DETECTED ||
            newStatus == TrackableBehaviour.Status.TRACKED ||
            newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
        {
            Debug.Log("Trackable " + mTrackableBehaviour.TrackableName +
                      " found");
            OnTrackingFound();
            // The VuforiaTrack is looked up in the scene on each event, after the content is
            // shown, and gets the name that its switch matches.
            FindObjectOfType<VuforiaTrack>().TrackUpdate(true, mTrackableBehaviour.TrackableName);
        }
        else if ((previousStatus == TrackableBehaviour.Status.DETECTED ||
                  previousStatus == TrackableBehaviour.Status.TRACKED ||
                  previousStatus == TrackableBehaviour.Status.EXTENDED_TRACKED) &&
                 newStatus == TrackableBehaviour.Status.NO_POSE)
        {
            Debug.Log("Trackable " + mTrackableBehaviour.TrackableName +
                      " lost");
            // Lost is reported only when a pose state turns into NO_POSE; other changes hide
            // content through the else branch without notifying VuforiaTrack.
            OnTrackingLost();
            FindObjectOfType<VuforiaTrack>().TrackUpdate(false, mTrackableBehaviour.TrackableName);
        }
        else
        {
            // For combo of previousStatus=UNKNOWN + newStatus=UNKNOWN|NOT_FOUND
            // Vuforia is starting, but tracking has not been lost or found yet
            // Call OnTrackingLost() to hide the augmentations
            OnTrackingLost();
        }
    }

    #endregion // PUBLIC_METHODS



    #region PROTECTED_METHODS

    protected virtual void OnTrackingFound()
    {
        // Passing true includes inactive children, so components under inactive objects are
        // enabled too and show once those objects activate.
        Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
        Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);
        Canvas[] canvasComponents = GetComponentsInChildren<Canvas>(true);

        // Enable rendering:
        foreach (var component in rendererComponents)
            component.enabled = true;

        // Enable colliders:
        foreach (var component in colliderComponents)
            component.enabled = true;

        // Enable canvas':
        foreach (var component in canvasComponents)
            component.enabled = true;
    }


    /// <summary>
    /// Disables the same three component kinds, so content starts hidden during Vuforia start-up.
    /// </summary>
    protected virtual void OnTrackingLost()
    {
        Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
        Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);
        Canvas[] canvasComponents = GetComponentsInChildren<Canvas>(true);

        // Disable rendering:
        foreach (var component in rendererComponents)
            component.enabled = false;

        // Disable colliders:
        foreach (var component in colliderComponents)
            component.enabled = false;

        // Disable canvas':
        foreach (var component in canvasComponents)
            component.enabled = false;
    }

    #endregion // PROTECTED_METHODS
}
