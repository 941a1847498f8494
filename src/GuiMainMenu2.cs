/*
 * Drives the main menu. Start decides which buttons show from purchase, ad and leaderboard state,
 * and each frame leerTouch turns touches and the Escape key into actions. A press records the
 * object under the GUI camera ray. A release acts only if it lands on that same object, and then
 * schedules the matching go method by name after 0.02 seconds. Free coins run as a chain:
 * goFreeCoins shows a rewarded ad, its close callback opens the free-coins panel on success, and
 * the panel's OK button or Escape credits the coins through HideGuiFreeCoin.
 */
using UnityEngine;

/// <summary>
/// -This class manages the main menu GUI, assigns actions to buttons etc.
/// </summary>
public class GuiMainMenu2 : MonoBehaviour {

	/// <summary>
	/// The GuiInGameOption object.
	/// </summary>
	[SerializeField]GameObject GuiInGameOptionsType;

	GameObject _guiInGameOptions = null;

	[SerializeField]GameObject _btn_LeaderBoard;
	[SerializeField]GameObject _btn_Share;
	[SerializeField]GameObject _btn_Rate;
	[SerializeField]GameObject _btn_removeads;
	[SerializeField]GameObject _btn_Option;
	[SerializeField]GameObject _btn_Play;
	[SerializeField]GameObject _btn_Achivements;
	[SerializeField]GameObject _btn_Tutorial;
	[SerializeField]GameObject _btn_FreeCoins;
	[SerializeField]GameObject _tutorialSprite;
    [SerializeField]GameObject _btn_Motorcycle;

	[SerializeField]GameObject _GUIFreeCoins;
    [SerializeField]GameObject _GUIAreYouSure;

	float _TimerInvoke = 0f;
	GameObject _ObjectPressed=null;

	void Start(){
		// The leaderboard button is removed when the scene has no LeaderBoard object, because
		// goLeaderboard looks that object up by name to call it.
		if(GameObject.Find("LeaderBoard") == null)
		{
			Destroy(GameObject.Find("btn_leaderboard"));
		}

		// Hidden once the remove-ads ticket is bought; buySuccess also hides it right after a
		// purchase made in this session.
		Market.Ticket ticket = Market.Store.Instance.FindTicket("removeads");
		_btn_removeads.SetActive(!ticket.IsBought());

		// Both overlays start hidden, and leerTouch reads their active state to decide what Escape
		// does.
		_GUIFreeCoins.SetActive(false);
        _GUIAreYouSure.SetActive(false);

		// The stored music setting maps to full or zero volume on the scene's MusicSource object.
		bool music=Configuration.Instance.getMusic();
		if(music)
		{
			GameObject.Find("MusicSource").audio.volume=1f;
		}
		else
		{
			GameObject.Find("MusicSource").audio.volume=0f;
		}

		// The flag is written before Login is called, so the automatic login is tried once for the
		// stored configuration even if that attempt fails.
		if(!Configuration.Instance.getLoginLeaderboardShowed())
		{
			Configuration.Instance.setLoginLeaderboardShowed();
			SimpleGPGS.SimpleGooglePlayGames.instance.Login ();
		}


        // The free-coins button is shown only while a rewarded ad is ready to play.
        if (BxLib.Ads.BxAds.instance.IsRewardedAdAvailableToShow())
        {
            _btn_FreeCoins.SetActive(true);
        }
        else
        {
            _btn_FreeCoins.SetActive(false);
        }

	}

	void Update () {
		leerTouch ();
	}
		
	void setCoins()
	{
		Market.Store.Instance.Give (Market.Store.Instance.FindCoin (), 500000);
		Market.Store.Instance.Save ();
	}

	/// <summary>
	/// Buys the success.
	/// </summary>
	/// <param name="transaction">Transaction asociated to the purchase</param>
	void buySuccess(Market.ITransaction transaction){
		_btn_removeads.SetActive (false);
	}

    /// <summary>
    /// Retoma el toque cuando el jugador hace click.
    /// </summary>
    /// <param name="position">Posicion del touch.</param>
    void OnPointerDown(Vector3 position) {
        // Cleared first, so a press on empty space leaves nothing for OnPointerUp to match.
        _ObjectPressed = null;
        // Only the camera named GUI Camera is used, with rays reaching 10 units. Any collider hit
        // is recorded, and the switch picks no button, so every action waits for the release.
        foreach (Camera aCam in Camera.allCameras)
        {
            if (aCam.name == "GUI Camera")
            {
                Ray ray = aCam.ScreenPointToRay(position);
                RaycastHit hit = new RaycastHit();

                bool isCollider = Physics.Raycast(ray, out hit, 10);
                if (isCollider)
                {
                    GameObject objectHit = hit.transform.gameObject;
                    _ObjectPressed = objectHit;
                    
                    switch (objectHit.name)
                    {
                        default:
                            break;
                    }
                }
            }
        }
    }

