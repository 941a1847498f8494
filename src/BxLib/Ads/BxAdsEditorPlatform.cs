/*
 * Implements IBxAdsPlatform without contacting any ad network, answering each request at once,
 * mostly by reporting the ad as not opened. Each show request stores the caller's callbacks in
 * fields and then runs the matching private handler in the same call, so completion and error
 * paths run before the request returns. The handlers read those fields, invoke what they find and
 * set it back to null, so a stored callback fires at most once and a newer request of the same
 * kind overwrites an older pending one. Availability queries return fixed values or the
 * inspector-set flags. A coroutine joins the rewarded close and success handlers into one
 * completion callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using BxAppConfig;

namespace BxLib.Ads
{
    public class BxAdsEditorPlatform : MonoBehaviour, IBxAdsPlatform
    {
        /// <summary>
        /// Set in the inspector and returned as-is by IsRewardedAdAvailableToShow.
        /// </summary>
        [SerializeField] bool m_IsRewardedAdAvailable;
        /// <summary>
        /// Inspector-set value returned by IsBannerShowing; showing or hiding a banner in this
        /// class never changes it.
        /// </summary>
        [SerializeField] bool m_isBannerShowing;
        /// <summary>
        /// Backs the debugging property; when true, most calls log their own name.
        /// </summary>
        [SerializeField] bool m_debug;

        /// <summary>
        /// Set false by both ShowRewardedAd overloads and true by onAdRewardedClosedResult;
        /// RewardedAdCallbackRoutine polls it each frame before it reports.
        /// </summary>
        bool m_rewardedAdReturnedCallback;
        /// <summary>
        /// Set true only by onAdRewardedSuccess; after the close flag is seen, the coroutine waits
        /// up to half a second for this to turn true.
        /// </summary>
        bool m_rewardedAdShouldReward;
        /// <summary>
        /// Written only by onAdRewardedSuccess and not reset between requests, so a report without
        /// a new success carries the previous amount, or 0 if none was ever parsed.
        /// </summary>
        double m_rewardAmount;
        /// <summary>
        /// Written by the rewarded and interstitial opened handlers and passed to the rewarded
        /// completion callback.
        /// </summary>
        AdProviders m_lastProvider;
        BannerPosition m_bannerPosition;
        /// <summary>
        /// Each callback field here holds the callback of the latest request of its kind; the
        /// handler that fires it sets it back to null, so a second event of that kind finds
        /// nothing.
        /// </summary>
        System.Action m_bannerClosedCallback;
        System.Action<AdProviders> m_bannerOpenedCallback;
        System.Action<bool> m_loadNativeAdCallback;
        System.Action<bool> m_showNativeAdCallback;
        System.Action m_closeNativeAdCallback;
        System.Action<AdProviders> m_interstitialOpenedCallback;
        System.Action<AdProviders> m_interstitialClosedCallback;
        System.Action<AdProviders> m_rewardedOpenedCallback;
        System.Action<double> m_rewardedSuccessCallback;
        System.Action<AdProviders> m_rewardedClosedCallback;
        System.Action<AdProviders, BxAdsErrorCode, string> m_interstitialNotOpenedCallback;
        System.Action<AdProviders, BxAdsErrorCode, string> m_bannerNotOpenedCallback;
        System.Action<AdProviders, BxAdsErrorCode, string> m_rewardedNotOpenedCallback;
        /// <summary>
        /// Completion callback of the single-argument Show overloads, shared by interstitial and
        /// rewarded flows; the first not-opened or closed handler to run invokes and clears it, and
        /// a request started before that replaces it.
        /// </summary>
        System.Action m_adFlowCallback;
        public bool debugging { get { return m_debug; } set { m_debug = value; } }
        /// <summary>
        /// Invoked by onAdShowRequested with the parsed placement; the setter assigns, so a new
        /// subscriber replaces the previous delegate rather than adding to it.
        /// </summary>
        public System.Action<AdPlacementId> adShowRequested { get { return m_adShowRequested; } set { m_adShowRequested = value; } }
        /// <summary>
        /// Both load properties only expose their backing fields.
        /// </summary>
        public System.Action<AdProviders, AdPlacementId, AdType> adLoaded { get { return m_adLoadedCallback; } set { m_adLoadedCallback = value; } }
        public System.Action<AdProviders, AdPlacementId, AdType> adNotLoaded { get { return m_adNotLoadedCallback; } set { m_adNotLoadedCallback = value; } }
        System.Action<AdPlacementId> m_adShowRequested;
        System.Action<AdProviders, AdPlacementId, AdType> m_adLoadedCallback;
        System.Action<AdProviders, AdPlacementId, AdType> m_adNotLoadedCallback;

        public void Initialize()
        {
            if(debugging)
                Debug.Log("BxAds.Initialize()");
        }

        /// <summary>
        /// Stores no callbacks, so the not-opened report reaches only a banner error callback still
        /// pending from an earlier ShowBanner(opened, error).
        /// </summary>
        public void ShowBanner(AdProviders network)
        {
            if(debugging)
                Debug.Log(string.Format("BxAds.ShowSpecificNetworkBanner({0})", network.ToString()));

            onBannerNotOpened(string.Empty);
        }

        
        /// <summary>
        /// Forwards with null callbacks, so the immediate not-opened report reaches only a pending
        /// m_adFlowCallback.
        /// </summary>
        public void ShowSpecificNetworkInterstitial(AdProviders network, AdPlacementId placement)
        {
            ShowSpecificNetworkInterstitial(network, placement, null, null, null);
        }

        /// <summary>
        /// Callbacks are stored before the handler runs because onInterstitialNotOpened reads them
        /// from the fields; opened and closed stay stored for onInterstitialOpened and
        /// onInterstitialClosed.
        /// </summary>
        public void ShowSpecificNetworkInterstitial(AdProviders network, AdPlacementId placement, System.Action<AdProviders> opened, System.Action<AdProviders> closed, Action<AdProviders, BxAdsErrorCode, string> error)
        {
            if(debugging)
                Debug.Log(string.Format("BxAds.ShowSpecificNetworkInterstitial({0})", network));

            m_interstitialOpenedCallback = opened;
            m_interstitialClosedCallback = closed;
            m_interstitialNotOpenedCallback = error;
            onInterstitialNotOpened(string.Empty);
        }

        /// <summary>
        /// Same pattern as the interstitial request: store first, then report not opened through
        /// onRewardedNotOpened.
        /// </summary>
        public void ShowSpecificNetworkRewardedAd(AdProviders network, System.Action<AdProviders> opened, System.Action<AdProviders> closed, Action<AdProviders, BxAdsErrorCode, string> error)
        {
            if(debugging)
                Debug.Log(string.Format("BxAds.ShowSpecificNetworkRewardedAd({0})", network));

            m_rewardedOpenedCallback = opened;
            m_rewardedClosedCallback = closed;
            m_rewardedNotOpenedCallback = error;
            onRewardedNotOpened(string.Empty);
        }

        /// <summary>
        /// Returns false for every provider; the debug log is the only effect.
        /// </summary>
        public bool IsAdProviderAvailable(AdProviders adNetwork)
        {
            var result = false;
            if(debugging)
                Debug.Log("BxAds.IsAdProviderAvailable " + adNetwork.ToString());
            return result;
        }

        /// <summary>
        /// Like the other fill queries below, returns false whatever network or placement is
        /// passed.
        /// </summary>
        public bool isAdProviderInterstitialFill(AdProviders adNetwork, AdPlacementId placement)
        {
            var result = false;
            if(debugging)
                Debug.Log("BxAds.isAdProviderInterstitialFill " + adNetwork.ToString());
            return result;
        }

        public bool isAdProviderRewardedFill(AdProviders adNetwork)
        {
            var result = false;
            if(debugging)
                Debug.Log("BxAds.isAdProviderRewardedFill " + adNetwork.ToString());
            return result;
        }

        public bool isAdProviderBannerFill(AdProviders adNetwork)
        {
            var result = false;
            if(debugging)
                Debug.Log("BxAds.isAdProviderBannerFill " + adNetwork.ToString());
            return result;
        }

        /// <summary>
        /// Stores the callback and closes at once: onBannerClosed runs and clears it in the same
        /// call, so the callback fires before HideBanner returns.
        /// </summary>
        public void HideBanner(System.Action closed)
        {
            if(debugging)
                Debug.Log("BxAds.HideBanner");

            m_bannerClosedCallback = closed;
            onBannerClosed(string.Empty);
        }

        /// <summary>
        /// opened stays stored for onBannerOpened, while error is run and cleared before this
        /// returns.
        /// </summary>
        public void ShowBanner(System.Action<AdProviders> opened, System.Action<AdProviders, BxAdsErrorCode, string> error)
        {
            if(debugging)
                Debug.Log("BxAds.ShowBanner");

            m_bannerOpenedCallback = opened;
            m_bannerNotOpenedCallback = error;
            onBannerNotOpened(string.Empty);
        }

        public bool IsBannerShowing()
        {
            bool result = false;
            if(debugging)
                Debug.Log("BxAds.IsBannerShowing");

            result = m_isBannerShowing;
            return result;
        }

        /// <summary>
        /// The flow callback must be stored before the overload runs, since its not-opened or
        /// closed path invokes and clears m_adFlowCallback.
        /// </summary>
        public void ShowAdIngame(System.Action callback)
        {
            m_adFlowCallback = callback;
            ShowAdIngame(null, null, null);
        }

        /// <summary>
        /// ShouldAdBeShownByFrecuency returns true, so this takes the not-opened path, where
        /// m_adFlowCallback runs before error.
        /// </summary>
        public void ShowAdIngame(System.Action<AdProviders> opened, System.Action<AdProviders> closed, System.Action<AdProviders, BxAdsErrorCode, string> error)
        {
            if(debugging)
                Debug.Log("BxAds.OnWin");

            m_interstitialOpenedCallback = opened;
            m_interstitialClosedCallback = closed;
            m_interstitialNotOpenedCallback = error;

            if(ShouldAdBeShownByFrecuency())
            {
                onInterstitialNotOpened(string.Empty);
            }
            else            
            {
                Debug.Log("BxAds.OnWin().AdSkipped");
                // Closing goes through onAdWinClosedResult to onInterstitialClosed, which runs
                // closed and then m_adFlowCallback.
                onAdWinClosedResult(string.Empty);
            }           
        }

        /// <summary>
        /// Only logs; no ad is loaded, so adLoaded and adNotLoaded are not raised by this or the
        /// two force-load calls.
        /// </summary>
        public void LoadAdFromPriorities(AdPlacementId placement)
        {
            if (debugging)
                Debug.Log("BxAds.LoadAdFromPriorities: " + placement.ToString());
        }

        public void ForceLoadAllRewarded()
        {
            if (debugging)
                Debug.Log("BxAds.forceRewarded");
        }

        public void ForceLoadAllInterstitial()
        {
            if (debugging)
                Debug.Log("BxAds.ForceLoadAllInterstitial");
        }

        
        public void ShowInterstitial(System.Action callback)
        {
            m_adFlowCallback = callback;
            ShowInterstitial(null, null, null);
        }

        /// <summary>
        /// Unlike the other interstitial requests, this one has no frequency check and no debug
        /// log.
        /// </summary>
        public void ShowInterstitial(System.Action<AdProviders> opened, System.Action<AdProviders> closed, System.Action<AdProviders, BxAdsErrorCode, string> error)
        {          
            m_interstitialOpenedCallback = opened;
            m_interstitialClosedCallback = closed;
            m_interstitialNotOpenedCallback = error;
            onInterstitialNotOpened(string.Empty);
        }

        public void ShowAdAppLaunch(System.Action callback)
        {
            m_adFlowCallback = callback;
            ShowAdAppLaunch(null, null, null);
        }

        /// <summary>
        /// Same frequency gate as ShowAdIngame; the other branch closes through
        /// onAdLoadClosedResult instead.
        /// </summary>
        public void ShowAdAppLaunch(System.Action<AdProviders> opened, System.Action<AdProviders> closed, System.Action<AdProviders, BxAdsErrorCode, string> error)
        {
            if(debugging)
                Debug.Log("BxAds.OnLoaded()");

            m_interstitialOpenedCallback = opened;
            m_interstitialClosedCallback = closed;
            m_interstitialNotOpenedCallback = error;

            if(ShouldAdBeShownByFrecuency())
            {
                onInterstitialNotOpened(string.Empty);
            }
            else            
            {
                onAdLoadClosedResult(string.Empty);
            }       
        }

        /// <summary>
        /// Only stores the value; GetBannerPosition returns it and nothing else in this class reads
        /// it.
        /// </summary>
        public void SetBannerPosition(BannerPosition position)
        {
            if(debugging)
                Debug.Log("BxAds.SetBannerPosition(" + position + ")");
            
            m_bannerPosition = position;
        }

        public BannerPosition GetBannerPosition()
        {
            if(debugging)
                Debug.Log("BxAds.GetBannerPosition()");
            
            return m_bannerPosition;
        }

        public void ShowAdAppExit(System.Action callback)
        {
            m_adFlowCallback = callback;
            ShowAdAppExit(null, null, null);
        }
        public void ShowAdAppExit(System.Action<AdProviders> opened, System.Action<AdProviders> closed, Action<AdProviders, BxAdsErrorCode, string> error)
        {
            if(debugging)
                Debug.Log("BxAds.OnApplicationExit()");

            m_interstitialOpenedCallback = opened;
            m_interstitialClosedCallback = closed;
            m_interstitialNotOpenedCallback = error;
            if(ShouldAdBeShownByFrecuency())
            {
                onInterstitialNotOpened(string.Empty);
            }
            else            
            {
                Debug.Log("BxAds.OnExit().AdSkipped");
                onAdExitClosedResult(string.Empty);
            }
        }

        public void ShowAdMoreGames(System.Action callback)
        {
            m_adFlowCallback = callback;
            ShowAdMoreGames(null, null, null);
        }

        /// <summary>
        /// Reports not opened without a frequency check.
        /// </summary>
        public void ShowAdMoreGames(System.Action<AdProviders> opened, System.Action<AdProviders> closed, System.Action<AdProviders, BxAdsErrorCode, string> error)
        {
            if(debugging)
                Debug.Log("BxAds.OnMoreGames()");

            m_interstitialOpenedCallback = opened;
            m_interstitialClosedCallback = closed;
            m_interstitialNotOpenedCallback = error;
            onInterstitialNotOpened(string.Empty);
        }

        /// <summary>
        /// The flag is not stored, so IsAdsEnabled keeps returning true.
        /// </summary>
        public void SetAdsEnabled(bool enabled)
        {
            if(debugging)
                Debug.Log("BxAds.SetAdsEnabled()");       
        }

        public bool IsAdsEnabled()
        {
            bool result = true;
            if(debugging)
                Debug.Log("BxAds.IsAdsEnabled()");        
            return result;
        }

        public bool IsRewardedAdAvailableToShow()
        {
            bool result = false;
            if(debugging)
                Debug.Log("BxAds.IsRewardedAdAvailableToShow()");

            result = m_IsRewardedAdAvailable;
            return result;
        }

        /// <summary>
        /// Returns false for every placement, while IsRewardedAdAvailableToShow follows its
        /// inspector flag.
        /// </summary>
        public bool IsInterstitialAvailableToShow(AdPlacementId placement)
        {          
            bool result = false;
            if(debugging)
                Debug.Log("BxAds.IsInterstitialAvailableToShow()");
            return result;
        }

        /// <summary>
        /// The four-argument overload gets nulls, so only m_adFlowCallback runs, from
        /// onRewardedNotOpened.
        /// </summary>
        public void ShowRewardedAd(Action callback)
        {
            m_adFlowCallback = callback;
            ShowRewardedAd(null, null, null, null);
        }

        /// <summary>
        /// Resets both rewarded flags so a routine started by the other overload waits for a fresh
        /// close and success.
        /// </summary>
        public void ShowRewardedAd(Action<AdProviders> opened, Action<AdProviders> closed, Action<double> rewarded, Action<AdProviders, BxAdsErrorCode, string> error)
        {
            if(debugging)
                Debug.Log("BxAds.ShowRewardedAd()");

            m_rewardedAdReturnedCallback = false;
            m_rewardedAdShouldReward = false;
            m_rewardedClosedCallback = closed;
            m_rewardedOpenedCallback = opened;
            m_rewardedSuccessCallback = rewarded;
            m_rewardedNotOpenedCallback = error;
            onRewardedNotOpened(string.Empty);
        }

        /// <summary>
        /// The not-opened report runs first and synchronously; the routine then starts and reports
        /// closed only after onAdRewardedClosedResult sets the returned flag.
        /// </summary>
        public void ShowRewardedAd(Action<AdProviders> opened, Action<bool, double, AdProviders> closed, Action<AdProviders, BxAdsErrorCode, string> error)
        {
            if(debugging)
                Debug.Log("BxAds.ShowRewardedAd");

            m_rewardedAdReturnedCallback = false;
            m_rewardedAdShouldReward = false;
            m_rewardedNotOpenedCallback = error;
            m_rewardedOpenedCallback = opened;
            onRewardedNotOpened(string.Empty);
            StartCoroutine(RewardedAdCallbackRoutine(closed));

        }

        /// <summary>
        /// Two-phase wait: every frame until the close handler has run, then up to 0.5 seconds of
        /// frame time for a success that may arrive after the close. Example: a success 0.2 s after
        /// the close ends the second loop early and reports (true, amount, last provider); with no
        /// success the loop ends after about 0.5 s and reports false with the amount left from any
        /// earlier success.
        /// </summary>
        IEnumerator RewardedAdCallbackRoutine(Action<bool, double, AdProviders> callback)
        {
            while(!m_rewardedAdReturnedCallback)
            {
                yield return null;
            }
            // Time.deltaTime is scaled time, so with Time.timeScale at 0 this timer does not
            // advance.
            var timer = 0.5f;
            while(timer > 0f && !m_rewardedAdShouldReward)
            {
                timer -= Time.deltaTime;
                yield return null;
            }

            if(callback != null)
            {
                callback(m_rewardedAdShouldReward, m_rewardAmount, m_lastProvider);
            }
        }
        /// <summary>
        /// The stored callback is run and cleared inside onNativeAdEvent before LoadNativeAd
        /// returns, if that handler finds the key.
        /// </summary>
        public void LoadNativeAd(Vector2 adSize, System.Action<bool> callback)
        {
            if(debugging)
                Debug.Log("BxAds.LoadNativeAd");
            m_loadNativeAdCallback = callback;
            // The string is not JSON, so which keys it gives depends on how QuasarixSON.Parse treats
            // it. The load callback runs only if a "loaded" key is found.
            onNativeAdEvent("loaded=false");
        }

        /// <summary>
        /// Both callbacks are stored; the event string names only opened, so closed stays pending
        /// until a close event, and HideNativeAd replaces it.
        /// </summary>
        public void ShowNativeAd(Vector2 screenPosition, System.Action<bool> opened, System.Action closed)
        {
            if(debugging)
                Debug.Log("BxAds.ShowNativeAd");
            m_showNativeAdCallback = opened;
            m_closeNativeAdCallback = closed;
            onNativeAdEvent("opened=false");
        }

        /// <summary>
        /// Overwrites any close callback left by ShowNativeAd, so only the callback passed here
        /// runs on the close it triggers.
        /// </summary>
        public void HideNativeAd(System.Action callback)
        {
            if(debugging)
                Debug.Log("BxAds.HideNativeAd");
            m_closeNativeAdCallback = callback;
            onNativeAdEvent("closed=true");
        }

        /// <summary>
        /// The load, win, lose and exit result handlers differ only in their log line; each ends in
        /// onInterstitialClosed.
        /// </summary>
        private void onAdLoadClosedResult(string data)
        {
            if(debugging)
                Debug.Log("BxAds.onAdLoadClosedResult");
           onInterstitialClosed(data);
        }

        private void onAdWinClosedResult(string data)
        {
            if(debugging)
                Debug.Log("BxAds.onAdWinClosedResult");
            onInterstitialClosed(data);
        }

        private void onAdLoseClosedResult(string data)
        {
            if(debugging)
                Debug.Log("BxAds.onAdLoseClosedResult");
            onInterstitialClosed(data);
        }

        private void onAdExitClosedResult(string data)
        {
            if(debugging)
                Debug.Log("BxAds.onAdExitClosedResult");
            onInterstitialClosed(data);
        }

        /// <summary>
        /// Sets the returned flag first so RewardedAdCallbackRoutine leaves its first loop on its
        /// next frame; then closed and the flow callback each run once.
        /// </summary>
        private void onAdRewardedClosedResult(string data)
        {
            if(debugging)
                Debug.Log("BxAds.onAdRewardedClosedResult");
            m_rewardedAdReturnedCallback = true;

            var result = QuasarixSON.Parse(data);
            var txt = string.Empty;

            var network = AdProviders.none;
            if(result.TryGetValue("network", out txt))
            {
                // Int32.Parse throws on text that is not an integer; any integer is cast, even one
                // with no named AdProviders member, and the other handlers parse network the same
                // way.
                network = (AdProviders)Int32.Parse(txt);
            }

            if(m_rewardedClosedCallback != null)
            {
                m_rewardedClosedCallback(network);
            }
            m_rewardedClosedCallback = null;

            if(m_adFlowCallback != null)
            {
                m_adFlowCallback();
            }
            m_adFlowCallback = null;
        }

        /// <summary>
        /// Double.TryParse leaves 0 in m_rewardAmount when the text is not a number, yet the reward
        /// flag is still set, so data "abc" reports a reward of 0.
        /// </summary>
        void onAdRewardedSuccess(string data)
        {
            if(debugging)
                Debug.Log("BXADS BxAds.onAdRewardedSuccess: " + data);
            Double.TryParse(data, out m_rewardAmount);
            m_rewardedAdShouldReward = true;
            if(m_rewardedSuccessCallback != null)
            {
                m_rewardedSuccessCallback(m_rewardAmount);
            }
            m_rewardedSuccessCallback = null;
        }

        /// <summary>
        /// The three keys are checked independently, so one event can fire the load, show and close
        /// callbacks in that order; each is cleared only when its key is present.
        /// </summary>
        void onNativeAdEvent(string data)
        {
            var result = QuasarixSON.Parse(data);
            var txt = string.Empty;
            if(result.TryGetValue("loaded", out txt))
            {
                // bool.Parse accepts true or false in any letter case, with surrounding white
                // space, and throws on anything else, such as "1".
                var loaded = bool.Parse(txt);
                if(m_loadNativeAdCallback != null)
                {
                    m_loadNativeAdCallback(loaded);
                }
                m_loadNativeAdCallback = null;
            }

            if(result.TryGetValue("opened", out txt))
            {
                var opened = bool.Parse(txt);
                if(m_showNativeAdCallback != null)
                {
                    m_showNativeAdCallback(opened);
                }
                m_showNativeAdCallback = null;
            }

            if(result.TryGetValue("closed", out txt))
            {
                if(m_closeNativeAdCallback != null)
                {
                    m_closeNativeAdCallback();
                }
                // A close answers its own request once; a later close event finds no callback.
                m_closeNativeAdCallback = null;
            }
        }

        /// <summary>
        /// Records the provider in m_lastProvider before calling opened, so the rewarded completion
        /// routine later reports it.
        /// </summary>
        void onRewardedOpened(string data)
        {
            var result = QuasarixSON.Parse(data);
            var txt = string.Empty;

            var network = AdProviders.none;
            if(result.TryGetValue("network", out txt))
            {
                network = (AdProviders)Int32.Parse(txt);
            }
            m_lastProvider = network;

            if(m_rewardedOpenedCallback != null)
            {
                m_rewardedOpenedCallback(network);
            }
            m_rewardedOpenedCallback = null;
        }

        void onInterstitialOpened(string data)
        {
            var result = QuasarixSON.Parse(data);
            var txt = string.Empty;

            var network = AdProviders.none;
            if(result.TryGetValue("network", out txt))
            {
                network = (AdProviders)Int32.Parse(txt);
            }
            m_lastProvider = network;
            if(m_interstitialOpenedCallback != null)
            {
                m_interstitialOpenedCallback(network);
            }
            m_interstitialOpenedCallback = null;
        }

        /// <summary>
        /// The specific closed callback runs before the shared flow callback; both are cleared, so
        /// a repeated close event only passes through.
        /// </summary>
        void onInterstitialClosed(string data)
        {
            var result = QuasarixSON.Parse(data);
            var txt = string.Empty;

            var network = AdProviders.none;
            if(result.TryGetValue("network", out txt))
            {
                network = (AdProviders)Int32.Parse(txt);
            }

            if(m_interstitialClosedCallback != null)
            {
                m_interstitialClosedCallback(network);
            }
            m_interstitialClosedCallback = null;

            if(m_adFlowCallback != null)
            {
                m_adFlowCallback();
            }
            m_adFlowCallback = null;
        }

        void onBannerOpened(string data)
        {
            var result = QuasarixSON.Parse(data);
            var txt = string.Empty;

            var network = AdProviders.none;
            if(result.TryGetValue("network", out txt))
            {
                network = (AdProviders)Int32.Parse(txt);
            };

            if(m_bannerOpenedCallback != null)
            {
                m_bannerOpenedCallback(network);
            }
            m_bannerOpenedCallback = null;
        }

        /// <summary>
        /// Takes no data; runs and clears the callback stored by HideBanner.
        /// </summary>
        void onBannerClosed(string data)
        {
            if(m_bannerClosedCallback != null)
            {
                m_bannerClosedCallback();
            }
            m_bannerClosedCallback = null;
        }

        /// <summary>
        /// Parses only when a subscriber is set; the placement stays AdPlacementId.None when the
        /// key is absent. The delegate is not cleared, so it fires on every such event.
        /// </summary>
        void onAdShowRequested(string data)
        {
            if(this.adShowRequested != null)
            {
                var result = QuasarixSON.Parse(data);
                var txt = string.Empty;

                var placement = AdPlacementId.None;
                if(result.TryGetValue("placement", out txt))
                {
                    placement = (AdPlacementId)Int32.Parse(txt);
                };

                this.adShowRequested(placement);
            }
        }

        /// <summary>
        /// The flow callback runs before the error callback, and both are cleared.
        /// </summary>
        void onInterstitialNotOpened(string data)
        {
            if(m_adFlowCallback != null)
            {
                m_adFlowCallback();
            }
            m_adFlowCallback = null;

            if(m_interstitialNotOpenedCallback != null)
            {
                OnAdNotOpened(data, m_interstitialNotOpenedCallback);
            }
            m_interstitialNotOpenedCallback = null;
        }

        void onRewardedNotOpened(string data)
        {
            if(m_adFlowCallback != null)
            {
                m_adFlowCallback();
            }
            m_adFlowCallback = null;

            if(m_rewardedNotOpenedCallback != null)
            {
                OnAdNotOpened(data, m_rewardedNotOpenedCallback);
            }
            m_rewardedNotOpenedCallback = null;
        }

        /// <summary>
        /// When an error callback is stored, OnAdNotOpened also runs any pending flow callback,
        /// even though banner requests do not set one.
        /// </summary>
        void onBannerNotOpened(string data)
        {
            if(m_bannerNotOpenedCallback != null)
            {
                OnAdNotOpened(data, m_bannerNotOpenedCallback);
            }
            m_bannerNotOpenedCallback = null;
        }

        /// <summary>
        /// Provider none, code Unknown and an empty message are used unless the parsed data holds
        /// each key; error_message is taken as given, while network and error_code must parse as
        /// integers.
        /// </summary>
        void OnAdNotOpened(string data, Action<AdProviders, BxAdsErrorCode, string> callback)
        {
            var result = QuasarixSON.Parse(data);
            var txt = string.Empty;

            var network = AdProviders.none;
            if(result.TryGetValue("network", out txt))
            {
                network = (AdProviders)Int32.Parse(txt);
            }

            var errorCode = BxAdsErrorCode.Unknown;
            if(result.TryGetValue("error_code", out txt))
            {
                errorCode = (BxAdsErrorCode)Int32.Parse(txt);
            }

            var errorMessage = string.Empty;

            if(result.TryGetValue("error_message", out txt))
            {
                errorMessage = txt;
            }
           
            if(callback != null)
            {
                callback(network, errorCode, errorMessage);
            }

            // Callers clear m_adFlowCallback before calling, so this fires only for a flow
            // callback stored after that point, during the error callback.
            if(m_adFlowCallback != null)
            {
                m_adFlowCallback();
            }
            m_adFlowCallback = null;
        }

        public void SetAdFrecuency(float frecuency)
        {
            if(debugging)
                Debug.Log(string.Format("BxAds.SetAdFrecuency({0})",frecuency)); 
        }

        /// <summary>
        /// Returns true on every call, so each frequency-gated request takes its not-opened path.
        /// </summary>
        private bool ShouldAdBeShownByFrecuency()
        {
            return true;
        }

        /// <summary>
        /// Answers synchronously with an empty string when a callback is given.
        /// </summary>
        public void GetAdvertisingId(Action<string> callback)
        {
            if (callback != null)
            {
                callback(string.Empty);
            }
        }

        /// <summary>
        /// Returns the fallback unchanged.
        /// </summary>
        public string GetCountry(string fallback)
        {
            return fallback;
        }

        /// <summary>
        /// Returns a new empty array each call, not null.
        /// </summary>
        public AdProviders[] GetAdPriority(AdPlacementId placement)
        {
            return new AdProviders[]{};
        }

        public string GetInterstitialId(AdProviders provider, AdPlacementId placement)
        {
            return string.Empty;
        }

        public string GetBannerId(AdProviders provider, AdPlacementId placement)
        {
            return string.Empty;
        }

        public string GetRewardedId(AdProviders provider)
        {
            return string.Empty;
        }

    }
}
