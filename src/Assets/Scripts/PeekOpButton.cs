/*
 * While the button is held, switches the main camera's culling mask to the opponent layers, swaps
 * own badges for opponent badges, shows the opponent's score and counts the peek in
 * MultiplayerController. Releasing the button or moving off it restores the local mask, the badges
 * and the score without animation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PeekOpButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    public LayerMask Local;
    public LayerMask Opp;
    public Camera MainCam;
    public List<GameObject> myBadges;
    public List<GameObject> opBadges;
    public selectedController scoreControl;

    public void OnPointerDown(PointerEventData eventData)
    {
        MainCam.cullingMask = Opp;

        for (int i = 0; i < myBadges.Count; i++)
        {
            myBadges[i].SetActive(false);
        }
        for (int i = 0; i < opBadges.Count; i++)
        {
            opBadges[i].SetActive(true);
        }

        scoreControl.ShowOpScore();

        // Incremented once per press. Exit and release do not change it.
        MultiplayerController.Instance.peekCount++;
    }

    /// <summary>
    /// Handles a pointer leaving the button before release, doing the same restore as OnPointerUp.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
        MainCam.cullingMask = Local;

        for (int i = 0; i < myBadges.Count; i++)
        {
            myBadges[i].SetActive(true);
        }
        for (int i = 0; i < opBadges.Count; i++)
        {
            opBadges[i].SetActive(false);
        }

        scoreControl.UpdateScoreNoAnim();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        MainCam.cullingMask = Local;
        for (int i = 0; i < myBadges.Count; i++)
        {
            myBadges[i].SetActive(true);
        }
        for (int i = 0; i < opBadges.Count; i++)
        {
            opBadges[i].SetActive(false);
        }

        scoreControl.UpdateScoreNoAnim();
    }
}
