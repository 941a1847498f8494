/*
 * Holds one ads object for the whole run and forwards each ad call, with its arguments unchanged,
 * to a single platform component that Awake picks and initializes. A later copy destroys itself in
 * Awake before it chooses a platform. The static instance is cleared only by the object that set
 * it.
 */
using System;
using UnityEngine;

namespace BxLib.Ads
{
    /// <summary>
    /// The ads facade the game calls. It survives scene loads and hands each call on to the
    /// platform it holds: BxAdsAndroidPlatform on Android, BxAdsEditorPlatform everywhere else.
    /// Both sit on this object, which the native side messages by name.
    /// </summary>
    public class BxAds : MonoBehaviour
    {
        public static BxAds instance { get; private set; }

        IBxAdsPlatform m_platform;

        void Awake()
        {
            // A later copy removes its own GameObject and returns at once, so it never adds or
            // initializes a second platform.
            if (instance != null)
            {
                Destroy(gameObject);
                return;
            }
            instance = this;
            DontDestroyOnLoad(gameObject);

            if (Application.platform == RuntimePlatform.Android)
                m_platform = Platform<BxAdsAndroidPlatform>();
            else
                m_platform = Platform<BxAdsEditorPlatform>();
            m_platform.Initialize();
        }

        /// <summary>
        /// Reuses a component of that type already on this GameObject, and adds one only when none
        /// is there.
        /// </summary>
        T Platform<T>() where T : MonoBehaviour
        {
            T platform = GetComponent<T>();
            if (platform == null)
                platform = gameObject.AddComponent<T>();
            return platform;
        }

        void OnDestroy()
        {
            // A destroyed duplicate leaves the first object's instance in place.
            if (instance == this)
                instance = null;
        }

        /// <summary>
        /// Every call below needs Awake to have set m_platform first. On a copy that destroyed
        /// itself, m_platform stays null.
        /// </summary>
        public bool IsRewardedAdAvailableToShow() { return m_platform.IsRewardedAdAvailableToShow(); }
        public void LoadAdFromPriorities(AdPlacementId placement) { m_platform.LoadAdFromPriorities(placement); }
        public void ShowAdIngame(Action callback) { m_platform.ShowAdIngame(callback); }
        public void ShowAdAppExit(Action callback) { m_platform.ShowAdAppExit(callback); }
        public void ShowRewardedAd(Action callback) { m_platform.ShowRewardedAd(callback); }
        public void ShowRewardedAd(Action<AdProviders> opened, Action<bool, double, AdProviders> closed, Action<AdProviders, BxAdsErrorCode, string> error) { m_platform.ShowRewardedAd(opened, closed, error); }
        public void ShowBanner(Action<AdProviders> opened, Action<AdProviders, BxAdsErrorCode, string> error) { m_platform.ShowBanner(opened, error); }
        public void HideBanner(Action closed = null) { m_platform.HideBanner(closed); }
        public bool IsBannerShowing() { return m_platform.IsBannerShowing(); }
        public void SetAdsEnabled(bool enabled) { m_platform.SetAdsEnabled(enabled); }
        public bool IsAdsEnabled() { return m_platform.IsAdsEnabled(); }
    }
}
