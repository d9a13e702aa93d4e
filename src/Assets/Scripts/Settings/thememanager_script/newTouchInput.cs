/*
 * Each frame, when exactly one touch is present and allowTouch is set, casts a ray from this
 * GameObject's Camera through the touch point, up to 20 units. It sends touch messages to the
 * object hit: OnTouchDown when a touch begins, OnSwipe or OnTouchUp when it ends, and OnTouchExit
 * on cancel or when the ray stops hitting the last touched object.
 */
using UnityEngine;

public class newTouchInput : MonoBehaviour
{
    bool previousIsTouching;
    RaycastHit hit;
    public int swipeThreshold = 10;
    Vector2 touchBeginPos;
    Vector2 touchEndPos;
    float touchDelta;
    GameObject objTouched;
    bool allowTouch = true;

    void Update()
    {

        if (Input.touchCount.Equals(1) && allowTouch) {
            Ray ray = GetComponent<Camera>().ScreenPointToRay(Input.GetTouch(0).position);

            if (Physics.Raycast(ray, out hit, 20f)) {
                objTouched = hit.transform.gameObject;
                previousIsTouching = true;

                if (Input.GetTouch(0).phase == TouchPhase.Began) {
                    touchBeginPos = Input.GetTouch(0).position;
                    Debug.Log("touch down");
                    objTouched.SendMessage("OnTouchDown", hit.point, SendMessageOptions.DontRequireReceiver);

                } else if (Input.GetTouch(0).phase == TouchPhase.Ended) {
                    previousIsTouching = false;
                    touchEndPos = Input.GetTouch(0).position;
                    // The distance is in screen pixels and is compared with swipeThreshold; for
                    // example, a begin at (0,0) and an end at (8,6) give 10, which is not above
                    // 10, so OnTouchUp is sent.
                    touchDelta = (touchEndPos - touchBeginPos).magnitude;

                    if (Mathf.Abs(touchDelta) > swipeThreshold) {
                        objTouched.SendMessage("OnSwipe", hit.point, SendMessageOptions.DontRequireReceiver);

                    } else {
                        Debug.Log("touch up");
                        objTouched.SendMessage("OnTouchUp", hit.point, SendMessageOptions.DontRequireReceiver);
                    }

                } else if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(0).phase == TouchPhase.Stationary) {

                } else if (Input.GetTouch(0).phase == TouchPhase.Canceled) {
                    objTouched.SendMessage("OnTouchExit", hit.point, SendMessageOptions.DontRequireReceiver);

                }

            } else {
                // This runs only while a touch is still held, so leaving the object sends
                // OnTouchExit once.
                if (previousIsTouching && objTouched != null) {
                    previousIsTouching = false;
                    objTouched.SendMessage("OnTouchExit", hit.point, SendMessageOptions.DontRequireReceiver);

                }
            }
        }

    }

    /// <summary>
    /// Update ignores all touches while allowTouch is false.
    /// </summary>
    void reAllowTouch () {
        allowTouch = true;
    }

}
