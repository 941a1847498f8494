/*
 * Runs the end-of-game screen. It saves the player's game info and offers either a rewarded-ad
 * button or a remove-ads purchase. Taps on restart or main menu take effect only after an
 * interstitial ad closes. Each frame leerTouch passes touch phases to OnPointerDown, OnPointer and
 * OnPointerUp, which share _ObjectPressed so that a button fires only when the press and the
 * release hit the same object. OnAdClosed carries the chosen button name from the tap to the ad
 * callbacks. The rewarded-ad callbacks show a success or failure popup, and the buttons stay
 * hidden until that popup is dismissed.
 */
using UnityEngine;
using BxLib.Ads;

public class GuiEndGame : MonoBehaviour
{
  /// <summary>
  /// Holds the name of the button whose action runs once the interstitial closes. The callbacks
  /// treat any value other than btn_restart as a request for the main menu.
  /// </summary>
  private string OnAdClosed = string.Empty;

  
  [SerializeField]
  LayerMask Layer;

  [SerializeField]
  GameObject _btn_removeads;

  [SerializeField]
  GameObject _btn_adsReward;

  [SerializeField]
  GameObject _btn_Menu;

  [SerializeField]
  GameObject _btn_Restart;
  
  float _TimerInvoke;
  /// <summary>
  /// Object hit when the current press began. It is cleared when the finger slides off or nothing
  /// is hit, and it is compared with the release target in OnPointerUp.
  /// </summary>
  GameObject _ObjectPressed;



  Camera _guiCamera;
  
  Game _game;
  
  [SerializeField]
  GameObject _Popup_Reward;

  [SerializeField]
  TextMesh Text_Popup_Reward;

  [SerializeField]
  GameObject _Popup_Reward_Failled;

  /// <summary>
  /// Start always replaces the Inspector value with an amount derived from the score. This amount
  /// is what a successful rewarded ad pays.
  /// </summary>
  [SerializeField]
  int _CoinsRewards;

  [SerializeField]
  GameObject _Botonera;

  [SerializeField]
  GameObject _Labels;

  [SerializeField]
  GameObject game_over_box;


  void Start()
  {
    _Popup_Reward.SetActive(false);
    _Popup_Reward_Failled.SetActive(false);

    touched = false;
    // Ticket for the remove-ads purchase. Its bought state decides below whether the remove-ads
    // button appears.
    Market.Ticket t = Market.Store.Instance.FindTicket("removeads");

    _game = GameObject.Find("Game").GetComponent<Game>();

    _Botonera.SetActive(true);
    _Labels.SetActive(true);

    _game.SavePlayerGameInfo();
    foreach(Camera c in Camera.allCameras)
    {
      if(c.name == "GUI Camera")
        _guiCamera = c;
    }

    // Places the screen 2 units along world z from the GUI camera, well inside the 10-unit reach
    // of the pointer raycasts.
    this.transform.position = new Vector3(_guiCamera.transform.position.x, _guiCamera.transform.position.y, _guiCamera.transform.position.z + 2);

    // The reward button is offered only when a rewarded ad is ready and the score is positive.
    // Otherwise the remove-ads button shows unless it was already bought.
    if( BxAds.instance.IsRewardedAdAvailableToShow() && _game.getScore() > 0)
    {
      _btn_removeads.SetActive(false);
      _btn_adsReward.SetActive(true);
    }
    else
    {
      _btn_removeads.SetActive(!t.IsBought());
      _btn_adsReward.SetActive(false);

      // Starts loading a rewarded ad so one may be ready for a later end-of-game screen.
      if( !BxAds.instance.IsRewardedAdAvailableToShow())
        BxAds.instance.LoadAdFromPriorities(AdPlacementId.Rewarded);
    }

    
    Game gameScript = GameObject.Find("Game").GetComponent<Game>();
    float gameScore = gameScript.getScore();
    // Worked example: in Race, a score of 150 with a coefficient of 0.5 gives 75 coins. In any
    // other mode, including RaceT, a checkpoint multiplier of 2 gives 150*2*0.5 = 150. The int
    // cast truncates, so 75.9 becomes 75.
    if(gameScript.getGameMode() == eGameMode.Race)
    {
      _CoinsRewards = (int)(gameScore * gameScript.getCoeficienteMoney());
    }
    else
    {
      _CoinsRewards = (int)(gameScore * gameScript.CheckpointInitialMultiplicator * gameScript.getCoeficienteMoney());
    }
    
  }

