/*
 * Keeps the latest instance in a static field set in Awake, then in Start loads one interstitial
 * ad and one rewarded ad. ShowInterstitial shows a loaded interstitial and at once requests a
 * replacement. WatchVideoToContinue shows the rewarded ad, and earning its reward respawns the
 * player through GameController. A show with no loaded ad does nothing.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdmobController : MonoBehaviour
{
    public static string interstitialId = "ADMOB_ID_INTERSTITIAL";
    public static string rewardedVideoId = "ADMOB_ID_REWARDED_VIDEO";

    //--Singleton

    private static AdmobController instance;

    public static AdmobController Instance{
        get{
            return instance;
        }
    }

    private InterstitialAd interstitial;
    private RewardedAd rewardedVideo;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        RequestInterstitial();
        rewardedVideo = new RewardedAd(rewardedVideoId);
        rewardedVideo.OnUserEarnedReward += HandleUserEarnedReward;
        rewardedVideo.LoadAd(new AdRequest.Builder().Build());
    }

    private void RequestInterstitial(){
        interstitial = new InterstitialAd(interstitialId);
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    public void ShowInterstitial(){
        if(interstitial.IsLoaded()){
            interstitial.Show();
            // A shown interstitial can't be shown again, so a new one is built and loaded for the
            // next call.
            RequestInterstitial();
        }
    }

    public void WatchVideoToContinue(){
        if(rewardedVideo.IsLoaded()){
            rewardedVideo.Show();
        }
    }

    //xem hết video thì chơi tiếp tại checkpoint
    private void HandleUserEarnedReward(object sender, Reward args){
        GameController.Instance.RespawnPlayer();
    }
}
