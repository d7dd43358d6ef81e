using UnityEngine;

/// <summary>
/// The moon base: the team must find and tap the bomb before the countdown ends.
/// </summary>
public class MoonBase : MonoBehaviour
{
    // Seconds to find the bomb.
    private float countdown = 60f;

    private Main mainComponent = null;
    private Camera arCamera = null;

    void Start()
    {
        mainComponent = GetComponent<Main>();
        arCamera = GameObject.Find("ARCamera").GetComponent<Camera>();
        ShowCountdown();
    }

    void Update()
    {
        countdown -= Time.deltaTime;

        if (countdown <= 0f)
        {
            countdown = 0f;
            ShowCountdown();
            enabled = false;
            StaticVars.missionPoints = 0;
            // Main runs the end, since it destroys this component on the way.
            mainComponent.StartCoroutine(mainComponent.MissionAREnd(false));
            return;
        }

        ShowCountdown();

        if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Began)
        {
            RaycastHit hit;

            if (Physics.Raycast(arCamera.ScreenPointToRay(Input.GetTouch(0).position), out hit) && hit.transform.name == "bomb")
            {
                enabled = false;
                mainComponent.missionARMoonBaseBombIcon.SetActive(true);
                mainComponent.StartCoroutine(mainComponent.MissionAREnd(true));
            }
        }
    }

    private void ShowCountdown()
    {
        int seconds = (int)Mathf.Ceil(countdown);
        mainComponent.missionARMoonBaseTimer.text = seconds / 60 + ":" + (seconds % 60).ToString("00");
    }
}
