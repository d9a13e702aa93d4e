/*
 * Scrolls a panel vertically by pointer drags and keeps it between 0 and BottomLim. The panel
 * follows the pointer while dragging. On release it snaps back if it is outside the range, or
 * glides on with an eased tween if it is inside. Ypos carries the position across these steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class AboutDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public GameObject DragPanel;

    private float PrevY;
    private float NextY;
    /// <summary>
    /// Where the panel is or is heading; drags add to it, so it must match the panel when a drag
    /// starts.
    /// </summary>
    private float Ypos;
    private int DragDamp;
    private float BottomLim = 4960;

    private bool CanDrag = true;

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!CanDrag)
        {
            return;
        }

        // A drag that starts during a glide stops the glide and resyncs Ypos to where the panel
        // stopped.
        if (LeanTween.isTweening(DragDamp))
        {
            LeanTween.cancel(DragDamp);
            Ypos = DragPanel.transform.localPosition.y;
        }

        PrevY = eventData.position.y;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!CanDrag)
        {
            return;
        }

        Ypos += eventData.position.y - PrevY;

        DragPanel.transform.localPosition = new Vector3(0, Ypos, 0);
        PrevY = eventData.position.y;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!CanDrag)
        {
            return;
        }

        // Drags are not clamped, so the panel can be past either limit here; it is snapped back
        // and dragging is blocked meanwhile.
        if (DragPanel.transform.localPosition.y > BottomLim)
        {
            Ypos = BottomLim;
            CanDrag = false;
            StartCoroutine(DragAgain());
            LeanTween.moveLocalY(DragPanel, BottomLim, 0.3f).setEase(LeanTweenType.easeOutQuart);
        }
        else if (DragPanel.transform.localPosition.y < 0)
        {
            Ypos = 0;
            CanDrag = false;
            StartCoroutine(DragAgain());
            LeanTween.moveLocalY(DragPanel, 0, 0.3f).setEase(LeanTweenType.easeOutQuart);
        }
        else
        {
            // Glide distance is eight times the last pointer step: at y 1000 with a step of 20,
            // dest is 1160.
            float dest = DragPanel.transform.localPosition.y + (eventData.position.y - PrevY) * 8f;

            if (dest > BottomLim)
            {
                dest = BottomLim;
            }
            else if (dest < 0)
            {
                dest = 0;
            }
            DragDamp = LeanTween.moveLocalY(DragPanel, dest, 0.4f).setEase(LeanTweenType.easeOutQuart).id;
            Ypos = dest;
        }
    }

    private IEnumerator DragAgain()
    {
        // This outlasts the 0.3 s snap-back tween, which DragDamp doesn't track.
        yield return new WaitForSeconds(0.5f);
        CanDrag = true;
    }
}
