/*
 * Swipes between two panels, Default and Extras, by horizontal drag, and two bullet images show
 * which one is on screen. OnDrag moves the current panel by the summed pointer delta. OnEndDrag
 * compares the panel's x with Threshold: it either tweens both panels so they swap, or tweens the
 * current one back to 0. IsDefault records which panel is shown, and CanMove blocks input for 0.25
 * s after each release until UnlockDrag hides the other panel. Dragging is disabled from Start
 * when gameConstructor.onChallenge is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LostPopDragHandler : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler

{
    public RectTransform Default;
    public RectTransform Extras;
    /// <summary>
    /// Release distance in local x units that triggers a swap; e.g. a release at x = 60 swaps,
    /// while one at 40 snaps back.
    /// </summary>
    private float Threshold = 50;
    private float AnimTime = .15f;
    Vector2 LeftPos = new Vector2(-900,0);
    Vector2 RightPos = new Vector2(900, 0);
    /// <summary>
    /// Extras keeps y 35 at both entry spots and while dragged, so its vertical offset never
    /// changes.
    /// </summary>
    Vector2 RightPosE = new Vector2(900,35); //extras pos down
    Vector2 LeftPosE = new Vector2(-900,35);

    private float PosX;
    private bool CanMove;
    private bool IsDefault;

    // Bullets
    public Image Bullet1;
    public Image Bullet2;
    private Sprite Bon;
    private Sprite Boff;

    // Swipe sound
    public AudioClip SwipeAfx;

    // Start is called before the first frame update
    void Start()
    {
        PosX = 0;
        CanMove = true;
        IsDefault = true;

        // The starting sprites of the two bullets are taken as the on and off sprites, so Bullet1
        // must start on and Bullet2 off in the scene.
        Bon = Bullet1.sprite;
        Boff = Bullet2.sprite;

        if (gameConstructor.onChallenge) {
            CanMove = false;
        }
    }

    /// <summary>
    /// Replaces the panel treated as Default without touching IsDefault, so if Extras is shown the
    /// new holder is the one brought in on the next swap back.
    /// </summary>
    public void SwapDefault(RectTransform Holder){
        Default = Holder;
    } 

    public void OnBeginDrag(PointerEventData eventData){
        if(!CanMove)
        return;
        // The sum restarts on each drag, so offsets are measured from the panel's resting x of 0.
        PosX = 0;
    }

    public void OnDrag(PointerEventData eventData){
        if(!CanMove)
        return;
        PosX+=eventData.delta.x;
        if(IsDefault){
        Default.localPosition = new Vector3(PosX,0,0);
        }else{
        Extras.localPosition = new Vector3(PosX,35,0);    
        }
    }

    public void OnEndDrag(PointerEventData eventData){
        if(!CanMove)
        return;
        float temp = 0;
        
        if(IsDefault)
        temp = Default.localPosition.x;
        else
        temp = Extras.localPosition.x;      
        
        // Swipe right: the incoming panel is placed at x -900 and slides to 0 while the current
        // one exits to +900; the bullets flip to match.
        if(temp>Threshold){         
                if(IsDefault){
                Extras.localPosition = LeftPosE;    
                Extras.gameObject.SetActive(true);
                LeanTween.moveX(Default,900,AnimTime);
                LeanTween.moveX(Extras,0,AnimTime);
                Bullet1.sprite = Boff;
                Bullet2.sprite = Bon;
                }else{
                Default.localPosition = LeftPos;   
                Default.gameObject.SetActive(true);
                LeanTween.moveX(Extras,900,AnimTime);
                LeanTween.moveX(Default,0,AnimTime);
                Bullet1.sprite = Bon;
                Bullet2.sprite = Boff;
                }                 
            IsDefault = !IsDefault;

        }else if(temp<-Threshold){
            if(IsDefault){
                Extras.localPosition = RightPosE;    
                Extras.gameObject.SetActive(true);
                LeanTween.moveX(Default,-900,AnimTime);
                LeanTween.moveX(Extras,0,AnimTime);
                Bullet1.sprite = Boff;
                Bullet2.sprite = Bon;
                }else{
                Default.localPosition = RightPos;   
                Default.gameObject.SetActive(true);
                LeanTween.moveX(Extras,-900,AnimTime);
                LeanTween.moveX(Default,0,AnimTime);
                Bullet1.sprite = Bon;
                Bullet2.sprite = Boff;
                }            
            IsDefault = !IsDefault;
        }else{
            // Inside the threshold the current panel tweens back to 0 and IsDefault is unchanged.
            if(IsDefault)
            LeanTween.moveX(Default,0,AnimTime);
            else
            LeanTween.moveX(Extras,0,AnimTime);
        }
        AudioManager.Instance.PlayEffect2(SwipeAfx);
        // The 0.25 s lock outlasts the 0.15 s tween, so no drag starts mid-animation; the sound
        // plays even on a snap-back.
        CanMove = false;
        Invoke("UnlockDrag",.25f);
    }

    /// <summary>
    /// Hides whichever panel is off screen and resets the bullets from IsDefault, which undoes any
    /// bullet change made during the lock.
    /// </summary>
    void UnlockDrag(){
        CanMove = true;
        if(IsDefault){
            Extras.gameObject.SetActive(false);
            Bullet1.sprite = Bon;
            Bullet2.sprite = Boff;
        }else{
            Default.gameObject.SetActive(false);
            Bullet1.sprite = Boff;
            Bullet2.sprite = Bon;
        }
    }

    /// <summary>
    /// When Extras is shown, this slides Default back in from the left using the same lock and
    /// unlock as a swipe; when Default is already shown it does nothing.
    /// </summary>
    public void BackFromAd(){
        if(!IsDefault){
        CanMove = false;
        Default.localPosition = LeftPos;   
        Default.gameObject.SetActive(true);
        LeanTween.moveX(Extras,900,AnimTime);
        LeanTween.moveX(Default,0,AnimTime);
        Bullet1.sprite = Bon;
        Bullet2.sprite = Boff;
        IsDefault = true;
        Invoke("UnlockDrag", .25f);
        }
    }
}
