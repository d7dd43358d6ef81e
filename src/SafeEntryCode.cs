using UnityEngine;

/// <summary>
/// The safe's keypad: a tapped key, named 0 to 9, adds its digit to the code. Main checks the code
/// and blocks the keys while a result or a dialog is shown.
/// </summary>
public class SafeEntryCode : MonoBehaviour
{
    [HideInInspector] public bool interactionEnabled = true;

    private Main mainComponent = null;
    private Camera arCamera = null;

    void Start()
    {
        mainComponent = GetComponent<Main>();
        arCamera = GameObject.Find("ARCamera").GetComponent<Camera>();
    }

    void Update()
    {
        if (interactionEnabled && Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Began)
        {
            RaycastHit hit;

            if (Physics.Raycast(arCamera.ScreenPointToRay(Input.GetTouch(0).position), out hit))
            {
                string key = hit.transform.name;

                if (key.Length == 1 && char.IsDigit(key[0]))
                {
                    StaticVars.safeCodeInput += key;
                    mainComponent.StartCoroutine(mainComponent.MissionARSafeSetCodeMessage(StaticVars.safeCodeInput));
                }
            }
        }
    }
}
