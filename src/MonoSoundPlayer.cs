/*
 * Plays one-shot sound effects through a single AudioSource, each only while GameManager's
 * soundEnabled is on. Each method passes its own volume scale to PlayOneShot. Start supplies the
 * AudioSource, so play calls made before Start rely on the public audio field having been set in
 * the inspector.
 */
using UnityEngine;

public class MonoSoundPlayer : MonoBehaviour
{
    public AudioClip ballClickSound;
    public AudioClip successSound;
    public AudioClip levelSelectSound;
    public AudioClip snailShieldUsedSound;
    public AudioClip dailyGiftSound;
    public AudioClip zittyDisappearSound;
    public AudioClip timerUpSound;
    public AudioClip failSound;
    public AudioClip monsterLoading;
    public AudioClip levelOpenShake;
    public AudioClip levelOpenSound;
    public AudioSource audio;

    // Use this for initialization
    void Start()
    {
        // Reuses an AudioSource already on this object, or adds one so the play methods always
        // have a source after Start.
        audio = GetComponent<AudioSource>();
        if (audio == null)
            audio = this.gameObject.AddComponent<AudioSource>();
    }

    public void playBallClickSound()
    {
        if (GameManager.Instance.soundEnabled)
        {
            // The volume scale multiplies the source's volume; values above 1, like 1.5 here, make
            // this clip louder than the source setting.
            audio.PlayOneShot(ballClickSound, 1.5f);
        }
    }

    public void playSuccessSound()
    {
        if (GameManager.Instance.soundEnabled)
        {
            audio.PlayOneShot(successSound, 0.7f);
        }
    }

    public void playLevelOpenShake()
    {
        if (GameManager.Instance.soundEnabled)
        {
            audio.PlayOneShot(levelOpenShake, 0.7f);
        }
    }

    public void playFailSound()
    {
        if (GameManager.Instance.soundEnabled)
        {
            audio.PlayOneShot(failSound, 0.7f);
        }
    }

    public void playDisappearSound()
    {
        if (GameManager.Instance.soundEnabled)
        {
            audio.PlayOneShot(zittyDisappearSound, 1f);
        }
    }

    public void playTimerUpSound()
    {
        if (GameManager.Instance.soundEnabled)
        {
            audio.PlayOneShot(timerUpSound, 0.3f);
        }
    }

    public void pauseTimerUpSound()
    {
        if (GameManager.Instance.soundEnabled)
        {
            // Stop halts everything playing on this shared source, not just the timer sound; while
            // sound is disabled nothing is playing, so the gate changes nothing.
            audio.Stop();
        }
    }

    public void playLevelSelectSound()
    {
        // This is the only method that checks its clip for null before playing, so the select
        // sound may be left unassigned.
        if (GameManager.Instance.soundEnabled && levelSelectSound != null)
        {
            audio.PlayOneShot(levelSelectSound, 2.5f);
        }
    }

    public void playSnailShieldUsedSound()
    {
        if (GameManager.Instance.soundEnabled)
        {
            audio.PlayOneShot(snailShieldUsedSound, 2.5f);
        }
    }

    public void playLevelsOpenedSound()
    {
        if (GameManager.Instance.soundEnabled)
        {
            audio.PlayOneShot(levelOpenSound, 3.5f);
        }
    }

    public void playMonsterLoadingSound()
    {
        if (GameManager.Instance.soundEnabled)
        {
            audio.PlayOneShot(monsterLoading, 1f);
        }
    }

}
