using UnityEngine;

/// <summary>
/// While placing, a one-finger drag moves the AR mesh over its plane, seen from the AR camera.
/// </summary>
public class MeshPosition : MonoBehaviour
{
    // Metres moved per screen pixel dragged.
    private float dragSpeed = 0.002f;
    private Transform cameraTransform;

    void Start()
    {
        cameraTransform = GameObject.Find("ARCamera").transform;
    }

    void Update()
    {
        if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Moved && StaticVars.meshSelected != null)
        {
            Vector2 delta = Input.GetTouch(0).deltaPosition;

            // The camera's right and forward, flattened, keep the mesh at its height on the plane.
            Vector3 right = cameraTransform.right;
            Vector3 forward = cameraTransform.forward;
            right.y = 0f;
            forward.y = 0f;

            StaticVars.meshSelected.position += (right.normalized * delta.x + forward.normalized * delta.y) * dragSpeed;
        }
    }
}
