/*
 * Runs the main menu and wires its buttons to scenes, store purchases, leaderboards, sharing,
 * rating, a tutorial image and a free-coins flow backed by rewarded ads. Start removes or hides
 * buttons based on current state (leaderboard object, remove-ads purchase, ad availability) and
 * sets the music volume. Touch handling records the object under a press and, on release over that
 * same object, calls the matching go method 0.02 seconds later by name. Free coins run as a chain:
 * goFreeCoins shows a rewarded ad, onAdRewardedClosed passes success to FreeCoinsOK, which opens
 * the reward panel, and that panel's OK button calls HideGuiFreeCoin to credit the coins.
 */
using UnityEngine;
using Market;
using BxLib.BxAds.CrossPromotion;
using BxLib.Ads;

public class GuiMainMenu : MonoBehaviour
{
	[SerializeField] GameObject GuiInGameOptionsType;	
	GameObject _guiInGameOptions;

	[SerializeField] GameObject _btn_LeaderBoard;
	[SerializeField] GameObject _btn_Share;
	[SerializeField] GameObject _btn_Rate;
	[SerializeField] GameObject _btn_removeads;
	[SerializeField] GameObject _btn_Option;
	[SerializeField] GameObject _btn_Play;
	[SerializeField] GameObject _btn_Achivements;
	[SerializeField] GameObject _btn_Tutorial;
	[SerializeField] GameObject _btn_FreeCoins;
	[SerializeField] GameObject _tutorialSprite;
	[SerializeField] GameObject _btn_Motorcycle;
	[SerializeField] GameObject _GUIFreeCoins;
	[SerializeField] GameObject _GUIAreYouSure;
	float _TimerInvoke;
	GameObject _ObjectPressed;



	void Start()
	{
		// Without a LeaderBoard object in the scene the leaderboard button is destroyed, so
		// goLeaderboard cannot be reached.
		if(GameObject.Find("LeaderBoard") == null)
		{
			Destroy(GameObject.Find("btn_leaderboard"));
		}

		Ticket removeAds = Store.Instance.FindTicket("removeads");
		// The remove-ads button shows only while that ticket is not bought; buySuccess hides it
		// after a purchase.
		_btn_removeads.SetActive(! removeAds.IsBought());
		_GUIFreeCoins.SetActive(false);
		_GUIAreYouSure.SetActive(false);

		bool value = Configuration.Instance.getMusic();

		if(value)
		{
			GameObject.Find("MusicSource").audio.volume = 1;  
		}
		else
		{
			GameObject.Find("MusicSource").audio.volume = 0;  
		} 

		// Sign-in is tried once: the flag is stored before Login, so later menu visits skip it.
		if(!Configuration.Instance.getLoginLeaderboardShowed())
		{
			Configuration.Instance.setLoginLeaderboardShowed();
			SimpleGPGS.SimpleGooglePlayGames.instance.Login(null);
		}

		// The free coins button shows only when a rewarded ad can be shown right now.
		if(BxAds.instance.IsRewardedAdAvailableToShow() )
		{
			_btn_FreeCoins.SetActive(true);
		}
		else
		{
			_btn_FreeCoins.SetActive(false);
		}


	}



	void Update()
	{
		leerTouch();


	}



	// ****************************************************************************
	// METHODS
	// ****************************************************************************


	void setCoins()
	{
		Store.Instance.Give(Store.Instance.FindCoin(), 500000);
		Store.Instance.Save();
	
	}

	void buySuccess(Market.ITransaction transaction)
	{

		_btn_removeads.SetActive(false);

	}



	// metodo que recibe el evento de inicio de click sobre la camara del juego
	private void OnPointerDown(Vector3 position)
	{
		_ObjectPressed = null;

		// busco la camara relacionada a la posicion del tocue 
		foreach(Camera camera in Camera.allCameras)
		{
			if(camera.name =="GUI Camera")
			{
				Ray guiRaycast = camera.ScreenPointToRay(position);
				RaycastHit guiRaycastHit = new RaycastHit();
				
				// No layer mask: any collider within 10 units of the GUI camera can become the
				// pressed object.
				bool bHit = Physics.Raycast(guiRaycast,out guiRaycastHit, 10);
				
				if(bHit)
				{

					GameObject selectedGo = guiRaycastHit.transform.gameObject;						
					// Every hit is recorded; the switch has only a default case.
					_ObjectPressed = selectedGo;
					switch(selectedGo.name)
					{

						default:
							break;
					}
				}
				
			}
		}
	}

