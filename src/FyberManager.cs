using UnityEngine;
using FyberPlugin;

/// <summary>
/// Shows interstitial ads: ShowInterstitial requests one, and it starts when it is available.
/// </summary>
public class FyberManager : MonoBehaviour
{
    void OnEnable()
    {
        FyberCallback.AdAvailable += OnAdAvailable;
    }

    void OnDisable()
    {
        FyberCallback.AdAvailable -= OnAdAvailable;
    }

    void OnAdAvailable(Ad ad)
    {
        if (ad.AdFormat == AdFormat.INTERSTITIAL)
        {
            ad.Start();
        }
    }

    public void ShowInterstitial()
    {
        InterstitialRequester.Create().Request();
    }
}
