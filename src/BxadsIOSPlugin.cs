/*
 * Exposes a native ad library to managed code through P/Invoke: private extern declarations bind
 * to functions linked into the app itself, and public static wrappers pass each call through,
 * turning AdType and AdProviders values into strings.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System;
using BxLib.Ads;

public class BxadsIOSPlugin
{
	/// <summary>
	/// "__Internal" makes the runtime resolve these symbols in the main executable instead of a
	/// separate library, as needed on iOS, where native plugin code is statically linked.
	/// </summary>
	[DllImport ("__Internal")]private static extern void BxAdsAdapter_init();
    [DllImport ("__Internal")]private static extern void BxAds_init(string gameObjectReceiver);
    [DllImport ("__Internal")]private static extern void BxAds_hello();
    [DllImport ("__Internal")]private static extern void BxAds_OnGameEvent(string ev, string extraParam, string methodReceiver);
    [DllImport ("__Internal")]private static extern bool BxAds_IsBannerShowing(); //Checks if the banner is currently showing
    [DllImport ("__Internal")]private static extern void BxAds_SetBannerPosition(int pos);
    [DllImport ("__Internal")]private static extern int BxAds_GetBannerPosition();
    [DllImport ("__Internal")]private static extern bool BxAds_IsAdsEnabled();
    [DllImport ("__Internal")]private static extern void BxAds_SetAdsEnabled(bool aEnabled);
    [DllImport ("__Internal")]private static extern bool BxAds_IsNetworkAvailable();
    [DllImport ("__Internal")]private static extern bool BxAds_IsAdFill(string adType);
    [DllImport ("__Internal")]private static extern bool BxAds_ShowAd(string adtype, string methodReceiver);
    [DllImport ("__Internal")]private static extern void BxAds_HideAd(string type, string methodReceiver);
    [DllImport ("__Internal")]private static extern void BxAds_ShowSpecificNetworkAd(string network, string adtype, string methodReceiver);
    [DllImport ("__Internal")]private static extern bool BxAds_IsAdProviderAvailable(string network);
    [DllImport ("__Internal")]private static extern bool BxAds_IsAdProviderFill(string network, string adtype);

    public static void BxAdsAdapterInit() { BxAdsAdapter_init(); }
    public static bool BxAdsIsBannerShowing() { return BxAds_IsBannerShowing(); }
    public static bool BxAdsIsAdsEnabled() { return BxAds_IsAdsEnabled(); }
    public static void BxAdsSetAdsEnabled(bool aEnabled) { BxAds_SetAdsEnabled(aEnabled); }
    /// <summary>
    /// The receiver name is passed through unchanged to the native init.
    /// </summary>
    public static void BxAdsInit(string gameObjectReceiver) { BxAds_init(gameObjectReceiver); }
    /// <summary>
    /// The position crosses as a plain int; the caller converts any enum, and
    /// BxAdsGetBannerPosition returns the int unconverted.
    /// </summary>
    public static void BxAdsSetBannerPosition(int pos) { BxAds_SetBannerPosition(pos); }
    public static int BxAdsGetBannerPosition() { return BxAds_GetBannerPosition(); }
    public static void BxAdsHello() { BxAds_hello(); }
    public static bool BxAdsIsNetworkAvailable() { return BxAds_IsNetworkAvailable(); }
    /// <summary>
    /// Enum values travel as their ToString() names, so renaming a member of AdType or AdProviders
    /// changes the string the native side receives; the bool from the native show call is dropped.
    /// </summary>
    public static void BxAdsShowAd(AdType Type, string methodReceiver) { BxAds_ShowAd(Type.ToString(), methodReceiver); }
    public static void BxAdsHideAd(AdType Type, string methodReceiver) { BxAds_HideAd(Type.ToString(), methodReceiver); }
    public static bool BxAdsIsAdFill(AdType adtype) { return BxAds_IsAdFill(adtype.ToString()); }
    public static void BxAdsShowSpecificNetworkAd(AdProviders network, AdType type, string methodReceiver) { BxAds_ShowSpecificNetworkAd(network.ToString(), type.ToString(), methodReceiver); }
    public static bool BxAdsIsAdProviderAvailable(AdProviders network) { return BxAds_IsAdProviderAvailable(network.ToString()); }
    public static bool BxAdsIsAdProviderFill(AdProviders network, AdType type) { return BxAds_IsAdProviderFill(network.ToString(), type.ToString()); }
}
