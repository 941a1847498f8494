/*
 * Connects the ad API to a Java adapter class on Android. Public methods forward each request
 * through a static call on that class, and results come back as string messages to handler methods
 * on this component; the handlers parse each message into key-value pairs and fire the callbacks
 * the request stored. Each request kind keeps one slot per event, so a new request replaces
 * pending callbacks of the same kind, and handlers clear a slot after firing so it runs once.
 * Initialize must run before the Unity lifecycle methods forward app events. A single flow
 * callback reports the end of an ad flow, whether by close or by failure, and frequency sampling
 * can skip a flow so that it closes at once without Java.
 */
namespace BxLib.Ads
{
    using System;
    using System.Collections.Generic;
    using System.Collections;
    using UnityEngine;
    using UnityEngine.Events;


    /// <summary>
    /// Cada plataforma funciona como distinta y es separada en la aplicación
    /// esta clase implementa el manejo de los anuncios para android 
    /// 
    /// No usamos compiler directives porque no están disponibles
    /// en IL2CPP, y no se pueden redefinir en el proyecto android
    /// </summary>
    public class BxAdsAndroidPlatform : MonoBehaviour, IBxAdsPlatform
    {
        /// <summary>
        /// Esta variable bloquea todas las cargas forzadas de rewarded ads
        /// mientras que sea = verdadero
        /// </summary>
        bool m_forceLoadRewardedLocked;
        /// <summary>
        /// Esta variable bloquea todas las cargas forzadas de intersiticial ads
        /// mientras que sea = verdadero
        /// </summary>
        bool m_forceLoadInterstitialLocked;
        /// <summary>
        /// Calcula si ya ocurrieron todos los callbacks posibles
        /// de rewarded ads
        /// </summary>
        bool m_rewardedAdReturnedCallback;
        /// <summary>
        /// Determina si el rewarded ad fué completado
        /// para otorgar la recompensa
        /// </summary>
        bool m_rewardedAdShouldReward;
        /// <summary>
        /// Determina si la interfaz de android
        /// configura el ciclo de vida de android
        /// Si es usada como librería es mejor la 
        /// configuración a verdadero, si no debe establecerse
        /// el ciclo de vida manualmente
        /// </summary>
        [SerializeField]
        bool m_autoHandleAppEvents;
        /// <summary>
        /// Cantidad de monedas a recibir por el anuncio
        /// regresado por el servidor
        /// </summary>
        double m_rewardAmount;
        /// <summary>
        /// Red de anuncios que acaba de desplegar un anuncio
        /// </summary>
        AdProviders m_lastProvider;
        /// <summary>
        /// Callbacks de banners
        /// </summary>
        Action m_bannerClosedCallback;
        /// <summary>
        /// Banner callbacks are single slots: ShowBanner fills opened and HideBanner fills closed,
        /// and the matching handlers clear each one after a single call.
        /// </summary>
        Action<AdProviders> m_bannerOpenedCallback;
        /// <summary>
        /// Callbacks nativos
        /// </summary>
        Action<bool> m_loadNativeAdCallback;
        /// <summary>
        /// LoadNativeAd fills the load slot and ShowNativeAd fills the show and close slots;
        /// HideNativeAd replaces the close slot, so only the latest requester hears a close.
        /// </summary>
        Action<bool> m_showNativeAdCallback;
        Action m_closeNativeAdCallback;
        /// <summary>
        /// Callbacks de interstitial ad
        /// </summary>
        Action<AdProviders> m_interstitialOpenedCallback;
        /// <summary>
        /// Every interstitial-style flow shares these slots: in-game, app launch, app exit, more
        /// games, plain and per-network. Starting any of them overwrites callbacks left by another
        /// flow that has not finished.
        /// </summary>
        Action<AdProviders> m_interstitialClosedCallback;
        /// <summary>
        /// Callbacks de rewarded ad
        /// </summary>
        Action<AdProviders> m_rewardedOpenedCallback;
        Action<double> m_rewardedSuccessCallback;
        /// <summary>
        /// Only the four-callback ShowRewardedAd fills the success slot; the tuple-style overload
        /// reports the reward through RewardedAdCallbackRoutine instead.
        /// </summary>
        Action<AdProviders> m_rewardedClosedCallback;
        /// <summary>
        /// Callbacks de anuncios no desplegados
        /// </summary>
        Action<AdProviders, BxAdsErrorCode, string> m_interstitialNotOpenedCallback;
        Action<AdProviders, BxAdsErrorCode, string> m_bannerNotOpenedCallback;
        /// <summary>
        /// Each failure slot goes to OnAdNotOpened from its own handler and is then cleared,
        /// whether it was set or not.
        /// </summary>
        Action<AdProviders, BxAdsErrorCode, string> m_rewardedNotOpenedCallback;
        /// <summary>
        /// Callback de acabar el flujo de anuncios
        /// </summary>
        Action m_adFlowCallback;
        /// <summary>
        /// Callbacks de carga de anuncios
        /// </summary>
        Action<AdProviders, AdPlacementId, AdType> m_adLoadedCallback;
        /// <summary>
        /// These listeners are assigned through the public properties. Unlike the per-request
        /// slots, no handler clears them, so they fire on every load report.
        /// </summary>
        Action<AdProviders, AdPlacementId, AdType> m_adNotLoadedCallback;
        /// <summary>
        /// Invoked with the placement when Java asks for an ad to be shown; onAdShowRequested skips
        /// parsing entirely while this is null.
        /// </summary>
        Action<AdPlacementId> m_adShowRequested;

