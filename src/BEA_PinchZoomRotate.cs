/*
 * Scales and rotates this object from a two-finger gesture while isActive is set, and hands
 * control back to the BEA_Drag on the same object when every finger lifts. In each frame with
 * exactly two touches, the change in distance between the fingers is added to every scale axis and
 * clamped to minScale and maxScale. In the same frame, the change in angle of the line between the
 * fingers turns the object about the z axis. With one touch nothing happens and dragging stays
 * off; with none, dragging is re-enabled and isActive is cleared, so isActive must be set again
 * before the next gesture works.
 */
using UnityEngine;

public class BEA_PinchZoomRotate : MonoBehaviour {

    public bool isActive;
    /// <summary>
    /// Taken in OnEnable, so the object needs a BEA_Drag component.
    /// </summary>
    BEA_Drag dragger;
    /// <summary>
    /// Vector2.zero marks a position not yet recorded. It is set on the first moved frame and
    /// cleared when that finger ends.
    /// </summary>
    private Vector2 touch0PrevPos = Vector2.zero, touch1PrevPos = Vector2.zero;
    public float zoomSpeed = 0.01f; //speed which image scales
    public float minScale = 0.5f, maxScale = 1.5f; //minimum and maximum scales
    private bool zoomEnabled = true; //use this if you object zooming is to be disabled when reaching minmum and maximum limits of zoom

    void OnEnable()
    {
        dragger = GetComponent<BEA_Drag>();
    }

    // Update is called once per frame
    void Update()
    {
        if (isActive)
        {
            if (Input.touchCount == 2)
            {
                dragger.enabled = false;
                Touch touch0 = Input.GetTouch(0);
                Touch touch1 = Input.GetTouch(1);

                // deltaPosition is the movement since the last frame, so subtracting it gives last
                // frame's positions without stored state.
                Vector2 touch0LastFramePos = touch0.position - touch0.deltaPosition;
                Vector2 touch1LastFramePos = touch1.position - touch1.deltaPosition;

                //Get distance between both touch positions
                float previousPointsDistance = (touch0LastFramePos - touch1LastFramePos).magnitude;
                float currentPointsDistance = (touch0.position - touch1.position).magnitude;

                // get offset value
                float zoomModifier = previousPointsDistance - currentPointsDistance;
                // Flipped so that spreading the fingers gives a positive value. Example: fingers
                // moving from 200 px to 220 px apart give +20, and times zoomSpeed 0.01 this adds
                // 0.2 to each axis.
                zoomModifier = zoomModifier * -1;

                //check if zooming is allowed
                if (zoomEnabled && zoomModifier != 0)
                {
                    //calculate how much zoom to be made
                    float scaleFactor = zoomModifier * zoomSpeed;

                    transform.localScale = new Vector3(transform.localScale.x + scaleFactor, transform.localScale.y + scaleFactor, transform.localScale.z + scaleFactor);
                    #region SetMinMaxZoom
                    // Clamps only when all three axes pass a limit together, which holds while the
                    // scale stays uniform.
                    if (transform.localScale.x < minScale && transform.localScale.y < minScale && transform.localScale.z < minScale)
                    {
                        //locking the scale of the object if it's equal or greate or less the minimum and maximum scale
                        transform.localScale = new Vector3(minScale, minScale, minScale);
                    }
                    else if (transform.localScale.x > maxScale && transform.localScale.y > maxScale && transform.localScale.z > maxScale)
                    {
                        //locking the scale of the object if it's equal or greate or less the minimum and maximum scale
                        transform.localScale = new Vector3(maxScale, maxScale, maxScale);
                    }
                    #endregion
                }



                // get touch position from the previous frame
                if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
                {
                    // On the first moved frame the stored position equals the current one, so the
                    // angle change starts at zero instead of being measured from the origin.
                    if (touch0PrevPos == Vector2.zero)
                    {
                        touch0PrevPos = Input.GetTouch(0).position;
                    }
                    if (touch1PrevPos == Vector2.zero)
                    {
                        touch1PrevPos = Input.GetTouch(1).position;
                    }

                    float changeInY = touch0PrevPos.y - touch1PrevPos.y;
                    float changeInX = touch0PrevPos.x - touch1PrevPos.x;
                    float radians = Mathf.Atan2(changeInY, changeInX);
                    float currentChangeInY = Input.GetTouch(0).position.y - Input.GetTouch(1).position.y;
                    float currentChangeInX = Input.GetTouch(0).position.x - Input.GetTouch(1).position.x;
                    float currentRadians = Mathf.Atan2(currentChangeInY, currentChangeInX);
                    float deltaRadians = radians - currentRadians;
                    // Converts radians to degrees. The result is scaled by 50 times the frame time
                    // and its sign is flipped so the object turns the same way as the fingers. At
                    // 60 fps, a 10 degree turn of the fingers turns the object about 8.3 degrees.
                    deltaRadians = deltaRadians * Mathf.Rad2Deg;
                    float speed = 50f;
                    this.transform.RotateAround(transform.position, Vector3.forward, -deltaRadians * speed * Time.deltaTime);

                    touch0PrevPos = (Input.GetTouch(0).position);
                    touch1PrevPos = (Input.GetTouch(1).position);

                }
                if (Input.GetTouch(0).phase == TouchPhase.Ended)
                { //clear the previous touch position when the touch ends
                    touch0PrevPos = Vector2.zero;
                }
                if (Input.GetTouch(1).phase == TouchPhase.Ended)
                { //clear the previous touch position when the touch ends
                    touch1PrevPos = Vector2.zero;
                }
            }
            else if (Input.touchCount <= 0)
            {
                dragger.enabled = true;
                isActive = false;
            }
        }
        
    }
}
