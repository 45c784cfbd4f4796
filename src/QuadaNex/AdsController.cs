/*
 * Puts the Heyzap ad SDK and the Ketchapp promo behind one scene singleton. Start schedules SDK
 * setup and the promo request on delays. Interstitial and rewarded-video calls either show a ready
 * ad or fetch one. Display listeners switch game sound off while an ad plays, if it was on, and
 * back on afterwards when the saved setting allows. Banner reload, interstitials and the promo
 * request are skipped once no-ads is purchased. A rewarded video's result reaches the caller
 * through a stored callback.
 */
using UnityEngine;
using System.Collections;
using Heyzap;
using Sirenix.OdinInspector;

namespace QuadaNex
{
    public class AdsController : MonoSingleton<AdsController>
    {
        [SerializeField, InfoBox("Релизный пабликИД хейзапа")] private string _publisherIDRelease = "EMPTY";
        [SerializeField, InfoBox("Тестовый пабликИД хейзапа")] private string _publisherIDTest = "EMPTY";
        private string _publisherID;
        
        public delegate void Callback(bool reward);
        /// <summary>
        /// Held from ShowVideoReward until ResultVideoReward uses it. A second ShowVideoReward
        /// before a result replaces the earlier callback, which then never runs.
        /// </summary>
        private Callback _callback;

        private string _titleAdsNoAvailable;
        private string _messageAdsNoAvailable;
        private HZBannerShowOptions _showOptions;
        
        private float xPosKetchappSquare;
        private float yPosKetchappSquare;

        #region Auxiliary_Methods

        private void Start()
        {
            _titleAdsNoAvailable = string.Empty;
            _messageAdsNoAvailable = "ADS NO AVAILABLE";
            GetSquarePosition();
            // SDK setup runs 0.5 s after Start and the promo request 1.5 s after Start. Both are
            // invoked by method name, so renaming either method breaks the string.
            Invoke("InitHeyzapAds", 0.5f);
            Invoke("KetchappInitialize", 1.5f);
        }

        public void InitHeyzapAds()
        {
            _showOptions = new HZBannerShowOptions();
            _showOptions.Position = HZBannerShowOptions.POSITION_BOTTOM;

            // The publisher ID is chosen from GameController's test flag, so
            // GameController.Instance must exist when this runs.
            if (!GameController.Instance._testBuild)
                _publisherID = _publisherIDRelease;
            else
                _publisherID = _publisherIDTest;

            HeyzapAds.Start(_publisherID, HeyzapAds.FLAG_NO_OPTIONS);

            HZInterstitialAd.SetDisplayListener(InterstitialListener);

            // A rewarded video is fetched during setup so one may be ready before the first
            // ShowVideoReward.
            HZIncentivizedAd.Fetch();
            HZIncentivizedAd.SetDisplayListener(IncentivizedListener);
        }

        public void KetchappInitialize()
        {
            if (!IAPController.NoAdsPurchased)
                KetchappPromo.RequestKetchappPromo();
        }

        public void MediationTest()
        {
            HeyzapAds.ShowMediationTestSuite();
        }

        #endregion

        #region Ketchapp methods

        public void KetchappSquareShow()
        {
            Debug.Log("[KetchappSquareShow] Pos" + xPosKetchappSquare + "  " + yPosKetchappSquare);
            KetchappPromo.ShowKetchappSquare(xPosKetchappSquare, yPosKetchappSquare);
        }

        public void KetchappSquareHide()
        {
            KetchappPromo.RemoveKetchappSquare();
        }

        void GetSquarePosition()
        {
        }

        #endregion

        #region Wrapper_Methods

        public void ReloadBanners()
        {
            // Stopping by name first keeps a single reload running. A second call within the
            // second restarts the one-second wait.
            StopCoroutine("ReloadBannersCoroutine");
            StartCoroutine("ReloadBannersCoroutine");
        }

        IEnumerator ReloadBannersCoroutine()
        {
            HZBannerAd.Destroy();

            yield return new WaitForSeconds(1f);

            // The check comes after the wait, so a purchase made during that second still keeps
            // the banner off.
            if (!IAPController.NoAdsPurchased)
                HZBannerAd.ShowWithOptions(_showOptions);
        }

