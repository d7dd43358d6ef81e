using System.Collections;
using UnityEngine;

/// <summary>
/// Counts the game time down: opens the final at openFinalTime and ends the game at 0. Between
/// dialogs it asks the server every 10 s for the game master's photo rewards.
/// </summary>
public class Timer : MonoBehaviour
{
    [HideInInspector] public bool gameFinalTimerTriggered = false;

    private Main mainComponent = null;
    private OnlineMap onlineMapComponent = null;
    private float photoRewardInterval = 10f;

    void Start()
    {
        mainComponent = GetComponent<Main>();
        onlineMapComponent = GetComponent<OnlineMap>();
        StartCoroutine(PhotoRewardPoll());
    }

    void Update()
    {
        StaticVars.totalTime -= Time.deltaTime;

        // The timer opens the final only if the semifinal did not come first.
        if (!gameFinalTimerTriggered && !StaticVars.semifinalEnabled && StaticVars.totalTime <= StaticVars.openFinalTime)
        {
            gameFinalTimerTriggered = true;
            StartCoroutine(GameFinalTimerAlert());
        }

        if (StaticVars.totalTime <= 0f)
        {
            StaticVars.totalTime = 0f;
            StartCoroutine(GameEnd(true));
        }
    }

    // GameFinalAlert flips the interaction state, so it waits until no dialog holds the screen.
    private IEnumerator GameFinalTimerAlert()
    {
        while (!StaticVars.messagePopUpAvailable)
        {
            yield return null;
        }

        mainComponent.StartCoroutine(mainComponent.GameFinalAlert(false));
        onlineMapComponent.SetSemiFinalMarkerState();
    }

    private IEnumerator PhotoRewardPoll()
    {
        while (enabled)
        {
            yield return new WaitForSeconds(photoRewardInterval);

            if (!StaticVars.messagePopUpAvailable)
            {
                continue;
            }

            WWWForm wwwForm = new WWWForm();
            wwwForm.AddField("data", StaticVars.gameID);

            WWW www = new WWW(StaticVars.urlBase + StaticVars.urlPhotoReward, wwwForm);
            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                continue;
            }

            // The server hands each reward out once, so every one is shown, one after another.
            foreach (JsonKeysPhotoReward photoReward in JsonUtility.FromJson<JsonObject>(www.text).photoreward)
            {
                while (!StaticVars.messagePopUpAvailable)
                {
                    yield return null;
                }

                yield return mainComponent.StartCoroutine(mainComponent.PhotoRewardAlert(photoReward.points, photoReward.title));
            }
        }
    }

    public IEnumerator GameEnd(bool timeUp)
    {
        enabled = false;
        StaticVars.audioSource[0].Stop();

        yield return null;

        Application.Quit();
    }
}
