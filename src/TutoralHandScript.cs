/*
 * Runs a scripted tutorial demo of letter tiles, a hand animation, a score and a bomb tile across
 * several slides. Start reads a language index once, swaps the tile and bar sprites to match it,
 * and leaves the object inactive. TypeTile(step) and EndSwipe(step) apply numbered visual steps.
 * Each EndSwipe case starts a delayed RestartScene coroutine, which rebuilds its slide and replays
 * the Animator clip only if TutorialControl.SlideNum still shows that slide. The Slide*In and
 * BackToScene* methods reset shared state when a slide is entered or rewound: sprites, scales, bar
 * images, the plus tween id, Animator speed and coroutines. BombStepCo pulses the bomb tile but
 * waits while OverrideBombStep, set by TypeTile step 16 and cleared by RestartScene4, is true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class TutoralHandScript : MonoBehaviour {

    /// <summary>
    /// Found on the main camera in Start, so that camera must carry a TutorialControl component.
    /// Only its SlideNum and Slide3TxtIn are used here.
    /// </summary>
    TutorialControl TutorialC;
    /// <summary>
    /// Tile renderers named by letter, but Start may give them other sprites, so a field name does
    /// not tell which glyph it shows.
    /// </summary>
    public SpriteRenderer H, E, L, LL, O, W, EE, I, S, T, EEE, A, Y;
    /// <summary>
    /// Start overwrites many of these fields, so later methods read the rewritten values, not the
    /// Inspector ones. By use, TypeTile sets a tile to its p sprite, resets set it back to its u
    /// sprite, and the l sprites go into the L1–L6 bar images.
    /// </summary>
    public Sprite Hp, Ep, EEp, EEEp, Lp, LLp, Op, Wp, Ip, Sp, Tp, Ap, Yp, 
        Cp, Mp, Up, Np, Dp, Gp, Bp, Rp,
        Hu, Eu, EEu, EEEu, Lu, LLu, Ou, Iu, Wu, Au, Su, Tu, Yu,
        Cu, Mu, Uu, Nu, Ru, Du, Gu, Bu,
        Wl, El, EEl, EEEl, Il, LLl, Sl, Tl, Al, Bl, Yl, Hl, Ol, Ll, Cl, Ml, Ul, Nl, Dl, Gl, Fl, Rl, GlBomb, FlBomb, ElBomb, Bomb, BombTick, 
        Ruр, Ruрp, Ruрl, Ruу, Ruуp, Ruуl, Ruи, Ruиp, Ruиl,
        Ruн, Ruнp, Ruнl, Ruа, Ruаp, Ruаl, Ruп, Ruпp, Ruпl,
        Ruо, Ruоp, Ruоl, Ruт, Ruтp, Ruтl, Ruв, Ruвp, Ruвl, RuвlBomb,
        Ruб, Ruбl, Ruм, Ruмp, Ruмl, Ruk, Ruc, Rue, Rubl, Ruio;
    /// <summary>
    /// Bar images that TypeTile reveals one at a time as tiles are pressed. Every reset method
    /// hides or re-sprites them.
    /// </summary>
    public Image L1, L2, L3, L4, L5, L6;
    public TextMeshProUGUI TopScore;
    public CanvasGroup Swipe;
    /// <summary>
    /// plus slides between anchored y -890 (hidden) and -705 (shown). CandyCirc and CandyBg make
    /// the flash that EndSwipe plays.
    /// </summary>
    public RectTransform CandyBg, CandyCirc, plus;
    public GameObject Cross;

    Animator MyAnimator;
    GameObject DragObj;
    /// <summary>
    /// Read once in Start. Values 0–6 are handled in the switches below. A value no branch or case
    /// matches keeps the Inspector sprites and leaves EE and L3 as they are.
    /// </summary>
    int curLang;

    /// <summary>
    /// For language 2 the entries at indexes 0 to 12 are rewritten. Language 6 writes index 7, so
    /// the list then needs at least eight entries or Start throws.
    /// </summary>
    public List<SpriteRenderer> OtherTileSprites = new List<SpriteRenderer>();

    /// <summary>
    /// Children 0 and 1 of the LL tile, so LL must have at least two children.
    /// </summary>
    GameObject BombLetter, BombFlag;

    /// <summary>
    /// Holds the id of whichever leg of the plus tween is running, up or back down, so HidePlus can
    /// cancel the current one.
    /// </summary>
    int plusTween;

    /// <summary>
    /// Slide3Txt2Delay is cleared the first time Slide3Txt2 pauses the Animator, and nothing in
    /// this class sets it back. OverrideBombStep blocks BombStepCo between TypeTile step 16 and
    /// RestartScene4.
    /// </summary>
    bool Slide3Txt2Delay = true, OverrideBombStep;
    private void Start()
    {
        // These lookups need the main camera, an Animator on this object and at least one child.
        // The first child is the drag hand.
        TutorialC = Camera.main.GetComponent<TutorialControl>();
        MyAnimator = GetComponent<Animator>();
        DragObj = transform.GetChild(0).gameObject;
        // The object hides itself on its first Start, and the rest of this method still runs.
        // Start never runs again, so reactivating the object later does not repeat the language
        // setup.
        gameObject.SetActive(false);

        BombLetter = LL.transform.GetChild(0).gameObject;
        BombFlag = LL.transform.GetChild(1).gameObject;

        // Each branch below rewrites the sprite fields in place, and later lines in a branch read
        // fields that earlier lines may have changed, so the order of statements decides which
        // glyph each tile ends up with.
        curLang = DataControl.Instance.GetLang();

        if (curLang.Equals(2)) {
            // Each line sets a tile's visible sprite and its p, u and l fields together, so later
            // presses and resets stay in the new script.
            H.sprite = Ruр; Hp = Ruрp; Hu = Ruр; Hl = Ruрl;
            E.sprite = Ruу; Ep = Ruуp; Eu = Ruу; El = Ruуl;
            L.sprite = Ruи; Lp = Ruиp; Lu = Ruи; Ll = Ruиl;
            LL.sprite = Ruн;LLp = Ruнp; LLu = Ruн; LLl = Ruнl;
            O.sprite = Ruа; Op = Ruаp; Ou = Ruа; Ol = Ruаl;
            W.sprite = Ruи; Wu = Ruи; Wp = Ruиp; Wl = Ruиl;
            EE.sprite = Ruо; EEu = Ruо; EEp = Ruоp; EEl = Ruоl;
            I.sprite = Ruт; Iu = Ruт; Ip = Ruтp; Il = Ruтl;
            S.sprite = Ruа; Su = Ruа; Sp = Ruаp; Sl = Ruаl;
            T.sprite = Ruв; Tu = Ruв; Tp = Ruвp; Tl = Ruвl;
            EEE.sprite = Ruо; EEEu = Ruо; EEEp = Ruоp; EEEl = Ruоl;
            A.sprite = Ruр; Au = Ruр; Ap = Ruрp; Al = Ruрl;
            Y.sprite = Ruу; Yu = Ruу; Yp = Ruуp; Yl = Ruуl;
            // Runs after the tiles above have been rewritten, so the bars get the new l sprites.
            L1.sprite = Hl; L2.sprite = El; L3.sprite = Ll; L4.sprite = LLl; L5.sprite = Ol; L6.sprite = EEEl;
            Bl = Ruбl;
            BombLetter.GetComponent<SpriteRenderer>().sprite = RuвlBomb;
            DragObj.GetComponent<Image>().sprite = Ruр;
            // A switch over the index gives each decorative tile its own sprite. Entries past
            // index 12 are left unchanged.
            for (int i = 0; i < OtherTileSprites.Count; i++)
            {
                switch (i) {
                    case 12:
                        OtherTileSprites[i].sprite = Ruт;
                        break;
                    case 0:
                        OtherTileSprites[i].sprite = Ruk;
                        break;
                    case 1:
                        OtherTileSprites[i].sprite = Ruc;
                        break;
                    case 2:
                        OtherTileSprites[i].sprite = Rue;
                        break;
                    case 3:
                        OtherTileSprites[i].sprite = Ruр;
                        break;
                    case 4:
                        OtherTileSprites[i].sprite = Ruт;
                        break;
                    case 5:
                        OtherTileSprites[i].sprite = Ruk;
                        break;
                    case 6:
                        OtherTileSprites[i].sprite = Rue;
                        break;
                    case 7:
                        OtherTileSprites[i].sprite = Ruи;
                        break;
                    case 8:
                        OtherTileSprites[i].sprite = Ruio;
                        break;
                    case 9:
                        OtherTileSprites[i].sprite = Ruн;
                        break;
                    case 10:
                        OtherTileSprites[i].sprite = Ruт;
                        break;
                    case 11:
                        OtherTileSprites[i].sprite = Rubl;
                        break;
                }
            }
        }   else if (curLang.Equals(1) || curLang.Equals(3)) {
            if (curLang.Equals(1)) {
                Y.sprite = Eu; Yu = Eu; Yp = Ep; Yl = El;
            } else {
                Y.sprite = Iu; Yu = Iu; Yp = Ip; Yl = Il;
            }
            H.sprite = Bu; Hp = Bp; Hu = Bu; Hl = Bl;
            E.sprite = Ru; Ep = Rp; Eu = Ru; El = Rl;
            L.sprite = Uu; Lp = Up; Lu = Uu; Ll = Ul;
            LL.sprite = Tu; LLp = Tp; LLu = Tu; LLl = Tl;
            T.sprite = Iu; Tu = Iu; Tp = Ip; Tl = Il;
            I.sprite = Au; Iu = Au; Ip = Ap; Il = Al;
            A.sprite = Tu; Au = Tu; Ap = Tp; Al = Tl;
            W.sprite = Su; Wu = Su; Wp = Sp; Wl = Sl;
            EE.sprite = Mu; EEu = Mu; EEp = Mp; EEl = Ml;
            S.sprite = Mu; Su = Mu; Sp = Mp; Sl = Ml;
            EEE.sprite = Ou; EEEu = Ou; EEEp = Op; EEEl = Ol;
            L1.sprite = Hl; L2.sprite = El; L3.sprite = Ll; L4.sprite = LLl; L5.sprite = Ol; L6.sprite = EEEl;
            // Bl is the bar sprite Slide4In puts in L1 for the bomb. It is set together with the
            // bomb letter's own sprite.
            Bl = Fl;
            BombLetter.GetComponent<SpriteRenderer>().sprite = FlBomb;
            DragObj.GetComponent<Image>().sprite = Au;
        }   else if (curLang.Equals(4)) {
            // The bars are set before any tile field changes, so Il, Dl, Ol, Tl and El here are
            // still the Inspector sprites.
            L1.sprite = Il; L2.sprite = Dl; L3.sprite = Il; L4.sprite = Ol; L5.sprite = Tl; L6.sprite = El;
            W.sprite = Hu; Wu = Hu; Wp = Hp; Wl = Hl;
            A.sprite = Ou; Au = Ou; Ap = Op; Al = Ol;
            H.sprite = Iu; Hp = Ip; Hu = Iu; Hl = Il;
            E.sprite = Du; Ep = Dp; Eu = Du; El = Dl;
            // Hu, Hp and Hl were already set to I's original sprites two lines up, so L gets I's
            // original glyph, not H's. Y below reads the H fields too and gets the same.
            L.sprite = Hu; Lp = Hp; Lu = Hu; Ll = Hl;
            LL.sprite = Ou; LLp = Op; LLu = Ou; LLl = Ol;
            O.sprite = Tu; Op = Tp; Ou = Tu; Ol = Tl;
            EE.sprite = Nu; EEu = Nu; EEp = Np; EEl = Nl;
            I.sprite = Nu; Iu = Nu; Ip = Np; Il = Nl;
            S.sprite = Mu; Su = Mu; Sp = Mp; Sl = Ml;
            T.sprite = Mu; Tu = Mu; Tp = Mp; Tl = Ml;
            Y.sprite = Hu; Yu = Hu; Yp = Hp; Yl = Hl;
            
            Bl = Fl;
            BombLetter.GetComponent<SpriteRenderer>().sprite = FlBomb;
            DragObj.GetComponent<Image>().sprite = Au;
        }   else if (curLang.Equals(5)) {
            // Bl and L2 take El and Al before E and A are remapped below, so they hold the
            // original E and A sprites.
            Bl = El;
            BombLetter.GetComponent<SpriteRenderer>().sprite = ElBomb;
            L2.sprite = Al;

            E.sprite = Au; Ep = Ap; Eu = Au; El = Al;
            W.sprite = Du; Wu = Du; Wp = Dp; Wl = Dl;
            EE.sprite = Ou; EEu = Ou; EEp = Op; EEl = Ol;
            I.sprite = Nu; Iu = Nu; Ip = Np; Il = Nl;
            S.sprite = Mu; Su = Mu; Sp = Mp; Sl = Ml;
            T.sprite = Mu; Tu = Mu; Tp = Mp; Tl = Ml;
            A.sprite = Uu; Au = Uu; Ap = Up; Al = Ul;
            Y.sprite = Gu; Yu = Gu; Yp = Gp; Yl = Gl;
            DragObj.GetComponent<Image>().sprite = Au;
        }   else if (curLang.Equals(6)) {
            // The bars are set from the original S, C, E, M and O sprites before any tile is
            // remapped.
            L1.sprite = Sl; L2.sprite = Cl; L3.sprite = El; L4.sprite = Ml; L5.sprite = Ol; L6.sprite = Ol;
            H.sprite = Su; Hp = Sp; Hu = Su; Hl = Sl;
            S.sprite = Au; Su =Au; Sp = Ap; Sl = Al;
            L.sprite = Eu; Lp = Ep; Lu = Eu; Ll = El;
            E.sprite = Cu; Ep = Cp; Eu = Cu; El = Cl;
            LL.sprite = Mu; LLp = Mp; LLu = Mu; LLl = Ml;
            W.sprite = Uu; Wu = Uu; Wp = Up; Wl = Ul;
            EE.sprite = Nu; EEu =Nu; EEp = Np; EEl = Nl;
            T.sprite = Nu; Tu = Nu; Tp = Np; Tl = Nl;
            EEE.sprite = Ou; EEEu = Ou; EEEp = Op; EEEl = Ol;
            A.sprite = Mu; Au = Mu; Ap = Mp; Al = Ml;
            Y.sprite = Iu; Yu = Iu; Yp = Ip; Yl = Il;

            Bl = Gl;
            BombLetter.GetComponent<SpriteRenderer>().sprite = GlBomb;
            DragObj.GetComponent<Image>().sprite = Mu;
            // Needs OtherTileSprites to have at least eight entries.
            OtherTileSprites[7].sprite = Ru;
        }
    }

    /// <summary>
    /// Applies one visual step by number: press a tile, reveal or re-sprite a bar letter, show the
    /// drag hand, show the bomb. Step numbers outside 1–16 do nothing.
    /// </summary>
    public void TypeTile(int step) {
        switch (step) {
            case 1:
                H.sprite = Hp;
                L1.gameObject.SetActive(true);
                break;
            case 2:
                H.sprite = Hu;
                L1.gameObject.SetActive(false); 
                break;
            case 3:
                E.sprite = Ep;
                L2.gameObject.SetActive(true);
                break;
            case 4:
                L.sprite = Lp;
                L3.gameObject.SetActive(true);
                break;
            case 5:
                LL.sprite = LLp;
                L4.gameObject.SetActive(true);
                break;
            case 6:
                O.sprite = Op;
                L5.gameObject.SetActive(true);
                // Fades the swipe hint in. RestartScene2 and Slide1In fade it out, and
                // BackToScene3 and Slide3In zero it at once.
                LeanTween.alphaCanvas(Swipe, 1, 0.2f);
                break;
            case 7:
                S.sprite = Sp;
                // L4 and L5 are re-sprited from the scene-2 letters to the S and T letters before
                // they are shown again.
                L4.sprite = Sl;
                L4.gameObject.SetActive(true);
                break;
            case 8:
                T.sprite = Tp;
                L5.sprite = Tl;
                L5.gameObject.SetActive(true);
                break;
            case 9:
                EEE.sprite = EEEp;
                L6.gameObject.SetActive(true);
                break;
            case 10:
                I.sprite = Iu;
                L3.gameObject.SetActive(false);
                // Slides L4–L6 left after L3 hides. BackToScene2, BackToScene3 and RestartScene3
                // put them back at x -148, -48 and 48.
                LeanTween.moveX(L4.rectTransform, -248, 0.1f);
                LeanTween.moveX(L5.rectTransform, -148, 0.1f);
                LeanTween.moveX(L6.rectTransform, -48, 0.1f);
                break;
            case 11:
                DragObj.gameObject.SetActive(true);
                break;
            case 12:
                DragObj.gameObject.SetActive(false);
                // The drag ends: A shows pressed, EE returns to its normal sprite, and bar 2 takes
                // A's letter.
                A.sprite = Ap;
                EE.sprite = EEu;
                L2.sprite = Al;
                break;
            case 13:
                // Re-shows the bomb tile's parent, which Slide4In deactivated and moved.
                LL.transform.parent.gameObject.SetActive(true);
                break;
            case 14:
                BombFlag.SetActive(true);
                L1.gameObject.SetActive(true);
                break;
            case 15:
                Y.sprite = Yp;
                L2.gameObject.SetActive(true);
                break;
            case 16:
                // The pressed sprite for EE depends on language because Slide4In gave EE a
                // different glyph per language. RestartScene4 uses the same mapping for the normal
                // sprite.
                switch (curLang)
                {
                    case 0: EE.sprite = EEp; break;
                    case 1: EE.sprite = Op; break;
                    case 2: EE.sprite = Ruмp; break;
                    case 3: EE.sprite = Mp; break;
                    case 4: EE.sprite = Np; break;
                    case 5: EE.sprite = Op; break;
                    case 6: EE.sprite = Up; break;
                }
                L3.gameObject.SetActive(true);
                // Stops BombStepCo from pulsing until RestartScene4 clears the flag after its
                // reset.
                OverrideBombStep = true;
                break;
        }
    }
    /// <summary>
    /// Finishes a swipe for a slide. Cases 1, 3 and 4 shrink the used tiles, fly the plus, set the
    /// score and start a restart coroutine. Case 2 shows a rejected word with a shake and a cross.
    /// Steps outside 1–4 still play the shared candy flash after the switch.
    /// </summary>
    public void EndSwipe(int step) {
        switch (step) {
            case 1:
                LeanTween.scale(H.gameObject, Vector3.zero, 0.2f).setEase(LeanTweenType.easeInBack);
                LeanTween.scale(E.gameObject, Vector3.zero, 0.2f).setEase(LeanTweenType.easeInBack);
                LeanTween.scale(L.gameObject, Vector3.zero, 0.2f).setEase(LeanTweenType.easeInBack);
                LeanTween.scale(LL.gameObject, Vector3.zero, 0.2f).setEase(LeanTweenType.easeInBack);
                LeanTween.scale(O.gameObject, Vector3.zero, 0.2f).setEase(LeanTweenType.easeInBack);
                // The up leg's completion starts returnPlus, which stores the id of the down leg
                // in plusTween.
                plusTween = LeanTween.moveY(plus, -705, 0.4f).setEase(LeanTweenType.easeOutCirc).setOnComplete(returnPlus).id;
                // Started by name, so StopAllCoroutines in the slide methods cancels it.
                StartCoroutine("RestartScene2");
                TopScore.text = "6";
                CandyCirc.gameObject.GetComponent<Image>().color = new Color32(2, 163, 131, 255);
                L1.gameObject.SetActive(false);
                L2.gameObject.SetActive(false);
                L3.gameObject.SetActive(false);
                L4.gameObject.SetActive(false);
                L5.gameObject.SetActive(false);
                break;
            case 2:
                CandyCirc.gameObject.GetComponent<Image>().color = new Color32(185, 63, 78, 255);
                // The background alpha starts at 0 here, and the fade after the switch raises it
                // to 0.3.
                CandyBg.gameObject.GetComponent<Image>().color = new Color32(185, 63, 78, 0);
                // All six bars shake at the same time, each in its own ShakeCo coroutine.
                StartCoroutine("ShakeCo", L1.gameObject);
                StartCoroutine("ShakeCo", L2.gameObject);
                StartCoroutine("ShakeCo", L3.gameObject);
                StartCoroutine("ShakeCo", L4.gameObject);
                StartCoroutine("ShakeCo", L5.gameObject);
                StartCoroutine("ShakeCo", L6.gameObject);
                Cross.SetActive(true);
                // Brings in TutorialControl's slide-3 text after the shake. The first time, it
                // also pauses the hand animation.
                StartCoroutine("Slide3Txt2");
                break;
            case 3:
                LeanTween.scale(W.gameObject, Vector3.zero, 0.2f).setEase(LeanTweenType.easeInBack);
                LeanTween.scale(A.gameObject, Vector3.zero, 0.2f).setEase(LeanTweenType.easeInBack);
                LeanTween.scale(S.gameObject, Vector3.zero, 0.2f).setEase(LeanTweenType.easeInBack);
                LeanTween.scale(T.gameObject, Vector3.zero, 0.2f).setEase(LeanTweenType.easeInBack);
                LeanTween.scale(EEE.gameObject, Vector3.zero, 0.2f).setEase(LeanTweenType.easeInBack);
                CandyCirc.gameObject.GetComponent<Image>().color = new Color32(2, 163, 131, 255);
                CandyBg.gameObject.GetComponent<Image>().color = new Color32(2, 163, 131, 0);
                plusTween = LeanTween.moveY(plus, -705, 0.4f).setEase(LeanTweenType.easeOutCirc).setOnComplete(returnPlus).id;
                TopScore.text = "12";
                L1.gameObject.SetActive(false);
                L2.gameObject.SetActive(false);
                L3.gameObject.SetActive(false);
                L4.gameObject.SetActive(false);
                L5.gameObject.SetActive(false);
                L6.gameObject.SetActive(false);
                StartCoroutine("RestartScene3");
                break;
            case 4:
                LeanTween.scale(LL.gameObject, Vector3.zero, 0.2f).setEase(LeanTweenType.easeInBack);
                LeanTween.scale(Y.gameObject, Vector3.zero, 0.2f).setEase(LeanTweenType.easeInBack);
                LeanTween.scale(EE.gameObject, Vector3.zero, 0.2f).setEase(LeanTweenType.easeInBack);

                CandyCirc.gameObject.GetComponent<Image>().color = new Color32(2, 163, 131, 255);
                L1.gameObject.SetActive(false);
                L2.gameObject.SetActive(false);
                L3.gameObject.SetActive(false);
                plusTween = LeanTween.moveY(plus, -705, 0.4f).setEase(LeanTweenType.easeOutCirc).setOnComplete(returnPlus).id;

                TopScore.text = "18";
                StartCoroutine("RestartScene4");
                break;
        }
        // Shared flash timing: the circle grows to 9.4 over 0.6 s and ReturnCandy fires at 0.5 s.
        // The alpha fade ends at 0.65 s, and HideCandy zeroes the scale at 0.7 s, after the growth
        // has finished.
        LeanTween.alpha(CandyBg, 0.3f, 0.15f);
        LeanTween.scale(CandyCirc, new Vector3(9.4f, 9.4f, 1f), 0.6f).setEase(LeanTweenType.easeInOutQuad);
        // Invoke calls are not stopped by StopAllCoroutines, so this ReturnCandy still runs if a
        // slide method is called in between.
        Invoke("ReturnCandy", 0.5f);
    }
    /// <summary>
    /// Rewinds to slide 2: cancels coroutines, hides the flash and the plus, hides all bars and
    /// restores the first five tiles and their sprites.
    /// </summary>
    public void BackToScene2() {
        StopAllCoroutines();
        ReturnCandy();
        // Cancels a plus tween still in flight and snaps the plus back down, so a rewind
        // mid-flight does not leave it visible.
        HidePlus();
        DragObj.SetActive(false);
        L1.gameObject.SetActive(false);
        L2.gameObject.SetActive(false);
        L3.gameObject.SetActive(false);
        L4.gameObject.SetActive(false);
        L5.gameObject.SetActive(false);
        L6.gameObject.SetActive(false);
        H.gameObject.SetActive(true);
        E.gameObject.SetActive(true);
        L.gameObject.SetActive(true);
        LL.gameObject.SetActive(true);
        O.gameObject.SetActive(true);
        L1.sprite = Hl;
        L2.sprite = El;
        L3.sprite = Ll;
        L4.sprite = LLl;
        L5.sprite = Ol;
        H.sprite = Hu;
        E.sprite = Eu;
        L.sprite = Lu;
        LL.sprite = LLu;
        O.sprite = Ou;
        W.sprite = Wu;
        EE.sprite = EEu;
        A.sprite = Au;
        I.sprite = Iu;
        S.sprite = Su;
        T.sprite = Tu;
        EEE.sprite = EEEu;
        CandyCirc.gameObject.GetComponent<Image>().color = new Color32(2,163,131,255);
        CandyBg.gameObject.GetComponent<Image>().color = new Color32(2, 163, 131, 0);
        H.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
        L.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
        W.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
        A.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
        S.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
        T.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
        EE.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
        EEE.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
        // Undoes the leftward slide from TypeTile step 10.
        L4.rectTransform.localPosition = new Vector3(-148, 11, 0);
        L5.rectTransform.localPosition = new Vector3(-48, 11, 0);
        L6.rectTransform.localPosition = new Vector3(48, 11, 0);
        Cross.SetActive(false);
        TopScore.text = "6";
    }
    /// <summary>
    /// Total delay is 1 s. It fades the hint, zeroes the score and pops the five tiles back, with H
    /// and L at 0.5 and E, LL and O at full scale.
    /// </summary>
    IEnumerator RestartScene2() {
        yield return new WaitForSeconds(0.5f);
        LeanTween.alphaCanvas(Swipe, 0, 0.1f);
        TopScore.text = "0";
        H.sprite = Hu;
        E.sprite = Eu;
        L.sprite = Lu;
        LL.sprite = LLu;
        O.sprite = Ou;
        LeanTween.scale(H.gameObject, new Vector3(0.5f, 0.5f, 1f), 0.2f).setEase(LeanTweenType.easeOutQuad);
        LeanTween.scale(E.gameObject, Vector3.one, 0.2f).setEase(LeanTweenType.easeOutQuad);
        LeanTween.scale(L.gameObject, new Vector3(0.5f, 0.5f, 1f), 0.2f).setEase(LeanTweenType.easeOutQuad);
        LeanTween.scale(LL.gameObject, Vector3.one, 0.2f).setEase(LeanTweenType.easeOutQuad);
        LeanTween.scale(O.gameObject, Vector3.one, 0.2f).setEase(LeanTweenType.easeOutQuad);
        yield return new WaitForSeconds(0.5f);
        // Only if the tutorial is still on slide 2: the object deactivates, which stops this
        // coroutine, and RestartObj reactivates it 0.1 s later.
        if (TutorialC.SlideNum.Equals(2))
        {
            Invoke("RestartObj", 0.1f);
            this.gameObject.SetActive(false);
        }
    }
    public void BackToScene3()
    {
        StopAllCoroutines();
        ReturnCandy();
        HidePlus();
        L1.gameObject.SetActive(true);
        L1.sprite = Wl; 
        L2.gameObject.SetActive(true);
        L2.sprite = EEl;
        L3.gameObject.SetActive(true);
        L3.sprite = Il;
        L4.gameObject.SetActive(false);
        L5.gameObject.SetActive(false);
        L4.rectTransform.localPosition = new Vector3(-148, 11, 0);
        L5.rectTransform.localPosition = new Vector3(-48, 11, 0);
        L6.rectTransform.localPosition = new Vector3(48, 11, 0);
        W.sprite = Wp;
        EE.sprite = EEp;
        I.sprite = Ip;
        S.sprite = Su;
        A.sprite = Au;
        EEE.sprite = EEEu;
        T.sprite = Tu;
        Y.sprite = Yu;
        W.gameObject.SetActive(true);
        A.gameObject.SetActive(true);
        S.gameObject.SetActive(true);
        T.gameObject.SetActive(true);
        I.gameObject.SetActive(true);
        EE.gameObject.SetActive(true);
        EEE.gameObject.SetActive(true);
        LL.gameObject.SetActive(false);
        EE.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
        Y.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
        LL.transform.localScale = Vector3.one;
        Swipe.alpha = 0;
        BombFlag.SetActive(false);
        BombLetter.SetActive(false);
        // Speed 0 freezes the hand animation, and AnimSpeed sets it back to 1 after 1.5 s.
        MyAnimator.speed = 0;
        StartCoroutine("AnimSpeed", 1.5f);
        TopScore.text = "6";
    }
    /// <summary>
    /// Waits 1.4 s so the 0.6 s candy flash and the plus flight finish, then rebuilds the W-EE-I
    /// state and restarts the slide-3 clip.
    /// </summary>
    IEnumerator RestartScene3()
    {
        yield return new WaitForSeconds(1.4f);
        L1.gameObject.SetActive(true);
        L2.gameObject.SetActive(true);
        L2.sprite = EEl;
        L3.gameObject.SetActive(true);
        Cross.SetActive(false);
        L4.rectTransform.localPosition = new Vector3(-148, 11, 0);
        L5.rectTransform.localPosition = new Vector3(-48, 11, 0);
        L6.rectTransform.localPosition = new Vector3(48, 11, 0);
        LeanTween.scale(W.gameObject, new Vector3(0.5f, 0.5f, 1f), 0.2f).setEase(LeanTweenType.easeOutQuad);
        LeanTween.scale(A.gameObject, new Vector3(0.5f, 0.5f, 1f), 0.2f).setEase(LeanTweenType.easeOutQuad);
        LeanTween.scale(S.gameObject, new Vector3(0.5f, 0.5f, 1f), 0.2f).setEase(LeanTweenType.easeOutQuad);
        LeanTween.scale(T.gameObject, new Vector3(0.5f, 0.5f, 1f), 0.2f).setEase(LeanTweenType.easeOutQuad);
        LeanTween.scale(EEE.gameObject, new Vector3(0.5f, 0.5f, 1f), 0.2f).setEase(LeanTweenType.easeOutQuad);
        EE.transform.localScale = Vector3.zero;
        I.transform.localScale = Vector3.zero;
        LeanTween.scale(EE.gameObject, new Vector3(0.5f, 0.5f, 1f), 0.2f).setEase(LeanTweenType.easeOutQuad);
        LeanTween.scale(I.gameObject, Vector3.one, 0.2f).setEase(LeanTweenType.easeOutQuad);
        A.sprite = Au; S.sprite = Su; I.sprite = Ip; T.sprite = Tu; EE.sprite = EEp; EEE.sprite = EEEu;
        TopScore.text = "6";
        if (TutorialC.SlideNum.Equals(3)) {
            // Layer -1 with normalized time 0 replays the clip from its start. This is skipped if
            // the user has already moved to another slide.
            MyAnimator.Play("Slide3Anim", -1, 0);
        }
    }
    /// <summary>
    /// Rebuilds slide 4 after the 1.4 s flash: the bomb and its two letters regrow, the flag hides,
    /// the bars clear and the score returns to 12.
    /// </summary>
    IEnumerator RestartScene4()
    {
        yield return new WaitForSeconds(1.4f);
        LeanTween.scale(LL.gameObject, Vector3.one, 0.2f).setEase(LeanTweenType.easeOutQuad);
        LeanTween.scale(Y.gameObject, new Vector3(0.5f, 0.5f, 1f), 0.2f).setEase(LeanTweenType.easeOutQuad);
        LeanTween.scale(EE.gameObject, new Vector3(0.5f, 0.5f, 1f), 0.2f).setEase(LeanTweenType.easeOutQuad);
        BombFlag.SetActive(false);
        Y.sprite = Yu;
        // Matches the per-language EE glyph that Slide4In set. Unmatched languages keep the
        // current sprite.
        switch (curLang)
        {
            case 0: EE.sprite = EEu; break;
            case 1: EE.sprite = Ou; break;
            case 2: EE.sprite = Ruм; break;
            case 3: EE.sprite = Mu; break;
            case 4: EE.sprite = Nu; break;
            case 5: EE.sprite = Ou; break;
            case 6: EE.sprite = Uu; break;
        }
        L1.gameObject.SetActive(false);
        L2.gameObject.SetActive(false);
        L3.gameObject.SetActive(false);
        TopScore.text = "12";
        if (TutorialC.SlideNum.Equals(4))
        {
            MyAnimator.Play("Slide4Anim", -1, 0);
        }
        // OverrideBombStep stays set for 0.25 s more, so BombStepCo does not resume in the middle
        // of this reset.
        yield return new WaitForSeconds(0.25f);
        OverrideBombStep = false;
    }
    /// <summary>
    /// Invoked from RestartScene2 after the object deactivated itself.
    /// </summary>
    void RestartObj() {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Down leg of the plus flight: -705 back to -890 over 0.4 s, easing in.
    /// </summary>
    void returnPlus() {
        plusTween = LeanTween.moveY(plus, -890, 0.4f).setEase(LeanTweenType.easeInCirc).id;
    }
    void HidePlus() {
        if (LeanTween.isTweening(plusTween))
        {
            LeanTween.cancel(plusTween);
        }
        // Anything above -850 counts as visible and snaps to -890. For example, a plus cancelled
        // at -760 jumps to -890, but one at -870 is left where it is.
        if (plus.anchoredPosition.y > -850)
        {
            plus.anchoredPosition = new Vector2(0, -890);
        }
    }

    /// <summary>
    /// Fades both candy layers and zeroes the circle's scale after 0.2 s, which is when the 0.15 s
    /// fade has ended.
    /// </summary>
    void ReturnCandy() {
        LeanTween.alpha(CandyBg, 0, 0.15f);
        LeanTween.alpha(CandyCirc, 0, 0.15f);
        Invoke("HideCandy", 0.2f);
    }
    void HideCandy() {
        CandyCirc.localScale = Vector3.zero;
    }


    /// <summary>
    /// Resets slide 1: all five first tiles return to normal sprites at scale 0.5, all bars hide,
    /// and the plus is placed directly at its hidden y.
    /// </summary>
    public void Slide1In() {
        StopAllCoroutines();
        ReturnCandy();
        // Sets the position straight away instead of calling HidePlus, so a running plus tween is
        // not cancelled here.
        plus.anchoredPosition = new Vector2(0, -890);
        H.sprite = Hu;
        E.sprite = Eu;
        L.sprite = Lu;
        LL.sprite = LLu;
        O.sprite = Ou;
        L1.gameObject.SetActive(false);
        L2.gameObject.SetActive(false);
        L3.gameObject.SetActive(false);
        L4.gameObject.SetActive(false);
        L5.gameObject.SetActive(false);
        L6.gameObject.SetActive(false);
        H.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
        E.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
        L.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
        LL.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
        O.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
        LeanTween.alphaCanvas(Swipe, 0, 0.1f);
    }
    public void Slide3In() {
        StopAllCoroutines();
        HidePlus();
        L1.gameObject.SetActive(true);
        L1.sprite = Wl;
        L2.gameObject.SetActive(true);
        L2.sprite = EEl;
        L3.gameObject.SetActive(true);
        L3.sprite = Il;
        L4.gameObject.SetActive(false);
        L5.gameObject.SetActive(false);
        H.gameObject.SetActive(false);
        E.gameObject.SetActive(false);
        L.gameObject.SetActive(false);
        LL.gameObject.SetActive(false);
        O.gameObject.SetActive(false);
        W.sprite = Wp;
        EE.sprite = EEp;
        I.sprite = Ip;
        Swipe.alpha = 0;
        MyAnimator.speed = 0;
        StartCoroutine("AnimSpeed", 1.5f);
        TopScore.text = "6";
    }

    /// <summary>
    /// Enters slide 4: hides the word tiles, turns LL into the bomb tile, sets the bars to the bomb
    /// and Y letters, and holds the Animator for 3 s.
    /// </summary>
    public void Slide4In() {
        StopAllCoroutines();
        DragObj.SetActive(false);
        L1.gameObject.SetActive(false);
        // Bl was chosen per language in Start to match the bomb letter's sprite.
        L1.sprite = Bl;
        L2.gameObject.SetActive(false);
        L2.sprite = Yl;
        L3.gameObject.SetActive(false);
        // EE shows a different glyph per language in this slide. L3 gets the matching bar sprite
        // that TypeTile step 16 later reveals.
        switch (curLang)
        {
            case 0: L3.sprite = EEl; EE.sprite = EEu; break;
            case 1: L3.sprite = Ol; EE.sprite = Ou; break;
            case 2: L3.sprite = Ruмl; EE.sprite = Ruм; break;
            case 3: L3.sprite = Ml; EE.sprite = Mu; break;
            case 4: L3.sprite = Nl; EE.sprite = Nu; break;
            case 5: L3.sprite = Ol; EE.sprite = Ou; break;
            case 6: L3.sprite = Ul; EE.sprite = Uu; break;
        }
        LL.GetComponent<Transform>().localScale = Vector2.one;
        L4.gameObject.SetActive(false);
        L5.gameObject.SetActive(false);
        L6.gameObject.SetActive(false);
        Cross.SetActive(false);
        W.gameObject.SetActive(false);
        A.gameObject.SetActive(false);
        S.gameObject.SetActive(false);
        T.gameObject.SetActive(false);
        I.gameObject.SetActive(false);
        EE.gameObject.SetActive(true);
        EEE.gameObject.SetActive(false);
        // The bomb's parent is hidden and moved to a fixed world position. TypeTile step 13 shows
        // it again.
        LL.transform.parent.gameObject.SetActive(false);
        LL.transform.parent.position = new Vector3(1.02f, 5.7f, 0f);
        LL.sprite = Bomb;
        LL.gameObject.SetActive(true);

        BombLetter.SetActive(true);
        CandyCirc.gameObject.GetComponent<Image>().color = new Color32(2, 163, 131, 255);
        CandyBg.gameObject.GetComponent<Image>().color = new Color32(2, 163, 131, 0);
        // Holds the hand animation for 3 s before it starts playing.
        MyAnimator.speed = 0;
        StartCoroutine("AnimSpeed", 3);
        TopScore.text = "12";
    }
    /// <summary>
    /// Restores Animator speed to 1 after t seconds. The callers set speed to 0 before starting it.
    /// </summary>
    IEnumerator AnimSpeed(float t) {
        yield return new WaitForSeconds(t);
        MyAnimator.speed = 1;
    }
    /// <summary>
    /// Calls Slide3TxtIn 0.5 s after the rejected swipe. Another 0.5 s later, and only on the first
    /// run, it pauses the Animator for 2 s.
    /// </summary>
    IEnumerator Slide3Txt2() {
        yield return new WaitForSeconds(0.5f);
        TutorialC.Slide3TxtIn();
        yield return new WaitForSeconds(0.5f);
        if (Slide3Txt2Delay)
        {
            Slide3Txt2Delay = false;
            MyAnimator.speed = 0;
            StartCoroutine("AnimSpeed", 2f);
        }
    }
    /// <summary>
    /// Each call starts a separate, endless pulse loop. Only StopAllCoroutines or deactivating the
    /// object ends them.
    /// </summary>
    public void bombStep() {
        StartCoroutine("BombStepCo");
    }
    IEnumerator BombStepCo() {
        // Checks the flag every 0.4 s, so the pulse resumes up to 0.4 s after RestartScene4 clears
        // it.
        while (OverrideBombStep)
        {
            yield return new WaitForSeconds(0.4f);
        }
        // One pulse: grow to 1.1 over 0.1 s, tick sprite at 0.05 s, shrink back starting at 0.1 s,
        // normal bomb sprite at 0.15 s.
        LeanTween.scale(LL.gameObject, new Vector3(1.1f, 1.1f, 1.1f), 0.1f).setEase(LeanTweenType.easeOutQuad);
        yield return new WaitForSeconds(0.05f);
        LL.sprite = BombTick;
        yield return new WaitForSeconds(0.05f);
        LeanTween.scale(LL.gameObject, Vector3.one, 0.1f).setEase(LeanTweenType.easeOutQuad);
        yield return new WaitForSeconds(0.05f);
        LL.sprite = Bomb;
        yield return new WaitForSeconds(2f);
        // The coroutine restarts itself by name after a 2 s gap, so pulses begin about 2.15 s
        // apart while the flag stays clear.
        StartCoroutine("BombStepCo");
    }
    /// <summary>
    /// Jitters G around its local position each iteration, then puts it back. The object is tested
    /// before each write because it may be destroyed mid-shake.
    /// </summary>
    IEnumerator ShakeCo(GameObject G) {
        // Determine how long the shake will happen
        float elapsed = 0f;
        // elapsed gains one deltaTime per iteration, but each iteration waits two frames, so the
        // real shake lasts about twice this. At a steady 60 fps that is about 12 iterations, 24
        // frames, roughly 0.4 s.
        float duration = 0.2f;

        // How magnitude the shake will happen
        float magnitude = 5;

        // Determine the position the object should shake around
        Vector3 originalPos = G.transform.localPosition;

        // Iterate for the specified duration
        while (elapsed < duration)
        {
            // Determine how far through iteration we are
            elapsed += Time.deltaTime;

            // Determine percentage complete for our iteration
            float percentComplete = elapsed / duration;

            // Smooth the percent complete so it eases in
            float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);

            // Determine horizontal shake amount
            float x = Random.value * 2.0f - 1.0f;

            // Determine vertical shake amount
            float y = Random.value * 2.0f - 1.0f;

            // Multiply out by magnitude and our smoothing damper
            x *= magnitude * damper;
            // The damper stays 1 until 75% complete, then falls linearly to 0. At 87.5%, 4 × 0.875
            // - 3 = 0.5, so the offsets are at most ±2.5 units.
            y *= magnitude * damper;

            // Apply these values to our transforms position but preserve the Z position
            // Values are set in increments
            if (G)
            {
                // Offsets are added to the position captured at the start. A second shake started
                // on the same object mid-shake would capture a shifted position.
                G.transform.localPosition = new Vector3(originalPos.x + x, originalPos.y + y, originalPos.z);
            }

            // yield for the next incrememnt                
            yield return null;
            // The second yield makes the position change only every other frame.
            yield return null;
        }
        // Reset our position back to the original
        if (G)
        {
            // The exact starting position is restored, so the shake leaves no drift.
            G.transform.localPosition = originalPos;
        }
    }
}
