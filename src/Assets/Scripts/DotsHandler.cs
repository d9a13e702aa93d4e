/*
 * Lets the player drag a panel up and down or tap it to switch it between two resting heights, and
 * moves a dots frame, a countdown object and up to three optional badges along with it. The touch
 * callbacks only set flags. A drag moves the whole group by twice the finger's vertical movement
 * while the panel stays within local Y 576 to 900. Leaving that range, ending a tap, or exiting
 * after a drag sets SnapToBorders. LateUpdate reads that flag once and tweens every object to one
 * of two fixed layouts over 0.2 seconds, and a coroutine then ignores input for the same 0.2
 * seconds.
 */
using UnityEngine;
using System.Collections;

public class DotsHandler : MonoBehaviour {
    public GameObject dotsFrame;
    public GameObject CountdownObj;
    /// <summary>
    /// draggable is cleared once a drag leaves the allowed range, so the rest of that gesture is
    /// ignored until OnTouchBegin sets it again.
    /// </summary>
    private bool draggable = true;
    /// <summary>
    /// toggled records which resting layout was chosen last: true for the lower set (this object at
    /// local Y 596), false for the upper set (local Y 880).
    /// </summary>
    private bool toggled = false;
    /// <summary>
    /// touchable stays true from OnTouchBegin until the first drag callback that sees a touch, so
    /// at release it tells a tap from a drag.
    /// </summary>
    private bool touchable = false;
    private bool SnapToBorders = false;
    /// <summary>
    /// While set, every touch handler and the snap logic do nothing; only touchableToggle sets and
    /// clears it.
    /// </summary>
    private bool WaitForAnimationEnd = false;
    public GameObject badge01;
    public GameObject badge02;
    public GameObject badge03;
    private float pointerY;

        void Start () {

    }

    public void OnTouchDragged() {
        if (Input.touchCount > 0) {
            touchable = false;
            if (draggable && !WaitForAnimationEnd) {
                // Twice the first touch's vertical movement since the last frame; for example, a
                // 15 unit finger move shifts the group by 30.
                float desFase = Input.touches[0].deltaPosition.y * 2;
                // The range is checked on this object's local Y, while the moves below change
                // world positions. Example: at local Y 880 a step of 30 would reach 910, which is
                // past 900, so the else branch ends the drag and asks for a snap.
                if (GetComponent<RectTransform> ().localPosition.y + desFase >= 576 && GetComponent<RectTransform> ().localPosition.y + desFase <= 900) {

                    // Every linked object gets the same offset so the group keeps its arrangement
                    // while dragged; badges that are not assigned are skipped.
                    this.transform.position = new Vector3 (this.transform.position.x, this.transform.position.y + desFase, 0);
                    dotsFrame.transform.position = new Vector3 (dotsFrame.transform.position.x, dotsFrame.transform.position.y + desFase, 0);
                    CountdownObj.transform.position = new Vector3 (CountdownObj.transform.position.x, CountdownObj.transform.position.y + desFase, 0);

                    if (badge01) {
                        badge01.transform.position = new Vector3 (badge01.transform.position.x, badge01.transform.position.y + desFase, 0);
                    }
                    if (badge02) {
                        badge02.transform.position = new Vector3 (badge02.transform.position.x, badge02.transform.position.y + desFase, 0);
                    }
                    if (badge03) {
                        badge03.transform.position = new Vector3 (badge03.transform.position.x, badge03.transform.position.y + desFase, 0);
                    }
                } else {
                    // Leaving the range ends this drag and lets LateUpdate pick the nearer resting
                    // layout.
                    draggable = false;
                    SnapToBorders = true;
                }
            }
        }
    }

    public void OnTouchBegin() {
        if(!WaitForAnimationEnd) {
            touchable = true;
            draggable = true;
        }
    }

    /// <summary>
    /// Exit only snaps after a drag, because touchable is false by then; a tap is finished by
    /// OnTouchEnded instead.
    /// </summary>
    public void OnTouchExited() {
        if(!WaitForAnimationEnd && !touchable) {
            SnapToBorders = true;        
        }
    }

    /// <summary>
    /// Snaps only for a tap; after a drag, snapping comes from OnTouchExited or from the range
    /// check.
    /// </summary>
    public void OnTouchEnded() {
        if(!WaitForAnimationEnd && touchable) {
            SnapToBorders = true;
        }
    }

