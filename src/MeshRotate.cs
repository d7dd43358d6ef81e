using UnityEngine;

/// <summary>
/// While placing, a two-finger twist turns the AR mesh about the vertical.
/// </summary>
public class MeshRotate : MonoBehaviour
{
    void Update()
    {
        if (Input.touchCount == 2 && StaticVars.meshSelected != null)
        {
            Touch touch0 = Input.GetTouch(0);
            Touch touch1 = Input.GetTouch(1);
            Vector2 previous = (touch1.position - touch1.deltaPosition) - (touch0.position - touch0.deltaPosition);
            Vector2 current = touch1.position - touch0.position;

            // A clockwise twist on screen turns the mesh clockwise seen from above.
            float angle = (Mathf.Atan2(previous.y, previous.x) - Mathf.Atan2(current.y, current.x)) * Mathf.Rad2Deg;

            if (angle > 180f)
            {
                angle -= 360f;
            }
            else if (angle < -180f)
            {
                angle += 360f;
            }

            Vector3 meshEulerAngles = StaticVars.meshSelected.localEulerAngles;
            meshEulerAngles.y += angle;
            StaticVars.meshSelected.localEulerAngles = meshEulerAngles;
        }
    }
}