	// metodo que recibe el evento de fin de click sobre la camara del juego	
	private void OnPointerUp(Vector3 position)
	{
		// busco la camara relacionada a la posicion del tocue 
		foreach(Camera camera in Camera.allCameras)
		{
			if(camera.name =="GUI Camera")
			{
				Ray guiRaycast = camera.ScreenPointToRay(position);
				RaycastHit guiRaycastHit = new RaycastHit();
				
				bool bHit = Physics.Raycast(guiRaycast,out guiRaycastHit, 10);
				
				if(bHit)
				{
					GameObject selectedGo = guiRaycastHit.transform.gameObject;	

					// The release must hit the same object the press hit; OnPointer here never
					// clears _ObjectPressed, so dragging away and back still acts.
					if(_ObjectPressed == selectedGo)
					{						
						switch(selectedGo.name)
						{
							case "btn_leaderboard":
							{
								// Most buttons act through Invoke by method name after 0.02
								// seconds, so the handler runs later and not within this touch
								// pass.
								Invoke("goLeaderboard", 0.02f);
								break;
							}
							
							
							case "btn_play":
							{
								Invoke("goPlay", 0.02f);
								break;
							}

							case "btn_Option":
							{
								Invoke("goOption", 0.02f);
								break;
							}

							case "btn_rate":
							{
								Invoke("goRate", 0.02f);
								break;
							}
							
							case "btn_share":
							{
								Invoke("goShare", 0.02f);
								break;
							}
							
							case "btn_removeads":
							{
								Invoke("goRemoveAds", 0.02f);
								break;
							}

							case "btn_Achivements":
							{
								Invoke("goAchivements", 0.02f);
								break;
							}

							case "btn_Tutorial":
							{
								Invoke("goTutorial", 0.02f);
								break;
							}

							case "btn_FreeCoins":
							{
								Invoke("goFreeCoins", 0.02f);
								break;
							}
							case "btn_Ok_FreeCoin":
							{
								Invoke("HideGuiFreeCoin", 0.02f);
								break;
							}

							case "btn_confirm_yes":
							{
								// With an ads instance, quitting waits for the exit ad, whose
								// close callback onAdExitClosed calls OnExitApplication; without
								// one the app quits at once.
								if(BxAds.instance!=null)
									BxAds.instance.ShowAdAppExit(onAdExitClosed);
								else
									Application.Quit();
								break;
							}
							case "btn_confirm_no":
							{
								_GUIAreYouSure.SetActive(false);
								break;
							}


							case "Sprite_Tutorial":
							{
								Invoke("goBackTutorial", 0.02f);
								break;
							}

							default:
								break;
						}
					
					}
				}
			}
		}
	}
	
	private void OnPointer(Vector3 position)
	{
		foreach(Camera camera in Camera.allCameras)
		{
			if(camera.name =="GUI Camera")
			{
				Ray guiRaycast = camera.ScreenPointToRay(position);
				RaycastHit guiRaycastHit = new RaycastHit();
				
				bool bHit = Physics.Raycast(guiRaycast,out guiRaycastHit, 10);
				
				if(bHit)
				{
				}
			}
		}
	}

	

	void HideGuiFreeCoin()
	{

		// The credit comes from the remote config key "freecoins", or 100 when it is not set, and
		// is added straight to the coin stock and saved.
		Store.Instance.FindCoin().Stock += BxAppConfig.BxAppConfigServer.instance.GetInt("freecoins", 100);
		Store.Instance.Save();
		_GUIFreeCoins.SetActive(false);

		// Ad availability is checked again after each reward; when no ad is left, the motorcycle
		// button moves up 0.3 local units and the free coins button hides.
		if( BxAds.instance.IsRewardedAdAvailableToShow() )
		{
			_btn_FreeCoins.SetActive(true);
		}
		else
		{
			_btn_Motorcycle.transform.localPosition = new Vector3(_btn_Motorcycle.transform.localPosition.x, _btn_Motorcycle.transform.localPosition.y + 0.3f, _btn_Motorcycle.transform.localPosition.z);
			_btn_FreeCoins.SetActive(false);
		}

	}

