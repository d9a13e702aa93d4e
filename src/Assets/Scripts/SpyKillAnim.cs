/*
 * Destroys its object Delay seconds after Start. In Awake it copies the mute state of the
 * AudioManager's effect source onto its own audio source.
 */
using System.Collections;
using UnityEngine;

public class SpyKillAnim : MonoBehaviour
{
    public AudioSource SpyAudio;
    public float Delay;

    private void Awake()
    {
        SpyAudio.mute = AudioManager.Instance.Effect.mute;
    }

    // Use this for initialization
    private void Start()
    {
        StartCoroutine("kill");
    }

    private IEnumerator kill()
    {
        yield return new WaitForSeconds(Delay);
        Destroy(gameObject);
    }
}
