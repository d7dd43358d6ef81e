// Stand-in for AR Foundation and the AR device: once the session has run for a second it reports a
// horizontal plane 1.2 m below where the AR camera stood when tracking began.
using System.Collections.Generic;
using UnityEngine.XR.ARSubsystems;

namespace UnityEngine.XR.ARSubsystems
{
    [System.Flags]
    public enum TrackableType { None = 0, Planes = 1, FeaturePoint = 2, Image = 4, Face = 8 }
}

namespace UnityEngine.XR.ARFoundation
{
    public class ARSession : MonoBehaviour
    {
        // When tracking began, or -1 while the session is off.
        internal static float trackingStart = -1f;

        public void Reset() { trackingStart = Time.time; }

        void OnEnable() { trackingStart = Time.time; }

        void OnDisable() { trackingStart = -1f; }
    }

    public struct ARRaycastHit
    {
        public Pose pose;
    }

    public class ARRaycastManager : MonoBehaviour
    {
        private float trackedStart = -2f;
        private float planeHeight;

        public bool Raycast(Vector2 screenPoint, List<ARRaycastHit> hitResults, TrackableType trackableTypes)
        {
            Camera arCamera = GetComponentInChildren<Camera>();

            if (arCamera == null || ARSession.trackingStart < 0f || (trackableTypes & TrackableType.Planes) == 0)
            {
                return false;
            }

            if (trackedStart != ARSession.trackingStart)
            {
                trackedStart = ARSession.trackingStart;
                planeHeight = arCamera.transform.position.y - 1.2f;
            }

            Ray ray = arCamera.ScreenPointToRay(screenPoint);

            if (Time.time - ARSession.trackingStart < 1f || ray.direction.y >= 0f)
            {
                return false;
            }

            hitResults.Clear();
            Vector3 point = ray.origin + ray.direction * ((planeHeight - ray.origin.y) / ray.direction.y);
            hitResults.Add(new ARRaycastHit { pose = new Pose { position = point, rotation = Quaternion.identity } });
            return true;
        }
    }
}