        public void OnNoAds()
        {
            HZBannerAd.Destroy();
        }

        public void ShowInterstitial()
        {
            if (!IAPController.NoAdsPurchased)
            {
                Debug.Log("[HZInterstitialAd.Show()] " + HZInterstitialAd.IsAvailable());

                if (HZInterstitialAd.IsAvailable())
                {
                    HZInterstitialAd.Show();
                }
                else
                {
                    // When no interstitial is ready, nothing is shown this time; the fetch
                    // prepares one for a later call.
                    HZInterstitialAd.Fetch();
                }
            }
        }

        /// <summary>
        /// Field initializers cannot reach instance members, so these listeners go through the
        /// static singleton. Any state not listed in the switch is only logged.
        /// </summary>
        private HZInterstitialAd.AdDisplayListener InterstitialListener = delegate (string adState, string adTag)
        {
            Debug.Log("[HZInterstitialAd] adState = " + adState);

            switch (adState)
            {
                case "show":
                case "audio_starting":
                    if (SoundController.Instance.SoundEnabled)
                        SoundController.Instance.ManualSwitchSoundVolume(false);
                    break;
                case "hide":
                case "audio_finished":
                case "failed":
                    // Sound returns only when the saved SoundEnable value is 1. The fetch after
                    // each close readies the next ad.
                    if (SavingData.GetData("SoundEnable") == 1)
                        SoundController.Instance.ManualSwitchSoundVolume(true);

                    HZInterstitialAd.Fetch();
                    break;
            }
        };

        /// <summary>
        /// Returns whether a rewarded video is ready, and starts a fetch when it is not so that a
        /// later check can succeed.
        /// </summary>
        public bool CheckVideoReward()
        {
            if (HZIncentivizedAd.IsAvailable() == false )
            {
                HZIncentivizedAd.Fetch();
                return false;
            }
            return true;
        }

        public void ShowVideoReward(Callback callback)
        {
            _callback = callback;

            // Game state is set to Ads before showing. With no video ready it drops to Help, and
            // the callback stays stored but is not called.
            GameController.Instance.GameState = EGameState.Ads;

            Debug.Log("[ShowReward] :: " + HZIncentivizedAd.IsAvailable());

            if (HZIncentivizedAd.IsAvailable())
            {
                HZIncentivizedAd.Show();
            }
            else
            {
                GameController.Instance.GameState = EGameState.Help;
                HZIncentivizedAd.Fetch();
            }
        }

        private HZIncentivizedAd.AdDisplayListener IncentivizedListener = delegate (string adState, string adTag)
        {
            Debug.Log("[IncentivizedListener] adState = " + adState);

            switch (adState)
            {
                case "show":
                case "audio_starting":
                    if (SoundController.Instance.SoundEnabled)
                        SoundController.Instance.ManualSwitchSoundVolume(false);
                    break;
                case "hide":
                case "failed":
                case "incentivized_result_incomplete":

                    // Closing, failure and an unfinished view all report no reward.
                    Instance.ResultVideoReward(false);

                    if (SavingData.GetData("SoundEnable") == 1)
                        SoundController.Instance.ManualSwitchSoundVolume(true);

                    HZIncentivizedAd.Fetch();
                   
                    break;
                case "incentivized_result_complete":

                    Instance.ResultVideoReward(true);

                    if (SavingData.GetData("SoundEnable") == 1)
                        SoundController.Instance.ManualSwitchSoundVolume(true);

                    HZIncentivizedAd.Fetch();
                   
                    break;
            }
        };

        /// <summary>
        /// The callback is cleared right after it is called, so each stored callback runs at most
        /// once. If "incentivized_result_complete" is followed by "hide", the first call passes
        /// true, and the second finds the callback null and does nothing.
        /// </summary>
        public void ResultVideoReward(bool reward)
        {
            if (_callback == null)
                return;

            _callback(reward);
            _callback = null;
        }
        #endregion

    }
}
