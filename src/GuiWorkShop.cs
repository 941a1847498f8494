/*
 * Runs a workshop menu scene. Each frame it reads touches and raycasts through the camera named
 * "GUI Camera", and it acts on a button only when the same object is hit at touch start and at
 * touch end. Three button panels (main, bikes, drivers) are switched together, while the
 * ScenesController on _Camara moves the camera through setIrHacia with a target name, a position
 * index and a transition time. Browsing bikes walks a fixed cycle over the _MotosEnScene slots,
 * saves any pending color for the bike being left, then refreshes stats and purchase buttons from
 * Store tickets. Purchases go through a popup: goUnlock creates it with the price for _BuyType,
 * and goBuyPopup buys, refreshes, destroys the popup and checks achievements.
 */
using System;
using UnityEngine;
using Market;
using SimpleGPGS;

public class GuiWorkShop : MonoBehaviour {
	
	//GUI
	[SerializeField] GameObject		_GuiPopupBuy;
	/// <summary>
	/// Popup instance created by goUnlock and null until then; the No, Yes and NotEnoughCoins
	/// buttons, Escape, or goBuyPopup destroy it.
	/// </summary>
	GameObject						_guiConfirm;

	/// <summary>
	/// The navigation methods keep exactly one of these three panels active: main on start, goNext
	/// and goBack, bikes in goMotorcycle, drivers in goDriver.
	/// </summary>
	[SerializeField][Header("Botoneras")] GameObject _BotoneraPrincipal;
	[SerializeField] GameObject 	_BotoneraMotos;
	[SerializeField] GameObject 	_BotoneraDriver;

	[SerializeField][Header("Botones Botonera Motos")] GameObject		_btn_Unlock;
	[SerializeField] GameObject		_btn_Next;
	[SerializeField] GameObject		btn_UpgradeSpeed;
	[SerializeField] GameObject		btn_UpgradeHandling;
	[SerializeField] GameObject		btn_UpgradeBrake;

	[SerializeField] TextMesh 		_Moto_Price;

	/// <summary>
	/// Bike whose CarController and ConfigCar feed the stat bars, prices and purchases;
	/// RefreshCarInfo and the car cycle point it at a _MotosEnScene entry.
	/// </summary>
	GameObject						_selectedCar;
	
	//Cam
	Vector3                         _InitialTouch = Vector3.zero;
	
	/// <summary>
	/// Slot indices are tied to bike types only by the switch statements in goNextCar, goPrevCar
	/// and RefreshCarInfo; slot 7 holds the seasonal bike, so the array needs at least eight
	/// entries.
	/// </summary>
	[SerializeField][Header("Sector MotorCycle")] GameObject[] 	_MotosEnScene;
	/// <summary>
	/// Camera index for bikes, 0 to 7; _CamPosDri uses -1 to -4 for drivers, so both share
	/// setIrHacia without overlapping.
	/// </summary>
	int								_CamPosCar;
	int 							_CamPosDri;

	[SerializeField] TextMesh _TextCoin;

	[SerializeField] YellowBarUpgrade	_BarSpeed;
	[SerializeField] YellowBarUpgrade	_BarHandling;
	[SerializeField] YellowBarUpgrade	_BarBrake;
	[SerializeField] YellowBarUpgrade	_BarRepairs;

	float _TimerInvoke;
	[SerializeField]
	GameObject _Camara;
	ePlayerCarType _MotoAInstanciar;

	/// <summary>
	/// Set by the button handler before goUnlock runs and read again by goBuyPopup when Yes is
	/// pressed, so the popup's price and the actual purchase match.
	/// </summary>
	private ePopupBuy _BuyType;

	private ScenesController _sceneController;

	/// <summary>
	/// Object under the finger at touch start; OnPointerUp acts only if the release hits this same
	/// object, so sliding off a button cancels it.
	/// </summary>
	GameObject _InitialSelection;

	/// <summary>
	/// _newColor is the paint index last tried and _colorChanged is true once setPlayerColor
	/// accepted one; goNext, goBack and a bike change save the pair to Configuration.
	/// </summary>
	private bool _colorChanged;
	private int _newColor;
	
	// Halloween

	bool _isHalloween;

	/// <summary>
	/// Together with _isHalloween, decides whether slot 7 is shown and whether the bike cycles pass
	/// through it.
	/// </summary>
	bool _halloweenMotoBught;
	
	// Start and Update

