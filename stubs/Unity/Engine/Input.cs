// Stand-in for Unity's Input: the touches and the GPS position that the host gives.
namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
        public Vector2 deltaPosition;
    }

    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static LocationService location = new LocationService();
        public static int touchCount { get { return touches.Length; } }

        public static Touch GetTouch(int index) { return touches[index]; }
    }

    public enum LocationServiceStatus { Stopped, Running }

    public struct LocationInfo
    {
        public float latitude;
        public float longitude;
    }

    public class LocationService
    {
        public LocationServiceStatus status;
        public LocationInfo lastData;

        /// <summary>
        /// Jumps straight to Running, where Unity's service passes through Initializing first.
        /// </summary>
        public void Start() { status = LocationServiceStatus.Running; }
    }
}
