using UnityEngine;

/// <summary>
/// Drags this object with one finger. When a second finger lands, the gesture goes to the
/// BEA_PinchZoomRotate on the same object, which turns this component off until every finger lifts.
/// </summary>
public class BEA_Drag : MonoBehaviour {

    BEA_PinchZoomRotate pinchZoomRotate;

    void OnEnable()
    {
        pinchZoomRotate = GetComponent<BEA_PinchZoomRotate>();
    }

    void Update()
    {
        if (Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Moved)
            {
                transform.position = transform.position + new Vector3(touch.deltaPosition.x, touch.deltaPosition.y, 0);
            }
        }
        else if (Input.touchCount == 2)
        {
            pinchZoomRotate.isActive = true;
        }
    }
}