        /// <summary>
        /// Frecuencia de anuncios entre 0 y 1, 
        /// 0 nunca muestra, 1 siempre
        /// </summary>
        [Range(0, 1), SerializeField]
        float m_adFrecuency = 1;
        /// <summary>
        /// Cantidad de segundos que tarda en desbloquearse
        /// el forzador de rewarded ad
        /// </summary>
        [SerializeField]
        float m_forceLoadRewardedTimeThreshold = 60;
        /// <summary>
        /// Cantidad de segundos que tarda en desbloquearse
        /// el forzador de interstitial ad
        /// </summary>
        [SerializeField]
        float m_forceLoadInterstitialTimeThreshold = 60;

        /// <summary>
        /// The lifecycle methods read this on every event, so changing it at runtime takes effect
        /// on the next pause, resume, destroy or quit.
        /// </summary>
        public bool autoHandleAppEvents { get { return m_autoHandleAppEvents; } set { m_autoHandleAppEvents = value; } }

        public Action<AdProviders, AdPlacementId, AdType> adLoaded { get { return m_adLoadedCallback; } set { m_adLoadedCallback = value; } }

        public Action<AdProviders, AdPlacementId, AdType> adNotLoaded { get { return m_adNotLoadedCallback; } set { m_adNotLoadedCallback = value; } }

        public Action<AdPlacementId> adShowRequested { get { return m_adShowRequested; } set { m_adShowRequested = value; } }

        /// <summary>
        /// Backing field for androidClass; it is created on first access and reused afterwards.
        /// </summary>
        AndroidJavaObject _androidClass;
        /// <summary>
        /// Determina si la plataforma ya fue inicializada
        /// </summary>
        bool m_initialized;
        /// <summary>
        /// Advertising id obtenido de android
        /// </summary>
        string m_advertisingId;
        /// <summary>
        /// Set once the first advertising id answer arrives. From then on GetAdvertisingId answers
        /// from the cache and does not ask Java again.
        /// </summary>
        bool m_advertisingIdRequestFinished;
        /// <summary>
        /// Holds one pending requester only: a second GetAdvertisingId before the answer arrives
        /// replaces the first callback.
        /// </summary>
        Action<string> m_advertisingIdCallback;
        /// <summary>
        /// Instancia de la clase estática 
        /// de Java que comunica con unity
        /// </summary>
        AndroidJavaObject androidClass
        {
            // AndroidJavaClass derives from AndroidJavaObject, so the class handle fits this
            // field, and CallStatic on it reaches the static methods of the Java adapter.
            get
            {
                if (_androidClass == null)
                    _androidClass = new AndroidJavaClass("com.bridadex.unity.UnityAdapter");

                return _androidClass;
            }
        }
        /// <summary>
        /// Inicializa el SDK de unity android, avisa a android 
        /// cual es el objeto de unity que enviará los mensajes
        /// </summary>
        public void Initialize()
        {
            // android initializaiton
            // At start, it initializes every network, however, the networks itself may be not ready
            // this initialization is specifically made for android, as it is a way to set up the network 
            // as fast as possible, 
            // Unity also initializes every non monobehaviour network,
            // but is not as important as we only use monobehaviours nets
            if (!androidClass.CallStatic<bool>("isInitialized"))
            {
                // First setup only: fetch the current activity from UnityPlayer and pass it to the
                // adapter, together with this GameObject's name, so result messages know where to
                // go.
                AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject activity = unity.GetStatic<AndroidJavaObject>("currentActivity");
                androidClass.CallStatic<AndroidJavaObject>("initialize", activity, this.name);
                
                // Network setup runs only in this first-setup branch; later Initialize calls skip
                // it.
                androidClass.CallStatic("initializeAdNetworks");
            }
            else
                androidClass.CallStatic("setUnityObjName", this.name);

            // If Java was already set up, only the receiver name was refreshed, which points
            // messages at this instance. Either way, the flag now lets the lifecycle methods
            // forward events.
            m_initialized = true;
        }

