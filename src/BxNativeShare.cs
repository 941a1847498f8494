/*
 * Keeps one persistent instance that initializes a Java share helper with the current activity in
 * Awake, then forwards Share(subject, message) to it as a static call.
 */
using UnityEngine;

public class BxNativeShare : MonoBehaviour 
{
    private static BxNativeShare s_instance;
    private AndroidJavaObject share = null;
    private string openedNotificationId = null;
    private string shareClass = "com.bridadex.BxShare";

    public static BxNativeShare GetInstance()
    {
        return s_instance;
    }
  
    void Awake()
    {
        // Later copies destroy themselves, so GetInstance returns the first instance, or null
        // before any Awake.
        if (s_instance == null)
		{
			s_instance = this;
			Initialize();
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);		
		}
    }

    private void Initialize()
    {
        // DontDestroyOnLoad works only on root objects, hence the unparenting before Awake calls
        // it.
        gameObject.transform.parent = null;
        
        share = new AndroidJavaClass(shareClass);
        
        AndroidJavaClass playerActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = playerActivity.GetStatic<AndroidJavaObject>("currentActivity");

        share.CallStatic("Initialize", activity);

        AndroidJavaObject comingIntent = activity.Call<AndroidJavaObject>("getIntent");
    }

	void Start () 
	{
    
    }

    public void Share(string subject, string message)
    {
        share.CallStatic("Share", subject, message);
    }
}
