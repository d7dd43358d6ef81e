[System.Serializable]
public class JsonKeysHighscore
{
    public string id;
    public int pos;
    public string teamname;
    public int totalpoints;
}
