/*
 * Draws a bar that grows, then shrinks while stepping 100 units left, three times over, and
 * registers itself with the TutorialControl on the main camera.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialLineAnim : MonoBehaviour
{
	private RectTransform MyRect;
	private float Posx;
	private float Posy;
	private float DeltaVal;
	Vector3 Origin;
	private int L;

	void Start()
	{
		MyRect = gameObject.GetComponent<RectTransform>();
		Posx = MyRect.localPosition.x;
		Posy = MyRect.localPosition.y;
		Origin = MyRect.localPosition;
		L = 0;
		DeltaVal = 100;
		// The main camera must carry a TutorialControl, or this lookup fails.
		Camera.main.GetComponent<TutorialControl>().SubscribeLine(this);
	}

	private void ResetPos()
	{
		MyRect.localPosition = Origin;
		Posx = Origin.x;
		L = 0;
	}

	public void AnimIn()
	{
		// A right pivot makes the bar grow leftward from Posx up to DeltaVal (100) wide over 0.6
		// s.
		MyRect.pivot = new Vector2(1, 0.5f);
		LeanTween.value(gameObject, 0, DeltaVal, 0.6f).setOnUpdate((float val) =>
		{
			MyRect.sizeDelta = new Vector2(val, 10);
		}).setOnComplete(AnimOut).setEase(LeanTweenType.easeInOutQuad);
	}

	public void RsetPos()
	{
		CancelInvoke();
		MyRect.localPosition = Origin;
		Posx = Origin.x;
		MyRect.sizeDelta = new Vector2(0, 10);
		L = 0;
	}

	private void AnimOut()
	{
		// The left pivot plus moving 100 left keeps the bar in place while it shrinks toward its
		// left end. Example: origin x 0 gives cycles ending at -100, -200 and -300, then ResetPos
		// puts it back at 0.
		MyRect.pivot = new Vector2(0f, 0.5f);
		Posx -= DeltaVal;
		MyRect.localPosition = new Vector3(Posx, Posy);
		LeanTween.value(gameObject, DeltaVal, 0, 0.6f).setOnUpdate((float val) =>
		{
			MyRect.sizeDelta = new Vector2(val, 10);
		}).setEase(LeanTweenType.easeInOutQuad);
		L++;
		if (L < 3)
			Invoke("AnimIn", 0.6f);
		else
			Invoke("ResetPos", 0.6f);
	}
}