	void Start () {
		
	// The scene starts on the main panel with both sub-panels hidden.
	_BotoneraPrincipal.SetActive(true);
	_BotoneraMotos.SetActive(false);
	_BotoneraDriver.SetActive(false);
		_sceneController = _Camara.GetComponent<ScenesController>();

		// Initial bike comes from the scene controller; RefreshCarInfo later maps its type to a
		// _MotosEnScene slot.
		_selectedCar = _sceneController.getMotoSelected();
		
		_colorChanged = false;
		_newColor = 0;
		
		// Camera goes to the initial view at index 0 with a 10-second transition on scene start.
		_sceneController.setIrHacia("ToInitial",0,10f,false);
		// Server config with default 0; the season counts as enabled only when the value is
		// exactly 1.
		_isHalloween = (BxAppConfig.BxAppConfigServer.instance.GetInt("HalloweenEnabled", 0) == 1) ; 
		
		// Owning the seasonal bike keeps it visible after the season is switched off.
		TicketCar moto = Store.Instance.FindCarTicket(ePlayerCarType.MotoHalloween2);
		_halloweenMotoBught =( moto.Quantity >= 1);
		
		// Same condition the car cycles use to include slot 7, so a hidden bike is never selected
		// by the arrows.
		_MotosEnScene[7].SetActive(_isHalloween || _halloweenMotoBught);
	}
	
	void Update () {
		// Input is polled every frame instead of through event callbacks.
		leerTouch();
	}
	
	// Touch

	void OnPointerDown(Vector3 position) {
		// Cleared first so a touch that hits nothing cannot match a stale selection on release.
		_InitialSelection = null;

		// Every camera is scanned, but only one named "GUI Camera" is raycast from, with a 10-unit
		// range.
		foreach(Camera c in Camera.allCameras){
			if(c.name == "GUI Camera"){
				
				Ray ray = c.ScreenPointToRay(position);
				RaycastHit hitInfo = new RaycastHit();
				bool hit = Physics.Raycast(ray,out hitInfo,10f);
				
				if (hit) {
					GameObject objectHit = hitInfo.transform.gameObject;
					
					_InitialSelection = objectHit;
				}
			}
		}
	}

	void OnPointer(Vector3 position) {

		foreach(Camera c in Camera.allCameras){
			if(c.name == "GUI Camera"){
				
				Ray ray = c.ScreenPointToRay(position);
				RaycastHit hitInfo = new RaycastHit();
				bool hit = Physics.Raycast(ray,out hitInfo,10f);
				
				if (hit) {
					GameObject objectHit = hitInfo.transform.gameObject;
					
					// During a drag only the "CameraDrag" object reacts, and only when the scene
					// controller allows dragging.
					switch (objectHit.name){
						case "CameraDrag":
							if(_sceneController.DragActivate()){
								draguearCamera(c.transform.position,c.transform.rotation.eulerAngles);
							}
							break;
						default:
						break;
						}
				}
			}
		}
	}
	
