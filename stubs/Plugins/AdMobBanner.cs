// Stand-in for the AdMob banner-ad component (an ad service): no banner is fetched; ShowBanner counts
// as a banner that has loaded.
using UnityEngine;

public class AdMobBanner : MonoBehaviour
{
    public static AdMobBanner instance;

    public bool bannerLoaded { get; private set; }

    void Awake() { instance = this; }

    public void ShowBanner() { bannerLoaded = true; }

    /// <summary>No banner is drawn, so there is nothing to take off the screen.</summary>
    public void HideBanner() { }
}