        private void Start()
        {
            // Start runs once, before the first frame update, so onStart reaches Java only if
            // Initialize was called earlier, for example from another component's Awake.
            if (m_initialized)
            {
                if (m_autoHandleAppEvents)
                    androidClass.CallStatic("onStart");
            }
        }

        private void OnDestroy()
        {
            // Destroying this component is reported to Java as onStop, while quitting the
            // application, below, is reported as onDestroy.
            if (m_initialized)
            {
                if (m_autoHandleAppEvents)
                    androidClass.CallStatic("onStop");
            }
        }

        private void OnApplicationQuit()
        {
            if (m_initialized)
            {
                if (m_autoHandleAppEvents)
                    androidClass.CallStatic("onDestroy");
            }
        }

        void OnApplicationPause(bool pause)
        {
            if (m_initialized)
            {
                if (m_autoHandleAppEvents)
                {
                    // Unity passes true when the app goes to the background and false when it
                    // returns; these map to the adapter's pause and resume.
                    if (pause)
                        androidClass.CallStatic("onPause");
                    else
                        androidClass.CallStatic("onResume");
                }
            }
        }

        /// <summary>
        /// muestra la interfaz de prueba para mediación
        /// </summary>
        public void ShowHeyzapMediationTestSuite()
        {
            // Opens the mediation test interface on the Java side; unlike the lifecycle methods,
            // it does not check m_initialized.
            androidClass.CallStatic("showHeyzapMediationTestSuite");
        }

        /// <summary>
        /// Abre un anuncio de banner de la red especificada
        /// </summary>
        /// <param name="network">Enum que especifica la red</param>
        public void ShowBanner(AdProviders network)
        {
            // Networks are named to Java by their enum member name through ToString, while
            // placements are sent elsewhere as their integer value.
            androidClass.CallStatic("showBannerByNetworkId", network.ToString());
        }

        public void ShowSpecificNetworkInterstitial(AdProviders network, AdPlacementId placement)
        {
            ShowSpecificNetworkInterstitial(network, placement, null, null, null);
        }

        public void ShowSpecificNetworkInterstitial(AdProviders network, AdPlacementId placement, Action<AdProviders> opened, Action<AdProviders> closed, Action<AdProviders, BxAdsErrorCode, string> error)
        {
            m_interstitialOpenedCallback = opened;
            m_interstitialClosedCallback = closed;
            m_interstitialNotOpenedCallback = error;
            // The placement enum is sent as its integer, so the enum values have to match the
            // numbers the Java side reads.
            androidClass.CallStatic("showInterstitialByNetworkId", network.ToString(), (int)placement);
        }

        public void ShowSpecificNetworkRewardedAd(AdProviders network,
                                                  Action<AdProviders> opened,
                                                  Action<AdProviders> closed,
                                                  Action<AdProviders, BxAdsErrorCode, string> error)
        {
            m_rewardedOpenedCallback = opened;
            m_rewardedClosedCallback = closed;
            m_rewardedNotOpenedCallback = error;
            // Sets only the opened, closed and failure slots. The reward flags read by
            // RewardedAdCallbackRoutine are reset only by the ShowRewardedAd overloads.
            androidClass.CallStatic("showRewardedAdbyNetworkId", network.ToString());
        }

        public bool IsAdProviderAvailable(AdProviders adNetwork)
        {
            // Each availability or fill query is a synchronous call into Java that returns its
            // answer directly, with no callback.
            return androidClass.CallStatic<bool>("isAdProviderInitialized", adNetwork.ToString());
        }

        public bool isAdProviderInterstitialFill(AdProviders adNetwork, AdPlacementId placement)
        {
            // Interstitial fill is checked per network and placement; rewarded and banner fill
            // take the network only.
            return androidClass.CallStatic<bool>("isAdProviderInterstitialFill", adNetwork.ToString(), (int)placement);
        }

        public bool isAdProviderRewardedFill(AdProviders adNetwork)
        {
            return androidClass.CallStatic<bool>("isAdProviderRewardedFill", adNetwork.ToString());
        }

        public bool isAdProviderBannerFill(AdProviders adNetwork)
        {
            return androidClass.CallStatic<bool>("isAdProviderBannerFill", adNetwork.ToString());
        }

        /// <summary>
        /// Oculta el banner cuando termina
        /// </summary>
        public void HideBanner(Action closed)
        {
            m_bannerClosedCallback = closed;
            // The closed slot fires when Java reports onBannerClosed.
            androidClass.CallStatic("hideBanner");
        }

        /// <summary>
        /// Abre un banner extra que lo determina la red con mayor prioridad que esté disponible
        /// en ese momento
        /// </summary>
        /// <param name="opened">banner ad abierto</param>
        public void ShowBanner(Action<AdProviders> opened,
                               Action<AdProviders, BxAdsErrorCode, string> error)
        {
            m_bannerOpenedCallback = opened;
            m_bannerNotOpenedCallback = error;
            // Java chooses the network here, so the opened callback learns which one from the
            // network key in the reply.
            androidClass.CallStatic("showBanner");
        }

