/*
 * Turns touches, keyboard axes and the accelerometer into a throttle value and a steering value
 * each frame, and passes them with horn and nitro to the player car's inputer. Update clears all
 * flags, then while playing raycasts touches from the GUI camera onto named buttons, reads
 * keyboard axes, converts the flags into axes, and finally lets the accelerometer set steering.
 * init shows one of three control layouts based on the configured input mode. The class also fades
 * a crash-glass overlay and handles the pause, camera and weather buttons.
 */
using UnityEngine;

public class HUD : MonoBehaviour {

	[SerializeField]
	private LayerMask Layer;
	
	/// <summary>
	/// ejeX is steering from -1 (left) to 1 (right); ejeY is throttle: 1 accelerate, -1 brake, 0
	/// idle.
	/// </summary>
	private float ejeX;
	private float ejeY;
	
	bool TouchAccelerate;
	bool TouchTurnLeft;
	bool TouchTurnRight;
	bool TouchBrake;
	
	
	bool TouchHorn;
	bool TouchNitro;
	
	Camera _guiCamera;
	
	Game _game;
	
	private CarController car;
	
	[SerializeField]
	private GameObject Input1;
	[SerializeField]
	private GameObject Input2;
	[SerializeField]
	private GameObject Input3;
	
	
	
	[SerializeField]
	private GameObject _CrashGlass;
	
	[SerializeField]
	private GameObject _HandCamera;
	
	public void init () {
		sInputMode _input = Configuration.Instance.getInputMode ();
		Input1.SetActive(false);
		Input2.SetActive(false);
		Input3.SetActive(false);
		_CrashGlass.SetActive (false);
		
		
		// Only three pairings of turn mode and accelerate mode enable a layout; any other pairing
		// leaves all three hidden.
		if( _input.turnMode == eInputMode.turnAccelerometer && _input.accelerateMode == eInputMode.accelerateTouchArea )
				Input1.SetActive(true);
		if( _input.turnMode == eInputMode.turnTouchButton && _input.accelerateMode == eInputMode.accelerateTouchButton )
				Input2.SetActive(true);
		if( _input.turnMode == eInputMode.turnTouchArea && _input.accelerateMode == eInputMode.accelerateAutomatic )
				Input3.SetActive(true);
		
	}
	
	
	
	// Use this for initialization
	void Start () {
		ejeX = 0.0f;
		ejeY = 0.0f;
		
		TouchAccelerate = false;
		TouchTurnLeft = false;
		TouchTurnRight = false;
		TouchBrake = false;
		
		
		TouchHorn = false;
		TouchNitro = false;
		
		
		 
		foreach(Camera c in Camera.allCameras)
		{
            // The camera is found by object name; if none is called "GUI Camera", _guiCamera stays
            // null and the positioning below throws.
            if( c.name == "GUI Camera")
				_guiCamera = c;
		}
		
		_game = GameObject.Find("Game").GetComponent<Game>();
		
		
		car = null;
		
		// Places the HUD 2 units in front of the GUI camera along z.
		this.transform.position = new Vector3(_guiCamera.transform.position.x,_guiCamera.transform.position.y,_guiCamera.transform.position.z + 2.0f);
		
		
		init();
		
		if( !Configuration.Instance.getCameraHandShowed() ){
			_HandCamera.SetActive(false);
		}
		
		if(BxLib.Ads.BxAds.instance.IsBannerShowing()){
			// While a banner is showing, the top buttons are shifted down by one unit.
			GameObject.Find("BotonesSuperiores").transform.position -= new Vector3(0,1,0);
		}
		
	}
	
	
	
