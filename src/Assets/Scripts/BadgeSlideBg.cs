/*
 * Slides the parent panel sideways with the pointer and, on release, asks DragHandler for the
 * previous or next slide or tweens the panel back. All three handlers do nothing while the shared
 * static CanMove is false or locked is true, and CanMove is cleared after every release.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BadgeSlideBg : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{ 
    public static bool CanMove;
    public static bool locked;
    
    private float PosX;
    private float Threshold = 160;
    
    public BadgesDragHandler DragHandler;

    void Start()
    {
        PosX = 0;
        CanMove = true;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if(!CanMove || locked) return;
        
        PosX = 0;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if(!CanMove || locked) return;

        PosX +=   eventData.delta.x;
        transform.parent.localPosition = new Vector3(PosX, 0, 0);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if(!CanMove || locked) return;

        // The parent's offset decides the result. For example, a drag to x -200 passes -160 and
        // calls PrevSlide, +200 calls NextSlide, and +90 tweens back to 0.
        if (transform.parent.localPosition.x < -Threshold)
        {
            DragHandler.PrevSlide();
        }
        else if(transform.parent.localPosition.x > Threshold)
        {
            DragHandler.NextSlide();
        }
        else
        {
            LeanTween.moveLocalX(transform.parent.gameObject, 0, .2f);
            DragHandler.ReturnSlide();
        }

        CanMove = false;
    }
}
