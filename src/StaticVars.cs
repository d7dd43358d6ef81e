using UnityEngine;

/// <summary>
/// Shared state between the scenes. The login scene hands these over; the defaults below stand for
/// what it sets.
/// </summary>
public static class StaticVars
{
    //Server
    public static string urlBase = "http://localhost:8080/";
    public static string urlMissions = "missions";
    public static string urlRanking = "ranking";
    public static string urlMissionResult = "missionresult";
    public static string urlPhotoUpload = "photoupload";
    public static string urlPhotoReward = "photoreward";

    //Team
    public static string gameID = "1";
    public static string teamName = "Red Foxes";
    public static int totalScore = 0;

    //Seconds left in the game, counting down. The final opens at openFinalTime.
    public static float totalTime = 7200f;
    public static float openFinalTime = 1800f;
    public static bool semifinalEnabled = false;
    public static int missionsRemaining = 0;
    // False while a dialog holds the screen, so no other pop-up opens over it.
    public static bool messagePopUpAvailable = true;

    //Current mission
    public static string missionID = "";
    public static string missionType = "";
    public static string missionARObject = "";
    public static string missionTitle = "";
    public static string missionQuestion = "";
    public static string missionHint = "";
    public static string missionAnswer = "";
    public static string[] missionMCAnswer = new string[4];
    public static int missionMCAnswerCorrect = 0;
    public static string missionImageURL = "";
    public static int missionPoints = 0;
    public static int missionAnswerAttempt = 0;

    //AR
    public static Transform meshSelected;
    public static string safeCodeInput = "";
    public static string guidanceScanText = "Move the phone slowly over the floor to scan it, then press PLACE.";
    public static string guidancePlaceText = "Drag to move the object, twist to turn it, then press PLAY.";

    //Hint video
    public static string[] videoHintFilename = { "HintVideo1", "HintVideo2", "HintVideo3" };
    public static Vector2 screenResolution = new Vector2(1920f, 1080f);
    public static float videoRatio = 16f / 9f;
    public static float orthoSize = 540f;

    //Audio: [0] music, [1] sounds
    public static AudioSource[] audioSource = { new GameObject("MusicAudioSource").AddComponent<AudioSource>(), new GameObject("SoundAudioSource").AddComponent<AudioSource>() };

    public static Texture2D defaultImageTexture = Resources.Load<Texture2D>("Images/DefaultImage");
    //Dialog backgrounds: [0] normal, [1] fail
    public static Sprite[] dialogImageState = { Resources.Load<Sprite>("Images/DialogNormal"), Resources.Load<Sprite>("Images/DialogFail") };

    public static FrameRateController frameRateController = new FrameRateController();
}
