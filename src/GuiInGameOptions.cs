/*
 * Runs the pause and options panel, which works both during a race and from the menu scenes. Start
 * decides the mode by whether an object named "Game" exists, shows the matching buttons, sets the
 * sound, music and input-mode sprites from Configuration and places the panel relative to the GUI
 * camera. Each frame leerTouch turns Escape and raw touches into OnPointerDown, OnPointer and
 * OnPointerUp, and a button acts only when the release ray hits the same collider the press hit.
 * Restart and main menu first show an in-game ad, and the ad's close callback reads
 * _restartPressed to choose between restarting and loading the workshop scene.
 */
using UnityEngine;
using BxLib.Ads;

public class GuiInGameOptions : MonoBehaviour
{
	/// <summary>
	/// Physics layers hit by the press and release raycasts; the drag raycast in OnPointer does not
	/// use it.
	/// </summary>
	[SerializeField] LayerMask Layer;

	[SerializeField] GameObject _btn_back;
	[SerializeField] GameObject _btn_mainmenu;
	[SerializeField] GameObject _btn_resume;
	[SerializeField] GameObject _btn_restart;
	[SerializeField] GameObject _btn_input1;
	[SerializeField] GameObject _btn_input2;
	[SerializeField] GameObject _btn_input3;
	[SerializeField] GameObject _btn_sound;
	[SerializeField] GameObject _btn_music;
	[SerializeField] GameObject _btn_menuMusic;
	Camera _guiCamera;
	/// <summary>
	/// True when a "Game" object existed at Start; it picks which buttons show, what the close
	/// button does and how Escape behaves.
	/// </summary>
	bool _inGame;
	/// <summary>
	/// Set to true by goRestart and false by goMenu before the ad; the ad close callbacks read it
	/// to choose BtnRestart or mainMenu.
	/// </summary>
	bool _restartPressed;
	float _TimerInvoke;
	[SerializeField] GameObject _button_Menu;
	[SerializeField] GameObject _button_Resume;
	[SerializeField] GameObject _button_Back;
	[SerializeField] GameObject _button_Restart;
	[SerializeField] GameObject _button_Cruz;
	/// <summary>
	/// Parent of the collider last hit by a press or release; OnPointer clears it when a drag
	/// leaves that parent.
	/// </summary>
	GameObject _ObjectPressed;
	GameObject game;
	/// <summary>
	/// Collider hit by the current press; OnPointerUp acts only when the release hits this same
	/// object, and a press on nothing leaves it null so no release acts.
	/// </summary>
	GameObject _InitialSelection;

	void Awake()
	{

	}

	void Start()
	{
		_btn_music.GetComponent<BtnController>().changeSprite(Configuration.Instance.getMusicInGame());
		_btn_sound.GetComponent<BtnController>().changeSprite(Configuration.Instance.getSound());
		game = GameObject.Find("Game");
		if(game == null)
		{
			_inGame = false;
		}
		else
		{
			_inGame = true;
		}

		// In a race the in-game buttons show (argument false); outside one only the back button
		// shows.
		setMainMenuOptions(!_inGame);

		// The camera is picked by name; if several are named "GUI Camera", the last one in the
		// list wins.
		foreach(Camera camera in Camera.allCameras)
		{
			if(camera.name == "GUI Camera")
			{
				_guiCamera = camera;
			}
		}	

		// Same x and y as the GUI camera, 10 units further along world z.
		transform.position = new Vector3(_guiCamera.transform.position.x, _guiCamera.transform.position.y,_guiCamera.transform.position.z + 10);

		loadBtn_modes();

	}

	void Update()
	{
		leerTouch();
	}
	// ****************************************************************************
	// METHODS
	// ****************************************************************************
	void setInputMode(eInputMode turn, eInputMode acceleration)
	{
		// Stores both axes of the chosen control scheme, then refreshes the three mode buttons so
		// the highlight follows the new setting.
		Configuration.Instance.setTurnMode(turn);
		Configuration.Instance.setAccelerationMode(acceleration);
		loadBtn_modes();
	}