	/// <summary>
	/// Held touches set flags that last only for this frame, because Update clears them first. Rays
	/// reach 20 units and hit only objects in the Layer mask.
	/// </summary>
	void OnPointerHold(Vector3 position)
	{
		Ray ray = _guiCamera.ScreenPointToRay(position);
		
		RaycastHit hit = new RaycastHit();
		
		if (Physics.Raycast(ray, out hit, 20.0f, Layer))
		{
			GameObject gameObj = hit.transform.gameObject;
			switch ( gameObj.name )
			{
				// Botones de acelerar y frenar
				case "btn_accelerate":
					TouchAccelerate = true;
				break;
				case "btn_brake":
					TouchBrake = true;
				break;
				
				// Areas de touch para acelerar y frenar
				case "area_brake":
					TouchBrake = true;
				break;
				case "area_accelerate":
					TouchAccelerate = true;
				break;
				
				// Botones para girar
				case "btn_left":
					TouchTurnLeft = true;
				break;
				case "btn_right":
					TouchTurnRight = true;
				break;
				
				// Areas de touch para girar
				case "area_turn_left":
					TouchTurnLeft = true;
				break;
				case "area_turn_right":
					TouchTurnRight = true;
				break;
				// Nitro
				case "btn_nitro":
					// Nitro also counts as accelerating.
					TouchAccelerate = true;
					TouchNitro = true;
				break;
				
				
				
				default:
				break;
			}
		}
	}
	
	/// <summary>
	/// Handles one-shot buttons on the first frame of a touch; the ray here reaches only 10 units
	/// instead of 20.
	/// </summary>
	void OnPointerDown(Vector3 position)
	{
		Ray ray = _guiCamera.ScreenPointToRay(position);
		
		RaycastHit hit = new RaycastHit();
		
		if (Physics.Raycast(ray, out hit, 10.0f, Layer))
		{
			GameObject gameObj = hit.transform.gameObject;
			
			Debug.Log ("Press: "+gameObj.name);
			
			switch ( gameObj.name )
			{			
				// Bocina
				case "btn_horn":
					TouchHorn = true;
				break;
				// Camara
				case "btn_camara":
					
					// Marks the camera hint as seen, so Update hides _HandCamera from the next
					// frame on.
					Configuration.Instance.setCameraHandShowed();
					GameObject.Find ("Main Camera").GetComponent<CameraController>().changeCamera ();
					
					break;
				// Pausa
				case "btn_pause":
					_game.setGameState (eGameState.pause);
				break;
				
				//Snow
				case "btn_Snow":
					GameObject.Find("Weather").GetComponent<WeatherController>().setSnow ();
					break;
				//Rain
				case "btn_Rain":
					GameObject.Find("Weather").GetComponent<WeatherController>().setRain ();
					break;
				//Sand
				case "btn_Sand":
					GameObject.Find("Weather").GetComponent<WeatherController>().setSand ();
					break;
				
				default:
				break;
			}
		}
	}
	
	
	
	bool leerTouch(){
			
		// Escape opens pause unless the tutorial is showing; this is checked before any touches
		// are read.
		if (Input.GetKeyDown (KeyCode.Escape) && !_game.GetShowingTutorial())
		{
			_game.setGameState (eGameState.pause);
		}
			
		
		foreach(Touch touch in Input.touches)
		{
			Vector3 pos = Vector3.zero;
			pos.x = touch.position.x;
			pos.y = touch.position.y;
			// Only a touch's first frame goes to the tap handler; every later phase, including
			// Ended, counts as a hold.
			if(touch.phase == TouchPhase.Began)	{
				OnPointerDown(pos);
			}
			else{
				OnPointerHold(pos);
			}
		} 
		
		// In automatic mode throttle stays on unless a brake touch was seen this frame. A keyboard
		// brake read later in leerEjes does not clear it, and actualizarEjes gives accelerate
		// priority.
		if(Configuration.Instance.getInputMode().accelerateMode==eInputMode.accelerateAutomatic && !TouchBrake)	{
			TouchAccelerate = true;
		}
		
		if(TouchAccelerate || TouchBrake || TouchTurnRight || TouchTurnLeft){
			return true;
		}
		else{
			return false;
		}
	}
	



	
	void leerEjes(){
	
		float axisX = Input.GetAxis("Horizontal");
        float axisY = Input.GetAxis("Vertical");
		
		if(Input.GetKey("n"))
		{
			TouchNitro = true;
		}
		
		
        // Dead zones apply: vertical input must pass ±0.1 and horizontal input ±0.05.
        if(axisY  > 0.1f){
			TouchAccelerate = true;
		}
        else if(axisY  < -0.1f){
			TouchBrake = true;
		}
		
        if(axisX  > 0.05f){
			TouchTurnRight = true;
		}
        else if(axisX  < -0.05f){
			TouchTurnLeft = true;
		}
		
		actualizarEjes();
	}
	
