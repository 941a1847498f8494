/*
 * Drives the end-of-race or pause overlay. Start shows who won and, for a player win, pays and
 * saves a coin reward chosen by the race difficulty. It then picks which buttons to show from
 * whether a Game object exists. Each frame leerTouch routes touch phases to OnPointerDown and
 * OnPointerUp, which share _InitialSelection so a button fires only when the same collider is
 * pressed and released. Restart and main menu first show an interstitial, and _restartPressed
 * tells the ad callback which action to take. Resume, close and in-game Escape set the game state
 * to begin and destroy the overlay.
 */
using UnityEngine;
using System;

public class GuiEndRace : MonoBehaviour
{
  [SerializeField]
  LayerMask Layer;

  [SerializeField]
  GameObject _btn_back;
  [SerializeField]
  GameObject _btn_mainmenu;
  [SerializeField]
  GameObject _btn_resume;
  [SerializeField]
  GameObject _btn_restart;

  Camera _guiCamera;
  /// <summary>
  /// True when a Game object exists in the scene, meaning the overlay appears during play rather
  /// than on a menu screen.
  /// </summary>
  bool _inGame;
  /// <summary>
  /// Set by goRestart and goMenu before the interstitial shows. The ad close callbacks read it to
  /// choose between restart and main menu.
  /// </summary>
  bool _restartPressed;
  
  float _TimerInvoke;
  /// <summary>
  /// Parent of the pressed collider. OnPointer clears it when the finger moves off, but button
  /// dispatch compares _InitialSelection instead.
  /// </summary>
  GameObject _ObjectPressed;

  private GameObject game; 
  /// <summary>
  /// Collider hit when the press began. OnPointerUp fires a button only when the release hits this
  /// same object.
  /// </summary>
  private GameObject _InitialSelection;
  /// <summary>
  /// Set through setWinner and read only in Start, so a winner set after Start does not change the
  /// result shown.
  /// </summary>
  private CarController _winner;
  
  [SerializeField]
  GameObject _ganaPlayer;
  [SerializeField]
  GameObject _ganaIA;
  
  [SerializeField]
  GameObject _recompensa;
  
  void Awake()
  {
    
  }
  
  void Start()
  {
    _ganaIA.SetActive(false);
    _ganaPlayer.SetActive(false);
    _recompensa.SetActive(false);
    
    if(getWinner() != null)
    {
      // A Unity object's string form starts with its name, so a winner whose name begins with
      // IACarRace counts as an AI win. For example, 'IACarRace2 (CarController)' yields
      // 'IACarRace'. Any other winner is the player.
      string s = getWinner().ToString().Substring(0,9);
      if(s.Equals("IACarRace"))
      {
        _ganaIA.SetActive(true);
      }
      else
      {
        _ganaPlayer.SetActive(true);
        
        // The race-mode difficulty decides the payout. A level matching none of the branches pays
        // nothing, yet the reward label is still shown.
        eIALevel _IALevel = Configuration.Instance.getRaceModeDifficult();
        
        _recompensa.SetActive(true);
        
        // The reward grows with difficulty: Basic and Medium pay 1000, Hard 10000, Extreme 100000.
        // Each branch saves the store right after giving coins.
        if (_IALevel == eIALevel.Basic)
        {
          Market.Store.Instance.Give(Market.Store.Instance.FindCoin(), Common.GiftIABasic);
          Market.Store.Instance.Save();
          _recompensa.GetComponent<TextMesh>().text = Common.GiftIABasic.ToString();
        }
        else if (_IALevel == eIALevel.Medium)
        {
          Market.Store.Instance.Give(Market.Store.Instance.FindCoin(), Common.GiftIAMedium);
          Market.Store.Instance.Save();
          _recompensa.GetComponent<TextMesh>().text = Common.GiftIAMedium.ToString();
        }
        else if (_IALevel == eIALevel.Hard)
        {
          Market.Store.Instance.Give(Market.Store.Instance.FindCoin(), Common.GiftIAHard);
          Market.Store.Instance.Save();
          _recompensa.GetComponent<TextMesh>().text = Common.GiftIAHard.ToString();
        }
        else if (_IALevel == eIALevel.Extreme)
        {
          Market.Store.Instance.Give(Market.Store.Instance.FindCoin(), Common.GiftIAExtreme);
          Market.Store.Instance.Save();
          _recompensa.GetComponent<TextMesh>().text = Common.GiftIAExtreme.ToString();
        }
        
      }
      
      
      
    }
    
    game = GameObject.Find("Game");
    
    
    // Finding no Game object means the overlay was opened outside a race.
    if(game == null)
    {
      _inGame = false;
    }
    else
    {
      _inGame = true;
    }
    
    // Outside a race only the back button shows. In a race, main menu, resume and restart show
    // instead.
    setMainMenuOptions(!_inGame);
    
    foreach(Camera c in Camera.allCameras)
    {
      if(c.name == "GUI Camera")
        _guiCamera = c;
    }
    
    // Placed 10 units along world z from the GUI camera, within the 20-unit reach of the press and
    // release raycasts.
    this.transform.position = new Vector3(_guiCamera.transform.position.x, _guiCamera.transform.position.y, _guiCamera.transform.position.z + 10);
    
    loadBtn_modes();
  }

