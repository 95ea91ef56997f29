/*
 * Plays one-shot interface sounds and one looping battle clip. Each clip goes through PlayClip,
 * which skips everything while AudioManager's static soundMuted flag is set. Otherwise it takes
 * the next pooled AudioSource and sets its volume, pitch, clip and loop before playing. The battle
 * loop keeps its pooled source so that StopBattleLoopClip can stop it later.
 */
using UnityEngine;

public class SfxManager : MonoBehaviour
{
    public static SfxManager Instance { get; private set; }

    public AudioClip guiTouchClip;
    public AudioClip guiErrorClip;
    public AudioClip guiIslandUnlockClip;
    public AudioClip dailyGiftClip;
    public AudioClip battleLoop;

    [Range(0f, 2f)]
    public float guiTouchVolume = 1f;

    [Range(0f, 2f)]
    public float guiErrorVolume = 1f;

    [Range(0f, 2f)]
    public float guiIslandUnlockVolume = 1f;

    [Range(0f, 2f)]
    public float dailyGiftVolume = 1f;

    [Range(0f, 2f)]
    public float battleLoopVolume = 1f;

    AudioSource currentAudioSource;
    AudioSource battleLoopAudioSource;

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
    }

    public void PlayGUITouch()
    {
        // Touch sounds get a random pitch from 0.9 to 1.1, so repeated taps do not sound
        // identical.
        this.PlayClip(guiTouchClip, false, guiTouchVolume, Random.Range(0.9f, 1.1f));
    }

    public void PlayGUIError()
    {
        this.PlayClip(guiErrorClip, false, guiErrorVolume);
    }

    public void PlayGUIIslandUnlock()
    {
        this.PlayClip(guiIslandUnlockClip, false, guiIslandUnlockVolume);
    }

    public void PlayDailyGift()
    {
        this.PlayClip(dailyGiftClip, false, dailyGiftVolume);
    }

    public void PlayBattleLoop()
    {
        // Reads the saved PlayerPrefs flag instead of the static copy, and when it is muted the
        // stored loop source is left unchanged.
        if (!AudioManager.instance.IsSoundMuted())
        {
            this.PlayClip(battleLoop, true, battleLoopVolume);
            // PlayClip has just set currentAudioSource, so this keeps the pooled source that is
            // playing the loop.
            battleLoopAudioSource = currentAudioSource;
        }
    }

    public void StopBattleLoopClip()
    {
        // PlayBattleLoop starts no loop while sound is muted, so there may be none to stop.
        if (battleLoopAudioSource != null)
        {
            battleLoopAudioSource.Stop();
        }
    }

    void PlayClip(AudioClip clip, bool loop, float volume = 1f, float pitch = 1f)
    {
        // The static flag is refreshed by AudioManager.MuteSound, so muting affects only clips
        // started afterwards, not ones already playing.
        if (AudioManager.soundMuted)
        {
            return;
        }

        currentAudioSource = AudioSourcePoolManager.Instance.Next();
        currentAudioSource.volume = volume;
        currentAudioSource.pitch = pitch;
        currentAudioSource.clip = clip;
        currentAudioSource.loop = loop;
        currentAudioSource.Play();
    }   
}
