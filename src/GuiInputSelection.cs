/*
 * Runs the control-scheme screen shown before a race. Start scales the panel by the configured
 * screen factors and highlights the stored scheme. Each frame leerTouch routes Escape and touches:
 * a press records the hit object, a drag off it clears the record, and a release on the same
 * object acts. The three mode buttons write Configuration at once, while play and back run 0.02
 * seconds later through Invoke. Play records that the screen was shown, logs an analytics event
 * with the turn mode and starts the race.
 */
using UnityEngine;
using BxLib.Ads;


public class GuiInputSelection : MonoBehaviour
{
	[SerializeField] LayerMask Layer;

	[SerializeField] GameObject _btn_back;
	[SerializeField] GameObject _btn_play;
	float _TimerInvoke;
	/// <summary>
	/// Object hit by the current press; it is null when the press missed or the drag moved off it,
	/// which stops the release from acting.
	/// </summary>
	GameObject _ObjectPressed;
	[SerializeField] GameObject _btn_input1;
	[SerializeField] GameObject _btn_input2;
	[SerializeField] GameObject _btn_input3;

	void Awake()
	{
		
	}
	
	void Start()
	{
		// x and y come from Configuration's scale factors; z stays 1.
		transform.localScale = new Vector3(Configuration.Instance.getScaleXFactor(),
		                                   Configuration.Instance.getScaleYFactor(),
		                                   1.0f);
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
		Configuration.Instance.setTurnMode(turn);
		Configuration.Instance.setAccelerationMode(acceleration);
		loadBtn_modes();
	}
	
	/// <summary>
	/// Clears all three buttons, then lights the one whose turn and acceleration pair matches the
	/// stored mode; an unmatched pair leaves all three off.
	/// </summary>
	void loadBtn_modes()
	{
		sInputMode input = Configuration.Instance.getInputMode();
		BtnController sprite1 = _btn_input1.GetComponent<BtnController>();
		BtnController sprite2 = _btn_input2.GetComponent<BtnController>();
		BtnController sprite3 = _btn_input3.GetComponent<BtnController>();
		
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

	// metodo que recibe el evento de inicio de click sobre la camara del juego
	private void OnPointerDown(Vector3 position)
	{
		// Cleared first so a press on empty space cannot pair with a later release.
		_ObjectPressed = null;
		// busco la camara relacionada a la posicion del tocue 
		foreach(Camera camera in Camera.allCameras)
		{
			if(camera.name =="GUI Camera")
			{
				Ray guiRaycast = camera.ScreenPointToRay(position);
				RaycastHit guiRaycastHit = new RaycastHit();
				
				bool bHit = Physics.Raycast(guiRaycast,out guiRaycastHit, 10, Layer);
				
				if(bHit)
				{
					GameObject selectedGo = guiRaycastHit.transform.gameObject;	
					// Every hit object is recorded here; the play and back cases store the same
					// value again.
					_ObjectPressed = selectedGo;
					switch(selectedGo.name)
					{
					case "btn_play":
					{
						_ObjectPressed = selectedGo;
						break;
					}
					case "btn_back":
					{
						_ObjectPressed = selectedGo;
						break;
					}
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
				
				bool bHit = Physics.Raycast(guiRaycast,out guiRaycastHit, 10, Layer);
				
				if(bHit)
				{
					GameObject selectedGo = guiRaycastHit.transform.gameObject;	

						// Only a release over the object the touch began on, and did not leave, acts.
						if(_ObjectPressed == selectedGo)
						switch(selectedGo.name)
						{
							case "btn_play":
							{
								// Invoke finds the method by its name string at run time, so
								// renaming goPlay or goBack without changing these strings stops
								// them from running.
								Invoke("goPlay", 0.02f);
								break;
							}
							case "btn_back":
							{
								Invoke("goBack", 0.02f);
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
							default:
								break;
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
				
				// There is no layer mask here, unlike press and release, so any collider within 10
				// units can clear the record.
				bool bHit = Physics.Raycast(guiRaycast,out guiRaycastHit, 10);
				
				if(bHit)
				{
					GameObject selectedGo = guiRaycastHit.transform.gameObject;	
					if(_ObjectPressed != null)
					{
						// Compares names, so another object with the same name keeps the press
						// alive.
						if(selectedGo.name != _ObjectPressed.name)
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


	//---------------------------------------
	void goPlay()
	{
		// Both the seen flag and the analytics event come before loadIngame hands control to the
		// race.
		Configuration.Instance.setInputSelectionShowed();
		
		GoogleAnalytics.instance.SaveEvent("TimeSelection","SelectionInput", Configuration.Instance.getInputMode().turnMode.ToString());
		Configuration.Instance.loadIngame();
	}

	void goBack()
	{
		Application.LoadLevel("SceneModeSelection");
	}

	void leerTouch()
	{
		// Escape goes back to mode selection whatever is pressed.
		if( Input.GetKeyDown(KeyCode.Escape) )
		{
			Application.LoadLevel("SceneModeSelection");
		}

		foreach(Touch touch in Input.touches)
		{
			
			// Screen-pixel position with z at 0; Stationary and Canceled touches are skipped.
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
}
