/*
 * Casts a ray from the attached camera through each screen touch and sends touch events to
 * whatever object the ray hits, using SendMessage so receivers are optional. Each frame, the
 * objects hit in the previous frame are copied into touchesOld and touchList is rebuilt from the
 * current hits. Any object that was hit before but not now receives OnTouchExit with its own
 * position. An ended touch counts as a swipe or a touch up by comparing its distance from the last
 * Began position against swipeThreshold.
 */
using UnityEngine;
using System.Collections.Generic;

public class touchInput : MonoBehaviour
{
	/// <summary>
	/// Objects hit in the previous frame, compared against touchList to find objects that lost
	/// their touch.
	/// </summary>
	private GameObject[] touchesOld;
	private RaycastHit hit;
	private Vector2 touchBeginPos;
	private Vector2 touchEndPos;
	private float touchDelta;
	/// <summary>
	/// Objects hit this frame; the same object appears once per touch that lands on it.
	/// </summary>
	private List<GameObject> touchList = new List<GameObject>();
	public int swipeThreshold;

	void Update()
	{
		// The second condition runs the block for one more frame after the last finger lifts, so
		// objects from the final frame still get OnTouchExit.
		if (Input.touchCount > 0 || touchList.Count > 0)
		{
			touchesOld = new GameObject[touchList.Count];
			touchList.CopyTo(touchesOld);
			touchList.Clear();

			foreach (Touch touch in Input.touches)
			{
				Ray ray = GetComponent<Camera>().ScreenPointToRay(touch.position);
				// Only colliders within 10 world units of the camera are hit.
				if (Physics.Raycast(ray, out hit, 10f))
				{
					GameObject recipient = hit.transform.gameObject;
					touchList.Add(recipient);
					if (touch.phase == TouchPhase.Began)
					{
						touchBeginPos = touch.position;
						Debug.Log("touch down");
						recipient.SendMessage("OnTouchDown", hit.point, SendMessageOptions.DontRequireReceiver);
					}
					if (touch.phase == TouchPhase.Ended)
					{
						touchEndPos = touch.position;
						// Example: begin (100,200) and end (100,260) give a magnitude of 60, so
						// with swipeThreshold 50 this is a swipe and otherwise a touch up.
						touchDelta = (touchBeginPos - touchEndPos).magnitude;
						if (Mathf.Abs(touchDelta) > swipeThreshold)
						{
							Debug.Log("swipe");
							recipient.SendMessage("OnSwipe", hit.point, SendMessageOptions.DontRequireReceiver);
						} else
						{
							Debug.Log("touch up");
							recipient.SendMessage("OnTouchUp", hit.point, SendMessageOptions.DontRequireReceiver);
						}
					}
					if (touch.phase == TouchPhase.Stationary)
					{
						Debug.Log("staying");
						recipient.SendMessage("OnTouchStay", hit.point, SendMessageOptions.DontRequireReceiver);
					}
					if (touch.phase == TouchPhase.Moved)
					{
						Debug.Log("moving");
						recipient.SendMessage("OnTouchMoved", hit.point, SendMessageOptions.DontRequireReceiver);
					}
					if (touch.phase == TouchPhase.Canceled)
					{
						Debug.Log("exited");
						recipient.SendMessage("OnTouchExit", hit.point, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
			foreach (GameObject g in touchesOld)
			{
				// Unity objects destroyed since the last frame compare equal to null and are
				// skipped.
				if (g != null && !touchList.Contains(g))
				{
					g.SendMessage("OnTouchExit", g.transform.position, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
}
