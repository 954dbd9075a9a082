// Stand-in of Vuforia (the image tracker), written from the calls that src/, the example and the tests make.
// It draws nothing and reads no camera: the host says which targets the camera sees (TrackableBehaviour.InView)
// and each trackable's status follows while Vuforia runs.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
    /// The app's Vuforia settings asset.
    public class VuforiaConfiguration
    {
        public class DatabaseLoadConfiguration
        {
            public string[] DataSetsToLoad = new string[0];
            public string[] DataSetsToActivate = new string[0];
        }

        public class GenericVuforiaConfiguration
        {
            public int MaxSimultaneousImageTargets = 1;
        }

        public static VuforiaConfiguration Instance { get; } = new VuforiaConfiguration();

        VuforiaConfiguration()
        {
        }

        public DatabaseLoadConfiguration DatabaseLoad { get; } = new DatabaseLoadConfiguration();

        public GenericVuforiaConfiguration Vuforia { get; } = new GenericVuforiaConfiguration();
    }

    /// Vuforia's engine: initialized 0.5 s of game time after InitVuforia. A new launch of the app (the game
    /// clock going back) finds it uninitialized again.
    public class VuforiaRuntime
    {
        const float InitSeconds = 0.5f;

        public static VuforiaRuntime Instance { get; } = new VuforiaRuntime();

        bool initCalled;
        bool initialized;
        float initCalledAt;
        float lastSeenTime;

        VuforiaRuntime()
        {
        }

        public void InitVuforia()
        {
            NoteClock();
            if (initCalled)
                return;
            initCalled = true;
            initCalledAt = Time.time;
        }

        public bool HasInitialized
        {
            get
            {
                NoteClock();
                if (!initialized && initCalled && Time.time - initCalledAt >= InitSeconds - 1e-4f)
                    initialized = true;
                return initialized;
            }
        }

        void NoteClock()
        {
            float now = Time.time;
            if (now < lastSeenTime)
            {
                initCalled = false;
                initialized = false;
            }
            lastSeenTime = now;
        }
    }

    /// Vuforia on the AR camera; Vuforia runs while it is enabled.
    public class VuforiaBehaviour : MonoBehaviour
    {
        static readonly List<VuforiaBehaviour> created = new List<VuforiaBehaviour>();

        public VuforiaBehaviour()
        {
            created.Add(this);
        }

        /// The most recently created VuforiaBehaviour that is not destroyed.
        public static VuforiaBehaviour Instance
        {
            get
            {
                created.RemoveAll(v => v == null);
                return created.Count > 0 ? created[created.Count - 1] : null;
            }
        }
    }

    /// Shows the camera picture behind the AR content.
    public class VideoBackgroundBehaviour : MonoBehaviour
    {
    }

    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    /// An image target. Host: InView holds the names of the targets the camera sees. Each Update while Vuforia
    /// runs (initialized, its VuforiaBehaviour enabled) the status follows: TRACKED when seen, NOT_FOUND when lost
    /// after being seen; each change goes to the registered handlers.
    public class TrackableBehaviour : MonoBehaviour
    {
        public enum Status
        {
            NO_POSE,
            LIMITED,
            UNKNOWN,
            NOT_FOUND,
            DETECTED,
            TRACKED,
            EXTENDED_TRACKED
        }

        /// Host: names of the targets the camera sees now.
        public static HashSet<string> InView { get; } = new HashSet<string>();

        Status status = Status.NO_POSE;
        readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();

        public string TrackableName { get; set; }

        public Status CurrentStatus => status;

        /// Adds the handler and, as Vuforia does, tells it the current status at once (previous = new).
        public void RegisterTrackableEventHandler(ITrackableEventHandler trackableEventHandler)
        {
            handlers.Add(trackableEventHandler);
            trackableEventHandler.OnTrackableStateChanged(status, status);
        }

        protected virtual void Update()
        {
            VuforiaBehaviour vuforia = VuforiaBehaviour.Instance;
            if (!VuforiaRuntime.Instance.HasInitialized || vuforia == null || !vuforia.enabled)
                return;
            Status next = status;
            if (TrackableName != null && InView.Contains(TrackableName))
                next = Status.TRACKED;
            else if (status == Status.DETECTED || status == Status.TRACKED || status == Status.EXTENDED_TRACKED)
                next = Status.NOT_FOUND;
            if (next == status)
                return;
            Status previous = status;
            status = next;
            foreach (ITrackableEventHandler handler in handlers.ToArray())
                handler.OnTrackableStateChanged(previous, next);
        }
    }
}
