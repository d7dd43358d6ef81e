/// <summary>
/// The server's JSON replies. JsonUtility fills the field that the reply names.
/// </summary>
[System.Serializable]
public class JsonObject
{
    public JsonKeysHighscore[] highscore;
    public JsonKeysMission[] missions;
    public JsonKeysPhotoReward[] photoreward;
}
