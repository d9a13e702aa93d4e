/*
 * Drags this object sideways with the pointer; on release, it swipes to the next or previous tile
 * set, or eases back to centre. OnTouchBegin must run first, since it resets the offset and start
 * point that dragging builds on.
 */
using UnityEngine;

public class TilesetDragScript : MonoBehaviour
{
    public GameObject TheOtherTile, prevBtn, nextBtn;

    private Vector3 TouchPos, PrevPos;
    private bool toggled;
    private float Xpos;
    private bool draggable = true;
    /// <summary>
    /// A release past this offset counts as a swipe; ending at x = -150 calls OnNext.
    /// </summary>
    float Threshold = 120;
    // Use this for initialization
    void Start()
    {
        Xpos = 0;
    }

    public void OnTouchDragged()
    {
        if (!draggable)
            return;

        // Moves the strip twice the pointer's horizontal movement, so 60 pixels moves it 120.
        Xpos += (Input.mousePosition.x - PrevPos.x) * 2;
        transform.localPosition = new Vector3(Xpos, 0, 0);
        PrevPos = Input.mousePosition;
    }


    public void OnTouchBegin()
    {

        draggable = true;
        PrevPos = Input.mousePosition;
        Xpos = 0;
    }

    public void OnTouchExited()
    {
        if (transform.localPosition.x < -Threshold)
        {
            // Dragging stays off until the next OnTouchBegin.
            draggable = false;
            nextBtn.GetComponent<tilesSettingHandler>().OnNext();
        }
        else if (transform.localPosition.x > Threshold)
        {
            draggable = false;
            prevBtn.GetComponent<tilesSettingHandler>().OnPrev();
        }
        else
        {
            draggable = false;
            LeanTween.moveLocalX(gameObject, 0, 0.2f).setEase(LeanTweenType.easeInOutQuad);
        }
    }
}