	void OnPointerUp(Vector3 position){

		foreach(Camera camara in Camera.allCameras){
			if(camara.name == "GUI Camera"){
				
				// Reset on every release; no other shown code reads it.
				_InitialTouch = Vector3.zero;

				Ray ray = camara.ScreenPointToRay(position);
				RaycastHit hitInfo = new RaycastHit();
				bool hit = Physics.Raycast(ray,out hitInfo,10f);
					
				if (hit) {
					GameObject objectHit = hitInfo.transform.gameObject;
					
					// The tap rule: an action fires only when press and release hit the same
					// object.
					if(_InitialSelection == objectHit){
						switch (objectHit.name){
							case "btn_Motorcycle":
								GoogleAnalytics.instance.SaveEvent("Main_Menu", "User_Selection_Moto_Customization ", "Mode_1");
								// Orbit control is switched off in sub-panels; only a drag on
								// "CameraDrag" switches it on again.
								_Camara.GetComponent<DragMouseOrbit>().enabled = false;
								
								// The selection is reread and RefreshCarInfo maps it and fills the
								// bars before goMotorcycle shows the panel and moves the camera to
								// the same index.
								_selectedCar = _sceneController.getMotoSelected();
								RefreshCarInfo();
								goMotorcycle();
								break;
							case "btn_Driver":
							GoogleAnalytics.instance.SaveEvent("Main_Menu", "User_Selection_Avatar_Change ", "Mode_1");
							_Camara.GetComponent<DragMouseOrbit>().enabled = false;
								goDriver();
								break;
							case "btn_Next":
								// Button actions are delayed 0.2 seconds with Invoke by method
								// name, so the target methods must keep these exact names.
								Invoke("goNext",0.2f);
								break;
							case "btn_Back":
								Invoke("goBack",0.2f);
								break;
							case "btn_PrevCar":
								GoogleAnalytics.instance.SaveEvent("Moto_Customization", "Left_Arrow_MotoChange", "Mode_1");
								// Arrows do nothing unless the scene controller reports that the
								// camera may move.
								if(_sceneController.MoverCamera()){
									Invoke("goPrevCar",0.2f);
								}
								break;
							case "btn_NextCar":
								GoogleAnalytics.instance.SaveEvent("Moto_Customization", "Right_Arrow_MotoChange", "Mode_1");
								if(_sceneController.MoverCamera()){
									Invoke("goNextCar",0.2f);
								}
								break;
						case "btn_NextColor":
								GoogleAnalytics.instance.SaveEvent("Moto_Customization", "ColorChange", "Mode_1");
								Invoke("goNextColor",0.2f);
							break;
							case "Unlock":
								GoogleAnalytics.instance.SaveEvent("Moto_Customization ", "Unlock", "Mode_1");
								// _BuyType must be set before the delayed goUnlock runs, since
								// goUnlock reads it for the popup state and price.
								_BuyType = ePopupBuy.BuyCar;
								Invoke("goUnlock",0.2f);
								break;
							case "btn_UpgradeSpeed":
								GoogleAnalytics.instance.SaveEvent("Moto_Customization", "Speed_Upgrade", "Mode_1");
								_BuyType = ePopupBuy.BuyUpgradeSpeed;
								Invoke("goUnlock",0.2f);
								break;
							case "btn_UpgradeHandling":
								GoogleAnalytics.instance.SaveEvent("Moto_Customization", "Handling_Upgrade", "Mode_1");
								_BuyType = ePopupBuy.BuyUpgradeHandling;
								Invoke("goUnlock",0.2f);
								break;
							case "btn_UpgradeBrake":
								GoogleAnalytics.instance.SaveEvent("Moto_Customization", "Brake_Upgrade", "Mode_1");
								_BuyType = ePopupBuy.BuyUpgradeBrake;
								Invoke("goUnlock",0.2f);
								break;
							case "btn_NoPopup":
								// Closing the popup discards the choice without buying.
								Destroy(_guiConfirm);
								break;
							case "btn_YesPopup":
								Invoke("goBuyPopup", 0.2f);
								break;
							case "btn_NotEnoughCoins":
								Destroy(_guiConfirm);
								break;
							case "btn_NextDriver":
								GoogleAnalytics.instance.SaveEvent("Avatar_Change", "Right_Arrow", "Mode_1");
								Invoke("goNextDriver",0.2f);
								break;
							case "btn_PrevDriver":
								GoogleAnalytics.instance.SaveEvent("Avatar_Change", "Left_Arrow", "Mode_1");
								Invoke("goPrevDriver",0.2f);
								break;
							case "btn_store":
								GoogleAnalytics.instance.SaveEvent("Main_Menu", "User_Selection_Store ", "Mode_1");
								// Leaves the workshop for the store scene; unsaved color changes
								// are not written here.
								Application.LoadLevel("SceneStore");
								break;
						}
					}
				}
			}
		}
	}

	public void goBuyPopup(){
		// The buy is made for the current bike's type; each branch refreshes the info so coins,
		// bars and buttons show the new state.
		switch (_BuyType){
			case ePopupBuy.BuyCar:
				BuyesController.buyCar(_selectedCar.GetComponent<CarController>().getCarType());
				showCarInfo();
			break;
			case ePopupBuy.BuyUpgradeSpeed:
				BuyesController.buyUpgrade(_selectedCar.GetComponent<CarController>().getCarType(), eUpgradeType.Engine);
				showCarInfo();
			break;
			case ePopupBuy.BuyUpgradeBrake:
				BuyesController.buyUpgrade(_selectedCar.GetComponent<CarController>().getCarType(), eUpgradeType.Brake);
				showCarInfo();
				break;
			case ePopupBuy.BuyUpgradeHandling:
				BuyesController.buyUpgrade(_selectedCar.GetComponent<CarController>().getCarType(), eUpgradeType.Handling);
				showCarInfo();
				break;
			default:
				break;			
		}
		// The popup is destroyed after every confirmed choice, including an unmatched _BuyType.
		Destroy(_guiConfirm);
		// Achievements are checked again after each purchase.
		buyControl();
	}
	
