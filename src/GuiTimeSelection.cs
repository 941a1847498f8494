/*
 * Lets the player choose a day or night game. leerTouch feeds touches to OnPointerDown, OnPointer
 * and OnPointerUp, which raycast from the "GUI Camera". A press on one of three named buttons is
 * stored in _ObjectPressed and starts that button's ButtonEffect press animation, whose returned
 * duration goes into _TimerInvoke. Releasing on the same button plays the end animation and
 * invokes goDay, goNight or goBack after the duration it returns, so the scene changes once the
 * animation has run. Sliding off clears the press. goDay and goNight log two analytics events,
 * store the night flag and pick the next scene.
 */
using UnityEngine;

public class GuiTimeSelection : MonoBehaviour {

	[SerializeField] private LayerMask Layer;
	
	[SerializeField] private GameObject _button_Back;
	[SerializeField] private GameObject _button_Day;
	[SerializeField] private GameObject _button_Night;

	private float _TimerInvoke;
	private GameObject _ObjectPressed; 
	private Color _OrigColor;

	
	void Start ()
	{
	}
	
	void Update ()
	{
		leerTouch();
	}

	void OnPointerDown(Vector3 position)
	{
		_ObjectPressed = null;
		foreach (Camera c in Camera.allCameras)
		{
			if (c.name == "GUI Camera")
			{
				Ray ray = c.ScreenPointToRay(position);
				RaycastHit hit = new RaycastHit();
				bool isHit = Physics.Raycast(ray, out hit, 10, Layer);
				if(isHit)
				{
					GameObject obj = hit.transform.gameObject;
					
					switch (obj.name)
					{
						case "btn_day":
							_ObjectPressed = obj.gameObject;
							// The animation comes from the serialized field, not from the hit
							// object, so each case name and its field must refer to the same
							// button.
							_TimerInvoke = _button_Day.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
							
							break;
							
						case "btn_night":
							_ObjectPressed = obj.gameObject;
							_TimerInvoke = _button_Night.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
							break;

						case "btn_back":
							_ObjectPressed = obj;
							_TimerInvoke = _button_Back.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
							break;
					}
				}
				
			}
		}
	}
	
	void OnPointerUp(Vector3 position)
	{
		foreach (Camera c in Camera.allCameras)
		{
			if (c.name == "GUI Camera")
			{
				Ray ray = c.ScreenPointToRay(position);
				RaycastHit hit = new RaycastHit();
				bool isHit = Physics.Raycast(ray, out hit, 10, Layer);
				
				if (isHit)
				{
					
					GameObject obj = hit.transform.gameObject;
					// The release fires only the button the press began on, if the finger did not
					// leave it.
					if (_ObjectPressed == obj)
					switch (obj.name)
					{
						case "btn_day":
							_TimerInvoke = _button_Day.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
							// The delay is the value setAnimacionBotonEnd returns, so the scene
							// change waits for the release animation.
							Invoke("goDay", _TimerInvoke);
							break;
							
						case "btn_night":
							_TimerInvoke = _button_Night.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
							Invoke("goNight", _TimerInvoke);
							break;

						case "btn_back":
							_TimerInvoke = _button_Back.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
							Invoke("goBack", _TimerInvoke);
							break;
					}
				}
			}
		}
	}
	
	void OnPointer(Vector3 position)
	{
		foreach (Camera c in Camera.allCameras)
		{
			if (c.name == "GUI Camera")
			{
				Ray ray = c.ScreenPointToRay(position);
				RaycastHit hit = new RaycastHit();
				// This raycast has no Layer mask, so any collider within 10 units counts. Moving
				// onto an object with a different name, or onto nothing, ends the press.
				bool isHit = Physics.Raycast(ray, out hit, 10);
				if (isHit)
				{
					GameObject obj = hit.transform.gameObject;
					
					if (_ObjectPressed != null && obj.name != _ObjectPressed.name)
					{
						
						// GameObject.Find looks the button up by name to play its end animation
						// and finds only active objects.
						_TimerInvoke = GameObject.Find(_ObjectPressed.name).GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
						
						_ObjectPressed = null;
						
					}
				}
				else
				{
					if (_ObjectPressed != null)
					{
						
						_TimerInvoke = GameObject.Find(_ObjectPressed.name).GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
						
						_ObjectPressed = null;
						
					}
				}
			}
		}
	}



	void goDay()
	{
		GoogleAnalytics.instance.SaveEvent("TimeSelection", "SelectionInput", Configuration.Instance.getInputMode().turnMode.ToString());
		GoogleAnalytics.instance.SaveEvent("TimeSelection", "SelectionMode", Configuration.Instance.getGameMode()+"-"+"DAY");
		Configuration.Instance.setNightMode(false);
		
		// If input selection was already shown, the game scene loads directly; otherwise
		// SceneInputSelection comes first. Night uses SceneInGameNight instead of SceneInGame.
		if (Configuration.Instance.getInputSelectionShowed())
		{
			Application.LoadLevel("SceneInGame");
		}
		else
		{
			Application.LoadLevel("SceneInputSelection");
		}
		
	}
	
	void goNight()
	{
		GoogleAnalytics.instance.SaveEvent("TimeSelection", "SelectionInput", Configuration.Instance.getInputMode().turnMode.ToString());
		GoogleAnalytics.instance.SaveEvent("TimeSelection", "SelectionMode", Configuration.Instance.getGameMode()+"-"+"NIGHT");
		Configuration.Instance.setNightMode(true);
		
		if (Configuration.Instance.getInputSelectionShowed())
		{
			Application.LoadLevel("SceneInGameNight");
		}
		else
		{
			Application.LoadLevel("SceneInputSelection");
		}
	}
	
	void goBack()
	{
		Application.LoadLevel("SceneModeSelection");
	}
	
	void leerTouch()
	{
		//BACK BUTTON
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape leaves at once, with no button animation or delay, unlike btn_back.
			Application.LoadLevel("SceneModeSelection");
		}



		foreach (Touch touch in Input.touches)
		{
			Vector3 position = Vector3.zero;
			position.x = touch.position.x;
			position.y = touch.position.y;
			
			if (touch.phase == TouchPhase.Began)
			{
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


}
