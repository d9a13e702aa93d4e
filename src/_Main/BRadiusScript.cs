/*
 * Drives a growing radius centred on the world origin. DeathMarks opens a short window in which
 * each Touched call enlarges the radius. Meanwhile, repeated SetMarks calls find tiles inside that
 * radius and shake them. The last marks flash the sprite red before the repeating check stops
 * itself.
 */
using UnityEngine;

public class BRadiusScript : MonoBehaviour
{
    public float Radius;
    int MarkedTimes;
    int TweenId;
    Collider[] DeathObjs;
    gameConstructor GameC;
    Vector3 Scale = new Vector3(0.72f, 0.72f, 0.72f);
    public GameObject Mark;
    public GameObject MarkI;
    bool Change;
    bool Touchable;
    public Sprite Normal;
    public Sprite Red;
    public AudioClip Apear;
    public ParticleSystem Radial;

    // Use this for initialization
    void Start()
    {
        Radius = 0.1f;
        Normal = GetComponent<SpriteRenderer>().sprite;
        GameC = Camera.main.GetComponent<gameConstructor>();
    }

    /// <summary>
    /// The touch window opens 0.1 s after DeathMarks and closes 4.75 s later, at 4.85 s; any pulse
    /// tween still running is cancelled then.
    /// </summary>
    System.Collections.IEnumerator IsTouchable()
    {
        Radial.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        Touchable = true;

        yield return new WaitForSeconds(4.75f);

        if (LeanTween.isTweening(TweenId))
        {
            LeanTween.cancel(gameObject, TweenId, false);
        }

        Touchable = false;
        Radial.gameObject.SetActive(false);
    }

    public void Touched()
    {
        if (!Touchable)
            return;

        Radial.Emit(35);
        AudioManager.Instance.AudioTouch();

        // Growth slows once Radius reaches 2. From the starting 0.1, 21 touches give 1.99 and the
        // 22nd gives 2.08; after that, each touch adds 0.04.
        if (Radius < 2f)
            Radius += 0.09f;
        else
            Radius += 0.04f;

        // Change blocks a new pulse tween until ChangeReset clears it 0.11 s later, so rapid
        // touches still grow the radius but share one animation.
        if (!Change)
        {
            TweenId = LeanTween.scale(gameObject, Scale, 0.05f).setRepeat(2).setLoopPingPong().id;

            Change = true;
            StartCoroutine("ChangeReset");
        }
    }

    public void DeathMarks()
    {
        Radius = 0.1f;

        MarkedTimes = 0;
        
        // SetMarks first runs after 0.4 s and then every 0.5 s. It cancels itself on its ninth
        // run, at 4.4 s, just before the touch window closes.
        InvokeRepeating("SetMarks", 0.4f, 0.5f);
        StartCoroutine("IsTouchable");
        
        AudioManager.Instance.PlaySingle(Apear);
    }

    void SetMarks()
    {
        MarkedTimes++;

        // Runs seven, eight and nine each start a red flash.
        if (MarkedTimes > 6)
        {
            StartCoroutine("RedMark");
        }
        
        if (MarkedTimes == 9)
        {
            CancelInvoke("SetMarks");
        }

        // Only colliders on GameC.BoomMask are considered, and only those whose touchController
        // reports collided get shaken.
        DeathObjs = Physics.OverlapSphere(Vector3.zero, Radius, GameC.BoomMask);

        for(int i = 0; i < DeathObjs.Length; i++)
        {
            if (DeathObjs[i] && DeathObjs[i].GetComponent<touchController>().collided)
            {
                DeathObjs[i].GetComponent<touchController>().ShakeTile(1f);
            }
        }
    }

    System.Collections.IEnumerator RedMark()
    {
        yield return new WaitForSeconds(0.2f);

        GetComponent<SpriteRenderer>().sprite = Red;

        yield return new WaitForSeconds(0.2f);
        GetComponent<SpriteRenderer>().sprite = Normal;
    }

    System.Collections.IEnumerator ChangeReset()
    {
        yield return new WaitForSeconds(0.11f);
        Change = false;
    }
}