  void Update()
  {
    leerTouch();
  }



  /// <summary>
  /// Stores the turn and acceleration modes in Configuration, then refreshes the mode buttons. For
  /// example, btn_inputmode2 sets touch buttons for both turning and accelerating.
  /// </summary>
  void setInputMode(eInputMode turn, eInputMode acceleration)
  {
    Configuration.Instance.setTurnMode(turn);
    Configuration.Instance.setAccelerationMode(acceleration);
    loadBtn_modes();
  }

  void loadBtn_modes() 
  {
    sInputMode mode = Configuration.Instance.getInputMode();
  }

  void mainMenu()
  {
    GameObject.Find("Game").GetComponent<Game>().setMusic(false);
    Application.LoadLevel(Configuration.Instance.GetSceneWorkShopString());
    // Time scale persists across scene loads, so normal speed is restored here.
    Time.timeScale = 1;
  }
  
  void BtnRestart()
  {    
    GameObject.Find("Game").GetComponent<Game>().init();
  }

  public void setMainMenuOptions(bool pValue)
  {
    // pValue true shows only the back button, and false shows main menu, resume and restart. Each
    // button shows in exactly one of the two cases.
    _btn_back.gameObject.SetActive(pValue);
    _btn_mainmenu.gameObject.SetActive(!pValue);
    _btn_resume.gameObject.SetActive(!pValue);
    _btn_restart.gameObject.SetActive(!pValue);
  }

  /// <summary>
  /// Toggles the sound setting, then applies it globally: AudioListener volume 1 for on, 0 for off.
  /// </summary>
  void changeSound()
  {
    Configuration.Instance.changeSound();
    bool sound = Configuration.Instance.getSound();
    if(sound)
    {
      AudioListener.volume = 1;
    }
    else
    {
      AudioListener.volume = 0;
    }
  }

  /// <summary>
  /// Toggles the in-game music setting, but changes the MusicSource volume only when a Game object
  /// exists.
  /// </summary>
  void changeMusic()
  {
    Configuration.Instance.changeMusicInGame();
    
    bool music = Configuration.Instance.getMusicInGame();
    if(GameObject.Find("Game"))
    {
      if(music)
      {
        GameObject.Find("MusicSource").audio.volume = 1;
      }
      else
      {
        GameObject.Find("MusicSource").audio.volume = 0;
      }
    }
  }
  
  /// <summary>
  /// Menu counterpart of changeMusic: it toggles the menu music setting and applies it only when no
  /// Game object exists. btn_music calls both, so both settings flip on each press while only the
  /// one for the current scene is heard.
  /// </summary>
  void changeMenuMusic()
  {
    
    Configuration.Instance.changeMusic();
    
    bool music = Configuration.Instance.getMusic();
    if(!GameObject.Find("Game"))
    {
      if(music)
      {
        GameObject.Find("MusicSource").audio.volume = 1;
      }
      else
      {
        GameObject.Find("MusicSource").audio.volume = 0;
      }
    }
  }
  
  void OnPointerDown(Vector3 position)
  {
    // Clears the previous selection first, so a press on empty space leaves nothing for a release
    // to fire.
    _InitialSelection = null;
    foreach(Camera c in Camera.allCameras)
    {
      if(c.name == "GUI Camera")
      {
        Ray r = c.ScreenPointToRay(position);
        RaycastHit hit = new RaycastHit();
        bool isHit = Physics.Raycast(r, out hit, 20, Layer);         
        if(isHit)
        {
          GameObject target = hit.transform.gameObject;
          _ObjectPressed = target.transform.parent.gameObject;
          _InitialSelection = target;
        }
      }
    }    
  }
  