        public bool IsBannerShowing()
        {
            return androidClass.CallStatic<bool>("isBannerShowing");
        }

        /// <summary>
        /// Ejecuta el flujo del anuncio de tipo Ad in-game
        /// </summary>
        public void ShowAdIngame(Action callback)
        {
            m_adFlowCallback = callback;
            // The three-callback overload leaves the flow callback untouched, so it fires from
            // whichever close or failure handler ends this flow.
            ShowAdIngame(null, null, null);
        }

        public void ShowAdIngame(Action<AdProviders> opened,
                                 Action<AdProviders> closed,
                                 Action<AdProviders, BxAdsErrorCode, string> error)
        {
            m_interstitialOpenedCallback = opened;
            m_interstitialClosedCallback = closed;
            m_interstitialNotOpenedCallback = error;

            // Sampling happens on each call; with m_adFrecuency at 0.3, about three calls in ten
            // reach Java.
            if (ShouldAdBeShownByFrecuency())
            {
                androidClass.CallStatic("showInterstitialIngame");
            }
            else
            {
                Debug.Log("BxAds.OnWin().AdSkipped");
                // A skipped ad runs the close path synchronously: the closed callback and the flow
                // callback both fire before this method returns, and Java is never called.
                onAdWinClosedResult(string.Empty);
            }
        }

        public void LoadAdFromPriorities(AdPlacementId placement)
        {
            // Asks Java to load for this placement following its network priority; the result
            // comes back through onAdLoaded or onAdNotLoaded.
            androidClass.CallStatic("loadAdFromPriorities", (int)placement);
        }

        public void ForceLoadAllRewarded()
        {
            if (m_forceLoadRewardedLocked)
            {
                Debug.Log("BxAds.ForceLoadAllRewarded.Locked");
                return;
            }

            // The lock is set before the Java call and released by the coroutine after
            // m_forceLoadRewardedTimeThreshold seconds. With the default of 60, calls at 0 s and
            // 30 s load once, and a call at 61 s loads again.
            m_forceLoadRewardedLocked = true;
            // WaitForSeconds measures scaled game time, so a time scale of 0 keeps the lock set.
            StartCoroutine(UnlockForceLoadRewarded(m_forceLoadRewardedTimeThreshold));
            androidClass.CallStatic("loadAllRewardedAds");
        }

        IEnumerator UnlockForceLoadRewarded(float time)
        {
            yield return new WaitForSeconds(time);
            m_forceLoadRewardedLocked = false;
        }

        public void ForceLoadAllInterstitial()
        {
            if (m_forceLoadInterstitialLocked)
            {
                Debug.Log("BxAds.ForceLoadAllInterstitial.Locked");
                return;
            }

            // Works like the rewarded lock but uses its own flag and
            // m_forceLoadInterstitialTimeThreshold, so the two kinds never block each other.
            m_forceLoadInterstitialLocked = true;
            StartCoroutine(UnlockForceLoadInterstitial(m_forceLoadInterstitialTimeThreshold));
            androidClass.CallStatic("loadAllInterstitialAds");
        }

        IEnumerator UnlockForceLoadInterstitial(float time)
        {
            yield return new WaitForSeconds(time);
            m_forceLoadInterstitialLocked = false;
        }

        public void ShowInterstitial(Action callback)
        {
            m_adFlowCallback = callback;
            ShowInterstitial(null, null, null);
        }

        public void ShowInterstitial(Action<AdProviders> opened,
                                     Action<AdProviders> closed,
                                     Action<AdProviders, BxAdsErrorCode, string> error)
        {
            m_interstitialOpenedCallback = opened;
            m_interstitialClosedCallback = closed;
            m_interstitialNotOpenedCallback = error;
             // This flow is not sampled by frequency, so every call reaches Java.
             androidClass.CallStatic("showInterstitial");    
        }

        /// <summary>
        /// Ejecuta el flujo del anuncio de tipo App Launch 
        /// </summary>
        public void ShowAdAppLaunch(Action callback)
        {
            m_adFlowCallback = callback;
            ShowAdAppLaunch(null, null, null);
        }

        public void ShowAdAppLaunch(Action<AdProviders> opened,
                                    Action<AdProviders> closed,
                                     Action<AdProviders, BxAdsErrorCode, string> error)
        {
            m_interstitialOpenedCallback = opened;
            m_interstitialClosedCallback = closed;
            m_interstitialNotOpenedCallback = error;

            if (ShouldAdBeShownByFrecuency())
            {
                // If sampling skips the ad, the else branch closes the flow at once through
                // onAdLoadClosedResult, with no call to Java.
                androidClass.CallStatic("onLoaded");
            }
            else
                onAdLoadClosedResult(string.Empty);
        }