	void goFreeCoins()
	{
		// Only the closed callback is passed; its success flag decides whether the reward panel
		// opens.
		BxAds.instance.ShowRewardedAd(null, onAdRewardedClosed, null);
	}

	void goLeaderboard()
	{
		GameObject.Find("LeaderBoard").GetComponent<LeaderBoard>().showLeaderBoard();
	}

	void goShare()
	{
		BxNativeShare.GetInstance().Share("Moto Traffic Race", "Hey! I'm playing Moto Traffic Race. Get your motorcycle and let's ride!");
	}

	void goRate()
	{
		// The store link comes from the remote config key "market_url", with a built-in fallback.
		Application.OpenURL(BxAppConfig.BxAppConfigServer.instance.GetString("market_url","https://play.google.com/store/apps/details?id=com.quanetor.mototrafficrace"));
	}

	void goRemoveAds()
	{
		Store.Instance.buyRemoveAds(new TransactionHandler(buySuccess));
	}

	void goOption()
	{

		Application.LoadLevel("SceneOptions");

	}

	void goPlay()
	{

		GoogleAnalytics.instance.SaveEvent("Main_Menu","User_Selection_Play","Mode_1");
		Application.LoadLevel("SceneModeSelection");
	}

	void goTutorial()
	{
		// The banner is hidden while the tutorial image is shown, and goBackTutorial shows it
		// again.
		BxAds.instance.HideBanner(null);
		_tutorialSprite.SetActive(true);
	}

	void goBackTutorial()
	{
		_tutorialSprite.SetActive(false);
		BxAds.instance.ShowBanner(opendBanner, errorBanner);
	}

	public void opendBanner(AdProviders p)
	{	
	}
	
	public void errorBanner(AdProviders p, BxAdsErrorCode error, string message)
	{
		 // Banner failures are only logged.
		 Debug.Log("ShowBanner.Error " + p + ", " + error + ", " + message);
	}


	void goAchivements()
	{
		SimpleGPGS.SimpleGooglePlayGames.instance.ShowAchievementDefaultUI();
	}

	void leerTouch()
	{
		
		
		// Escape closes the topmost layer first, in this order: cross-promotion bubble, free coins
		// panel (which also credits the coins), tutorial, exit prompt; with none open it opens the
		// exit prompt.
		if( Input.GetKeyDown(KeyCode.Escape) )
		{
			if(CrossPromotionManager.GetInstance().isInBubbleMode)
			{
				CrossPromotionManager.GetInstance().ExitBubbleMode();
			}
			else if(_GUIFreeCoins.activeInHierarchy)
			{
				HideGuiFreeCoin();
			}
			else if(_tutorialSprite.activeSelf)
			{
				goBackTutorial();
			}

			else if( _GUIAreYouSure.activeSelf)
			{
				_GUIAreYouSure.SetActive(false);
			}

			else
			{
				_GUIAreYouSure.SetActive(true);

			}

				
		
			
		}

		foreach(Touch touch in Input.touches)
		{
			
			Vector3 position = Vector3.zero;
			position.x = touch.position.x;
			position.y = touch.position.y;
			
			if (touch.phase == TouchPhase.Began){
				OnPointerDown(position);
			}
			else if (touch.phase == TouchPhase.Ended)
			{
				OnPointerUp(position);
			}
			else if (touch.phase == TouchPhase.Moved)
			{
				OnPointer(position);
			}
		}
	}

	void OnExitApplication()
	{
		Application.Quit();
	}

	void OnDestroy()
	{
	}

	void FreeCoinsOK(bool isTrue)
	{

		// When success is false nothing opens, so no coins are credited.
		if(isTrue)
		{
			_GUIFreeCoins.SetActive(true);
		}
		else
		{

		}

	}
	
	public void onAdLoadClosed ()
	{


	}

	public void onAdWinClosed ()
	{

	}

	public void onAdLoseClosed ()
	{

	}

	public void onAdExitClosed ()
	{
		OnExitApplication();
	}

	/// <summary>
	/// sucess comes from the ad library; v and p are not read here.
	/// </summary>
	public void onAdRewardedClosed (bool sucess, double v, AdProviders p)
	{
		FreeCoinsOK(sucess);
	}

}
