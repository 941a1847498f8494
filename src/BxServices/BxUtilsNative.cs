using UnityEngine;
using System;
using System.Collections;

namespace BxServices
{
    /// <summary>
    /// Simple interface to access some of the native API's for Android/Java.  
    /// This can only be used within Unity at Runtime and should not be included with anything within the Editor scripts.
    /// </summary>
    public class BxUtilsNative 
    {
        /// <summary>
        /// The Activity object that is used by Unity and the BxNative there are in PlayerActivity.
        /// </summary>
        private static AndroidJavaObject m_androidObj;

        public enum DialogResult
        {
            None = 0,
            Positive = 1,
            Negative = 2
        }

		public enum ToastLenght
		{
			Short = 0,
			Long = 1
		}
		/// <summary>
		/// The activity is fetched once and cached. Every static method here calls into Java, so
		/// none of them work outside an Android player.
		/// </summary>
		private static AndroidJavaObject androidObj
        {
            get
            {
                if (m_androidObj == null)
                {
                    AndroidJavaClass playerActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                    m_androidObj = playerActivity.GetStatic<AndroidJavaObject>("currentActivity");
                }

                return m_androidObj;
            }
        }

        /// <summary>
        /// Returns a flag that indicates whether the device can connect to the network.
        /// </summary>
        public static bool IsNetworkAvailable()
        {
            bool available = false;
            available =  androidObj.Call<bool>("isNetworkAvailable");

            return available;
        }

        /// <summary>
        /// Checks whether the device is connected to a WiFi network.
        /// </summary>
        public static bool IsWifiNetworkConnected()
        {
            bool connected = false;
            connected = androidObj.Call<bool>("isWiFiNetworkConnected");

            return connected;
        }

        /// <summary>
        /// Checks whether the device is connected to a mobile network.
        /// </summary>
        public static bool IsMobileNetworkConnected()
        {
            bool connected = false;
            connected = androidObj.Call<bool>("isMobileNetworkConnected");

            return connected;
        }

        public static string GetBundleIdentifier()
        {
            String identifier = string.Empty; 
            identifier = androidObj.Call<string>("getBundleIdentifier");
            return identifier;
        }

        public static int GetVersionCode ()
        {
            int code = 0;
            code = androidObj.Call<int>("getVersionCode");

            return code;
        }

        public static string GetVersion()
        {
            String version = string.Empty;
            version = androidObj.Call<string>("getVersionName");

            return version;
        }

        public static string GetDefaultLanguage()
        {
            // The system language value is always replaced by the native result.
            String language  = Application.systemLanguage.ToString();
            language = androidObj.Call<string>("getDefaultLanguage");

            return language;
        }

        public static string GetDefaultCountry()
        {
            String country = "NONE";
            country = androidObj.Call<string>("getDefaultCountry");

            return country;
        }
        
        public static void Toast(string msg, ToastLenght lenght)
        {
            androidObj.Call("showToastMessage", msg, (int)lenght);
        }

        /// <summary>
        /// This polls once a second until the dialog is dismissed with a result other than None.
        /// The callback therefore runs at most once, and up to a second late.
        /// </summary>
        public static IEnumerator ShowAlertDialog(string title, string message, string positiveButtonText, Action<DialogResult> callback)
        {
            DialogResult result = DialogResult.None;

            androidObj.Call("showAlertDialog", title, message, positiveButtonText);

            while ((!androidObj.Call<bool>("isAlertDialogDismissed")) || (androidObj.Call<int>("getAlertDialogResult") == (int)DialogResult.None))
            {
                yield return new WaitForSeconds (1f);
            }

            result = (DialogResult)androidObj.Call<int>("getAlertDialogResult");

            if (callback != null)
            {
                callback(result);
            }
        }

        public static IEnumerator ShowAlertDialog(string title, string message, string positiveButtonText, string negativeButtonText, Action<DialogResult> callback)
        {
            DialogResult result = DialogResult.None;
            
            androidObj.Call("showAlertDialog", title, message, positiveButtonText, negativeButtonText);
            
            while ((!androidObj.Call<bool>("isAlertDialogDismissed")) || (androidObj.Call<int>("getAlertDialogResult") == (int)DialogResult.None))
            {
                yield return new WaitForSeconds (1f);
            }
            
            result = (DialogResult)androidObj.Call<int>("getAlertDialogResult");
            
            if (callback != null)
            {
                callback(result);
            }
        }

    }
}
