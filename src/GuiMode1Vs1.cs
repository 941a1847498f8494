/*
 * Runs the one-versus-one menu. Start scales the menu, shows the tournament level and picks day or
 * night mode from that level, and each frame leerTouch routes touches to the press, hold and
 * release handlers. A press on one of three buttons remembers it and plays its press animation.
 * Holding the finger off that button plays the release animation and forgets it. Releasing on it
 * plays the release animation and starts the scene change after the delay that animation returns.
 */
using UnityEngine;
using System;

/// <summary>
/// -This class manages the mode 2 menu GUI, assigns actions to buttons etc.
/// </summary>
public class GuiMode1Vs1 : MonoBehaviour {


    [SerializeField] LayerMask Layer;
	[SerializeField] TextMesh Txt_Level;
	[SerializeField] GameObject _button_Back;
	[SerializeField] GameObject _button_Mirror;
	[SerializeField] GameObject _button_Tournament;
	


	float _TimerInvoke = 0f;
	GameObject _ObjectPressed=null;

	void Start(){
		// The menu root is scaled by the X and Y factors kept in Configuration.
		transform.localScale= new Vector3(Configuration.Instance.getScaleXFactor(),Configuration.Instance.getScaleYFactor(),1f);
		Txt_Level.text = "Level " + Configuration.Instance.getLevelTournament ().ToString ();
		// Integer Range excludes the top, so the draw is 1 to 32 and night comes with chance
		// (level − 1) / 32. At level 8, draws 1 to 7 give night and 8 to 32 give day. Level 1
		// always gives day, and level 33 or above always gives night.
		int aleatorio = UnityEngine.Random.Range (1, 33);
		if(aleatorio >= Configuration.Instance.getLevelTournament ())
		{
			Configuration.Instance.setNightMode (false);
		}else{
			Configuration.Instance.setNightMode (true);
		}
	}
	
	void Update () {
		leerTouch ();
	}
	
	/// <summary>
	/// Retoma el toque cuando el jugador hace click.
	/// </summary>
	/// <param name="position">Posicion del touch.</param>
	void OnPointerDown(Vector3 position) {
		// Only the three listed buttons set the pressed object, so a press anywhere else leaves it
		// null and its release does nothing.
		_ObjectPressed=null;
		foreach (Camera aCam in Camera.allCameras) {
			if(aCam.name=="GUI Camera")
			{
				Ray ray = aCam.ScreenPointToRay(position);
				RaycastHit hit = new RaycastHit();
				
				bool isCollider = Physics.Raycast(ray, out hit, 10,Layer);
				if (isCollider)
				{
					GameObject objectHit = hit.transform.gameObject;
					switch(objectHit.name)
					{
						case "btn_Mirror":
							_ObjectPressed=objectHit.gameObject;
							// setAnimacionBoton returns a duration that is kept in _TimerInvoke;
							// the release path overwrites it with its own value before using it.
							_TimerInvoke=_button_Mirror.gameObject.GetComponent<ButtonEffect> ().setAnimacionBoton(true);
							break;
						case "btn_Tournament":
							_ObjectPressed=objectHit.gameObject;
							_TimerInvoke=_button_Tournament.gameObject.GetComponent<ButtonEffect> ().setAnimacionBoton(true);
							break;
						case "btn_back":
							_ObjectPressed=objectHit;
							_TimerInvoke=_button_Back.gameObject.GetComponent<ButtonEffect> ().setAnimacionBoton(true);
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
				
				// As in the main menu, a release fires only the button the press began on. The
				// action waits for the length the release animation returns.
				bool isCollider = Physics.Raycast(ray, out hit, 10,Layer);
				if (isCollider)
				{
					GameObject objectHit = hit.transform.gameObject;
					if(_ObjectPressed==objectHit)
					switch(objectHit.name)
					{
						case "btn_Mirror":
							_TimerInvoke=_button_Mirror.gameObject.GetComponent<ButtonEffect> ().setAnimacionBotonEnd(true);
							Invoke("goMirror",_TimerInvoke);
							break;
						case "btn_Tournament":
							_TimerInvoke=_button_Tournament.gameObject.GetComponent<ButtonEffect> ().setAnimacionBotonEnd(true);
							Invoke("goTournament",_TimerInvoke);
							break;
						case "btn_back":
							_TimerInvoke=_button_Back.gameObject.GetComponent<ButtonEffect> ().setAnimacionBotonEnd(true);
							Invoke("goBack",_TimerInvoke);
							break;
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
					GameObject objectHit = hit.transform.gameObject;

					// Moving onto another object, or off every collider, plays the release
					// animation on the pressed button and forgets it, so lifting the finger later
					// starts no action. The button is found again by name, so the lookup depends
					// on that name being unique in the scene.
					if(_ObjectPressed !=null && objectHit.name!=_ObjectPressed.name)
					{
						_TimerInvoke=GameObject.Find(_ObjectPressed.name).GetComponent<ButtonEffect> ().setAnimacionBotonEnd(true);
						_ObjectPressed=null;
					}
				}else
				{
					if(_ObjectPressed !=null)
					{
						_TimerInvoke=GameObject.Find(_ObjectPressed.name).GetComponent<ButtonEffect> ().setAnimacionBotonEnd(true);
						_ObjectPressed=null;
					}
				}
			}
		}
	}
	
	void goMirror()
	{
		// Race and RaceT both load SceneInGame, and only the mode stored in Configuration tells
		// them apart.
		Configuration.Instance.setGameMode(eGameMode.Race);
		Application.LoadLevel("SceneInGame");
	}
	
	void goTournament()
	{
		Configuration.Instance.setGameMode (eGameMode.RaceT);
		Application.LoadLevel ("SceneInGame");
	}

	void goBack()
	{
		Application.LoadLevel("SceneModeSelection");
	}

	void leerTouch()
	{
		// Escape goes to SceneConductorSelection, a different scene from the back button's
		// SceneModeSelection.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.LoadLevel("SceneConductorSelection");
		}
		
		foreach (Touch aTouch in Input.touches) {
			Vector3 posTouch=Vector3.zero;
			posTouch.x=aTouch.position.x;
			posTouch.y=aTouch.position.y;
			if(aTouch.phase==TouchPhase.Began){
				OnPointerDown(posTouch);
			}else if (aTouch.phase == TouchPhase.Ended)
			{
				OnPointerUp(posTouch);
			}
			else if (aTouch.phase == TouchPhase.Stationary)
			{
				OnPointer(posTouch);
			}
		}


	}
	
}
