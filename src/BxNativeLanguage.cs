/*
 * Keeps one persistent instance that initializes a Java language helper with the current Unity
 * activity, then passes language reads, writes and string lookups to its static methods. The other
 * methods work only after Awake has run Initialize, because languages stays null until then.
 */
using UnityEngine;
using System.Xml;

public class BxNativeLanguage : MonoBehaviour 
{
	private const string XML_RESOURCES_PATH = "/Plugins/Android/BxResources/res/";
	private const string XML_FILENAME = "strings.xml";
	
	private string _xmlFolder = string.Empty;
	private string _defaultLanguage = "en";
	private string _data = string.Empty;
	    
    private XmlDocument _xmlDocument;
    private static BxNativeLanguage s_instance;

    private AndroidJavaObject languages = null;
    private string languagesClass = "com.bridadex.BxLanguage";

    private string openedNotificationId = null;

    public static BxNativeLanguage GetInstance()
    {
        return s_instance;
    }
  
    void Awake()
    {
        // Later copies destroy themselves, so GetInstance returns the first instance, or null
        // before any Awake has run.
        if (s_instance == null)
		{
			s_instance = this;
			Initialize();
			// DontDestroyOnLoad acts only on root objects, which Initialize ensures by clearing
			// the parent first.
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);	
		}
    }

    private void Initialize()
    {
        // This script needs to stay alone, not attached to anything.
        gameObject.transform.parent = null;
	
        // These assignments override the "en" initializer, so _defaultLanguage starts empty. The
        // getters below read from the Java side, not from these fields.
        _defaultLanguage = string.Empty;
        _xmlFolder = string.Empty;
        _data = string.Empty;

        _xmlDocument = null;

        languages = new AndroidJavaClass(languagesClass);
        AndroidJavaClass playerActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = playerActivity.GetStatic<AndroidJavaObject>("currentActivity");
        languages.CallStatic("Initialize", activity);

        AndroidJavaObject comingIntent = activity.Call<AndroidJavaObject>("getIntent");
    }

	void Start () 
	{
	}	

    public void SetApplicationLanguage(string aLanguage)
    {
        languages.CallStatic("setDefaultLanguage", aLanguage);
    }

    public string GetApplicationLanguage()
    {
        string language = string.Empty;
        language = languages.CallStatic<string>("getDefaultLanguage");

        return language;
    }

    public string GetLanguageValue(string property)
    {
        string value = string.Empty;
        // Sends the key with "-" as a second argument, and the returned text comes straight from
        // the Java helper.
        value = languages.CallStatic<string>("getStringLanguage", property, "-");

        return value;
    }

}
