/*
 * Bridges the game to a Java notifications wrapper through JNI and keeps a single instance alive
 * across scenes. The first Awake claims the instance and loads the Java class. It also fetches the
 * current Android activity, passes it to the Java init, schedules the service activation and reads
 * whether a notification launched the app. Every other method calls a static method on that Java
 * class, so each one depends on Initialize having run. Most methods write their log line only in
 * debug builds.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class NotificationsAdapter : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; GetInstance returns null until then.
    /// </summary>
    static NotificationsAdapter s_instance = null;
    private AndroidJavaObject notifications = null;
    private AndroidJavaClass playerClass = null;
    private AndroidJavaObject activity = null;
    /// <summary>
    /// Fully qualified Java class loaded through JNI; every notifications call is a static method
    /// on it.
    /// </summary>
    private string notificationsClassWrapperJNI = "com.bridadex.notifications.NotificationsServiceWrapper";
    /// <summary>
    /// Payload read from the launch intent once during Initialize; empty when the launch did not
    /// come from a notification.
    /// </summary>
    private string openedNotificationId = string.Empty;

    public static NotificationsAdapter GetInstance()
    {
        return s_instance;
    }

    void Awake()
    {
        //Check if instance already exists
        if (s_instance == null)
        {
            //if not, set instance to this
            s_instance = this;
            // DontDestroyOnLoad only works on root objects, so the adapter is detached from its
            // parent first.
            s_instance.gameObject.transform.parent = null;
            DontDestroyOnLoad(s_instance.gameObject);
            Initialize();

        }
        //If instance already exists and it's not this:
        else
        {
            //Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of this adapter.
            Destroy(gameObject);
        }
    }

    void Initialize()
    {
        notifications = new AndroidJavaClass(notificationsClassWrapperJNI);
        playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // UnityPlayer.currentActivity is the Android activity hosting the game. It goes to the
        // Java init and is read again for its launch intent.
        activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
        notifications.CallStatic("init", activity);
        // Invoke looks up the method by name, so "activate" must match it. Here it runs about 0.1
        // seconds later, after init has returned.
        Invoke("activate", 0.1f);
        // Runs last because it needs both the activity and the Java class loaded above.
        openedNotificationId = applicationOpenedFromNotification();
    }

    void Start()
    {
    }

    /// <summary>
    /// Returns the value cached at Initialize rather than asking Java again.
    /// </summary>
    public string GameOpenedFromNotification()
    {
        return this.openedNotificationId;
    }

    public void activate()
    {
        setNotificationsServicesActive(true);
    }

    public bool isNotificationsServiceActive()
    {
        return notifications.CallStatic<bool>("isNotificationsServiceActive");
    }

    public void setNotificationsServicesActive(bool active)
    {
        notifications.CallStatic("setNotificationsServicesActive", active);
        if (Debug.isDebugBuild)
            Debug.Log("Notifcations: setNotificationsServicesActive(" + active + ") called");
        Debug.Log("Notifcations: setNotificationsServicesActive(" + active + ") called");
    }

    /// <summary>
    /// Arguments go to the Java method in this exact order, so their types must match its
    /// signature; the long array is passed as a Java long array.
    /// </summary>
    public void addNotification(string nameID, string title, string message, string tickerText, bool exactTime, long timeToShow, int priority, int repeats, long repeatTime, string iconName, string soundName, long[] vibrationPattern, int color)
    {
        notifications.CallStatic("addNotification", nameID, title, message, tickerText, exactTime, timeToShow, priority, repeats, repeatTime, iconName, soundName, vibrationPattern, color);
        if (Debug.isDebugBuild)
            Debug.Log("Notifcations: addNotification() called");
    }

    /// <summary>
    /// Both ids are passed as given; nothing on this side checks that either notification exists.
    /// </summary>
    public void addNotificationDependency(string notificationNameID, string dependsOnId, int minWaitTimeBetween)
    {
        notifications.CallStatic("addNotificationDependency", notificationNameID, dependsOnId, minWaitTimeBetween);
        if (Debug.isDebugBuild)
            Debug.Log("Notifcations: addNotificationDependency() called");
    }


    public void updateNotification(string nameID, string title, string message, string tickerText, bool exactTime, long timeToShow, int priority, int repeats, long repeatTime, string iconName, string soundName, long[] vibrationPattern, int color)
    {

        notifications.CallStatic("updateNotification", nameID, title, message, tickerText, exactTime, timeToShow, priority, repeats, repeatTime, iconName, soundName, vibrationPattern, color);
        if (Debug.isDebugBuild)
            Debug.Log("Notifcations: updateNotification() called");
    }

    public void removeNotification(string nameID)
    {
        notifications.CallStatic("removeNotification", nameID);
        if (Debug.isDebugBuild)
            Debug.Log("Notifcations: removeNotification() called");
    }

    public string getNotificationNameArgument()
    {
        return notifications.CallStatic<string>("getNotificationNameArgument");
    }

    public void removeNotificationDependency(string nameID, string dependendsOn)
    {
        notifications.CallStatic("removeNotificationDependency", nameID, dependendsOn);
        if (Debug.isDebugBuild)
            Debug.Log("Notifcations: removeNotificationDependency() called");
    }

    public void showNotificationsDebugInfo()
    {
        // The Java report is fetched even in release builds, where the message is not logged.
        string logMsg = "Notifcations: getNotificationsDebugInfo called: \n\n";
        logMsg += notifications.CallStatic<string>("getNotificationsDebugInfo");
        if (Debug.isDebugBuild)
            Debug.Log(logMsg);
    }

    public void showDependenciesDebugInfo()
    {
        string logMsg = "Notifcations: showDependenciesDebugInfo called: \n\n";
        logMsg += notifications.CallStatic<string>("getDependenciesDebugInfo");
        if (Debug.isDebugBuild)
            Debug.Log(logMsg);
    }

    public string getScheduledNotifications()
    {
        string logMsg = "Notifcations: getScheduledNotifications called: \n\n";
        string returnedList = string.Empty;
        // Unlike the two debug methods, this hands the raw Java string, without the log header,
        // back to the caller.
        returnedList = notifications.CallStatic<string>("getScheduledNotifications");
        logMsg += returnedList;
        if (Debug.isDebugBuild)
            Debug.Log(logMsg);
        return returnedList;

    }

    public string applicationOpenedFromNotification()
    {
        string logMsg = string.Empty;
        string returnedPayload = string.Empty;
        // Get the intent that started this activity.
        AndroidJavaObject intent = activity.Call<AndroidJavaObject>("getIntent");
        // The extra's key comes from the Java wrapper, so this side holds no constant for it.
        string notificationNameArgument = notifications.CallStatic<string>("getNotificationNameArgument");

        // An intent without that extra counts as a normal launch and yields an empty string.
        if (intent.Call<bool>("hasExtra", notificationNameArgument))
        {
            returnedPayload = intent.Call<string>("getStringExtra", notificationNameArgument);
            logMsg = "Game Opened by the User from " + returnedPayload + " notification!";
        }
        else
        {
            returnedPayload = string.Empty;
            logMsg = "Game Opened by the User on normal Flow.";
        }
        if (Debug.isDebugBuild)
        {
            Debug.Log(logMsg);
        }
        return returnedPayload;
    }
}
