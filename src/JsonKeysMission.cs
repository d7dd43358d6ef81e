/// <summary>
/// One mission. type is text, mc, photo or ar; stage is empty, semifinal or final.
/// </summary>
[System.Serializable]
public class JsonKeysMission
{
    public string id;
    public string type;
    public string arobject;
    public string title;
    public string question;
    public string hint;
    public string answer;
    public string[] mcanswer;
    public int mccorrect;
    public string imageurl;
    public int points;
    public float lat;
    public float lng;
    public string stage;
}