        public void SetBannerPosition(BannerPosition position)
        {
            androidClass.CallStatic("setBannerPosition", (int)position);
        }

        public BannerPosition GetBannerPosition()
        {
            int value = 0;
            value = androidClass.CallStatic<int>("getBannerPosition");

            BannerPosition position = BannerPosition.Top;
            // Only 1 maps to Bottom; 0 and any other number, such as 2, fall back to Top.
            switch (value)
            {
                case 1:
                    position = BannerPosition.Bottom;
                    break;
                default:
                    break;
            }

            return position;
        }

        /// <summary>
        /// Ejecuta el flujo del anuncio de tipo App Exit 
        /// </summary>
        public void ShowAdAppExit(Action callback)
        {
            m_adFlowCallback = callback;
            ShowAdAppExit(null, null, null);
        }

        public void ShowAdAppExit(Action<AdProviders> opened,
                                  Action<AdProviders> closed,
                                  Action<AdProviders, BxAdsErrorCode, string> error)
        {
            m_interstitialOpenedCallback = opened;
            m_interstitialClosedCallback = closed;
            m_interstitialNotOpenedCallback = error;

            if (ShouldAdBeShownByFrecuency())
            {
                // A skipped exit ad ends synchronously through onAdExitClosedResult, so the closed
                // and flow callbacks fire before this method returns.
                androidClass.CallStatic("onApplicationExit");
            }
            else
                onAdExitClosedResult(string.Empty);
        }

        /// <summary>
        /// Ejecuta el flujo del anuncio de tipo Ad more games
        /// </summary>
        public void ShowAdMoreGames(Action callback)
        {
            m_adFlowCallback = callback;
            ShowAdMoreGames(null, null, null);
        }

        public void ShowAdMoreGames(Action<AdProviders> opened,
                                    Action<AdProviders> closed,
                                    Action<AdProviders, BxAdsErrorCode, string> error)
        {
            m_interstitialOpenedCallback = opened;
            m_interstitialClosedCallback = closed;
            m_interstitialNotOpenedCallback = error;

            if (ShouldAdBeShownByFrecuency())
            {
                androidClass.CallStatic("onMoreGames");
            }
            else
                // A skipped ad ends through the closed path, as in the other flows.
                onInterstitialClosed(string.Empty);
        }

        public void SetAdsEnabled(bool enabled)
        {
            androidClass.CallStatic("setAdsEnabled", enabled);
        }

        public bool IsAdsEnabled()
        {
            bool value = true;
            // The initial true is always overwritten by the Java answer; it is never used as a
            // fallback.
            value = androidClass.CallStatic<bool>("isAdsEnabled");
            return value;
        }

        public bool IsRewardedAdAvailableToShow()
        {
            return androidClass.CallStatic<bool>("isRewardedAdAvailableToShow");
        }

        public bool IsInterstitialAvailableToShow(AdPlacementId placement)
        {
            return androidClass.CallStatic<bool>("isInterstitialAvailableToShow", (int)placement);
        }

        public void ShowRewardedAd(Action callback)
        {
            m_adFlowCallback = callback;
            // Passing nulls leaves only the flow callback, which fires when the rewarded ad closes
            // or fails to open.
            ShowRewardedAd(null, null, null, null);
        }

        public void ShowRewardedAd(Action<AdProviders> opened,
                                   Action<AdProviders> closed,
                                   Action<double> rewarded,
                                   Action<AdProviders, BxAdsErrorCode, string> error)
        {
            // Clearing both flags first stops a finished earlier ad from satisfying
            // RewardedAdCallbackRoutine for this one.
            m_rewardedAdReturnedCallback = false;
            m_rewardedAdShouldReward = false;
            m_rewardedClosedCallback = closed;
            m_rewardedOpenedCallback = opened;
            m_rewardedSuccessCallback = rewarded;
            m_rewardedNotOpenedCallback = error;
            androidClass.CallStatic("showRewardedAd");
        }


        /// <summary>
        /// Esta función asegura que primero llame a success, y después a 
        /// closed, esto porque en algunas redes de anuncios, success es llamado hasta
        /// que se cierra el anuncio
        /// </summary>
        public void ShowRewardedAd(Action<AdProviders> opened,
                                   Action<bool, double, AdProviders> closed,
                                   Action<AdProviders, BxAdsErrorCode, string> error)
        {
            m_rewardedAdReturnedCallback = false;
            m_rewardedAdShouldReward = false;

            m_rewardedNotOpenedCallback = error;
            m_rewardedOpenedCallback = opened;
            androidClass.CallStatic("showRewardedAd");
            // StartCoroutine runs the routine up to its first yield at once, and after that it
            // checks the flags once per frame. The tuple callback is fired from the routine, not
            // from a handler.
            StartCoroutine(RewardedAdCallbackRoutine(closed));
        }

