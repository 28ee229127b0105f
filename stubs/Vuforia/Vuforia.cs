// Stand-in for the Vuforia engine (Vuforia): no real camera or image recognition. The camera is on
// when the app starts; Start runs the started callbacks. The host says when a marker is seen or
// gone (TrackableBehaviour.SetStatus) and when the app is paused; handlers hear each change.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
    public class CameraDevice
    {
        public enum FocusMode { FOCUS_MODE_NORMAL, FOCUS_MODE_CONTINUOUSAUTO }

        bool active = true;
        public FocusMode focusMode { get; private set; }

        public static CameraDevice Instance { get { return PlayerLoop.Scoped( () => new CameraDevice() ); } }

        public bool Start()
        {
            active = true;
            Debug.Log( "Vuforia: camera started" );
            VuforiaARController.Instance.started?.Invoke();
            return true;
        }

        public bool Stop()
        {
            active = false;
            Debug.Log( "Vuforia: camera stopped" );
            return true;
        }

        public bool IsActive() { return active; }

        public bool SetFocusMode( FocusMode mode )
        {
            focusMode = mode;
            Debug.Log( "Vuforia: focus mode " + mode );
            return true;
        }
    }

    public class VuforiaARController
    {
        internal Action started;
        Action<bool> paused;

        public static VuforiaARController Instance { get { return PlayerLoop.Scoped( () => new VuforiaARController() ); } }

        public void RegisterVuforiaStartedCallback( Action callback ) { started += callback; }
        public void RegisterOnPauseCallback( Action<bool> callback ) { paused += callback; }
        public void UnregisterVuforiaStartedCallback( Action callback ) { started -= callback; }
        public void UnregisterOnPauseCallback( Action<bool> callback ) { paused -= callback; }

        /// <summary>The host: the app goes to the background (true) or comes back (false).</summary>
        public void SetPaused( bool pause )
        {
            Debug.Log( pause ? "Vuforia: paused" : "Vuforia: resumed" );
            paused?.Invoke( pause );
        }
    }

    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged( TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus );
    }

    public class TrackableBehaviour : MonoBehaviour
    {
        public enum Status { UNKNOWN, NO_POSE, DETECTED, TRACKED, EXTENDED_TRACKED }

        public string TrackableName { get; set; }
        Status status;
        readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();

        public void RegisterTrackableEventHandler( ITrackableEventHandler handler ) { handlers.Add( handler ); }

        /// <summary>The host: the camera sees (TRACKED) or loses (NO_POSE) the marker; ignored while the camera is off.</summary>
        public void SetStatus( Status status )
        {
            if( CameraDevice.Instance.IsActive() && status != this.status ) Report( status );
        }

        void Update()
        {
            // Vuforia starting: the first frame reports UNKNOWN -> NO_POSE.
            if( status == Status.UNKNOWN ) Report( Status.NO_POSE );
        }

        void Report( Status newStatus )
        {
            Status previous = status;
            status = newStatus;
            foreach( ITrackableEventHandler handler in handlers.ToArray() )
                handler.OnTrackableStateChanged( previous, newStatus );
        }
    }
}