	public void goUnlock(){
		// Popup is placed at this object's x and y with z of -2 and no rotation.
		_guiConfirm = (GameObject) Instantiate(_GuiPopupBuy, new Vector3(transform.position.x,transform.position.y,-2), Quaternion.Euler(Vector3.zero));
		
		_guiConfirm.GetComponent<GuiPopupBuy>().SetState(_BuyType);
		
		switch (_BuyType){
			case ePopupBuy.BuyCar:
				CarController cc = _selectedCar.GetComponent<CarController>();
				TicketCar car = Store.Instance.FindCarTicket(cc.getCarType());
				// "n0" formats with group separators and no decimals, e.g. 12500 becomes "12,500"
				// in an en-US culture.
				_guiConfirm.GetComponent<GuiPopupBuy>().setCoins(car.getPrice.ToString("n0"));
			break;
			case ePopupBuy.BuyUpgradeSpeed:
				// An upgrade already at the maximum level yields an empty price string.
				_guiConfirm.GetComponent<GuiPopupBuy>().setCoins(getPriceUpgradeLevel(eUpgradeType.Engine));
			break;
			case ePopupBuy.BuyUpgradeHandling:
				_guiConfirm.GetComponent<GuiPopupBuy>().setCoins(getPriceUpgradeLevel(eUpgradeType.Handling));
			break;
			case ePopupBuy.BuyUpgradeBrake:
				_guiConfirm.GetComponent<GuiPopupBuy>().setCoins(getPriceUpgradeLevel(eUpgradeType.Brake));
			break;
			default:
			break;
		}
	}

	public void goNext(){
		// Commits the chosen driver and any pending color, then spawns the selected bike before
		// returning to the main view.
		Configuration.Instance.setPlayerConductorType(_sceneController.getDriverSelected());
		
		if(_colorChanged){
			CarController cc = _selectedCar.GetComponent<CarController>();
			Configuration.Instance.setPlayerCarColor(cc.getCarType(), _newColor);
			_colorChanged = false;
		}
		_sceneController.InstanciarMotoSeleccionada();
		_sceneController.setIrHacia("ToInitial",0,2f,false);
		_BotoneraPrincipal.SetActive(true);
		_BotoneraDriver.SetActive(false);
		_BotoneraMotos.SetActive(false);
	}

	
	public void goNextColor(){
		CarController cc = _selectedCar.GetComponent<CarController>();
		// Index wraps around: with four paints, 3 advances to 4, which is >= 4, so it becomes 0.
		_newColor++;
		if(_newColor>=cc.PinturasLenght()){
			_newColor = 0;
		}
		
		// A rejected color leaves _colorChanged as it was, but _newColor has still advanced.
		if(cc.setPlayerColor(_newColor)){
			_colorChanged = true;
		}
	}
	
	public void goMotorcycle(){
		// Refreshes the coin display, which may have changed in the store scene.
		_TextCoin.text = Store.Instance.FindCoin().Stock.ToString("n0");
		
		_sceneController.setIrHacia("IrAMotorcycle",_CamPosCar,1f,false);
		_BotoneraPrincipal.SetActive(false);
		_BotoneraMotos.SetActive(true);
	}
	
	public void goDriver(){
		// Maps the stored driver to its camera index -1 to -4; an unmatched type keeps the
		// previous _CamPosDri.
		switch (Configuration.Instance.getPlayerConductorType()){
			case ePlayerConductorType.Hogan:
				_CamPosDri = -1;
				break;
			case ePlayerConductorType.SexyGirl:
				_CamPosDri = -2;
				break;
			case ePlayerConductorType.BikerMale:
				_CamPosDri = -3;
				break;
		case ePlayerConductorType.GhostPumpkin:
			_CamPosDri = -4;
			break;
			default:
			break;		
		}
		_sceneController.setIrHacia("IrADriver",_CamPosDri,2f,false);
		_BotoneraPrincipal.SetActive(false);
		_BotoneraDriver.SetActive(true);
	}

	public void goBack(){
		// In the Driver state Back quits the application; in any other state it saves a pending
		// color and returns to the main view.
		if(_sceneController.getState() == eWorkShopState.Driver){
			Application.Quit();
		}
		else{
			if(_colorChanged){
				CarController cc = _selectedCar.GetComponent<CarController>();
				Configuration.Instance.setPlayerCarColor(cc.getCarType(), _newColor);
				_colorChanged = false;
			}
			_sceneController.setIrHacia("ToInitial",0,2f,false);
			_BotoneraPrincipal.SetActive(true);
			_BotoneraDriver.SetActive(false);
			_BotoneraMotos.SetActive(false);
		}

	}

