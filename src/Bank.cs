using System.Collections;
using UnityEngine;

/// <summary>
/// The bank of the final: the right code opens its portal, which ends the mission.
/// </summary>
public class Bank : MonoBehaviour
{
    [HideInInspector] public bool answerCorrect = false;

    // The portal swings open by this many degrees over portalOpenDuration seconds.
    private float portalOpenAngle = 90f;
    private float portalOpenDuration = 3f;

    public IEnumerator PortalOpen()
    {
        answerCorrect = true;

        Main mainComponent = GetComponent<Main>();
        Transform portal = GameObject.Find("portal").transform;
        float currentTime = 0f;

        while (currentTime < portalOpenDuration)
        {
            currentTime += Time.deltaTime;

            Vector3 portalEulerAngles = portal.localEulerAngles;
            portalEulerAngles.y = -Mathf.SmoothStep(0f, portalOpenAngle, currentTime / portalOpenDuration);
            portal.localEulerAngles = portalEulerAngles;

            yield return null;
        }

        // Main runs the end, since it destroys this component on the way. A quit while the portal
        // opened has disabled this component and ended the mission already.
        if (enabled)
        {
            mainComponent.StartCoroutine(mainComponent.MissionAREnd(true));
        }
    }
}