	/// <summary>
	/// Highlights the button of the chosen control mode.
	/// </summary>
	void loadBtn_modes()
	{
		sInputMode input = Configuration.Instance.getInputMode();
		BtnController sprite1 = _btn_input1.GetComponent<BtnController>();
		BtnController sprite2 = _btn_input2.GetComponent<BtnController>();
		BtnController sprite3 = _btn_input3.GetComponent<BtnController>();

		// All three are cleared first, so at most one stays lit; a stored pair that matches none
		// of the three schemes leaves them all off.
		sprite1.changeSprite(false);
		sprite2.changeSprite(false);
		sprite3.changeSprite(false);

		if(input.turnMode == eInputMode.turnAccelerometer && input.accelerateMode == eInputMode.accelerateTouchArea)
		{
			sprite1.changeSprite(true);
		}
		if(input.turnMode == eInputMode.turnTouchButton && input.accelerateMode == eInputMode.accelerateTouchButton)
		{
			sprite2.changeSprite(true);
		}
		if(input.turnMode == eInputMode.turnTouchArea && input.accelerateMode == eInputMode.accelerateAutomatic)
		{
			sprite3.changeSprite(true);
		}
	}

	//---------------------------------------
	void mainMenu()
	{
		// Turns the race music off through the Game component before the workshop scene replaces
		// the race scene.
		GameObject.Find("Game").GetComponent<Game>().setMusic(false);
		Application.LoadLevel(Configuration.Instance.GetSceneWorkShopString());
		// Restores normal time speed, whatever value timeScale had while the panel was up.
		Time.timeScale = 1;
	}

	void BtnRestart()
	{
		GameObject.Find("Game").GetComponent<Game>().init();
	}
	//---------------------------------------
	public void setMainMenuOptions(bool pValue)
	{
		// true shows only back; false hides back and shows main menu, resume and restart.
		_btn_back.gameObject.SetActive(pValue);
		_btn_mainmenu.gameObject.SetActive(!pValue);
		_btn_resume.gameObject.SetActive(!pValue);
		_btn_restart.gameObject.SetActive(!pValue);
	}
	//---------------------------------------
	void changeSound()
	{
		Configuration.Instance.changeSound();
		bool value = Configuration.Instance.getSound();

		_btn_sound.GetComponent<BtnController>().changeSprite( value );
		// Sound off mutes everything through the global AudioListener volume, not only effects.
		if(value)
		{
			AudioListener.volume = 1.0f; 
		}
		else
		{
			AudioListener.volume = 0.0f; 
		}
	}
	//---------------------------------------
	void changeMusic()
	{
		Configuration.Instance.changeMusicInGame();
		bool value = Configuration.Instance.getMusicInGame();

		_btn_music.GetComponent<BtnController>().changeSprite( value );

		// The race music setting changes the MusicSource volume only while a race is running; in
		// menus only the stored flag changes.
		if(GameObject.Find("Game"))
		{
			if(value)
			{
				GameObject.Find("MusicSource").audio.volume = 1;  
			}
			else
			{
				GameObject.Find("MusicSource").audio.volume = 0;  
			}
		}
	}

	void changeMenuMusic()
	{
		Configuration.Instance.changeMusic();
		bool value = Configuration.Instance.getMusic();

		// Mirror of changeMusic: the menu music setting changes the MusicSource volume only when
		// no race is running.
		if(!GameObject.Find("Game"))
		{
			if(value)
			{
				GameObject.Find("MusicSource").audio.volume = 1;  
			}
			else
			{
				GameObject.Find("MusicSource").audio.volume = 0;  
			}
		}
	}

