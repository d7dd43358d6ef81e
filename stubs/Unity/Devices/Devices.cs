// Stand-ins for the phone: its camera (a plain grey 640x480 frame) and Android's permissions
// (a request is granted).
using System.Collections.Generic;

namespace UnityEngine
{
    public class WebCamTexture : Texture
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Unity reports 16 by 16 until the first camera frame arrives; here the size is 640 by 480
        /// from the start.
        /// </summary>
        public WebCamTexture()
        {
            width = 640;
            height = 480;
        }

        public void Play() { isPlaying = true; }

        public void Pause() { isPlaying = false; }

        public void Stop() { isPlaying = false; }

        public Color32[] GetPixels32()
        {
            Color32[] frame = new Color32[width * height];
            System.Array.Fill(frame, new Color32(128, 128, 128, 255));
            return frame;
        }
    }
}

namespace UnityEngine.Android
{
    public static class Permission
    {
        public const string Camera = "android.permission.CAMERA";
        public const string FineLocation = "android.permission.ACCESS_FINE_LOCATION";

        private static HashSet<string> granted = new HashSet<string>();

        public static bool HasUserAuthorizedPermission(string permission) { return granted.Contains(permission); }

        public static void RequestUserPermission(string permission) { granted.Add(permission); }
    }
}
