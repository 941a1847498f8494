/*
 * Runs the game-mode menu. leerTouch maps touches to press and release, and a release on the same
 * button that was pressed logs an analytics event. After 0.02 seconds the chosen mode is stored in
 * Configuration and the next scene loads. Endless modes go to the game, or to input selection if
 * that has not been shown yet, and race goes to difficulty selection. Back and Escape return to
 * the workshop scene that Configuration names.
 */
using UnityEngine;

/// <summary>
/// -This class manages the mode menu GUI, assigns actions to buttons etc.
/// </summary>
public class GuiModeSelection : MonoBehaviour {
    [SerializeField] LayerMask Layer;
	[SerializeField] GameObject _button_Back;
	[SerializeField] GameObject _button_OneWay;
	[SerializeField] GameObject _button_TwoWay;
	[SerializeField] GameObject _button_Race;

	float _TimerInvoke = 0f;
	GameObject _ObjectPressed=null;
	Color _OrigColor;
	GameObject _InitialSelection;

	void Start(){
		// Night mode is reset to off each time this menu opens; the one-versus-one menu may set it
		// again from the tournament level.
		Configuration.Instance.setNightMode(false);

		transform.localScale=new Vector3(Configuration.Instance.getScaleXFactor(),Configuration.Instance.getScaleYFactor(),1f);
	}

	void Update () {
		leerTouch ();
	}

	/// <summary>
	/// Retoma el toque cuando el jugador hace click.
	/// </summary>
	/// <param name="position">Posicion del touch.</param>
	void OnPointerDown(Vector3 position) {
		// Reset on every press, so a press on nothing clears the previous selection.
		_InitialSelection = null;
		foreach (Camera aCam in Camera.allCameras) {
			if(aCam.name=="GUI Camera")
			{
				Ray ray = aCam.ScreenPointToRay(position);
				RaycastHit hit = new RaycastHit();

				bool isCollider = Physics.Raycast(ray, out hit, 10,Layer);
				if (isCollider)
				{
					GameObject objectHit = hit.transform.gameObject;
					_InitialSelection=objectHit;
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
				
				bool isCollider = Physics.Raycast(ray, out hit, 10,Layer);
				if (isCollider)
				{
					GameObject objectHit = hit.transform.gameObject;
					// Acts only when the release and the press hit the same object, so dragging
					// between buttons cancels the tap.
					if (_InitialSelection == objectHit) {
						switch (objectHit.name) {
						case "btn_oneway":
							// The event label is Mode_1 when the WorkShop preference is
							// SceneWorkShop or unset, since SceneWorkShop is the default, and
							// Mode_2 for any other value.
							if(PlayerPrefs.GetString("WorkShop","SceneWorkShop")=="SceneWorkShop")
							{
								GoogleAnalytics.instance.SaveEvent("Game_Mode ","Endless_1way","Mode_1");
							}else
							{
								GoogleAnalytics.instance.SaveEvent("Game_Mode ","Endless_1way","Mode_2");
							}
							Invoke("goOneWay",0.02f);
							break;
						case "btn_twoway":
							if(PlayerPrefs.GetString("WorkShop","SceneWorkShop")=="SceneWorkShop")
							{
								GoogleAnalytics.instance.SaveEvent("Game_Mode ","Endless_2way","Mode_1");
							}else
							{
								GoogleAnalytics.instance.SaveEvent("Game_Mode ","Endless_2way","Mode_2");
							}
							Invoke("goTwoWay",0.02f);
							break;
						case "btn_race":
							if(PlayerPrefs.GetString("WorkShop","SceneWorkShop")=="SceneWorkShop")
							{
								GoogleAnalytics.instance.SaveEvent("Game_Mode ","Race","Mode_1");
							}else
							{
								GoogleAnalytics.instance.SaveEvent("Game_Mode ","Race","Mode_2");
							}
							Invoke("goOneOnOne",0.02f);
							break;
						case "btn_back":
							Invoke("goBack",0.02f);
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

	void goOneWay()
	{
		Configuration.Instance.setGameMode(eGameMode.OneWay);
		// This menu only reads the input-selection flag; it keeps sending players to
		// SceneInputSelection until that flag is recorded as shown.
		if(Configuration.Instance.getInputSelectionShowed())
		{
			Application.LoadLevel("SceneInGame");
		}
		else
		{
			Application.LoadLevel("SceneInputSelection");
		}
	}
	
	void goTwoWay()
	{
		Configuration.Instance.setGameMode(eGameMode.TwoWay);
		if(Configuration.Instance.getInputSelectionShowed())
		{
			Application.LoadLevel("SceneInGame");
		}
		else
		{
			Application.LoadLevel("SceneInputSelection");
		}
	}
	
	/// <summary>
	/// Race mode skips input selection and goes to difficulty selection instead.
	/// </summary>
	void goOneOnOne()
	{
		Configuration.Instance.setGameMode(eGameMode.Race);
		Application.LoadLevel("SceneDifficultySelection");
	}


	void goBack()
	{
		// The returning preference is set only by the back button; Escape loads the same scene
		// without setting it.
		PlayerPrefs.SetString("returning","returning");
		Application.LoadLevel(Configuration.Instance.GetSceneWorkShopString());
	}


	void leerTouch()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.LoadLevel(Configuration.Instance.GetSceneWorkShopString());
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
