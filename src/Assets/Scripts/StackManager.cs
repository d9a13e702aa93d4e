using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fire meter. Letters raise Stack and it decays by 1 every 3 s. It has three tiers of 11: 0–11,
/// 12–22 and 23–32. Reaching 33 fires a tile-clearing effect along a horizontal ray.
/// </summary>
public class StackManager : MonoBehaviour
{
    private int Stack;
    private int StackTier;
    private int StackTweenId;
    public Sprite Fire01;
    public Sprite Fire02;
    public Sprite Fire03;
    public Sprite FullFire;
    public Sprite Fill01;
    public Sprite Fill02;
    public Image StackObject;
    public Image StackFill;
    public GameObject FireParent;
    public GameObject Part1;
    public GameObject Part2;
    public GameObject Part3;
    public GameObject StackParticles;
    private Animator FireAnim;
    private AudioSource StackAudio;
    private Vector3 LineKiller = new Vector3(-3f, -2.85f, -0.5f);
    private selectedController SelectedC;
    public LayerMask StackLayers;
    private bool burning = false;

    // Use this for initialization
    private void Start()
    {
        SelectedC = GetComponent<selectedController>();
        FireAnim = FireParent.GetComponent<Animator>();
        StackAudio = FireParent.GetComponent<AudioSource>();
        burning = false;
    }

    /// <summary>
    /// Each call adds another repeating StackDown, so calling this twice doubles the decay rate.
    /// </summary>
    public void StartStacking()
    {
        Stack = 0;
        InvokeRepeating("StackDown", 3f, 3f);

        StackObject.sprite = Fire01;
        // Replaces the inspector's StackFill with the "Timer" sibling under StackObject's parent.
        StackFill = StackObject.transform.parent.Find("Timer").GetComponent<Image>();
        StackFill.fillMethod = Image.FillMethod.Vertical;
        StackFill.fillAmount = 0;
        StackFill.color = Color.white;
        StackFill.sprite = Fill01;
    }

    private void StackDown()
    {
        // Stack never decays below zero.
        if (Stack <= 0)
        {
            return;
        }
        Stack--;
        // Same tier bounds as StackUp. Sprites and the pulse change only when the tier actually
        // changes.
        if (Stack > 22)
        {
            if (StackObject.sprite != Fire03)
            {
                StackObject.sprite = Fire03;
                PutParticles();
                StackFill.sprite = FullFire;
            }
        }
        else if (Stack > 11)
        {
            if (StackObject.sprite != Fire02)
            {
                StackObject.sprite = Fire02;
                PutParticles();
                StackFill.sprite = Fill02;
            }
        }
        else if (StackObject.sprite != Fire01)
        {
            StackObject.sprite = Fire01;
            PutParticles();
            StackFill.sprite = Fill01;
        }
        CheckFill();
    }

    public void StackUp(int Letters)
    {
        // Only one 33 is taken off per call. For example, 30 + 5 = 35 fires and leaves 2. A single
        // jump to 66 or more leaves Stack above 32.
        Stack += Letters;

        if (Stack >= 33)
        {
            StackObject.sprite = FullFire;
            Stack -= 33;
            // While an effect is burning, the new one waits in WaitForBurnEnd instead of
            // overlapping.
            if (!burning)
                StartCoroutine(ActivateEffect(false));
            else
                StartCoroutine(WaitForBurnEnd(false));
        }
        else if (Stack > 22)
        {
            if (StackObject.sprite != Fire03)
            {
                StackObject.sprite = Fire03;
                PutParticles();
                StackFill.sprite = FullFire;
            }
        }
        else if (Stack > 11)
        {
            if (StackObject.sprite != Fire02)
            {
                StackObject.sprite = Fire02;
                PutParticles();
                StackFill.sprite = Fill02;
            }
        }
        else if (StackObject.sprite != Fire01)
        {
            StackObject.sprite = Fire01;
            PutParticles();
            StackFill.sprite = Fill01;
        }
        CheckFill();
    }

