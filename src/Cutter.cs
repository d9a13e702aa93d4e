/*
 * Runs a two-blade cutting animation. Cutting repeats CloseOpen, which tweens both blades between
 * their closed and open local positions three times and starts the audio on the first pass. The
 * repeat is cancelled after the third pass. TurnLight separately plays the child light animation.
 */
using UnityEngine;

public class Cutter : MonoBehaviour
{
    public Transform upperBlade, lowerBlade;
    public Animation lightAnim;
    public AudioClip CutterBladesClip, CutterLightsClip;
    private Vector3 upperOriginal = new Vector3(0f, 220f, 0f);
    private Vector3 lowerOriginal = new Vector3(0f, -220f, 0f);
    private Vector3 upperOpen = new Vector3(0f, 600f, 0f);
    private Vector3 lowerOpen = new Vector3(0f, -600f, 0f);
    private float animTimer;
    public int onTimes;
    public bool cutting, CanStartAnim;
    void Awake()
	{
		// Awake overwrites any inspector references with children 0, 1 and 2, so the blades and
		// the light must keep that child order.
		upperBlade = transform.GetChild(0);
		lowerBlade = transform.GetChild(1);
		lightAnim = transform.GetChild(2).GetComponent<Animation>();
	}
	public void Cutting()
	{
		// At a time scale of 1 the calls come 0.25 s apart, longer than each 0.1 s blade tween.
		// onTimes goes 2, 1, 0: even values open the blades and odd values close them. The
		// sequence is therefore open, close, open, and then -1 cancels the repeat.
		animTimer = Time.timeScale / 4f;
		onTimes=2;
        cutting = true;
		InvokeRepeating("CloseOpen", 0f, animTimer );
	}

	void CloseOpen()
	{
    	LeanTween.moveLocal(upperBlade.gameObject, (onTimes % 2 == 0 ? upperOpen : upperOriginal), 0.1f).setEase(onTimes % 2 == 0 ? LeanTweenType.easeOutSine : LeanTweenType.easeInSine).setOnStart(()=>StartSFX()).setOnComplete(()=>StopSFX());
        LeanTween.moveLocal(lowerBlade.gameObject, (onTimes % 2 == 0 ? lowerOpen : lowerOriginal), 0.1f).setEase(onTimes % 2 == 0 ? LeanTweenType.easeOutSine : LeanTweenType.easeInSine);
		StartSFX();
		onTimes--;
        if (onTimes < 0) {
            StopAnim();
        }

	}
    private void StopAnim()
	{
		CancelInvoke ("CloseOpen");
		cutting = false;
	}

	public void TurnLight()
	{
		lightAnim.Play();
	}

    /// <summary>
    /// Both clips start only while onTimes is still 2, which is the first pass.
    /// </summary>
    private void StartSFX ()
    {
        if (onTimes == 2) {
            AudioManager.Instance.StartSingleAudio(CutterBladesClip);
            AudioManager.Instance.StartSingleAudio(CutterLightsClip);
        }
    }

    /// <summary>
    /// With the timing above, this runs after CloseOpen has decremented onTimes. A value of 1 stops
    /// the lights clip, -1 stops the blades clip, and 0 does nothing.
    /// </summary>
    private void StopSFX ()
    {
        if (onTimes > 0) {
            AudioManager.Instance.StopSingleAudio(CutterLightsClip);
        } else if (onTimes < 0) {
            AudioManager.Instance.StopSingleAudio(CutterBladesClip);
        }
    }
}