	/// <summary>
	/// Retoma el toque cuando el usuario levanta el dedo.
	/// </summary>
	/// <param name="position">Posicion del touch.</param>
	void OnPointerUp(Vector3 position){
		foreach (Camera aCam in Camera.allCameras) {
			if(aCam.name=="GUI Camera")
			{
				Ray ray = aCam.ScreenPointToRay(position);
				RaycastHit hit = new RaycastHit();

				bool isCollider = Physics.Raycast(ray, out hit, 10);
				if (isCollider)
				{
					GameObject objectHit = hit.transform.gameObject;

                    // A release fires only on the object the press began on, so sliding from one
                    // button onto another does nothing.
                    if (_ObjectPressed == objectHit) {
						switch (objectHit.name) {
                            case "btn_leaderboard":
							// Actions are scheduled by method name through Invoke, so renaming a
							// go method without changing its string here leaves the button silent.
							Invoke("goLeaderboard",0.02f);
									break;
							case "btn_Option":
							Invoke("goOption",0.02f);
									break;
							case "btn_rate":
							Invoke("goRate",0.02f);
									break;
							case "btn_share":
							Invoke("goShare",0.02f);
									break;
						case "btn_removeads":
							Invoke("goRemoveAds",0.02f);
							break;
						case "btn_Achivements":
							Invoke("goAchivements",0.02f);
							break;
						case "btn_Tutorial":
							Invoke("goTutorial",0.02f);
							break;
						case "btn_FreeCoins":
							Invoke("goFreeCoins",0.02f);
							break;
						case "btn_Ok_FreeCoin":
							Invoke("HideGuiFreeCoin",0.02f);
							break;
                        // Without an ads instance the app quits at once; otherwise quitting waits
                        // for the exit ad to close and call onAdExitClosed.
                        case "btn_confirm_yes":
                                if(BxLib.Ads.BxAds.instance != null)
                                    BxLib.Ads.BxAds.instance.ShowAdAppExit(onAdExitClosed);
                                else
                                    Application.Quit();
                                break;
                        case "btn_confirm_no":
                                _GUIAreYouSure.SetActive(false);
                                break;
						case "Sprite_Tutorial":
							Invoke("goBackTutorial",0.02f);
							break;
						default:
							break;
						}
					}

				}
			}
		}
	}

	/// <summary>
	/// Enter pointer.
	/// </summary>
	/// <param name="position">Position.</param>
	void OnPointer(Vector3 position){
		foreach (Camera aCam in Camera.allCameras) {
			if(aCam.name=="GUI Camera")
			{
				Ray ray = aCam.ScreenPointToRay(position);
				RaycastHit hit = new RaycastHit();
				
				bool isCollider = Physics.Raycast(ray, out hit, 10);
				if (isCollider)
				{
				}
			}
		}
	}
	
	void HideGuiFreeCoin()
	{
		// The amount comes from the remote config key freecoins, with 100 as the fallback, and is
		// saved right away. Escape while the panel is open also comes here, so it credits the
		// coins just as the OK button does.
		Market.Store.Instance.FindCoin().Stock+=BxAppConfig.BxAppConfigServer.instance.GetInt("freecoins",100);
		Market.Store.Instance.Save();
		_GUIFreeCoins.SetActive(false);
        // If another rewarded ad is ready, the button stays. Otherwise the motorcycle button is
        // raised by 0.3 local units and the free-coins button is hidden, and the raise repeats
        // each time this branch runs.
        if (BxLib.Ads.BxAds.instance.IsRewardedAdAvailableToShow())
        {
            _btn_FreeCoins.SetActive(true);
        }
        else {
            _btn_Motorcycle.transform.localPosition = new Vector3(_btn_Motorcycle.transform.localPosition.x, _btn_Motorcycle.transform.localPosition.y + 0.3f, _btn_Motorcycle.transform.localPosition.z);
            _btn_FreeCoins.SetActive(false);
        }
	}

