/*
 * Keeps one persistent instance that stops the screen from sleeping, starts a Google Play Games
 * login and analytics, and starts the played-time clock. When that kept instance is destroyed, it
 * logs a session-end event carrying the played time. A serialized Reset flag instead calls
 * resetGame on Configuration and quits.
 */
using UnityEngine;
using System;
using SimpleGPGS;

public class Main : MonoBehaviour {

	// singleton pattern

	[SerializeField]
	private bool Reset;
	[SerializeField]
	private bool _Halloween;

	private static Main s_instance = null;
	
	public bool Halloween
	{
		get{
			return _Halloween;
		}
	}

	private void Awake()
	{
		if (s_instance == null)
		{
			s_instance = this;
			
			DontDestroyOnLoad(gameObject);

			Initialize();
		}
		else
		{
			Destroy( gameObject );
		}			
	}

    private void OnDestroy()
    {
		// A duplicate that destroyed itself in Awake ends no session and leaves the static intact.
		if (s_instance != this) return;

		// The WorkShop preference picks the mode label; an unset key defaults to SceneWorkShop, so
		// the event is tagged Mode_1.
		if ( PlayerPrefs.GetString("WorkShop","SceneWorkShop") == "SceneWorkShop" )
		{
			GoogleAnalytics.instance.SaveEvent("On_Exit ","User_ends_session:  "+ Configuration.Instance.PlayedTime().ToString(),"Mode_1");
		}
		else
		{
			GoogleAnalytics.instance.SaveEvent("On_Exit ","User_ends_session:  "+ Configuration.Instance.PlayedTime().ToString(),"Mode_2");
		}

        s_instance = null;
    }

	private void Initialize()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	void Start()
	{
		SimpleGooglePlayGames.instance.Init(true);
		
		// The login result is not used; the callback is empty.
		SimpleGooglePlayGames.instance.Login((success) => 
		{
		});

		GoogleAnalytics.instance.Initialize("UA-00000000-0");

		// The played time that OnDestroy reports counts from here.
		Configuration.Instance.InitGameTime = DateTime.Now;

		if (Reset)
		{
			Configuration.Instance.InitGameTime = DateTime.Now;
			Configuration.Instance.resetGame();
			Application.Quit();
		}
	}

}