	public void goNextCar(){
		// Forward cycle: camera index steps 6, 5, 4, 3, 2, 1, 0, then 7 when the seasonal bike is
		// available, then back to 6; slots follow 5, 3, 0, 2, 4, 1, 6, (7).
		float timeTransition 	= 3f;
		CarController cc = _selectedCar.GetComponent<CarController>();

		// The pending color is saved for the bike being left; the flag is cleared further down
		// after the switch.
		if(_colorChanged){
			Configuration.Instance.setPlayerCarColor(cc.getCarType(), _newColor);
		}

		// An unmatched type leaves the selection and camera index unchanged, but the info and
		// camera are still refreshed.
		switch (_selectedCar.GetComponent<CarController>().getCarType()){
		case ePlayerCarType.MotoDucati900:
				_sceneController.SelectedCarType = ePlayerCarType.MotoHarley;
				_selectedCar = _MotosEnScene[3];
				_CamPosCar = 5;
				break;
			case ePlayerCarType.MotoHarley:
				_sceneController.SelectedCarType = ePlayerCarType.MotoDucati;
				_selectedCar = _MotosEnScene[0];
				_CamPosCar = 4;
				break;
			case ePlayerCarType.MotoDucati:
				_sceneController.SelectedCarType = ePlayerCarType.MotoBrough;
				_selectedCar = _MotosEnScene[2];
				_CamPosCar = 3;
				break;
			case ePlayerCarType.MotoBrough:
				_sceneController.SelectedCarType = ePlayerCarType.MotoChopper;
				_selectedCar = _MotosEnScene[4];
				_CamPosCar = 2;
				break;
			case ePlayerCarType.MotoChopper:
				_sceneController.SelectedCarType = ePlayerCarType.MotoDucati1199;
				_selectedCar = _MotosEnScene[1];
				_CamPosCar = 1;
				break;
			case ePlayerCarType.MotoDucati1199:
				_sceneController.SelectedCarType = ePlayerCarType.MotoLotus;
				_selectedCar = _MotosEnScene[6];
				_CamPosCar = 0;
				break;
			case ePlayerCarType.MotoLotus:
				if (_isHalloween || _halloweenMotoBught) {
					_sceneController.SelectedCarType = ePlayerCarType.MotoHalloween2;
					_selectedCar = _MotosEnScene[7];
					_CamPosCar = 7;
				} else {
					_sceneController.SelectedCarType = ePlayerCarType.MotoDucati900;
					_selectedCar = _MotosEnScene[5];
					_CamPosCar = 6;
				}
				break; 
			case ePlayerCarType.MotoHalloween2:
				_sceneController.SelectedCarType = ePlayerCarType.MotoDucati900;
				_selectedCar = _MotosEnScene[5];
				_CamPosCar = 6;
				break; 
			default:
				break;
				
		}
		showCarInfo();

		cc = _selectedCar.GetComponent<CarController>();

		// Loads the new bike's saved color so the next color press steps from it.
		_newColor = Configuration.Instance.getPlayerCarColor(cc.getCarType());
		_colorChanged = false;

		_sceneController.setIrHacia("IrAMotorcycle",_CamPosCar,timeTransition,false);
	}
	
