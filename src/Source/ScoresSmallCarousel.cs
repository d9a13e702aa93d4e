/*
 * Alternates two objects in one slot. Each Move snaps them to start positions, tweens one up to y
 * 150 while the other rises from -150 to 0, then schedules the next Move with Invoke.
 */
using UnityEngine;

public class ScoresSmallCarousel : MonoBehaviour {
    public GameObject Obj1, Obj2;
    private int state;

    void Move(){
        // States 0 and 1 show Obj2 and go to state 2; state 2 shows Obj1 and goes to state 1. Obj2
        // holds for 2 s the first time and 1.5 s after that; Obj1 holds for 8 s.
        if(state == 0){
            Obj1.transform.localPosition = Vector3.zero;
            Obj2.transform.localPosition = new Vector3(0, -150, 0);
            LeanTween.moveLocalY(Obj1, 150, 0.6f).setEase(LeanTweenType.easeOutQuint);
            LeanTween.moveLocalY(Obj2, 0, 0.6f).setEase(LeanTweenType.easeOutQuint);

            state = 2;
            Invoke("Move", 2);
        } else if (state == 1) {
            Obj1.transform.localPosition = Vector3.zero;
            Obj2.transform.localPosition = new Vector3(0, -150, 0);
            LeanTween.moveLocalY(Obj1, 150, 0.6f).setEase(LeanTweenType.easeOutQuint);
            LeanTween.moveLocalY(Obj2, 0, 0.6f).setEase(LeanTweenType.easeOutQuint);

            state = 2;
            Invoke("Move", 1.5f);
        } else if (state == 2) {
            Obj1.transform.localPosition = new Vector3(0, -150, 0);
            Obj2.transform.localPosition = Vector3.zero;
            LeanTween.moveLocalY(Obj1, 0, 0.6f).setEase(LeanTweenType.easeOutQuint);
            LeanTween.moveLocalY(Obj2, 150, 0.6f).setEase(LeanTweenType.easeOutQuint);

            state = 1;
            Invoke("Move", 8);
        }
    }
}