    private void CheckFill()
    {
        // Above 32, which only a very large StackUp produces, the fill is left as it is.
        if (Stack > 32)
        {
            return;
        }
        if (Stack == 11 || Stack == 22)
        {
            StackFill.fillAmount = 0;
        }

        // The fraction is the progress within the current 11-step tier. For example, Stack 27
        // gives 5/11 ≈ 0.45, Stack 22 gives 1, and Stack 11 gives 1.
        if (Stack > 22)
        {
            StackFill.fillAmount = (float)(Stack - 22) / 11;
        }
        else if (Stack > 11)
        {
            StackFill.fillAmount = (float)(Stack - 11) / 11;
        }
        else
        {
            StackFill.fillAmount = (float)Stack / 11;
        }
    }

    private void PutParticles()
    {
        // Skips if a pulse is still running, so rapid tier changes don't stack scaling. Each pulse
        // grows to 1.3 and back in 0.1 s per leg.
        if (!LeanTween.isTweening(StackTweenId))
        {
            StackTweenId = LeanTween.scale(StackObject.rectTransform, new Vector3(1.3f, 1.3f, 1.3f), 0.1f).setRepeat(2).setLoopPingPong().id;
            LeanTween.scale(StackFill.rectTransform, new Vector3(1.3f, 1.3f, 1.3f), 0.1f).setRepeat(2).setLoopPingPong();
        }
    }

    public void AutoStack()
    {
        // First effect after 10 s, then one every 6 s. One effect lasts 3.8 s in total
        // (0.4+0.8+0.6+1 here plus 1 in HideFire), so these alone do not overlap.
        InvokeRepeating("AutoStack2", 10f, 6f);
    }

    private void AutoStack2()
    {
        StartCoroutine(ActivateEffect(true));
    }

    /// <summary>
    /// Lucky effects skip the opening pulse and leave the meter sprites alone.
    /// </summary>
    public void LuckyStack()
    {
        if (!burning)
            StartCoroutine(ActivateEffect(true));
        else
            StartCoroutine(WaitForBurnEnd(true));
    }

    private IEnumerator WaitForBurnEnd(bool b)
    {
        // Waiters run one at a time. ActivateEffect sets burning before its first yield, so a
        // second waiter resuming in the same frame sees it and keeps waiting.
        while (burning)
        {
            yield return new WaitForSeconds(.5f);
        }
        StartCoroutine(ActivateEffect(b));
    }