	public void goPrevCar(){
		float timeTransition 	= 3f;
		CarController cc = _selectedCar.GetComponent<CarController>();

		if(_colorChanged){
			Configuration.Instance.setPlayerCarColor(cc.getCarType(), _newColor);

		}

		// Reverse of goNextCar: camera index steps 0, 1, 2, 3, 4, 5, 6, then 7 when the seasonal
		// bike is available, then back to 0.
		switch (_selectedCar.GetComponent<CarController>().getCarType()){
			case ePlayerCarType.MotoLotus:
				_sceneController.SelectedCarType = ePlayerCarType.MotoDucati1199;
				_selectedCar = _MotosEnScene[1];
				_CamPosCar = 1;
				break;
			case ePlayerCarType.MotoDucati1199:
				_sceneController.SelectedCarType = ePlayerCarType.MotoChopper;
				_selectedCar = _MotosEnScene[4];
				_CamPosCar = 2;
				break;
			case ePlayerCarType.MotoChopper:
				_sceneController.SelectedCarType = ePlayerCarType.MotoBrough;
				_selectedCar = _MotosEnScene[2];
				_CamPosCar = 3;
				break;
			case ePlayerCarType.MotoBrough:
				_sceneController.SelectedCarType = ePlayerCarType.MotoDucati;
				_selectedCar = _MotosEnScene[0];
				_CamPosCar = 4;
				break;
			case ePlayerCarType.MotoDucati:
				_sceneController.SelectedCarType = ePlayerCarType.MotoHarley;
				_selectedCar = _MotosEnScene[3];
				_CamPosCar = 5;
				break;
			case ePlayerCarType.MotoHarley:
				_sceneController.SelectedCarType = ePlayerCarType.MotoDucati900;
				_selectedCar = _MotosEnScene[5];
				_CamPosCar = 6;
				break;
			case ePlayerCarType.MotoDucati900:
				if (_isHalloween || _halloweenMotoBught) {
					_sceneController.SelectedCarType = ePlayerCarType.MotoHalloween2;
					_selectedCar = _MotosEnScene[7];
					_CamPosCar = 7;
				} else {
					_sceneController.SelectedCarType = ePlayerCarType.MotoLotus;
					_selectedCar = _MotosEnScene[6];
					_CamPosCar = 0;
				}
				break;
			case ePlayerCarType.MotoHalloween2:
				_sceneController.SelectedCarType = ePlayerCarType.MotoLotus;
				_selectedCar = _MotosEnScene[6];
				_CamPosCar = 0;
				break;
			default:
				break;
		}
		showCarInfo();

		cc = _selectedCar.GetComponent<CarController>();
		_newColor = Configuration.Instance.getPlayerCarColor(cc.getCarType());
		
		_colorChanged = false;

		_sceneController.setIrHacia("IrAMotorcycle",_CamPosCar,timeTransition,false);
	}
	
	public void RefreshCarInfo()
	{
		// Keeps the bike type and points _selectedCar at that type's _MotosEnScene entry with its
		// camera index, matching the mapping used by the cycles.
		switch (_selectedCar.GetComponent<CarController>().getCarType()){
			case ePlayerCarType.MotoLotus:
				_selectedCar = _MotosEnScene[6];
				_CamPosCar = 0;
				break;
			case ePlayerCarType.MotoDucati1199:
				_selectedCar = _MotosEnScene[1];
				_CamPosCar = 1;
				break;
			case ePlayerCarType.MotoChopper:
				_selectedCar = _MotosEnScene[4];
				_CamPosCar = 2;
				break;
			case ePlayerCarType.MotoBrough:
				_selectedCar = _MotosEnScene[2];
				_CamPosCar = 3;
				break;
			case ePlayerCarType.MotoDucati:
				_selectedCar = _MotosEnScene[0];
				_CamPosCar = 4;
				break;
			case ePlayerCarType.MotoHarley:
				_selectedCar = _MotosEnScene[3];
				_CamPosCar = 5;
				break;
			case ePlayerCarType.MotoDucati900:
				_selectedCar = _MotosEnScene[5];
				_CamPosCar = 6;
				break;
			case ePlayerCarType.MotoHalloween2:
				_selectedCar = _MotosEnScene[7];
				_CamPosCar = 7;
				break;
			default:
				break;
		}
		showCarInfo();
		
		// One-second transition, shorter than the three seconds used by the arrows.
		_sceneController.setIrHacia("IrAMotorcycle",_CamPosCar,1f,false);
	}
	
	public void goNextDriver(){
		float timeTransition 	= 2f;
		// Cycle over camera indices -1, -2, -3, -4 and back to -1; the step between -3 and -4
		// takes 3 seconds instead of 2.
		switch (_sceneController.SelectedDriverType){
			case ePlayerConductorType.GhostPumpkin:
				_sceneController.SelectedDriverType = ePlayerConductorType.Hogan;
				_CamPosDri = -1;
				break;
			case ePlayerConductorType.Hogan:
				_sceneController.SelectedDriverType = ePlayerConductorType.SexyGirl;
				_CamPosDri = -2;
				break;
			case ePlayerConductorType.SexyGirl:
				_sceneController.SelectedDriverType = ePlayerConductorType.BikerMale;
				_CamPosDri = -3;
				break;
			case ePlayerConductorType.BikerMale:
				_sceneController.SelectedDriverType = ePlayerConductorType.GhostPumpkin;
				_CamPosDri = -4;
				timeTransition 	= 3f;
				break;		
		default:
		break;		
		}

		_sceneController.setIrHacia("IrADriver",_CamPosDri,timeTransition,false);
	}
	
