// Stand-in for the Vuforia AR SDK: no camera and no tracking. The host reports a trackable's new
// status (SetStatus), which goes to every registered ITrackableEventHandler with the previous one,
// and a virtual button's press or release (SetPressed), which goes to every registered
// IVirtualButtonEventHandler. A frame marker's id is scene data.
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    public interface IVirtualButtonEventHandler
    {
        void OnButtonPressed(VirtualButtonAbstractBehaviour vb);
        void OnButtonReleased(VirtualButtonAbstractBehaviour vb);
    }

    public abstract class TrackableBehaviour : MonoBehaviour
    {
        public enum Status
        {
            UNKNOWN = -2,
            UNDEFINED = -1,
            NOT_FOUND = 0,
            DETECTED = 2,
            TRACKED = 3,
            EXTENDED_TRACKED = 4
        }

        private readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();
        private Status status = Status.UNKNOWN;

        public void RegisterTrackableEventHandler(ITrackableEventHandler handler)
        {
            handlers.Add(handler);
        }

        public void SetStatus(Status newStatus)
        {
            Status previous = status;
            status = newStatus;
            foreach (ITrackableEventHandler h in handlers.ToArray())
            {
                h.OnTrackableStateChanged(previous, newStatus);
            }
        }
    }

    public class Marker
    {
        public int MarkerID { get; set; }
    }

    public abstract class MarkerAbstractBehaviour : TrackableBehaviour
    {
        public Marker Marker { get; set; }
    }

    public abstract class ImageTargetAbstractBehaviour : TrackableBehaviour
    {
    }

    public abstract class CylinderTargetAbstractBehaviour : TrackableBehaviour
    {
    }

    public abstract class BackgroundPlaneAbstractBehaviour : MonoBehaviour
    {
    }

    public abstract class CloudRecoAbstractBehaviour : MonoBehaviour
    {
    }

    public abstract class HideExcessAreaAbstractBehaviour : MonoBehaviour
    {
    }

    public abstract class VirtualButtonAbstractBehaviour : MonoBehaviour
    {
        private readonly List<IVirtualButtonEventHandler> handlers = new List<IVirtualButtonEventHandler>();
        private bool pressed;

        public string VirtualButtonName { get; set; }

        public void RegisterEventHandler(IVirtualButtonEventHandler handler)
        {
            handlers.Add(handler);
        }

        public void SetPressed(bool isPressed)
        {
            if (pressed == isPressed)
            {
                return;
            }
            pressed = isPressed;
            foreach (IVirtualButtonEventHandler h in handlers.ToArray())
            {
                if (isPressed)
                {
                    h.OnButtonPressed(this);
                }
                else
                {
                    h.OnButtonReleased(this);
                }
            }
        }
    }

    public class CameraDevice
    {
        public enum FocusMode
        {
            FOCUS_MODE_NORMAL = 0,
            FOCUS_MODE_CONTINUOUSAUTO = 2
        }

        public static readonly CameraDevice Instance = new CameraDevice();

        public FocusMode focusMode { get; private set; }

        /// <summary>
        /// Takes every mode and always returns true, where Vuforia returns false for a mode the
        /// camera does not support.
        /// </summary>
        public bool SetFocusMode(FocusMode mode)
        {
            focusMode = mode;
            return true;
        }
    }
}
