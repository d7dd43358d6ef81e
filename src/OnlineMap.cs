using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the game's missions from the server with a map marker for each. A tapped marker starts its
/// mission only when the team stands close enough to it.
/// </summary>
public class OnlineMap : MonoBehaviour
{
    private Main mainComponent = null;

    // The team must stand within this many metres of a marker to start its mission.
    private float missionDistanceMax = 50f;
    private float earthRadius = 6371000f;

    private Dictionary<OnlineMapsMarker, JsonKeysMission> markerMissions = new Dictionary<OnlineMapsMarker, JsonKeysMission>();

    void Start()
    {
        mainComponent = GetComponent<Main>();
        Input.location.Start();
        StartCoroutine(LoadMissions());
    }

    private IEnumerator LoadMissions()
    {
        WWWForm wwwForm = new WWWForm();
        wwwForm.AddField("data", StaticVars.gameID);

        WWW www = new WWW(StaticVars.urlBase + StaticVars.urlMissions, wwwForm);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            JsonObject jsonObject = JsonUtility.FromJson<JsonObject>(www.text);

            foreach (JsonKeysMission mission in jsonObject.missions)
            {
                OnlineMapsMarker marker = OnlineMapsMarkerManager.CreateItem(new Vector2(mission.lng, mission.lat), mission.title);
                // Semifinal and final markers stay hidden until Main opens their stage.
                marker.enabled = mission.stage == "";
                marker.OnClick = OnMarkerClick;
                markerMissions.Add(marker, mission);
            }

            StaticVars.missionsRemaining = jsonObject.missions.Length;
        }
    }

    private void OnMarkerClick(OnlineMapsMarker marker)
    {
        JsonKeysMission mission = markerMissions[marker];

        // Without a GPS fix the distance is unknown, so the mission stays closed.
        if (Input.location.status != LocationServiceStatus.Running || Distance(Input.location.lastData.latitude, Input.location.lastData.longitude, mission.lat, mission.lng) > missionDistanceMax)
        {
            mainComponent.StartCoroutine(mainComponent.ShowDistanceFailDialog());
            return;
        }

        StaticVars.missionID = mission.id;
        StaticVars.missionType = mission.type;
        StaticVars.missionARObject = mission.arobject;
        StaticVars.missionTitle = mission.title;
        StaticVars.missionQuestion = mission.question;
        StaticVars.missionHint = mission.hint;
        StaticVars.missionAnswer = mission.answer;
        StaticVars.missionMCAnswer = mission.mcanswer;
        StaticVars.missionMCAnswerCorrect = mission.mccorrect;
        StaticVars.missionImageURL = mission.imageurl;
        StaticVars.missionPoints = mission.points;

        // A started mission is not offered again.
        marker.enabled = false;

        switch (mission.type)
        {
            case "text":
                mainComponent.StartCoroutine(mainComponent.MissionTextStart());
                break;

            case "mc":
                mainComponent.StartCoroutine(mainComponent.MissionMCStart());
                break;

            case "photo":
                mainComponent.StartCoroutine(mainComponent.MissionPhotoStart());
                break;

            case "ar":
                mainComponent.StartCoroutine(mainComponent.MissionARStart());
                break;
        }
    }

    public void SetSemiFinalMarkerState()
    {
        SetStageMarkerState("semifinal");
    }

    public void SetFinalMarkerState()
    {
        SetStageMarkerState("final");
    }

    private void SetStageMarkerState(string stage)
    {
        foreach (KeyValuePair<OnlineMapsMarker, JsonKeysMission> markerMission in markerMissions)
        {
            if (markerMission.Value.stage == stage)
            {
                markerMission.Key.enabled = true;
            }
        }
    }

    // Great-circle (haversine) distance in metres.
    private float Distance(float lat1, float lng1, float lat2, float lng2)
    {
        float dLat = (lat2 - lat1) * Mathf.Deg2Rad;
        float dLng = (lng2 - lng1) * Mathf.Deg2Rad;
        float a = Mathf.Sin(dLat / 2f) * Mathf.Sin(dLat / 2f) + Mathf.Cos(lat1 * Mathf.Deg2Rad) * Mathf.Cos(lat2 * Mathf.Deg2Rad) * Mathf.Sin(dLng / 2f) * Mathf.Sin(dLng / 2f);
        return 2f * earthRadius * Mathf.Atan2(Mathf.Sqrt(a), Mathf.Sqrt(1f - a));
    }
}