	public void goPrevDriver(){
		float timeTransition 	= 2f;
		// Reverse cycle -1, -4, -3, -2, -1, again using 3 seconds between -4 and -3.
		switch (_sceneController.SelectedDriverType){
			case ePlayerConductorType.GhostPumpkin:
				_sceneController.SelectedDriverType = ePlayerConductorType.BikerMale;
				_CamPosDri = -3;
				timeTransition 	= 3f;
				break;
			case ePlayerConductorType.Hogan:
				_sceneController.SelectedDriverType = ePlayerConductorType.GhostPumpkin;
				_CamPosDri = -4;
				break;
			case ePlayerConductorType.SexyGirl:
				_sceneController.SelectedDriverType = ePlayerConductorType.Hogan;
				_CamPosDri = -1;
				break;
			case ePlayerConductorType.BikerMale:
				_sceneController.SelectedDriverType = ePlayerConductorType.SexyGirl;
				_CamPosDri = -2;
				break;		
		default:
		break;	
		}

		_sceneController.setIrHacia("IrADriver",_CamPosDri,timeTransition,false);
	}
	
	public void showCarInfo(){	
		
		Debug.Log("ShowCarInfo");
		
		CarController cc = _selectedCar.GetComponent<CarController>();
		if(cc != null)
		{
			Debug.Log("car not null");
		}
		ConfigCar configCar = _selectedCar.GetComponent<ConfigCar>();
		if(configCar != null){
			Debug.Log("configCar not null");
		}
		
		// Upgrades are loaded before any level is read, so the bars reflect the stored purchases.
		cc.loadUpgrades();

		// Current bars: speed from ConfigCar's value for the engine level, brake from the brake
		// force, handling from its level.
		_BarSpeed.SetearValorXActual(configCar.getVelocityLevel(cc.engine.getupgradeLevel()));
		_BarBrake.SetearValorXActual(cc.breakSystem.breakForce);
		_BarHandling.SetearValorXActual(cc.handling.getLevel());

		// Preview bars show the next level; at cMaxUpgrade the speed preview equals the current
		// value, e.g. level 2 previews level 3.
		if(cc.engine.getupgradeLevel() == Common.cMaxUpgrade){
			_BarSpeed.SetearValorXUpdate(configCar.getVelocityLevel(cc.engine.getupgradeLevel()));
		}else{
			_BarSpeed.SetearValorXUpdate(configCar.getVelocityLevel(cc.engine.getupgradeLevel() + 1) );
		}
		
		_BarBrake.SetearValorXUpdate(cc.breakSystem.getNextLevel());
		_BarHandling.SetearValorXUpdate(cc.handling.getNextLevel());
		
		Debug.Log ("Cartype : "+ cc.getCarType());
		TicketCar carTicket = Store.Instance.FindCarTicket(cc.getCarType());
		Debug.Log(carTicket.carType + " "+carTicket.Id+" "+ carTicket.IdIAP+" "+carTicket.IsBought() + " " + carTicket.Quantity);
		if(carTicket != null){
			Debug.Log("carTicket not null");
		}
		bool buyed = false;
		if(carTicket.Quantity >= 1){
			buyed = true;
		}
		if(buyed){
			Debug.Log("buyed");
		}else{
			Debug.Log("not buyed");
		}
	
		// Unowned bikes show only Unlock and the price; owned bikes show Next and the three
		// upgrade buttons.
		_btn_Unlock.SetActive(!buyed);
		_btn_Next.SetActive(buyed);
		btn_UpgradeSpeed.SetActive(buyed);
		btn_UpgradeBrake.SetActive(buyed);
		btn_UpgradeHandling.SetActive(buyed);
		if(!buyed){
			_btn_Next.SetActive(false);
			_Moto_Price.text = carTicket.getPrice.ToString("n0");
		}else{
			_btn_Next.SetActive(true);
		}
		_TextCoin.text = Store.Instance.FindCoin().Stock.ToString("n0");
		
		// Each upgrade button is hidden once its level reaches cMaxUpgrade, so no popup opens for
		// a maxed upgrade.
		TicketCarUpgrade ticketUpgrade = Store.Instance.FindUpgradeTicket(_selectedCar.GetComponent<CarController>().getCarType(),eUpgradeType.Engine);
		if(ticketUpgrade.upgradeLevel >=Common.cMaxUpgrade){
			btn_UpgradeSpeed.SetActive(false);
		}
		ticketUpgrade = Store.Instance.FindUpgradeTicket(_selectedCar.GetComponent<CarController>().getCarType(),eUpgradeType.Brake);
		if(ticketUpgrade.upgradeLevel >= Common.cMaxUpgrade){
			btn_UpgradeBrake.SetActive(false);
		}
		ticketUpgrade = Store.Instance.FindUpgradeTicket(_selectedCar.GetComponent<CarController>().getCarType(),eUpgradeType.Handling);
		if(ticketUpgrade.upgradeLevel >= Common.cMaxUpgrade){
			btn_UpgradeHandling.SetActive(false);
		}
	}
	