	void goFreeCoins()
	{
		// Only the closed callback is passed; onAdRewardedClosed opens the coins panel when the ad
		// reports success.
		BxLib.Ads.BxAds.instance.ShowRewardedAd (null, onAdRewardedClosed, null);
	}

	void goLeaderboard()
	{
        GameObject.Find("LeaderBoard").GetComponent<LeaderBoard>().showLeaderBoard();
    }

	void goShare()
	{
		BxNativeShare.GetInstance().Share("Moto Traffic Race","Hey! I'm playing Moto Traffic Race. Get your motorcycle and let's ride!");
	}

	void goRate()
	{
		Application.OpenURL (BxAppConfig.BxAppConfigServer.instance.GetString("market_url", Common.urlRate));
	}

	void goRemoveAds()
	{
		// buySuccess is the purchase callback, and it hides the remove-ads button.
		Market.Store.Instance.buyRemoveAds (buySuccess);
	}

	void goOption()
	{
		Application.LoadLevel("SceneOptions");
	}

	void goPlay()
	{
	}

	void goTutorial()
	{
		// The banner is hidden while the tutorial image covers the menu; goBackTutorial shows it
		// again.
		BxLib.Ads.BxAds.instance.HideBanner();
		_tutorialSprite.SetActive (true);
	}

	/// <summary>
	/// Hides the tutorial and shows the banner that goTutorial hid.
	/// </summary>
	void goBackTutorial()
	{
		_tutorialSprite.SetActive(false);
		BxLib.Ads.BxAds.instance.ShowBanner(opendBanner,errorBanner);
	}

	public void opendBanner(BxLib.Ads.AdProviders p){
		
	}
	/// <summary>
	/// Banner failures are only logged, with provider, error code and message.
	/// </summary>
	public void errorBanner(BxLib.Ads.AdProviders p, BxLib.Ads.BxAdsErrorCode error, string message){
		Debug.Log ("ShowBanner.Error "+p+", "+error+", "+message);
	}

	void goAchivements()
	{
		SimpleGPGS.SimpleGooglePlayGames.instance.ShowAchievementDefaultUI();
	}

    void leerTouch()
    {
        

        // Escape closes the topmost layer first: the cross-promotion bubble, then the free-coins
        // panel, then the tutorial, then the exit prompt. Only when none of these is open does it
        // show the exit prompt.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (BxLib.BxAds.CrossPromotion.CrossPromotionManager.GetInstance().isInBubbleMode)
            {
                BxLib.BxAds.CrossPromotion.CrossPromotionManager.GetInstance().ExitBubbleMode();
            }
            else if (_GUIFreeCoins.activeInHierarchy)
            {
                HideGuiFreeCoin();
            }
            else if (_tutorialSprite.activeSelf)
            {
                goBackTutorial();

            }
            else if (_GUIAreYouSure.activeSelf)
            {
                _GUIAreYouSure.SetActive(false);
            }
            else {
                _GUIAreYouSure.SetActive(true);
            }
        }


        // Each touch is reduced to screen x and y with z left at zero. Began, ended and stationary
        // phases map to press, release and hold, and other phases are ignored.
        foreach (Touch aTouch in Input.touches)
        {
            Vector3 posTouch = Vector3.zero;
            posTouch.x = aTouch.position.x;
            posTouch.y = aTouch.position.y;
            if (aTouch.phase == TouchPhase.Began)
            {
                OnPointerDown(posTouch);
            }
            else if (aTouch.phase == TouchPhase.Ended)
            {
                OnPointerUp(posTouch);
            }
            else if (aTouch.phase == TouchPhase.Stationary)
            {
                OnPointer(posTouch);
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

	/// <summary>
	/// The free-coins panel opens only after a successful rewarded ad; otherwise the menu stays as
	/// it was.
	/// </summary>
	void FreeCoinsOK(bool isTrue)
	{
		if(isTrue)
		{
			_GUIFreeCoins.SetActive(true);
		}
	}


    public void onAdLoadClosed() {}
    public void onAdWinClosed() {}
    public void onAdLoseClosed() {}
    /// <summary>
    /// Called by the ad system when the exit ad started by the confirm-yes button closes.
    /// </summary>
    public void onAdExitClosed() {
		OnExitApplication ();
	}

	public void onAdRewardedClosed(bool sucess, double v, BxLib.Ads.AdProviders p){
		FreeCoinsOK(sucess);
	}
}