  void OnPointerUp(Vector3 position)
  {
    foreach(Camera c in Camera.allCameras)
    {
      if(c.name == "GUI Camera")
      {
        Ray r = c.ScreenPointToRay(position);
        RaycastHit hit = new RaycastHit();
        bool isHit = Physics.Raycast(r, out hit, 20, Layer);         
        if(isHit)
        {
          GameObject target = hit.transform.gameObject;
          _ObjectPressed = target.transform.parent.gameObject;
          // Press and release must hit the same collider; releasing on a different button does
          // nothing.
          if(_InitialSelection == target)
          {
            switch(target.name)
            {
            case "btn_restart":
              goRestart();
              break;
            case "btn_mainmenu":
              goMenu();
              break;
            case "btn_resume":
              goResume();
              break;
            case "btn_back":
              goBack();
              break;
            case "btn_cruz":
              goCruz();
              break;
            case "btn_inputmode1":
              setInputMode(eInputMode.turnAccelerometer, eInputMode.accelerateTouchArea);
              break;
            case "btn_inputmode2":
              setInputMode(eInputMode.turnTouchButton, eInputMode.accelerateTouchButton);
              break;
            case "btn_inputmode3":
              setInputMode(eInputMode.turnTouchArea, eInputMode.accelerateAutomatic);
              break;
            case "btn_music":
              changeMusic();
              changeMenuMusic();
              break;
            case "btn_sound":
              changeSound();
              break;
            }
          }
        }
      }
    }    
  }
  
  /// <summary>
  /// This ray has no layer mask and a 10-unit reach, so any collider in that range counts as a hit.
  /// A hit whose parent has a different name, or no hit at all, clears _ObjectPressed.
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
          if(_ObjectPressed != null && target.transform.parent.name != _ObjectPressed.name)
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

  void goRestart()
  {    
    // Both goRestart and goMenu show an interstitial first. The flag records which action
    // onAdLoseClosed performs when it closes.
    _restartPressed = true;
    BxLib.Ads.BxAds.instance.ShowAdIngame(onAdLoseClosed);
  }

  void goMenu()
  {
    _restartPressed = false;
    BxLib.Ads.BxAds.instance.ShowAdIngame(onAdLoseClosed);
  }

  void goResume()
  {
    // Hands control back to the Game with state begin, and destroying this object removes the
    // overlay.
    GameObject.Find("Game").GetComponent<Game>().setGameState(eGameState.begin);
    Destroy(this.gameObject);
  }

  void goBack()
  {
    Application.LoadLevel(Configuration.Instance.GetSceneWorkShopString());
  }
  
  /// <summary>
  /// In a race the close button acts like goResume; otherwise it returns to the workshop scene like
  /// goBack.
  /// </summary>
  void goCruz()
  {
    if(_inGame)
    {
      GameObject.Find("Game").GetComponent<Game>().setGameState(eGameState.begin);
      Destroy(this.gameObject);
    }
    else
    {
      Application.LoadLevel(Configuration.Instance.GetSceneWorkShopString());
    }
  }

  void leerTouch()
  {
    // Escape mirrors the close button. Outside a race it loads the workshop scene, and inside one
    // it returns the Game to the begin state and removes the overlay. Only one branch runs,
    // because _inGame is set only in Start.
    if(!_inGame && Input.GetKeyDown(KeyCode.Escape))
    {
      Application.LoadLevel(Configuration.Instance.GetSceneWorkShopString());
    }
    if(_inGame && Input.GetKeyDown(KeyCode.Escape))
    {
      GameObject.Find("Game").GetComponent<Game>().setGameState(eGameState.begin);
      Destroy(this.gameObject);
    }
    // Only the Began, Ended and Moved phases are handled, and each touch position is copied with z
    // at 0.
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

  void OnDestroy()
  {
  }

  #region AdCallbacks
  public void onAdLoadClosed()
  {
  }

  public void onAdWinClosed()
  {
    // onAdWinClosed and onAdLoseClosed act alike. goRestart and goMenu both pass onAdLoseClosed,
    // and the flag decides the outcome.
    if(_restartPressed)
      BtnRestart();
    else
      mainMenu();
  }

  public void onAdLoseClosed()
  {
    if(_restartPressed)
      BtnRestart();
    else
      mainMenu();
  }

  public void onAdExitClosed()
  {
  }

  public void onAdRewardedClosed()
  {
  }
  #endregion

  public void setWinner(CarController pWinner)
  {
    _winner = pWinner;
  }
  
  public CarController getWinner()
  {
    return _winner;
  }

}