        IEnumerator RewardedAdCallbackRoutine(Action<bool, double, AdProviders> callback)
        {
            // Waits for onAdRewardedClosedResult, the only place that sets the returned flag.
            while (!m_rewardedAdReturnedCallback)
            {
                yield return null;
            }

            // Half a second of scaled time is allowed for a success message that arrives after the
            // close; at 60 frames per second that is about 30 frames.
            float threshold = 0.5f;
            
            while (threshold > 0 && !m_rewardedAdShouldReward)
            {
                threshold -= Time.deltaTime;
                yield return null;
            }
            // Reports whether to reward, the amount from the last success message and the network
            // from the last opened report. If no success came, the first argument is false after
            // about 0.5 s.
            callback?.Invoke(m_rewardedAdShouldReward, m_rewardAmount, m_lastProvider);
        }

        public void LoadNativeAd(Vector2 adSize, Action<bool> callback)
        {
            m_loadNativeAdCallback = callback;
            // The size is truncated to whole numbers, so 320.9 by 50.5 is sent as 320 by 50.
            androidClass.CallStatic("loadNativeAd", (int)adSize.x, (int)adSize.y);
        }

        public void ShowNativeAd(Vector2 screenPosition, Action<bool> opened, Action closed)
        {
            m_showNativeAdCallback = opened;
            m_closeNativeAdCallback = closed;
            // The position is truncated the same way; the opened callback later receives the value
            // of the "opened" key in a native event.
            androidClass.CallStatic("showNativeAd", (int)screenPosition.x, (int)screenPosition.y);
        }

        public void HideNativeAd(Action callback)
        {
            m_closeNativeAdCallback = callback;
            // This replaces any close slot that ShowNativeAd set.
            androidClass.CallStatic("hideNativeAd");
        }

        //// Callbacks /////////////////////////

        #region Interstitial Callbacks
        void onAdLoadClosedResult(string data)
        {
            // All four close handlers lead into onInterstitialClosed, so they differ only in which
            // Java message reaches them.
            onInterstitialClosed(data);
        }

        void onAdWinClosedResult(string data)
        {
            onInterstitialClosed(data);
        }

        void onAdLoseClosedResult(string data)
        {
            onInterstitialClosed(data);
        }

        void onAdExitClosedResult(string data)
        {
            onInterstitialClosed(data);
        }

        void onAdRewardedClosedResult(string data)
        {
            // The flag is set before the callbacks so RewardedAdCallbackRoutine can leave its
            // first loop on its next check; this handler never changes the reward flag.
            m_rewardedAdReturnedCallback = true;
            Dictionary<string, string> json = BxAppConfig.QuasarixSON.Parse(data);
            string s;
            AdProviders network = AdProviders.none;
            if (json.TryGetValue("network", out s))
            {
                // The network arrives as an integer string; int.Parse throws on any other text,
                // which ends the handler before any callback runs.
                network = (AdProviders)int.Parse(s);
            }

            // The closed callback fires before the flow callback, and each slot is cleared after
            // it runs.
            m_rewardedClosedCallback?.Invoke(network);
            m_rewardedClosedCallback = null;
            m_adFlowCallback?.Invoke();
            m_adFlowCallback = null;
        }

        void onAdRewardedSuccess(string data)
        {
            // A payload that does not parse leaves m_rewardAmount at 0, yet the reward flag is
            // still set; for "25" the amount becomes 25.0.
            double.TryParse(data, out m_rewardAmount);
            m_rewardedAdShouldReward = true;
            m_rewardedSuccessCallback?.Invoke(m_rewardAmount);
            m_rewardedSuccessCallback = null;
        }

        // Native Ads

        void onNativeAdEvent(string data)
        {
            // One message may carry several keys, handled in the order loaded, opened, closed, so
            // a message with both opened and closed fires the show callback first.
            Dictionary<string, string> json = BxAppConfig.QuasarixSON.Parse(data);
            string s;
            if (json.TryGetValue("loaded", out s))
            {
                // bool.Parse accepts "true" or "false" in any letter case and throws on any other
                // text.
                bool value = bool.Parse(s);
                m_loadNativeAdCallback?.Invoke(value);
                m_loadNativeAdCallback = null;
            }
            if (json.TryGetValue("opened", out s))
            {
                bool value = bool.Parse(s);
                m_showNativeAdCallback?.Invoke(value);
                m_showNativeAdCallback = null;
            }
            if (json.TryGetValue("closed", out s))
            {
                m_closeNativeAdCallback?.Invoke();
                // A close answers its own request once; a later close event finds no callback.
                m_closeNativeAdCallback = null;
            }
        }