    private IEnumerator ActivateEffect(bool Lucky)
    {
        // Set before the first yield, so callers checking burning in this same frame already see
        // it.
        burning = true;
        FireParent.SetActive(true);
        FireAnim.SetTrigger("FireUp");
        if (!Lucky)
        {
            PutParticles();
        }

        yield return new WaitForSeconds(.4f);
        Part1.SetActive(true);
        Part2.SetActive(true);
        Part3.SetActive(true);
        StackAudio.Play();

        yield return new WaitForSeconds(.8f);

        // After the game ends the visuals still play, but no tiles are touched.
        if (!ObstacleBehavior.GameEnded)
        {
            // RaycastAll returns hits in no guaranteed order. Each tile is handled on its own, so
            // the order does not matter here.
            RaycastHit[] pathway = Physics.RaycastAll(LineKiller, Vector3.right, 6f, StackLayers);
            foreach (var point in pathway)
            {
                if (point.transform.gameObject != null)
                {
                    var KillTile = true;
                    var CurObj = point.transform.gameObject;
                    var Comp = CurObj.GetComponent<letterProperties>();
                    // Ice at level 2 cracks to 1 and the tile survives. Original ice at any other
                    // level goes through KillOriginalIce and the tile is killed as well.
                    if (Comp.OriginalIce)
                    {
                        if (Comp.Ice == 2)
                        {
                            KillTile = false;
                            Comp.Ice--;
                            if (Comp.IsVowel)
                            {
                                // The visible child sprite and previousSprite both get the crack
                                // sprite, keeping them in step.
                                CurObj.GetComponent<touchController>().ChildSprite.GetComponent<SpriteRenderer>().sprite = CurObj.GetComponent<changeTileset>().IceVowelCrack;
                                CurObj.GetComponent<touchController>().previousSprite = CurObj.GetComponent<changeTileset>().IceVowelCrack;
                            }
                            else
                            {
                                CurObj.GetComponent<touchController>().ChildSprite.GetComponent<SpriteRenderer>().sprite = CurObj.GetComponent<changeTileset>().IceConsCrack;
                                CurObj.GetComponent<touchController>().previousSprite = CurObj.GetComponent<changeTileset>().IceConsCrack;
                            }
                        }
                        else
                        {
                            CurObj.GetComponent<ObstacleBehavior>().KillOriginalIce();
                        }
                    }
                    else if (Comp.Ice == 2)
                    {
                        KillTile = false;
                        Comp.Ice--;
                        if (Comp.IsVowel)
                        {
                            CurObj.GetComponent<touchController>().ChildSprite.GetComponent<SpriteRenderer>().sprite = CurObj.GetComponent<changeTileset>().IceVowelCrack;
                            CurObj.GetComponent<touchController>().previousSprite = CurObj.GetComponent<changeTileset>().IceVowelCrack;
                        }
                        else
                        {
                            CurObj.GetComponent<touchController>().ChildSprite.GetComponent<SpriteRenderer>().sprite = CurObj.GetComponent<changeTileset>().IceConsCrack;
                            CurObj.GetComponent<touchController>().previousSprite = CurObj.GetComponent<changeTileset>().IceConsCrack;
                        }
                    }
                    else if (Comp.Ice == 1)
                    {
                        // Non-original ice at level 1 is unjointed and the tile is then killed.
                        CurObj.GetComponent<ObstacleBehavior>().DeJoint();
                    }
                    else if (Comp.IsBig)
                    {
                        // Big tiles drop to the next health step and survive, unless health was 4
                        // or less. For example, 12 becomes 11, 9 becomes 8, 5 becomes 4, and 4
                        // becomes 0 and the tile is killed.
                        int val = Comp.BigHealth;
                        if (val > 11)
                        {
                            val = 11;
                            KillTile = false;
                        }
                        else if (val > 8)
                        {
                            val = 8;
                            KillTile = false;
                        }
                        else if (val > 4)
                        {
                            val = 4;
                            KillTile = false;
                        }
                        else
                        {
                            val = 0;
                        }

                        Comp.BigHealth = val;
                        CurObj.GetComponent<ObstacleBehavior>().BigBehavior();
                    }
                    else if (Comp.IsSummon)
                    {
                        // Summons take no damage from the fire.
                        KillTile = false;
                    }
                    if (KillTile)
                    {
                        CurObj.GetComponent<touchController>().KillTile(8);
                    }
                }
            }
            // The score refreshes once, after every hit tile is processed.
            SelectedC.UpdateScoreNoAnim();
        }

        yield return new WaitForSeconds(.6f);

        // Restores the meter sprites that the 33 trigger replaced. Stack may have changed during
        // the 1.8 s since then.
        if (!Lucky)
        {
            if (Stack > 21)
            {
                StackObject.sprite = Fire03;
                StackFill.sprite = FullFire;
            }
            else if (Stack > 10)
            {
                StackObject.sprite = Fire02;
                StackFill.sprite = Fill02;
            }
            else
            {
                StackObject.sprite = Fire01;
                StackFill.sprite = Fill01;
            }
        }

        yield return new WaitForSeconds(1f);
        Part1.SetActive(false);
        Part2.SetActive(false);
        Part3.SetActive(false);
        // burning stays true until HideFire finishes 1 s later, so queued effects start only after
        // the fire is hidden.
        StartCoroutine(HideFire());
    }

    private IEnumerator HideFire()
    {
        yield return new WaitForSeconds(1f);
        FireParent.SetActive(false);
        burning = false;
    }
}