  void Update()
  {
    leerTouch();
  }

  void OnDestroy()
  {
  }
  
  void ActivarBotones()
  {
    _Botonera.SetActive(true);
    _Labels.SetActive(true);
  }

  void buySuccess(Market.ITransaction transaction)
  {
    _btn_removeads.SetActive(false);
  }  
  
  void BtnRestart(bool b)
  {    
    _game.GetComponent<Game>().init();
  }


  bool touched;



  void OnPointerDown(Vector3 position)
  {
    // Only an object on the Layer mask within 10 units of the GUI camera is recorded. A press on
    // empty space leaves this null, so no button can fire on release.
    _ObjectPressed = null;
    touched = false;
    foreach(Camera c in Camera.allCameras)
    {
      if(c.name == "GUI Camera")
      {
        Ray r = c.ScreenPointToRay(position);
        RaycastHit hit = new RaycastHit();
        bool isHit = Physics.Raycast(r, out hit, 10, Layer);         
        if(isHit)
        {
          GameObject target = hit.transform.gameObject;
          _ObjectPressed = target;
        }
      }
    }    
  }

  void OnPointerUp(Vector3 position)
  {
    touched = false;
    foreach(Camera c in Camera.allCameras)
    {
      if(c.name == "GUI Camera")
      {
        Ray r = c.ScreenPointToRay(position);
        RaycastHit hit = new RaycastHit();
        bool isHit = Physics.Raycast(r, out hit, 10, Layer);         

        if(isHit)
        {
          GameObject target = hit.transform.gameObject;

          // An open popup takes priority: while it shows, only a tap on that popup does anything
          // and the buttons are ignored. Dismissing the success popup also updates the labels
          // through SetDoubleCoins.
          if(_Popup_Reward.activeInHierarchy)
          {
            if(target.name == "popup-reward")
            {
              _Popup_Reward.SetActive(false);
              ActivarBotones();

              _Labels.GetComponent<LabelsGuiEndGame>().SetDoubleCoins();
            }
          } 
          else if (_Popup_Reward_Failled.activeInHierarchy)
          {
            if(target.name == "popup-rewardfailled")
            {
              _Popup_Reward_Failled.SetActive(false);
              ActivarBotones();            
            }
          }
          else if(_ObjectPressed == target)
          {
            // A button fires only for the press that began on it.
            switch(target.name)
            {
              // Restart and main menu do not act directly. They record the choice in OnAdClosed
              // and show an interstitial, and the interstitial's close callback performs the
              // action.
              case "btn_restart":
                OnAdClosed = "btn_restart";
                ShowAd();
              break;
              case "btn_mainmenu":
                OnAdClosed = "btn_mainmenu";
                ShowAd();
              break;
              case "btn_removeads":
                goRemoveAds();
              break;
              case "btn_AdsReward":
                goAdsReward();
              break;
            }         
          }
        }
      }
    }
  }

  /// <summary>
  /// Hides the button bar first so no further taps reach the buttons while the ad plays. Race and
  /// RaceT pick the win or lose callback by the race result, but both callbacks route by OnAdClosed
  /// in the same way.
  /// </summary>
  void ShowAd()
  {
    _Botonera.SetActive(false);
    if (_game.GameMode == eGameMode.Race || _game.GameMode == eGameMode.RaceT)
    {
      if (_game.getPlayerWinRace())
        BxAds.instance.ShowAdIngame(onAdWinClosed);
      else
        BxAds.instance.ShowAdIngame(onAdLoseClosed);
    }
    else
    {
      BxAds.instance.ShowAdIngame(onAdLoseClosed);
    }
  }
  
  /// <summary>
  /// Cancels a press when the finger slides off: moving onto an object with another name, or onto
  /// nothing, clears _ObjectPressed. This ray has no layer mask, so any collider within 10 units
  /// counts as a hit.
  /// </summary>
  void OnPointer(Vector3 position)
  {
    foreach(Camera c in Camera.allCameras)
    {
      if(c.name == "GUI Camera")
      {
        Ray r = c.ScreenPointToRay(position);
        RaycastHit hit = new RaycastHit();
        bool isHit = Physics.Raycast(r, out hit, 10);         
        if(isHit)
        {
          GameObject target = hit.transform.gameObject;
          if(_ObjectPressed != null && target.name != _ObjectPressed.name)
          {
            _ObjectPressed = null;
          }
          
        }
        else if (_ObjectPressed != null)
        {
          _ObjectPressed = null;
        }
      }
    }    
  }

