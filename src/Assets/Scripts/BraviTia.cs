/*
 * Plays the startup logo animation, then signs the player in and loads the tutorial or the title
 * screen. Start waits 0.2 s and marks a first session if the FirstRun key is absent. The panel
 * then fades out and, after 0.8 s, a ticking bomb loop runs: each AnimateLogo pass shortens
 * AnimTime and pulses the bomb, and ResizeBomb's tween starts the next pass. The fourth pass
 * explodes the bomb, and PutIso swaps its sprite and shakes the camera. The fade-out's completion
 * callback then starts sign-in and the scene load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class BraviTiaIntro : MonoBehaviour
{
  public GameObject Logo;
  public GameObject Bomb;
  public GameObject Exp;
  public GameObject Letter;
  public RectTransform FadePanel;
  public Sprite RedBomb;
  public Sprite BlackBomb;
  public Sprite MumIso;
  public AudioClip BombTick;
  public AudioClip BombBoom;

  private AsyncOperation async;
  private float FadeTime = 0.5f;
  /// <summary>
  /// Starting pulse time. AnimateLogo multiplies it by 0.7 on each pass, so the passes wait 0.28,
  /// 0.196, 0.137 and 0.096 s.
  /// </summary>
  private float AnimTime = 0.4f;
  private bool isFirstSession;
  private int AnimLoop;

  void Start ()
  {
    StartCoroutine (WaitForTitlescreen ());
  }

  IEnumerator WaitForTitlescreen()
  {
    // FirstRun is only written at the end of AttemptSignin, so a launch that quits before then
    // counts as a first session again.
    if (!PlayerPrefs.HasKey ("FirstRun")) {
      isFirstSession = true;
      DataControl.Instance.FirstTimeRun ();
    }
    yield return new WaitForSeconds (0.2f);
    StartIntro ();
  }

  void StartIntro()
  {
    StartCoroutine (AnimateLogoCo ());
    LeanTween.alpha (FadePanel, 0f, 0.7f).setEase (LeanTweenType.easeInCubic);
  }

  IEnumerator AttemptSignin()
  {
    yield return new WaitForSeconds (0.1f);
    // The first attempt ever uses the interactive sign-in, and every later launch tries the silent
    // one.
    if (!PlayerPrefs.HasKey ("FirstSignIn")) {
      PlayerPrefs.SetInt ("FirstSignIn", 1);
      MultiplayerController.Instance.SocialSignIn (null);
    } else {
      MultiplayerController.Instance.TrySilentSignIn ();
    }
    yield return new WaitForSeconds (0.1f);
    if (isFirstSession) {
      PlayerPrefs.SetInt ("FirstRun", 1);
      Analytics.CustomEvent ("PlayerProgress", new Dictionary<string, object> {
                { "progress", 1 }});
      SceneManager.LoadScene ("Tutorial");
    } else {
      SceneManager.LoadScene("titlescreen"); 
    }
  }

  IEnumerator AnimateLogoCo()
  {
    yield return new WaitForSeconds (0.8f);
    StartCoroutine (AnimateLogo());
  }

  IEnumerator AnimateLogo()
  {
    AnimLoop++;
    AnimTime = AnimTime * 0.7f;
    yield return new WaitForSeconds (AnimTime);

    // On passes 1 to 3 the bomb ticks and shrinks to 0.9, and ResizeBomb then starts the next
    // pass, so the ticks come faster each time.
    if (AnimLoop < 4) {
      StartCoroutine (ChangeSprite (true));
       LeanTween.scale (Bomb, new Vector3 (0.9f, 0.9f, 0.9f), AnimTime / 2f).setEase (LeanTweenType.easeOutCubic).setOnComplete (ResizeBomb);
      AudioManager.Instance.PlaySingle (BombTick);
    } else if(AnimLoop == 4) {
      Exp.SetActive (true);
        LeanTween.scale (Bomb, new Vector3 (1f, 1f, 1f), 0.1f).setEase (LeanTweenType.easeOutCubic).setOnComplete (PlayBoom);
        // The 0.1 s delay lets the grow tween finish first, so the bomb swells to 1, then
        // collapses to 0.2 and calls PutIso.
        LeanTween.scale (Bomb, new Vector3 (0.2f, 0.2f, 0.2f), 0.1f).setEase (LeanTweenType.easeOutCubic).setOnComplete (PutIso).setDelay(0.1f);
    }
  }

  void PlayBoom()
  {
    AudioManager.Instance.PlaySingle (BombBoom);
  }

  IEnumerator ChangeSprite(bool red)
  {
    // The short wait makes the sprite change land just after the scale tween has started.
    yield return new WaitForSeconds (0.03f);
    if (red) {
      Bomb.GetComponent<SpriteRenderer> ().sprite = RedBomb;
    } else {
      Bomb.GetComponent<SpriteRenderer> ().sprite = BlackBomb;
    }
  }

  void ResizeBomb()
  {
    LeanTween.scale (Bomb, new Vector3 (0.8f, 0.8f, 0.8f), AnimTime / 2f);
    StartCoroutine (AnimateLogo ());
    StartCoroutine (ChangeSprite (false));
  }

  void PutIso()
  {
    Letter.SetActive (false);
    StartCoroutine (Shake (0.2f));
    Bomb.GetComponent<SpriteRenderer> ().sprite = MumIso;
    LeanTween.scale (Bomb, new Vector3 (1f, 1f, 1f), 0.1f);
    LeanTween.alpha (Logo, 0f, 0.2f).setDelay(1f);
    LeanTween.alpha (Bomb, 0f, 0.2f).setDelay(1f).setOnComplete(LoadMain);
  }

  void LoadMain()
  {
    StartCoroutine (AttemptSignin ());
  }

  IEnumerator Shake (float duration) 
  {

    float elapsed = 0.0f;

    float magnitude = 0.26f;

    Vector3 originalCamPos = Camera.main.transform.position;

    while (elapsed < duration) {

      elapsed += Time.deltaTime;          

      float percentComplete = elapsed / duration;         
      // The damper holds at 0.9 for the first three quarters of the shake, then falls linearly to
      // 0. At 87.5% complete, 4*0.875-3 = 0.5, which gives 0.45.
      float damper = (1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f)) * 0.9f;

      // map value to [-1, 1]
      float x = Random.value * 2.0f - 1.0f;
      float y = Random.value * 2.0f - 1.0f;
      x *= magnitude * damper;
      y *= magnitude * damper;

      // The camera is placed around x = 0, y = 0 rather than offset from its old x and y. The
      // original position is restored after the loop.
      Camera.main.transform.position = new Vector3(x, y, originalCamPos.z);
      Camera.main.transform.rotation = Quaternion.Euler (0f, 0f, x * 10f);
      yield return null;
      yield return null;
    }

    Camera.main.transform.position = originalCamPos;
    Camera.main.transform.rotation = new Quaternion (0f, 0f, 0f, 0f);
  }
}
