/*
 * Declares what an ads backend offers callers: setup, loading ads by placement priority, and
 * showing banners, interstitials, rewarded and native ads. It also covers checking availability
 * and fill and looking up unit IDs. Most show methods have two overloads: one takes a single
 * callback, the other takes separate opened, closed and error callbacks, where error receives the
 * provider, a BxAdsErrorCode and a message string. The three Action properties let outside code
 * hear about show requests and about each load success or failure.
 */
using System;
using UnityEngine;

namespace BxLib.Ads
{
	public interface IBxAdsPlatform {
        /// <summary>
        /// A show request passes only the placement, while load results also carry the provider and
        /// the ad type.
        /// </summary>
        Action<AdPlacementId> adShowRequested { get; set; }
        Action<AdProviders, AdPlacementId, AdType> adLoaded { get; set; }
        Action<AdProviders, AdPlacementId, AdType> adNotLoaded { get; set; }

        void Initialize();

        void ShowBanner (AdProviders network);
		void ShowSpecificNetworkInterstitial (AdProviders network, AdPlacementId placement);
		void ShowSpecificNetworkInterstitial (AdProviders network, AdPlacementId placement, Action<AdProviders> opened, Action<AdProviders> closed, Action<AdProviders, BxAdsErrorCode, string> error);
		void ShowSpecificNetworkRewardedAd (AdProviders network, Action<AdProviders> opened, Action<AdProviders> closed, Action<AdProviders, BxAdsErrorCode, string> error);
        
        bool IsAdProviderAvailable (AdProviders adNetwork);
        /// <summary>
        /// Only interstitial fill depends on placement; rewarded and banner fill are checked per
        /// provider alone.
        /// </summary>
        bool isAdProviderInterstitialFill(AdProviders adNetwork, AdPlacementId placement);
        bool isAdProviderRewardedFill(AdProviders adNetwork);
        bool isAdProviderBannerFill(AdProviders adNetwork);

        void HideBanner(Action closed);
        void ShowBanner(Action<AdProviders> opened, Action<AdProviders, BxAdsErrorCode, string> error);
        bool IsBannerShowing();

        void LoadAdFromPriorities(AdPlacementId placement);
        void ForceLoadAllInterstitial();
        void ForceLoadAllRewarded();

		void ShowAdIngame(Action callback);
		void ShowAdIngame(Action<AdProviders> opened, Action<AdProviders> closed, Action<AdProviders, BxAdsErrorCode, string> error);

        void ShowInterstitial(Action callback);
		void ShowInterstitial (Action<AdProviders> opened, Action<AdProviders> closed, Action<AdProviders, BxAdsErrorCode, string> error);
		void ShowAdAppLaunch(Action callback);
		void ShowAdAppLaunch(Action<AdProviders> opened, Action<AdProviders> closed, Action<AdProviders, BxAdsErrorCode, string> error);

        void SetBannerPosition(BannerPosition position);
        BannerPosition GetBannerPosition();

		void ShowAdAppExit (Action callback);
		void ShowAdAppExit(Action<AdProviders> opened, Action<AdProviders> closed, Action<AdProviders, BxAdsErrorCode, string> error);

        void ShowAdMoreGames (Action callback);
		void ShowAdMoreGames(Action<AdProviders> opened, Action<AdProviders> closed, Action<AdProviders, BxAdsErrorCode, string> error);

        void SetAdsEnabled (bool enabled);
        bool IsAdsEnabled ();

        bool IsInterstitialAvailableToShow(AdPlacementId placement);

		bool IsRewardedAdAvailableToShow ();
		void ShowRewardedAd (Action callback);
		/// <summary>
		/// This overload reports the reward as a double through its own rewarded callback.
		/// </summary>
		void ShowRewardedAd (Action<AdProviders> opened, Action<AdProviders> closed, Action<double> rewarded, Action<AdProviders, BxAdsErrorCode, string> error);
		
		/// <summary>
		/// Here the reward data arrives on closing, as a bool, a double and the provider, with no
		/// separate rewarded callback.
		/// </summary>
		void ShowRewardedAd(Action<AdProviders> opened, Action<bool, double, AdProviders> closed, Action<AdProviders, BxAdsErrorCode, string> error);
		/// <summary>
		/// Native ads take a Vector2 size when loading and a Vector2 screen position when showing.
		/// </summary>
		void LoadNativeAd(Vector2 adSize, Action<bool> callback);
		void ShowNativeAd(Vector2 screenPosition, Action<bool> opened, Action closed);
		void HideNativeAd(Action callback);
		
		void SetAdFrecuency (float frecuency);

		void GetAdvertisingId (Action<string> callback);
		string GetCountry (string fallback);

        AdProviders[] GetAdPriority (AdPlacementId placement);

		/// <summary>
		/// Interstitial and banner IDs depend on placement as well as provider; rewarded IDs depend
		/// on provider only.
		/// </summary>
		string GetInterstitialId(AdProviders provider, AdPlacementId placement);
        string GetBannerId(AdProviders provider, AdPlacementId placement);
        string GetRewardedId(AdProviders provider);
    }


}