  public void goRestart()
  {    
    _game.GetComponent<Game>().init();
  }

  public void goMainMenu()
  {
    _game.setMusic(false);
    Application.LoadLevel(Configuration.Instance.GetSceneWorkShopString());
  }      

  public void goRemoveAds()
  {
    // buySuccess hides the remove-ads button once the purchase handler reports success.
    Market.Store.Instance.buyRemoveAds(new Market.TransactionHandler(buySuccess));
  }

  public void goAdsReward()
  {
    
    // The game-over box stays hidden while the rewarded ad plays. Each rewarded-ad result callback
    // shows it again.
    game_over_box.SetActive(false);
    CoinsRewards();
  }

  private void CoinsRewards()
  {    
    // Hiding the reward button makes the reward a one-time offer on this screen. Labels and the
    // button bar come back only when the result popup is dismissed.
    _btn_adsReward.SetActive(false);
    _Labels.SetActive(false);
    _Botonera.SetActive(false);
    BxAds.instance.ShowRewardedAd(onAdRewardedOpened, onAdRewardedClosed, onAdRewardedError);
  }

  void leerTouch()
  {
    // Escape first dismisses whichever popup is open. Only when neither popup is open and the
    // button bar is visible does it act like the main-menu button.
    if(Input.GetKeyDown(KeyCode.Escape))
    {
      if(_Popup_Reward.activeInHierarchy)
      {
        _Popup_Reward.SetActive(false);
        ActivarBotones();

        _Labels.GetComponent<LabelsGuiEndGame>().SetDoubleCoins();
      }
      else if(_Popup_Reward_Failled.activeInHierarchy)
      {
        _Popup_Reward_Failled.SetActive(false);
        ActivarBotones();
      }
      else if(_Botonera.activeSelf)
      {
        ShowAd();
        OnAdClosed = "btn_mainmenu";
      }
    }
    
    // Each touch position is copied with z left at 0. Stationary and Canceled phases are ignored.
    foreach (Touch touch in Input.touches)
    {
      Vector3 position = Vector3.zero;
      position.x = touch.position.x;
      position.y = touch.position.y;
      
      if(touch.phase == TouchPhase.Began)
      {
        OnPointerDown(position);
      }
      else if(touch.phase == TouchPhase.Ended)
      {
        OnPointerUp(position);
      }
      else if(touch.phase == TouchPhase.Moved)
      {
        OnPointer(position);
      }
    }
  }

  #region AdCallbacks
  public void onAdLoadClosed()
  {
  }

  public void onAdWinClosed()
  {    
    // onAdWinClosed and onAdLoseClosed behave alike: btn_restart restarts, and anything else goes
    // to the main menu.
    if( OnAdClosed == "btn_restart")
      goRestart();
    else
      goMainMenu();
  }

  public void onAdLoseClosed()
  {
    if( OnAdClosed == "btn_restart")
      goRestart();
    else
      goMainMenu();
  }

  public void onAdExitClosed()
  {
  }

  public void onAdRewardedOpened(AdProviders p)
  {
    Debug.Log("ShowRewardedAd.Opened " + p.ToString());
  }

  public void onAdRewardedError(AdProviders p, BxAdsErrorCode error, string message)
  {
    // A failed rewarded ad restores the game-over box and shows the failure popup without giving
    // coins. It then requests a new rewarded ad if none is ready.
    game_over_box.SetActive(true);
    _Popup_Reward_Failled.SetActive(true);

    if( !BxAds.instance.IsRewardedAdAvailableToShow())
        BxAds.instance.LoadAdFromPriorities(AdPlacementId.Rewarded);
  }

  public void onAdRewardedClosed(bool sucess, double v, AdProviders p)
  {
    if(sucess)
    {
      // On success the popup text is set to _CoinsRewards before the popup shows, and that same
      // amount is given through the store. Without success the failure popup shows instead.
      Text_Popup_Reward.text = _CoinsRewards.ToString();
      game_over_box.SetActive(true);
      _Popup_Reward.SetActive(true);    
      Market.Store.Instance.Give(Market.Store.Instance.FindCoin(), _CoinsRewards);    
    }
    else
    {
      game_over_box.SetActive(true);
      _Popup_Reward_Failled.SetActive(true);
    }

    if( !BxAds.instance.IsRewardedAdAvailableToShow())
        BxAds.instance.LoadAdFromPriorities(AdPlacementId.Rewarded);
  }
  #endregion
}
