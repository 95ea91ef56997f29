/*
 * Keeps one music player that switches its AudioSource between the main and menu themes and saves
 * the music and sound mute flags in PlayerPrefs as 1 or 0. Awake reapplies both saved flags and
 * copies them into static fields that other code reads; the effects player checks soundMuted
 * before each clip. Muting music pauses the source, and unmuting either resumes a paused clip or,
 * outside build index 0, starts the main theme.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AudioManager : MonoBehaviour {

    public static AudioManager instance = null;

    public AudioClip mainThemeMusic;
    public AudioClip mainMenuThemeMusic;

    [Range(0f, 2f)]
    public float musicVolume = 1f;

    [Range(0f, 2f)]
    public float menuMusicVolume = 1f;

    private AudioSource musicAudioSource;

    private const string musicmutedKey = "musicmuted";
    private const string soundmutedKey = "soundmuted";

    public static bool soundMuted;
    public static bool musicMuted;

    // Use this for initialization
    private void Awake ()
    {
        // A second copy destroys its GameObject and returns before touching audio, so only the
        // first copy keeps the static reference.
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this.gameObject);
            return;
        }

        // Requires an AudioSource on this GameObject, and every method here drives that one
        // source.
        musicAudioSource = this.GetComponent<AudioSource>();
        musicAudioSource.volume = 1f;        

        this.MuteSound(IsSoundMuted());
        this.MuteMusic(IsMusicMuted());
    }

    public void PlayMusic()
    {
        musicAudioSource.clip = mainThemeMusic;
        musicAudioSource.loop = true;
        musicAudioSource.volume = 0.5f;

        // While muted, the clip is still assigned but left silent and not started.
        if (musicMuted)
        {
            musicAudioSource.volume = 0;
            return;
        }
        if (!musicAudioSource.isPlaying)
        {
            musicAudioSource.Play();
        }
    }

    public void PlayMenuMusic()
    {
        musicAudioSource.clip = mainMenuThemeMusic;
        musicAudioSource.loop = true;
        musicAudioSource.volume = 0.5f;

        if (musicMuted)
        {            
            musicAudioSource.volume = 0;
            return;
        }
        if(!musicAudioSource.isPlaying)
        {
            musicAudioSource.Play();
        }
    }

    public void StopMusic()
    {       
        if (musicMuted)
        {
            musicAudioSource.volume = 0;
            return;
        }
    }

    public void MuteSound(bool value)
    {
        PlayerPrefs.SetInt(soundmutedKey, value ? 1 : 0);
        soundMuted = IsSoundMuted();
    }

    public bool IsSoundMuted()
    {
        // A missing key reads as 0, so sound counts as unmuted until a value is saved.
        return PlayerPrefs.GetInt(soundmutedKey) > 0 ? true : false;
    }

    public void MuteMusic(bool value)
    {
        PlayerPrefs.SetInt(musicmutedKey, value ? 1 : 0);
        musicMuted = IsMusicMuted();

        if (musicMuted)
        {
            StopAllCoroutines();
            musicAudioSource.Pause();
        }
        else
        {
            StopAllCoroutines();

            // A nonzero time means a clip was paused partway through, and zero means nothing has
            // started playing yet.
            if (musicAudioSource.time != 0)
            {
                // A play call made while muted left the volume at 0.
                musicAudioSource.volume = 0.5f;
                musicAudioSource.UnPause();
            }
            else if (SceneManager.GetActiveScene().buildIndex != 0)
            {
                this.PlayMusic();
            }
        }
    }

    public bool IsMusicMuted()
    {
        return PlayerPrefs.GetInt(musicmutedKey) > 0 ? true : false;
    }
}
