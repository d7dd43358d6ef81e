// Stand-ins for the engine's cameras, renderers, colliders, physics, audio, screen and application.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;

        // The ray from the camera through a screen point, with the vertical field of view.
        public Ray ScreenPointToRay(Vector3 point)
        {
            float tan = MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            Vector3 direction = new Vector3((2f * point.x / Screen.width - 1f) * tan * Screen.width / Screen.height, (2f * point.y / Screen.height - 1f) * tan, 1f);
            return new Ray { origin = transform.position, direction = (transform.rotation * direction).normalized };
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public static class Physics
    {
        // The object that the player's tap touches, named by the host.
        public static string tappedObject;

        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            // The ray is ignored: the hit is the object that tappedObject names, if it is found,
            // where Unity tests the ray against colliders.
            GameObject target = tappedObject == null ? null : GameObject.Find(tappedObject);
            hit = new RaycastHit { transform = target == null ? null : target.transform };
            return target != null;
        }
    }

    public class Renderer : Behaviour { }

    public class BoxCollider : Behaviour { }

    public class AudioSource : Behaviour
    {
        private bool playing;
        private float playStart;

        public AudioClip clip;
        public bool loop;
        public bool mute;
        public bool isPlaying { get { return playing && clip != null && (loop || Time.time < playStart + clip.length); } }

        public void Play()
        {
            playing = true;
            playStart = Time.time;
        }

        public void Stop() { playing = false; }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        // The length in seconds from the WAV header: the data chunk's size over the byte rate.
        internal static AudioClip FromWav(byte[] wav)
        {
            int byteRate = BitConverter.ToInt32(wav, 28);
            int offset = 12;

            while (offset + 8 <= wav.Length && System.Text.Encoding.ASCII.GetString(wav, offset, 4) != "data")
            {
                offset += 8 + BitConverter.ToInt32(wav, offset + 4);
            }

            return new AudioClip { length = (float)BitConverter.ToInt32(wav, offset + 4) / byteRate };
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080, where Unity reports the real screen or window size.
        /// </summary>
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static bool quitRequested { get; internal set; }

        /// <summary>
        /// Only sets a flag, where Unity closes the player.
        /// </summary>
        public static void Quit() { quitRequested = true; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
}