    void LateUpdate() {
        if(SnapToBorders) {
            // The flag is cleared first so one request gives exactly one snap, even if several
            // callbacks set it in the same frame.
            SnapToBorders = false;

            if(!WaitForAnimationEnd) {
                // A tap flips between the two layouts, while a released drag picks a layout by the
                // current position.
                if(touchable) {
                    if(!toggled) {
                        toggled = true;
                            LeanTween.moveLocalY(this.gameObject, 596, 0.2f).setEase(LeanTweenType.easeOutQuad);
                            LeanTween.moveLocalY(dotsFrame, 300, 0.2f).setEase(LeanTweenType.easeOutQuad);
                            LeanTween.moveLocalY(CountdownObj, 462, 0.2f).setEase(LeanTweenType.easeOutQuad);

                            if (badge01) {
                                LeanTween.moveLocalY(badge01, 594, 0.2f).setEase(LeanTweenType.easeOutQuad);
                            }
                            if (badge02) {
                                LeanTween.moveLocalY(badge02, 464, 0.2f).setEase(LeanTweenType.easeOutQuad);
                            }
                            if (badge03) {
                                LeanTween.moveLocalY(badge03, 336, 0.2f).setEase(LeanTweenType.easeOutQuad);
                            }
                    } else {
                        toggled = false;
                            LeanTween.moveLocalY(this.gameObject, 880, 0.2f).setEase(LeanTweenType.easeOutQuad);
                            LeanTween.moveLocalY(dotsFrame, 580, 0.2f).setEase(LeanTweenType.easeOutQuad);
                            LeanTween.moveLocalY(CountdownObj, 745, 0.2f).setEase(LeanTweenType.easeOutQuad);

                            if (badge01) {
                                LeanTween.moveLocalY(badge01, 878, 0.2f).setEase(LeanTweenType.easeOutQuad);
                            }
                            if (badge02) {
                                LeanTween.moveLocalY(badge02, 748, 0.2f).setEase(LeanTweenType.easeOutQuad);
                            }
                            if (badge03) {
                                LeanTween.moveLocalY(badge03, 620, 0.2f).setEase(LeanTweenType.easeOutQuad);
                            }
                    }
                } else {
                    // 738 is halfway between the two resting heights, (596 + 880) / 2, so a
                    // released drag snaps to the nearer layout; for example, at 700 it goes to 596
                    // and toggled becomes true.
                    if(GetComponent<RectTransform> ().localPosition.y < 738) {
                        toggled = true;
                        LeanTween.moveLocalY(this.gameObject, 596, 0.2f).setEase(LeanTweenType.easeOutQuad);
                        LeanTween.moveLocalY(dotsFrame, 300, 0.2f).setEase(LeanTweenType.easeOutQuad);
                        LeanTween.moveLocalY(CountdownObj, 462, 0.2f).setEase(LeanTweenType.easeOutQuad);

                        if (badge01) {
                            LeanTween.moveLocalY(badge01, 594, 0.2f).setEase(LeanTweenType.easeOutQuad);
                        }
                        if (badge02) {
                            LeanTween.moveLocalY(badge02, 464, 0.2f).setEase(LeanTweenType.easeOutQuad);
                        }
                        if (badge03) {
                            LeanTween.moveLocalY(badge03, 336, 0.2f).setEase(LeanTweenType.easeOutQuad);
                        }
                    } else {
                        toggled = false;
                            LeanTween.moveLocalY(this.gameObject, 880, 0.2f).setEase(LeanTweenType.easeOutQuad);
                            LeanTween.moveLocalY(dotsFrame, 580, 0.2f).setEase(LeanTweenType.easeOutQuad);
                            LeanTween.moveLocalY(CountdownObj, 745, 0.2f).setEase(LeanTweenType.easeOutQuad);

                            if (badge01) {
                                LeanTween.moveLocalY(badge01, 878, 0.2f).setEase(LeanTweenType.easeOutQuad);
                            }
                            if (badge02) {
                                LeanTween.moveLocalY(badge02, 748, 0.2f).setEase(LeanTweenType.easeOutQuad);
                            }
                            if (badge03) {
                                LeanTween.moveLocalY(badge03, 620, 0.2f).setEase(LeanTweenType.easeOutQuad);
                            }
                    }
                }

                // The coroutine is started by name, so renaming touchableToggle breaks this call
                // without a compile error; it blocks input for the same 0.2 seconds the tweens
                // take.
                StartCoroutine("touchableToggle");
            }
        }
    }

    private IEnumerator touchableToggle() {
        WaitForAnimationEnd = true;
        yield return new WaitForSeconds(0.2f);
        WaitForAnimationEnd = false;
    }
}
