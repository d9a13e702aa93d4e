/*
 * Plays the game's music and sound effects through one persistent instance reached via Instance.
 * Each request goes to one of four AudioSources, and an exposed mixer parameter named LowpassCut
 * is adjusted as needed. Stored PlayerPrefs flags mute the music or all effect sources at start,
 * and MuteMusic and MuteSfx change the same mute flags at run time. Several methods fall back from
 * one source to another when the first is busy, and they drop the clip when both are playing.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioManager : MonoBehaviour
{
    // Singleton
    public static AudioManager Instance = null;

    public AudioSource Beat;
    public AudioSource Effect;
    public AudioSource Effect2;
    public AudioSource Effect3;
    public AudioSource Collision;
    public AudioClip Touch;
    public AudioClip SpyYawnAudio;

    public AudioClip PopIn;
    public AudioClip PopOut;

    public AudioMixer Mixer;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }

        // Both flags default to 1 when never saved, so only a stored 0 mutes.
        if (PlayerPrefs.GetInt("musicMode", 1) == 0)
            Beat.mute = true;

        if (PlayerPrefs.GetInt("sfxMode", 1) == 0)
        {
            Effect.mute = true;
            Effect2.mute = true;
            Effect3.mute = true;
            Collision.mute = true;
        }

        Mixer.SetFloat("LowpassCut", 1200);
    }

    public void MuteMusic(bool mute)
    {
        Beat.mute = mute;
    }

    public void MuteSfx(bool mute)
    {
        Effect.mute = mute;
        Effect2.mute = mute;
        Effect3.mute = mute;
        Collision.mute = mute;

        // In the scene named singleplayerGame, the gameConstructor on the main camera is also told
        // the new sfx state.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("singleplayerGame"))
            Camera.main.GetComponent<gameConstructor>().OnMute(mute);
    }

    public void AudioTouch()
    {
        Effect3.clip = Touch;
        Effect3.Play();
    }

    /// <summary>
    /// With OnlyIfNoOtherAFX true, the touch clip is skipped while Effect or Effect3 is playing, so
    /// it never interrupts another effect. With false, it restarts Effect3 at once.
    /// </summary>
    public void AudioTouch(bool OnlyIfNoOtherAFX)
    {
        if (OnlyIfNoOtherAFX)
        {
            if (!Effect.isPlaying && !Effect3.isPlaying)
            {
                Effect3.clip = Touch;
                Effect3.Play();
            }
        }
        else
        {
            Effect3.clip = Touch;
            Effect3.Play();
        }
    }

    /// <summary>
    /// Tries Effect3 first and Effect2 second; if both are busy, the pop sound is not played at
    /// all.
    /// </summary>
    public void PopupIn()
    {
        if (!Effect3.isPlaying)
        {
            Effect3.clip = PopIn;
            Effect3.Play();
        }
        else if (!Effect2.isPlaying)
        {
            Effect2.clip = PopIn;
            Effect2.Play();
        }
    }

    public void PopupOut()
    {
        if (!Effect3.isPlaying)
        {
            Effect3.clip = PopOut;
            Effect3.Play();
        }
        else if (!Effect2.isPlaying)
        {
            Effect2.clip = PopOut;
            Effect2.Play();
        }
    }

    public void ChangeMain(AudioClip Audio)
    {

    }

    public void PlaySingle(AudioClip Audio)
    {
        Effect.clip = Audio;
        Effect.Play();
    }

    public void PlayEffect2(AudioClip Audio)
    {
        Effect2.clip = Audio;
        Effect2.Play();
    }

    /// <summary>
    /// With overrideAudio false, the clip only starts when Effect2 is idle; with true, it replaces
    /// whatever Effect2 is playing.
    /// </summary>
    public void PlayEffect2(AudioClip Audio, bool overrideAudio)
    {
        if (!overrideAudio)
        {
            if(!Effect2.isPlaying)
            {
                Effect2.clip = Audio;
                Effect2.Play();
            }
        }
        else
        {
            Effect2.clip = Audio;
            Effect2.Play();
        }
    }

    public void Collide(AudioClip Audio)
    {
        Collision.clip = Audio;
        Collision.Play();
    }

    public void SpyYawn()
    {
        Effect3.clip = SpyYawnAudio;
        Effect3.Play();
    }

    public void PlayEffect3(AudioClip Audio)
    {
        Effect3.clip = Audio;
        Effect3.Play();
    }

    public void StartSingleAudio(AudioClip Audio)
    {
        if (!Effect.isPlaying)
        {
            Effect.clip = Audio;
            Effect.Play();
        }
        else if (!Effect2.isPlaying)
        {
            Effect2.clip = Audio;
            Effect2.Play();
        }
    }

    /// <summary>
    /// Stops at most one source. Effect is checked first, so if both hold the same clip, only
    /// Effect stops.
    /// </summary>
    public void StopSingleAudio(AudioClip Audio)
    {
        if (Effect.clip == Audio)
            Effect.Stop();
        else if (Effect2.clip == Audio)
            Effect2.Stop();
    }

    public void LowPassOff()
    {
        Mixer.SetFloat("LowpassCut", 22000);
    }

    public void LowPassOn()
    {
        Mixer.SetFloat("LowpassCut", 1200);
    }

    /// <summary>
    /// Starts LowPass as a coroutine by name, so it can also be stopped by that name.
    /// </summary>
    public void GetLowPass(AudioClip A)
    {
        StartCoroutine("LowPass", A);
    }

    /// <summary>
    /// Drops the cutoff to 500 and waits 0.3 s, then plays the clip on Effect2. One second later it
    /// sets 1500, a value different from both LowPassOn and LowPassOff.
    /// </summary>
    System.Collections.IEnumerator LowPass(AudioClip A)
    {
        Mixer.SetFloat("LowpassCut", 500);
        yield return new WaitForSeconds(0.3f);
        Effect2.clip = A;
        Effect2.Play();
        yield return new WaitForSeconds(1f);
        Mixer.SetFloat("LowpassCut", 1500);
    }
}
