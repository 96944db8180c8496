// Stand-in for the Google Mobile Ads SDK, which this machine lacks; it is not the SDK. An ad loads at
// once and prints when it is shown; a rewarded ad rewards the viewer when it is shown.
// Only the members the project calls.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build(){
                return new AdRequest();
            }
        }
    }

    public class Reward : EventArgs
    {
    }

    public class InterstitialAd
    {
        private string adUnitId;
        private bool loaded;

        public InterstitialAd(string adUnitId){
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request){
            loaded = true;
        }

        public bool IsLoaded(){
            return loaded;
        }

        public virtual void Show(){
            if(loaded){
                loaded = false;
                Console.WriteLine(GetType().Name + " shown: " + adUnitId);
            }
        }
    }

    public class RewardedAd : InterstitialAd
    {
        public event EventHandler<Reward> OnUserEarnedReward;

        public RewardedAd(string adUnitId) : base(adUnitId){
        }

        public override void Show(){
            bool shown = IsLoaded();
            base.Show();
            if(shown && OnUserEarnedReward != null){
                OnUserEarnedReward(this, new Reward());
            }
        }
    }
}
