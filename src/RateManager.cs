/*
 * Survives scene loads and, unless a "GameRated" key exists, waits a random 180 to 360 seconds
 * before asking GameManager to show the rate panel, retrying every 30 seconds while none exists.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RateManager : MonoBehaviour
{

    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    void Start()
    {
        if (!PlayerPrefs.HasKey("GameRated"))
        {
            Invoke("Rate", Random.Range(180f, 360f));
        }
    }

    void Rate()
    {
        if (GameObject.FindObjectOfType<GameManager>() != null)
            GameObject.FindObjectOfType<GameManager>().ShowRatePanel();
        else
            Invoke("Rate", 30f);
    }
}
