// Stand-in for the ad network component (AdfurikunMastor) that GameManager takes from its own object:
// there is no ad service, so it always has a video ready, "plays" what it is asked to by printing it,
// and reports a reward video as watched to the end.
using UnityEngine;

public class AdfurikunMastor : MonoBehaviour
{
    public bool IsPreparedMovieReward() => true;

    public void PlayMovieReward(System.Action<bool> callback)
    {
        Host.Print("ad: reward video watched to the end");
        callback?.Invoke(true);
    }

    public void ShowInterstitial() => Host.Print("ad: interstitial");
    public void PlayMovieInterstitial() => Host.Print("ad: video interstitial");
}