        void onRewardedOpened(string data)
        {
            Dictionary<string, string> json = BxAppConfig.QuasarixSON.Parse(data);
            string s;
            AdProviders network = AdProviders.none;
            if (json.TryGetValue("network", out s))
            {
                network = (AdProviders)int.Parse(s);
            }

            // Stored so RewardedAdCallbackRoutine can report which network served the ad.
            m_lastProvider = network;

            m_rewardedOpenedCallback?.Invoke(network);
            m_rewardedOpenedCallback = null;
        }

        void onInterstitialOpened(string data)
        {
            Dictionary<string, string> json = BxAppConfig.QuasarixSON.Parse(data);
            string s;
            AdProviders network = AdProviders.none;
            if (json.TryGetValue("network", out s))
            {
                network = (AdProviders)int.Parse(s);
            }

            // Interstitials update this field too, so the routine reads the network of whichever
            // ad opened last.
            m_lastProvider = network;
            m_interstitialOpenedCallback?.Invoke(network);
            m_interstitialOpenedCallback = null;
        }

        void onInterstitialClosed(string data)
        {
            Dictionary<string, string> json = BxAppConfig.QuasarixSON.Parse(data);
            string s;
            AdProviders network = AdProviders.none;
            if (json.TryGetValue("network", out s))
            {
                network = (AdProviders)int.Parse(s);
            }

            // The closed callback fires before the flow callback, so callers see the network
            // before the flow ends.
            m_interstitialClosedCallback?.Invoke(network);

            m_interstitialClosedCallback = null;
            m_adFlowCallback?.Invoke();
            m_adFlowCallback = null;
        }
        #endregion

        #region Close and Opened Ad Callbacks
        void onBannerOpened(string data)
        {
            Dictionary<string, string> json = BxAppConfig.QuasarixSON.Parse(data);
            string s;
            AdProviders network = AdProviders.none;
            if (json.TryGetValue("network", out s))
            {
                network = (AdProviders)int.Parse(s);
            }

            // Fires with none if the key is absent, then the slot is cleared.
            m_bannerOpenedCallback?.Invoke(network);
            m_bannerOpenedCallback = null;
        }

        void onBannerClosed(string data)
        {
            // The payload is not read; the banner close carries no network.
            m_bannerClosedCallback?.Invoke();
            m_bannerClosedCallback = null;
        }

        void onAdShowRequested(string data)
        {
            if (m_adShowRequested != null)
            {
                Dictionary<string, string> json = BxAppConfig.QuasarixSON.Parse(data);
                string s;

                AdPlacementId placement = AdPlacementId.None;
                if (json.TryGetValue("placement", out s))
                {
                    // If the placement key is missing, the placement is AdPlacementId.None.
                    placement = (AdPlacementId)int.Parse(s);
                }

                m_adShowRequested(placement);
            }
        }
        #endregion

        #region Not Opened Callbacks
        void onInterstitialNotOpened(string data)
        {
            // The flow callback fires first and is cleared, so the later call inside OnAdNotOpened
            // finds it null. It therefore runs once, before the error callback.
            m_adFlowCallback?.Invoke();
            m_adFlowCallback = null;

            if (m_interstitialNotOpenedCallback != null)
            {
                OnAdNotOpened(data, m_interstitialNotOpenedCallback);
            }
            m_interstitialNotOpenedCallback = null;
        }

        void onRewardedNotOpened(string data)
        {
            m_adFlowCallback?.Invoke();
            m_adFlowCallback = null;

            if (m_rewardedNotOpenedCallback != null)
            {
                OnAdNotOpened(data, m_rewardedNotOpenedCallback);
            }
            m_rewardedNotOpenedCallback = null;
        }

        void onBannerNotOpened(string data)
        {
            // This handler does not clear the flow callback itself, so OnAdNotOpened still invokes
            // one that is pending.
            if (m_bannerNotOpenedCallback != null)
            {
                OnAdNotOpened(data, m_bannerNotOpenedCallback);
            }
            m_bannerNotOpenedCallback = null;
        }