	private string getPriceUpgradeLevel(eUpgradeType pType)
	{
		TicketCarUpgrade cuActual = Store.Instance.FindUpgradeTicket(_selectedCar.GetComponent<CarController>().getCarType(),pType);
		string price = string.Empty;
		// At or above cMaxUpgrade the price stays empty, which the popup then shows.
		if(cuActual.upgradeLevel < Common.cMaxUpgrade){
			 price = cuActual.actualPrice.ToString("n0"); 
		}
		return price;
		
		
	}
	
	private void draguearCamera(Vector3 _InitialPos, Vector3 _InitiaRot){
		// Dragging only enables the orbit component, which then handles the camera itself.
		_Camara.GetComponent<DragMouseOrbit>().enabled = true;
	}
	
	void buyControl()
	{
		// Counts owned bikes whose engine, brake and handling upgrades all equal cMaxUpgrade.
		bool engine = false;
		bool brake = false;
		bool handling = false;
		int quantity = 0;
		// Every bike is scanned; the loop stops one short of the enum's name count, which leaves
		// out MaxCars.
		for(int i = 0 ; i < Enum.GetNames(typeof(ePlayerCarType)).Length-1; i++){
			TicketCar tc = Store.Instance.FindCarTicket((ePlayerCarType)i);
			// Unowned bikes are skipped even if they have upgrade tickets.
			if(tc.Quantity > 0){
				TicketCarUpgrade tUpgrade = Store.Instance.FindUpgradeTicket((ePlayerCarType)i, eUpgradeType.Engine);
				if(tUpgrade.upgradeLevel == Common.cMaxUpgrade){
					engine = true;	
				}
				tUpgrade = Store.Instance.FindUpgradeTicket((ePlayerCarType)i, eUpgradeType.Brake);
				if(tUpgrade.upgradeLevel == Common.cMaxUpgrade){
					brake = true;	
				}
				tUpgrade = Store.Instance.FindUpgradeTicket((ePlayerCarType)i, eUpgradeType.Handling);
				if(tUpgrade.upgradeLevel == Common.cMaxUpgrade){
					handling = true;	
				}
				if(engine && brake && handling){
					quantity++;
				}
				// Flags are reset per bike so upgrades from different bikes never combine into one
				// count.
				engine = false;
				brake = false;
				handling = false;
			}
		}
		// Exactly four fully upgraded bikes unlock the first achievement; a fifth no longer
		// matches this check.
		if(quantity == 4){
			SimpleGooglePlayGames.instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_FOUR_MOTOS");
		}
		// The all-bikes check compares against the name count minus one (MaxCars), the number of
		// bikes.
		if(quantity == Enum.GetNames(typeof(ePlayerCarType)).Length - 1){
			SimpleGooglePlayGames.instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_ALL_MOTOS");	
		}
	}

	private void leerTouch(){
		
		// Escape closes an open popup first; otherwise it acts as Back only while a sub-panel is
		// shown, and does nothing on the main panel.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(_guiConfirm != null && _guiConfirm.activeInHierarchy )
			{
				Destroy(_guiConfirm);
			}
			else if(_BotoneraMotos.activeInHierarchy || _BotoneraDriver.activeInHierarchy )
			{
				goBack ();
			}
		}

		// Each touch goes to a handler by phase; stationary and canceled touches are ignored.
		for(int i=0;i<Input.touchCount;i++){
			// Only screen x and y are copied; z stays 0 for ScreenPointToRay.
			Vector3 pos = Vector3.zero;
			pos.x = Input.touches[i].position.x;
			pos.y = Input.touches[i].position.y;
			if(Input.touches[i].phase == TouchPhase.Began){
				OnPointerDown(pos);
			}
			else if(Input.touches[i].phase == TouchPhase.Ended){
				OnPointerUp(pos);
			}
			else if(Input.touches[i].phase == TouchPhase.Moved){
				OnPointer(pos);
			}
		}
	}
}