	// metodo que recibe el evento de inicio de click sobre la camara del juego
	private void OnPointerDown(Vector3 position)
	{
		// Cleared first so a press on empty space cancels any earlier selection.
		_InitialSelection = null;
		// busco la camara relacionada a la posicion del tocue 
		foreach(Camera camera in Camera.allCameras)
		{
			if(camera.name =="GUI Camera")
			{
				Ray guiRaycast = camera.ScreenPointToRay(position);
				RaycastHit guiRaycastHit = new RaycastHit();
				
				// Hits only colliders on Layer within 20 units of the camera.
				bool bHit = Physics.Raycast(guiRaycast,out guiRaycastHit, 20, Layer);
				
				if(bHit)
				{
					GameObject selectedGo = guiRaycastHit.transform.gameObject;	
					// The hit collider's transform must have a parent; the parent is kept for drag
					// tracking, while the collider itself decides the action.
					_ObjectPressed = selectedGo.transform.parent.gameObject;
					_InitialSelection = selectedGo;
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
				
				bool bHit = Physics.Raycast(guiRaycast,out guiRaycastHit, 20, Layer);
				
				if(bHit)
				{
					GameObject selectedGo = guiRaycastHit.transform.gameObject;	
					_ObjectPressed = selectedGo.transform.parent.gameObject;

					

					// The decision uses _InitialSelection alone; the _ObjectPressed value set just
					// above does not affect it.
					if(_InitialSelection == selectedGo)
					{
						switch(selectedGo.name)
						{
							case "btn_restart":
							{
								goRestart();
								// After restart or main menu starts the ad these buttons are
								// hidden; hiding _button_Menu also disables the in-race Escape
								// resume in leerTouch.
								_button_Menu.SetActive(false);
								_button_Restart.SetActive(false);
								_button_Resume.SetActive(false);
								break;
							}
						
							case "btn_mainmenu":
							{
								goMenu();
								_button_Menu.SetActive(false);
								_button_Restart.SetActive(false);
								_button_Resume.SetActive(false);
								break;
							}
							case "btn_resume":
							{
								goResume();
								break;
							}
							case "btn_back":
							{
								goBack();
								break;
							}
							case "btn_cruz":
							{
								goCruz();
								break;
							}

							case "btn_inputmode1":
							{
								setInputMode(eInputMode.turnAccelerometer,eInputMode.accelerateTouchArea);
								break;
							}
							case "btn_inputmode2":
							{
								setInputMode(eInputMode.turnTouchButton,eInputMode.accelerateTouchButton);
								break;
							}
							case "btn_inputmode3":
							{
								setInputMode(eInputMode.turnTouchArea,eInputMode.accelerateAutomatic);
								break;
							}
							case "btn_music":
							{
								changeMusic();
								// Toggles both the race and the menu music settings; each method
								// moves MusicSource only in its own kind of scene, so one volume
								// change applies.
								changeMenuMusic();
								break;
							}
							case "btn_sound":
							{
								changeSound();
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
				
				// Unlike press and release, this cast has no layer mask and reaches only 10 units.
				bool bHit = Physics.Raycast(guiRaycast,out guiRaycastHit, 10);
				
				if(bHit)
				{
					GameObject selectedGo = guiRaycastHit.transform.gameObject;	
					if(_ObjectPressed != null)
					{
						// Compares by name, so a different parent with the same name keeps the
						// tracking alive.
						if(selectedGo.transform.parent.name != _ObjectPressed.name)
						{
							_ObjectPressed = null;
						}
					}
				}
				else
				{
					if(_ObjectPressed != null)
					{
						_ObjectPressed = null;
					}
				}
			}
		}
	}

	void goRestart()
	{
		// The flag has to be set before the ad call, because onAdLoseClosed reads it when the ad
		// closes.
		_restartPressed = true;
		BxAds.instance.ShowAdIngame(onAdLoseClosed);

	}

	void goMenu()
	{
		_restartPressed = false;
		BxAds.instance.ShowAdIngame(onAdLoseClosed);

	}
		
	void goResume()
	{
		GameObject.Find("Game").GetComponent<Game>().setGameState(eGameState.begin);
		// Resuming puts the game back in the begin state and removes this panel object.
		Destroy(this.gameObject);
	}
		
	void goBack()
	{
		Application.LoadLevel(Configuration.Instance.GetSceneWorkShopString());
	}

	void goCruz()
	{
		// The close button resumes the race when in game; from the menus it loads the workshop
		// scene.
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

		
		if(!_inGame && Input.GetKeyDown(KeyCode.Escape) )
		{

			Application.LoadLevel(Configuration.Instance.GetSceneWorkShopString());
			
		}
		
		// In a race, Escape resumes only while _button_Menu is active, so it does nothing once
		// restart or main menu has hidden it.
		if(_inGame && Input.GetKeyDown(KeyCode.Escape) && _button_Menu.activeSelf)
		{

			GameObject.Find("Game").GetComponent<Game>().setGameState(eGameState.begin);
			Destroy(this.gameObject);

		}

		foreach(Touch touch in Input.touches)
		{
			
			// Touch coordinates are screen pixels with z left at 0 for ScreenPointToRay;
			// Stationary and Canceled phases fall through and are ignored.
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
				OnPointer( position);
			}
		}

	}
	void OnDestroy()
	{
	}

	public void onAdLoadClosed ()
	{


	}

	/// <summary>
	/// Makes the same choice as onAdLoseClosed; goRestart and goMenu pass only onAdLoseClosed to
	/// the ad call.
	/// </summary>
	public void onAdWinClosed ()
	{
		if(_restartPressed)
		{
			BtnRestart();
		}
		else
		{
			mainMenu();
		}

	}

	public void onAdLoseClosed ()
	{
		if(_restartPressed)
		{
			BtnRestart();
		}
		else
		{
			mainMenu();
		}

	}

	public void onAdExitClosed ()
	{
	}

	public void onAdRewardedClosed ()
	{
	}



}
