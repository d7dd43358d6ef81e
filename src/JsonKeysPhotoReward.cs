[System.Serializable]
public class JsonKeysPhotoReward
{
    public string title;
    public int points;
}