	bool leerAcelerometro(){

		if(Configuration.Instance.getInputMode().turnMode==eInputMode.turnAccelerometer){
			Vector3 vectorTurn = Vector3.zero;

			
			// Tilt under 0.1 is ignored; anything larger is tripled and capped at ±1, e.g. 0.2
			// gives 0.6 and 0.5 gives 1.5, then 1.
			if(Mathf.Abs(Input.acceleration.x) > 0.1f)
			{   
				vectorTurn.x = Input.acceleration.x*3.0f;
			}
			else
			{
				vectorTurn.x = 0;
			}
			
			
			if(Mathf.Abs(vectorTurn.x) > 1.0f)
			{
				// Dividing by its own magnitude keeps only the sign, giving exactly ±1.
				vectorTurn.x /=Mathf.Abs(vectorTurn.x);
			}
                    
			ejeX = vectorTurn.x;

			return true;
		}
		else{
			return false;
		}
	}
	
	void actualizarEjes(){

		// When both flags are set, accelerate wins over brake.
		if( TouchAccelerate ){
			ejeY = 1.0f;
		}
		else if( TouchBrake ){
			ejeY = -1.0f;
		}
		else{
			ejeY = 0.0f;
		}
		
		// In accelerometer mode ejeX is left to leerAcelerometro, which runs after this in Update.
		if(Configuration.Instance.getInputMode().turnMode!=eInputMode.turnAccelerometer){
			if( TouchTurnRight ){
				ejeX = 1.0f;
			}
			else if( TouchTurnLeft ){
				ejeX = -1.0f;
			}
			else{
				ejeX = 0.0f;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		
		// The flags are rebuilt every frame from current input, so nothing carries over between
		// frames.
		TouchAccelerate = false;
		TouchTurnLeft = false;
		TouchTurnRight = false;
		TouchBrake = false;
		
		TouchHorn = false;
		TouchNitro = false;
		
		if( !Configuration.Instance.getCameraHandShowed() && _HandCamera)
			_HandCamera.SetActive (false);
		
		if( _game.getGameState()==eGameState.play )
		{
			leerTouch();
			leerEjes();
			actualizarEjes();
			leerAcelerometro();
		}
		else{
			// Outside play the car receives zero throttle and zero steering.
			ejeX = 0.0f;
			ejeY = 0.0f;
		}
		
		car = _game.getPlayerCar() ? _game.getPlayerCar().GetComponent<CarController>() : null;
		if(car!=null && car.getInputer() != null)
		{
			car.getInputer().SetAxis(ejeY,ejeX);
			// Horn is only ever set true here; releasing it is left to the inputer.
			if(TouchHorn)
				car.getInputer().SetHorn(true);
			
			if(TouchNitro)
				car.getInputer().SetNitro(true);
			else
				car.getInputer().SetNitro(false);
		}
		
		
		
		
		// Fades the overlay's alpha by 0.5 per second, so from full alpha it lasts about 2
		// seconds. It then hides the overlay and restores alpha 1 for the next crash.
		if ( _CrashGlass.activeInHierarchy ){
			Color c = _CrashGlass.renderer.material.color;
				c.a -= Time.deltaTime * 0.5f;
			_CrashGlass.renderer.material.color = c;
			if (c.a < 0 ){
				setCrashGlass(false);
				c.a = 1;
				_CrashGlass.renderer.material.color = c;
			}
			
		}
	}
	
	public void setCrashGlass(bool val){
		_CrashGlass.SetActive (val);
	}
}