        void OnAdNotOpened(string data, Action<AdProviders, BxAdsErrorCode, string> callback)
        {
            Dictionary<string, string> json = BxAppConfig.QuasarixSON.Parse(data);
            string s;
            AdProviders network = AdProviders.none;
            if (json.TryGetValue("network", out s))
            {
                network = (AdProviders)int.Parse(s);
            }

            // Absent keys leave the network as none, the error as Unknown and the message empty.
            BxAdsErrorCode errorCode = BxAdsErrorCode.Unknown;
            if (json.TryGetValue("error_code", out s))
            {
                errorCode = (BxAdsErrorCode)int.Parse(s);
            }

            string message = string.Empty;
            if (json.TryGetValue("error_message", out s))
            {
                message = s;
            }
            callback?.Invoke(network, errorCode, message);
            // This only takes effect when the caller has not already fired and cleared the flow
            // callback, which is the banner path.
            m_adFlowCallback?.Invoke();
            m_adFlowCallback = null;
        }
        #endregion
        void onAdLoaded(string data)
        {
            Dictionary<string, string> json = BxAppConfig.QuasarixSON.Parse(data);
            string s;
            AdProviders network = AdProviders.none;
            if (json.TryGetValue("network", out s))
            {
                network = (AdProviders)int.Parse(s);
            }

            AdPlacementId placement = AdPlacementId.None;
            if (json.TryGetValue("placement", out s))
            {
                placement = (AdPlacementId)int.Parse(s);
            }

            // If ad_type is missing, the report is treated as an interstitial.
            AdType adType = AdType.Interstitial;
            if (json.TryGetValue("ad_type", out s))
            {
                adType = (AdType)int.Parse(s);
            }

            m_adLoadedCallback?.Invoke(network, placement, adType);
        }

        void onAdNotLoaded(string data)
        {
            Dictionary<string, string> json = BxAppConfig.QuasarixSON.Parse(data);
            string s;
            AdProviders network = AdProviders.none;
            if (json.TryGetValue("network", out s))
            {
                network = (AdProviders)int.Parse(s);
            }

            AdPlacementId placement = AdPlacementId.None;
            if (json.TryGetValue("placement", out s))
            {
                placement = (AdPlacementId)int.Parse(s);
            }

            AdType adType = AdType.Interstitial;
            if (json.TryGetValue("ad_type", out s))
            {
                adType = (AdType)int.Parse(s);
            }

            // Parses the message with the same defaults as onAdLoaded, but reports to the
            // not-loaded listener.
            m_adNotLoadedCallback?.Invoke(network, placement, adType);
        }

        public void SetAdFrecuency(float frecuency)
        {
            // The value is not clamped: 1.5 always shows, and -0.2 never does, because the draw
            // lies between 0 and 1.
            m_adFrecuency = frecuency;
        }

        bool ShouldAdBeShownByFrecuency()
        {
            // Random.Range with floats includes both ends. With m_adFrecuency at 1 every draw
            // passes; with 0.3, a draw of 0.25 shows the ad and 0.4 skips it.
            float random = UnityEngine.Random.Range(0f, 1f);
            return (random <= m_adFrecuency);
        }

        #region Utility
        public void GetAdvertisingId(Action<string> callback)
        {
            if (!m_advertisingIdRequestFinished)
            {
                m_advertisingIdCallback = callback;
                // The answer arrives later through OnAdvertisingIdResult, which fires the stored
                // callback.
                androidClass.CallStatic("getAdvertisingId");
            }
            else
            {
                callback?.Invoke(m_advertisingId);
            }
        }

        void OnAdvertisingIdResult(string data)
        {
            // Resetting first means a reply without the key caches an empty id and still marks the
            // request finished, which stops later requests to Java.
            m_advertisingId = string.Empty;
            Dictionary<string, string> json = BxAppConfig.QuasarixSON.Parse(data);

            string s;
            if (json.TryGetValue("advertising_id", out s))
                m_advertisingId = BxAppConfig.QuasarixSON.Decode(s);

            m_advertisingIdRequestFinished = true;
            m_advertisingIdCallback?.Invoke(m_advertisingId);
            m_advertisingIdCallback = null;
        }

        public string GetCountry(string fallback)
        {
            // The fallback is passed through to Java unchanged.
            return androidClass.CallStatic<string>("getCountry", fallback);
        }

        public AdProviders[] GetAdPriority(AdPlacementId placement)
        {
            int[] output = androidClass.CallStatic<int[]>("getAdPriority", (int)placement);
            // The result keeps the length and order of the Java array, and each int is cast to the
            // enum unchecked; for example, [2,0] gives (AdProviders)2 then (AdProviders)0.
            AdProviders[] result = new AdProviders[output.Length];
            for (int i = 0; i < output.Length; i++)
            {
                result[i] = (AdProviders)output[i];
            }
            return result;
        }

        public string GetInterstitialId(AdProviders provider, AdPlacementId placement)
        {
            // Identifier lookups send the network's member name; the rewarded lookup takes no
            // placement.
            return androidClass.CallStatic<string>("getInterstitialId", provider.ToString(), (int)placement);
        }

        public string GetBannerId(AdProviders provider, AdPlacementId placement)
        {
            return androidClass.CallStatic<string>("getBannerlId", provider.ToString(), (int)placement);
        }

        public string GetRewardedId(AdProviders provider)
        {
            return androidClass.CallStatic<string>("getRewardedId", provider.ToString());
        }
        #endregion
    }
}
