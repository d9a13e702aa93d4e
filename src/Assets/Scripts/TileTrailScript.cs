/*
 * Moves the object along a LeanTween spline, with the trail material and start delay chosen by
 * Layer. The trail is switched on only when the delayed move begins, and ReturnTrail turns it off
 * and puts the object back at OriginalPos.
 */
using UnityEngine;

public class TileTrailScript : MonoBehaviour 
{
	public TrailRenderer Trail;

	public Material White;
	public Material Red;
	public Material Yellow;

	private float ColorOffset;

	private Vector3 OriginalPos = new Vector3(-10f, 0f, -9.5f);

	private float AnimTime = 1f;
	private float TrailTime;

	private void Awake()
	{
		Trail = GetComponent<TrailRenderer>();
		Trail.enabled = false;
	}

	public void AnimateOnSpline(LTSpline TrailSpline, int Layer)
	{
		// setup trail color / time / offset
		switch(Layer)
		{
			case 0:
				Trail.material = White;
				ColorOffset = 0.2f;
				TrailTime = 0.25f;
			break;
			case 1:
				Trail.material = Red;
				ColorOffset = 0.3f;
				TrailTime = 0.25f;
			break;
			case 2:
				Trail.material = Yellow;
				ColorOffset = 0.6f;
				TrailTime = 0.25f;
			break;
		}
		Trail.time = TrailTime;
		LeanTween.move(this.gameObject, TrailSpline, AnimTime).setEase(LeanTweenType.easeOutQuart).setDelay(ColorOffset);
		Invoke("DelayedActivate", ColorOffset);
	}

	void DelayedActivate()
	{
		Trail.enabled = true;
	}

	void AnimEnded()
	{
		Invoke("ReturnTrail", 0.3f);
	}

	void ReturnTrail()
	{
		Trail.enabled = false;
		transform.position = OriginalPos;
	}
}
