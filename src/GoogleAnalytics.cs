/*
 * Lazily created singleton wrapping a Java analytics object. Initialize builds that object from
 * the current Unity activity and a tracking id, and every Save method forwards its arguments to a
 * method on it.
 */
using UnityEngine;

public class GoogleAnalytics {

    private static GoogleAnalytics s_instance;
    /// <summary>
    /// Created on first access and never reset. It is not a MonoBehaviour, so it needs no scene
    /// object.
    /// </summary>
    public static GoogleAnalytics instance{
        get{
            if (s_instance == null)
            {
                s_instance = new GoogleAnalytics();
            }
            return s_instance;
        }
    }

    private AndroidJavaClass analyticsClass;
    private AndroidJavaObject androidObj;
    private const string androidClassName = "com.bridadex.BxGoogleAnalytics";

    /// <summary>
    /// Must run before any Save call, because androidObj is null until then and those calls throw
    /// NullReferenceException. Calling it again replaces the Java object.
    /// </summary>
    public void Initialize(string id)
    {
        AndroidJavaClass playerActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = playerActivity.GetStatic<AndroidJavaObject>("currentActivity");
        analyticsClass = new AndroidJavaClass(androidClassName);
        androidObj = analyticsClass.CallStatic<AndroidJavaObject>("initializeInstance", activity, id);
        // The activity wrappers are needed only to hand the activity over.
        activity.Dispose();
        playerActivity.Dispose();
    }

    public void SaveEvent(string aCategory, string aAction, string aLabel)
    {
        androidObj.Call("SendGoogleAnalyticsEvent", aCategory, aAction, aLabel);
    }

    /// <summary>
    /// Sends the same event with a numeric value, passed to Java as a long.
    /// </summary>
    public void SaveEvent(string aCategory, string aAction, string aLabel, long aValue)
    {
        androidObj.Call("SendGoogleAnalyticsEvent", aCategory, aAction, aLabel, aValue);
    }

    public void SaveScreen(string aScreen)
    {
        androidObj.Call("SendGoogleAnalyticsScreen", aScreen);
    }

    public void SaveCustomDimension(int dimension, string dimensionValue)
    {
        androidObj.Call("SendGoogleAnalyticsCustomDimension", dimension, dimensionValue);
    }

    /// <summary>
    /// Overload that also names the screen the dimension is sent with.
    /// </summary>
    public void SaveCustomDimension(string screen, int dimension, string dimensionValue)
    {
        androidObj.Call("SendGoogleAnalyticsCustomDimension", screen, dimension, dimensionValue);
    }
}
