using System.Collections;
using UnityEngine;

/// <summary>
/// The device camera of a photo mission: the frame taken is sent to the server for the game master
/// to rate.
/// </summary>
public class MissionPhoto : MonoBehaviour
{
    private WebCamTexture webCamTexture = null;
    private Color32[] photoPixels = null;

    public IEnumerator EnablePhotoCamera()
    {
        if (webCamTexture == null)
        {
            webCamTexture = new WebCamTexture();
        }

        webCamTexture.Play();

        while (!webCamTexture.isPlaying)
        {
            yield return null;
        }
    }

    // The frame is kept and the camera paused, so the preview shows the photo taken.
    public void TakePhoto()
    {
        photoPixels = webCamTexture.GetPixels32();
        webCamTexture.Pause();
    }

    public IEnumerator UploadScreenshot()
    {
        Texture2D photo = new Texture2D(webCamTexture.width, webCamTexture.height);
        photo.SetPixels32(photoPixels);

        WWWForm wwwForm = new WWWForm();
        wwwForm.AddField("data", StaticVars.gameID + "|" + StaticVars.missionID);
        wwwForm.AddBinaryData("photo", photo.EncodeToPNG(), "photo.png", "image/png");

        WWW www = new WWW(StaticVars.urlBase + StaticVars.urlPhotoUpload, wwwForm);
        yield return www;

        webCamTexture.Stop();
        photoPixels = null;
    }
}
