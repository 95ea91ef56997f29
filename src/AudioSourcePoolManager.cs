/*
 * Creates 20 child GameObjects, each with an AudioSource, when the first instance wakes. It hands
 * them out round robin so that overlapping sounds each play on their own source.
 */
using UnityEngine;

public class AudioSourcePoolManager : MonoBehaviour
{
    const int audioSourceAmount = 20;
    AudioSource[] audioSources = new AudioSource[audioSourceAmount];
    int currentAudioSource;

    public static AudioSourcePoolManager Instance { get; private set; }

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;

        StartPool();
    }

    void StartPool()
    {
        for (int i = 0; i < audioSourceAmount; i++)
        {
            GameObject go = new GameObject("audio pool " + i);
            go.transform.SetParent(transform);
            audioSources[i] = go.AddComponent<AudioSource>();
        }
    }

    public AudioSource Next()
    {
        // The index goes up before use, so the first call returns source 1 and the twentieth call
        // wraps round to source 0.
        currentAudioSource++;
        if (currentAudioSource >= audioSourceAmount)
        {
            currentAudioSource = 0;
        }
        return audioSources[currentAudioSource];
    }
}
