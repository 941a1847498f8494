/*
 * Drives the workshop menu, where the player browses bikes and riders, changes paint, and buys
 * bikes or upgrades with coins. Each frame, touches are raycast from the camera named "GUI
 * Camera", and the name of the object hit picks the action. Most actions run after a 0.2 s delay
 * through Invoke. Three button panels stand for the main, bike and rider screens, and the active
 * panel is what goBack and the Next button use to tell which screen is showing. _selectedCar,
 * _newColor, _colorChanged and _BuyType are shared between the handlers. A buy is a two-step
 * sequence: goUnlock opens the confirmation popup, and goBuyPopup then reads the same _BuyType to
 * make the purchase.
 */
using UnityEngine;
using System;

public class GuiWorkShop2:MonoBehaviour {
    [SerializeField]
    GameObject _GuiPopupBuy;
    /// <summary>
    /// Current confirmation popup instance, or null. It is destroyed by the Yes, No and
    /// not-enough-coins buttons, and by Escape.
    /// </summary>
    GameObject _guiConfirm;
    [Header("Botoneras")]
    [SerializeField]
    GameObject _BotoneraPrincipal;
    [SerializeField]
    GameObject _BotoneraMotos;
    [SerializeField]
    GameObject _BotoneraDriver;    
    [SerializeField]
    [Header("Botones Botonera Motos")]
    GameObject _btn_Unlock;
    [SerializeField]
    GameObject _btn_Next;
    [SerializeField]
    GameObject btn_UpgradeSpeed;
    [SerializeField]
    GameObject btn_UpgradeHandling;
    [SerializeField]
    GameObject btn_UpgradeBrake;
    [SerializeField]
    TextMesh _Moto_Price;

    [SerializeField]
    [Header("Sector MotorCycle")]
    GameObject[] _MotosEnScene;
    /// <summary>
    /// Bike shown on the bike screen. After RefreshCarInfo or a car switch it is always one of
    /// _MotosEnScene, so every price, upgrade and paint lookup reads its CarController.
    /// </summary>
    GameObject _selectedCar;

    //Parametros Objetos Limpios de Motorcycles
    Vector3 _InitialTouch = Vector3.zero;
    /// <summary>
    /// Camera stop for the bike screen, from 0 to 7, one per bike. For example Lotus is 0,
    /// Ducati900 is 6 and Halloween2 is 7.
    /// </summary>
    int _CamPosCar = 0;
    /// <summary>
    /// Camera stop for the rider screen, from -1 to -4 (Hogan, SexyGirl, BikerMale, GhostPumpkin).
    /// The negative values keep these stops apart from the bike stops.
    /// </summary>
    int _CamPosDri = 0;

    [SerializeField]
    TextMesh _TextCoin;

    [SerializeField]
    YellowBarUpgrade _BarSpeed;

    [SerializeField]
    YellowBarUpgrade _BarHandling;    

    [SerializeField]
    YellowBarUpgrade _BarBrake;

    [SerializeField]
    YellowBarUpgrade _BarRepairs;
    float _TimerInvoke;

    [SerializeField]
    GameObject _Camara;

    ePlayerCarType _MotoAInstanciar;

    /// <summary>
    /// Which purchase the open popup is for. It is set by the button handler before goUnlock runs,
    /// and read again by goBuyPopup when Yes is pressed.
    /// </summary>
    ePopupBuy _BuyType;
    private ScenesController _sceneController;

    /// <summary>
    /// Object hit when the touch began. A release counts as a tap only if it lands on this same
    /// object.
    /// </summary>
    private GameObject _InitialSelection;

    /// <summary>
    /// True once a paint has actually been applied to _selectedCar. The chosen color is saved to
    /// Configuration only when leaving the bike (Next, Back or switching cars), and this flag is
    /// cleared after each car switch.
    /// </summary>
    private bool _colorChanged;
    /// <summary>
    /// Paint index being previewed. It is loaded from Configuration whenever a bike is entered, so
    /// cycling starts from the saved paint.
    /// </summary>
    private int _newColor;
    private bool _isHalloween;
    private bool _halloweenMotoBught;

    /// <summary>
    /// Opens on the main panel and asks the scene controller to move the camera to its initial
    /// stop. _selectedCar is taken from the controller here, so it must already have a bike
    /// selected.
    /// </summary>
    void Start() {          
        _BotoneraPrincipal.SetActive(true);
        _BotoneraMotos.SetActive(false);
        _BotoneraDriver.SetActive(false);
        _colorChanged = false;        
        _sceneController = _Camara.GetComponent<ScenesController>();
        _selectedCar = _sceneController.getMotoSelected();
        _sceneController.setIrHacia("ToInitial", 0, 10f);        

        // Halloween
        _isHalloween = BxAppConfig.BxAppConfigServer.instance.GetInt("HalloweenEnabled") == 1;
        // The Halloween bike stays reachable after the event ends if it was bought. A ticket
        // Quantity of 1 or more is how ownership is tested throughout this class.
        var ticket = Market.Store.Instance.FindCarTicket(ePlayerCarType.MotoHalloween2);
        _halloweenMotoBught = ticket.Quantity >= 1f;
        // Scene slot 7 holds the Halloween bike. goNextCar and goPrevCar only route to it under
        // the same condition, so the hidden bike can never be selected.
        _MotosEnScene[7].SetActive(_isHalloween || _halloweenMotoBught);
    }

    void Update() {        
        leerTouch();
    }
    //Metodos Input-----------------------
    void OnPointerDown(Vector3 position) {
        _InitialSelection = null;
        foreach (var camera in Camera.allCameras) {
            if (camera.name == "GUI Camera") {
                var ray = camera.ScreenPointToRay(position);
                var hit = new RaycastHit();
                // The ray is limited to 10 units, so only GUI objects within that distance of a
                // camera named "GUI Camera" respond.
                var wasHit = Physics.Raycast(ray, out hit, 10f);
                if (wasHit) {
                    var go = hit.transform.gameObject;
                    _InitialSelection = go;
                }
            }
        }
    }

    /// <summary>
    /// Called for moved touches. Dragging over the object named CameraDrag enables orbit dragging,
    /// but only when the scene controller reports that dragging is allowed. The position and angles
    /// passed in are not read by draguearCamera.
    /// </summary>
    void OnPointer(Vector3 position) {
        foreach (var camera in Camera.allCameras) {
            if (camera.name == "GUI Camera") {
                var ray = camera.ScreenPointToRay(position);
                var hit = new RaycastHit();
                var wasHit = Physics.Raycast(ray, out hit, 10f);
                if (wasHit) {
                    var go = hit.transform.gameObject;
                    switch (go.name) {
                        case ("CameraDrag"):
                            if (_sceneController.DragActivate()) {
                                draguearCamera(camera.transform.position, camera.transform.rotation.eulerAngles);
                            }
                            break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fires an action only when the release hits the same object as the press, so sliding a finger
    /// off a button cancels it. The object name picks the action, so renaming a button in the scene
    /// silently disables it. Most actions are deferred 0.2 s through Invoke by method name, so
    /// renaming a go* method also breaks its button without an error.
    /// </summary>
    void OnPointerUp(Vector3 position) {
        foreach (var camera in Camera.allCameras) {
            if (camera.name == "GUI Camera") {
                // Clearing the touch origin on every release resets any drag in progress.
                _InitialTouch = Vector3.zero;
                var ray = camera.ScreenPointToRay(position);
                var hit = new RaycastHit();
                var wasHit = Physics.Raycast(ray, out hit, 10f);
                if (wasHit) {
                    var go = hit.transform.gameObject;                  
                    if (_InitialSelection == go) {
                        switch (go.name) {
                            // Play and Motorcycle do the same work and differ only in the
                            // analytics event. Orbit dragging is turned off so the scripted camera
                            // move is not fought by the drag script.
                            case ("btn_play"):
                                GoogleAnalytics.instance.SaveEvent("Main_Menu", "User_Selection_Play", "Mode_2");
                                _Camara.GetComponent<DragMouseOrbit>().enabled = false;
                                // Re-reads the bike from the scene controller, and RefreshCarInfo
                                // then swaps it for the matching workshop instance before
                                // goMotorcycle reads its paint.
                                _selectedCar = _sceneController.getMotoSelected();
                                RefreshCarInfo();
                                goMotorcycle();                                
                                break;
                            case ("btn_Motorcycle"):
                                _Camara.GetComponent<DragMouseOrbit>().enabled = false;
                                _selectedCar = _sceneController.getMotoSelected();
                                RefreshCarInfo();
                                goMotorcycle();                                
                                break;
                            case ("btn_Driver"):
                                _Camara.GetComponent<DragMouseOrbit>().enabled = false;
                                goDriver();                                
                                break;
                            case ("btn_Next"):
                                // Next is shared by two screens. On the rider screen it saves the
                                // rider and leaves for mode selection; on the bike screen it saves
                                // rider and paint and moves on to the rider screen.
                                if (_BotoneraDriver.activeSelf) {
                                    GoogleAnalytics.instance.SaveEvent("Avatar_Change ", "Play", "Mode_2");
                                    Configuration.Instance.setPlayerConductorType(_sceneController.getDriverSelected());                                    
                                    // The chosen bike is instantiated before the scene change, and
                                    // all panels are hidden so nothing responds to touches during
                                    // the load.
                                    _sceneController.InstanciarMotoSeleccionada();
                                    _BotoneraPrincipal.SetActive(false);
                                    _BotoneraDriver.SetActive(false);
                                    _BotoneraMotos.SetActive(false);
                                    //En Este Caso vamos a la seleccion del modo de juego de nuevo
                                    //Indicador de Que viene de la pantalla de MotorCycles
                                    PlayerPrefs.SetString("returning", "netReturning");
                                    Application.LoadLevel("SceneModeSelection");
                                } else {
                                    GoogleAnalytics.instance.SaveEvent("Moto_Customization", "Play", "Mode_2");
                                    Configuration.Instance.setPlayerConductorType(_sceneController.getDriverSelected());
                                    // Paint is saved only when a paint actually applied, so
                                    // browsing colors on a bike without ever changing it leaves
                                    // the saved color alone.
                                    if (_colorChanged) {
                                        CarController currentCar = _selectedCar.GetComponent<CarController>();
                                        Configuration.Instance.setPlayerCarColor(currentCar.getCarType(), _newColor);
                                    }
                                    _sceneController.InstanciarMotoSeleccionada();
                                    _BotoneraPrincipal.SetActive(false);
                                    _BotoneraDriver.SetActive(false);
                                    _BotoneraMotos.SetActive(false);
                                    goDriver();
                                }
                                break;
                            case ("btn_Back"):
                                Invoke("goBack", 0.2f);
                                break;
                            case ("btn_PrevCar"):
                                GoogleAnalytics.instance.SaveEvent("Moto_Customization", "Left_Arrow_MotoChange", "Mode_2");
                                // A car switch is queued only when the scene controller allows the
                                // camera to move, so taps while the camera is still travelling are
                                // dropped.
                                if (_sceneController.MoverCamera()) {
                                    Invoke("goPrevCar", 0.2f);
                                }
                                break;
                            case ("btn_NextCar"):
                                GoogleAnalytics.instance.SaveEvent("Moto_Customization", "Right_Arrow_MotoChange", "Mode_2");
                                if (_sceneController.MoverCamera()) {
                                    Invoke("goNextCar", 0.2f);
                                }
                                break;
                            case ("btn_NextColor"):
                                GoogleAnalytics.instance.SaveEvent("Moto_Customization", "ColorChange", "Mode_2");
                                Invoke("goNextColor", 0.2f);
                                break;
                            // Each buy button only records the purchase kind and opens the popup
                            // after the delay. Nothing is bought until Yes is pressed.
                            case ("Unlock"):
                                GoogleAnalytics.instance.SaveEvent("Moto_Customization ", "Unlock", "Mode_2");
                                _BuyType = ePopupBuy.BuyCar;
                                Invoke("goUnlock", 0.2f);                                
                                break;
                            case ("btn_UpgradeSpeed"):
                                GoogleAnalytics.instance.SaveEvent("Moto_Customization", "Speed_Upgrade", "Mode_2");
                                _BuyType = ePopupBuy.BuyUpgradeSpeed;
                                Invoke("goUnlock", 0.2f);                                
                                break;
                            case ("btn_UpgradeHandling"):
                                GoogleAnalytics.instance.SaveEvent("Moto_Customization", "Handling_Upgrade", "Mode_2");
                                _BuyType = ePopupBuy.BuyUpgradeHandling;
                                Invoke("goUnlock", 0.2f);                                
                                break;
                            case ("btn_UpgradeBrake"):
                                GoogleAnalytics.instance.SaveEvent("Moto_Customization", "Brake_Upgrade", "Mode_2");
                                _BuyType = ePopupBuy.BuyUpgradeBrake;
                                Invoke("goUnlock", 0.2f);                                
                                break;
                            case ("btn_NoPopup"):
                                // No and not-enough-coins both just close the popup. _BuyType
                                // keeps its value until the next buy button overwrites it.
                                Destroy(_guiConfirm);
                                break;
                            case ("btn_YesPopup"):
                                Invoke("goBuyPopup", 0.2f);                                
                                break;
                            case ("btn_NotEnoughCoins"):
                                Destroy(_guiConfirm);
                                break;
                            case ("btn_NextDriver"):
                                GoogleAnalytics.instance.SaveEvent("Avatar_Change", "Right_Arrow", "Mode_2");
                                Invoke("goNextDriver", 0.2f);                                
                                break;
                            case ("btn_PrevDriver"):
                                GoogleAnalytics.instance.SaveEvent("Avatar_Change", "Left_Arrow", "Mode_2");
                                Invoke("goPrevDriver", 0.2f);                                
                                break;
                            case ("btn_store"):
                                GoogleAnalytics.instance.SaveEvent("Main_Menu", "User_Selection_Store ", "Mode_2");
                                Application.LoadLevel("SceneStore");
                                break;
                        }
                    }
                }
            }
        }
    }
	
	/// <summary>
	/// Runs the purchase for the kind recorded in _BuyType, on the bike currently selected. Engine
	/// maps to the Speed upgrade. After each purchase showCarInfo refreshes the bars, the buttons
	/// and the coin text. The popup is then destroyed, and buyControl checks the achievement
	/// totals. The result of the purchase is not read here, so the refresh shows whatever the store
	/// holds afterwards.
	/// </summary>
	public void goBuyPopup()
	{
        switch( _BuyType ){
            case ePopupBuy.BuyCar:
                BuyesController.buyCar( _selectedCar.GetComponent<CarController>().getCarType() );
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
            default:break;
        }

        Destroy(_guiConfirm);
        buyControl();
    }
	public void goUnlock(){
		// The popup is placed at this object's x and y, with z set to -2. The prefab must carry a
		// GuiPopupBuy component.
		_guiConfirm = (GameObject)Instantiate(_GuiPopupBuy,new Vector3(transform.position.x, transform.position.y,-2),Quaternion.Euler(Vector3.zero));

        _guiConfirm.GetComponent<GuiPopupBuy>().SetState(_BuyType);

        switch( _BuyType ){
            case ePopupBuy.BuyCar:
                 CarController carController = _selectedCar.GetComponent<CarController>();
                 Market.TicketCar carTicket = Market.Store.Instance.FindCarTicket(carController.getCarType() );
                 // For a bike, the full ticket price is shown. For example 12500 is shown as
                 // "12,500" under a culture that groups thousands with commas, since "n0" keeps
                 // the group separators and drops decimals.
                 _guiConfirm.GetComponent<GuiPopupBuy>().setCoins( carTicket.getPrice.ToString("n0"));
                break;
            case ePopupBuy.BuyUpgradeSpeed:
                        // For an upgrade, the price of the next level is shown;
                        // getPriceUpgradeLevel returns an empty string once the level is at the
                        // maximum.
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
    /// <summary>
    /// Saves the rider and any pending paint, returns the camera to its initial stop with speed 2,
    /// and shows the main panel.
    /// </summary>
    public void goNext()
    {
        Configuration.Instance.setPlayerConductorType(_sceneController.getDriverSelected());
        _sceneController.setIrHacia("ToInitial", 0, 2f);
        _BotoneraPrincipal.SetActive(true);
        _BotoneraDriver.SetActive(false);
        _BotoneraMotos.SetActive(false);
        if (_colorChanged) {
            CarController currentCar = _selectedCar.GetComponent<CarController>();
            Configuration.Instance.setPlayerCarColor(currentCar.getCarType(), _newColor);
        }
        _sceneController.InstanciarMotoSeleccionada();
    }

    /// <summary>
    /// Moves to the next paint index and wraps at the bike's paint count. For example with 3 paints
    /// the index goes 2, then 3, which becomes 0. The paint is only previewed here, and it is saved
    /// later only if setPlayerColor reported success.
    /// </summary>
    public void goNextColor() {        
        CarController currentCar = _selectedCar.GetComponent<CarController>();
        _newColor++;
        if (_newColor >= currentCar.PinturasLenght()) {
            _newColor = 0;
        }
        if (currentCar.setPlayerColor(_newColor)) {
            _colorChanged = true;
        }        
    }

    public void goMotorcycle()
    {
        // The coin total is refreshed on entry so it matches the store after returning from
        // elsewhere.
        _TextCoin.text = Market.Store.Instance.FindCoin().Stock.ToString("n0");
        // Speed 100 makes the camera arrive at the bike's stop almost at once.
        _sceneController.setIrHacia("IrAMotorcycle", _CamPosCar, 100f);
        _BotoneraPrincipal.SetActive(false);
        _BotoneraMotos.SetActive(true);
        CarController currentCar = _selectedCar.GetComponent<CarController>();
        // Starts paint cycling from the color saved for this bike rather than from whatever was
        // left over from another bike.
        _newColor = Configuration.Instance.getPlayerCarColor(currentCar.getCarType());
    }

    /// <summary>
    /// Moves the camera to the stop of the rider saved in Configuration. For a rider not listed
    /// below, _CamPosDri keeps its previous value.
    /// </summary>
    public void goDriver()
    {
        switch (Configuration.Instance.getPlayerConductorType())
        {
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
        _sceneController.setIrHacia("IrADriver", _CamPosDri, 100f);
        _BotoneraPrincipal.SetActive(false);
        _BotoneraDriver.SetActive(true);
    }

    /// <summary>
    /// Steps back one screen, judged by the scene controller's state and by which panel is active.
    /// From the initial state the app quits; from the rider screen it returns to the bike screen;
    /// from the bike screen it saves any pending paint, instantiates the bike and returns to the
    /// main panel. With no panel active and a state other than Initial, nothing happens.
    /// </summary>
    public void goBack()
    {
        //Screen
        if (_sceneController.getState() == eWorkShopState.Initial)
        {
            Application.Quit();
        }//Driver
        else if (_BotoneraDriver.activeSelf)
        {
            // All panels are hidden first; goMotorcycle then turns on only the bike panel.
            _BotoneraPrincipal.SetActive(false);
            _BotoneraDriver.SetActive(false);
            _BotoneraMotos.SetActive(false);
            _Camara.GetComponent<DragMouseOrbit>().enabled = false;
            _selectedCar = _sceneController.getMotoSelected();
            RefreshCarInfo();
            goMotorcycle();
        }//Moto
        else if (_BotoneraMotos.activeSelf)
        {
            if (_colorChanged) {
                CarController currentCar = _selectedCar.GetComponent<CarController>();
                Configuration.Instance.setPlayerCarColor(currentCar.getCarType(), _newColor);
            }            
            _sceneController.InstanciarMotoSeleccionada();
            // The extra true argument is passed only on this return to the initial stop, unlike
            // the other calls to setIrHacia.
            _sceneController.setIrHacia("ToInitial", 0, 2f, true);
            _BotoneraPrincipal.SetActive(true);
            _BotoneraDriver.SetActive(false);
            _BotoneraMotos.SetActive(false);
        }
    }
	/// <summary>
	/// Steps forward through the bike ring: Ducati900, Harley, Ducati, Brough, Chopper, Ducati1199,
	/// Lotus, then Halloween2 when it is available, and back to Ducati900. Along that path the
	/// camera stop counts down from 6 to 0, goes to 7 for Halloween2, then back to 6. Pending paint
	/// for the bike being left is saved first. Then the scene controller's type, the scene object
	/// and the camera stop are all updated together so they stay in step.
	/// </summary>
	public void goNextCar()
	{
        // Speed 3 gives a visible camera glide between neighbouring bikes.
        float velocidad = 3f;         
        CarController cont = _selectedCar.GetComponent<CarController>();
        if (_colorChanged) {
            Configuration.Instance.setPlayerCarColor(cont.getCarType(), _newColor);
        }
		// A bike type not listed here leaves the selection unchanged, but the info refresh and the
		// camera move below still run.
		switch (_selectedCar.GetComponent<CarController> ().getCarType ()) {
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
		// The flag is cleared and the paint index reloaded after the switch, so a paint from the
		// old bike is never saved onto the new one.
		showCarInfo ();         
        _colorChanged = false;
        cont = _selectedCar.GetComponent<CarController>();
        _newColor = Configuration.Instance.getPlayerCarColor(cont.getCarType());
        _sceneController.setIrHacia ("IrAMotorcycle", _CamPosCar, velocidad);
	}
	/// <summary>
	/// Mirror of goNextCar, walking the same ring backwards. For example from Ducati900 it goes to
	/// Halloween2 (stop 7) when that bike is available, otherwise to Lotus (stop 0). Any pending
	/// paint for the bike being left is saved first.
	/// </summary>
	public void goPrevCar()
	{        
        float velocidad = 3f;
        CarController cont = _selectedCar.GetComponent<CarController>();        
        if (_colorChanged)
        {
            Configuration.Instance.setPlayerCarColor(cont.getCarType(), _newColor);
        }
		switch (_selectedCar.GetComponent<CarController> ().getCarType ()) {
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
		showCarInfo ();      
        _colorChanged = false;
        cont = _selectedCar.GetComponent<CarController>();
        _newColor = Configuration.Instance.getPlayerCarColor(cont.getCarType());
        _sceneController.setIrHacia ("IrAMotorcycle", _CamPosCar, velocidad);
	}
    /// <summary>
    /// Maps the bike type to its workshop instance in _MotosEnScene and its camera stop, then
    /// refreshes the info and moves there at speed 1. For example a Brough selection resolves to
    /// slot 2 and stop 3. For a type not listed, both the object and the stop stay as they were.
    /// </summary>
    public void RefreshCarInfo()
    {
        switch (_selectedCar.GetComponent<CarController>().getCarType()) {            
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
        _sceneController.setIrHacia("IrAMotorcycle", _CamPosCar, 1f);            
    }
	/// <summary>
	/// Steps forward through the riders: Hogan, SexyGirl, BikerMale, GhostPumpkin, then back to
	/// Hogan, with camera stops -1 to -4. The move to GhostPumpkin uses speed 3 instead of 2.
	/// </summary>
	public void goNextDriver()
	{        
        float velocidad = 2f;
		// The step is based on the scene controller's current rider, not on Configuration, so an
		// unsaved choice carries over between steps.
		switch (_sceneController.SelectedDriverType) 
		{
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
            velocidad = 3f; //Se le da mas tiempo para alejarse mas				
			break;
		default:
			break;
		}		        
       _sceneController.setIrHacia("IrADriver",_CamPosDri, velocidad);      
	}
	/// <summary>
	/// Reverse of goNextDriver. Here the slower speed 3 is used on the move from GhostPumpkin to
	/// BikerMale.
	/// </summary>
	public void goPrevDriver()
	{        
        float velocidad = 2f;       
		switch (_sceneController.SelectedDriverType) 
		{
		case ePlayerConductorType.GhostPumpkin:
			_sceneController.SelectedDriverType = ePlayerConductorType.BikerMale;
			_CamPosDri = -3;
            velocidad = 3f; // mas Alejado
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
		_sceneController.setIrHacia("IrADriver", _CamPosDri, velocidad);       
	}

	//Información de carros
	public void showCarInfo()
	{       		
		// Loads the bike's stored upgrades first, so the engine, brake and handling values read
		// below reflect what was bought.
		CarController contMoto = _selectedCar.GetComponent<CarController> ();	
        ConfigCar configCarMoto = _selectedCar.GetComponent<ConfigCar>();

        contMoto.loadUpgrades();//For Selected Car        

          float totalTireSize = contMoto.getWheelRadius()*2f;
        // Each bar gets its current value and its value at the next level. At the maximum engine
        // level the speed bar's next value equals its current one, so no gain is shown.
        _BarSpeed.SetearValorXActual(configCarMoto.getVelocityLevel(contMoto.engine.getupgradeLevel())); 
            
        _BarBrake.SetearValorXActual (contMoto.breakSystem.breakForce);
        _BarHandling.SetearValorXActual (contMoto.handling.getLevel());

        if (contMoto.engine.getupgradeLevel() == Common.cMaxUpgrade)
        {
            _BarSpeed.SetearValorXUpdate(configCarMoto.getVelocityLevel(contMoto.engine.getupgradeLevel()));
        }
        else
        {
            _BarSpeed.SetearValorXUpdate(configCarMoto.getVelocityLevel(contMoto.engine.getupgradeLevel()+1));
        }
        
        _BarBrake.SetearValorXUpdate (contMoto.breakSystem.getNextLevel ());        
        _BarHandling.SetearValorXUpdate (contMoto.handling.getNextLevel ());

        // Ownership decides the buttons. A bike that is not owned shows Unlock and its price. An
        // owned bike shows Next and the three upgrade buttons.
        Market.TicketCar ticket = Market.Store.Instance.FindCarTicket (contMoto.getCarType ());
        bool buyed = false;
		if(ticket.Quantity >= 1f){
			buyed =  true;
		}
        _btn_Unlock.SetActive(!buyed);        
        _btn_Next.SetActive(buyed);        
        btn_UpgradeSpeed.SetActive(buyed);        
        btn_UpgradeBrake.SetActive(buyed);        
        btn_UpgradeHandling.SetActive(buyed);        

        if (!buyed) {
            _btn_Next.SetActive(false);
            _Moto_Price.text = ticket.getPrice.ToString("n0");
        } else {
            _btn_Next.SetActive(true);
        }

        _TextCoin.text = Market.Store.Instance.FindCoin().Stock.ToString("n0");

        Market.TicketCarUpgrade ticketUpgrade = Market.Store.Instance.FindUpgradeTicket(_selectedCar.GetComponent<CarController>().getCarType(), eUpgradeType.Engine);        
        // Each upgrade button is then hidden separately once its ticket reaches the maximum level,
        // even on an owned bike.
        if( ticketUpgrade.upgradeLevel >= Common.cMaxUpgrade){
            btn_UpgradeSpeed.SetActive(false);
        }

        ticketUpgrade = Market.Store.Instance.FindUpgradeTicket(_selectedCar.GetComponent<CarController>().getCarType(), eUpgradeType.Brake);        
        if( ticketUpgrade.upgradeLevel >= Common.cMaxUpgrade){
            btn_UpgradeBrake.SetActive(false);
        }

        ticketUpgrade = Market.Store.Instance.FindUpgradeTicket(_selectedCar.GetComponent<CarController>().getCarType(), eUpgradeType.Handling);        
        if( ticketUpgrade.upgradeLevel >= Common.cMaxUpgrade){
            btn_UpgradeHandling.SetActive(false);
        }
	}
	/// <summary>
	/// Returns the formatted price of the next level of the given upgrade for the selected bike, or
	/// an empty string once that upgrade is at the maximum.
	/// </summary>
	private string getPriceUpgradeLevel( eUpgradeType pType)
	{
        string text = string.Empty;
        Market.TicketCarUpgrade ticket = Market.Store.Instance.FindUpgradeTicket( _selectedCar.GetComponent<CarController>().getCarType() , pType );
        if (ticket.upgradeLevel < Common.cMaxUpgrade) {
            text = ticket.actualPrice.ToString("n0");
        }
		return text;
	}

	void draguearCamera( Vector3 _InitialPos ,Vector3 _InitiaRot ){
		_Camara.GetComponent<DragMouseOrbit> ().enabled = true;
	}

    /// <summary>
    /// Counts the owned bikes whose engine, brake and handling upgrades are all at the maximum. The
    /// three flags are reset after each bike, so one bike's upgrades never count toward another.
    /// Achievement unlocks are requested when that count is exactly 4, or when it equals the number
    /// of enum names minus one.
    /// </summary>
    void buyControl() {
        bool tuneSpeed = false;
        bool tuneHandling = false;
        bool tuneBrake = false;
        int totalBoughts = 0;
        
        // The loop checks every bike and skips the last enum value, MaxCars. For example, with 10
        // names it checks values 0 to 8.
        for (int i = 0; i < System.Enum.GetNames(typeof(ePlayerCarType)).Length -1; i++) {
            // The loop index is cast straight to the bike type, so this relies on the enum values
            // running from 0 without gaps.
            Market.TicketCar carTicket = Market.Store.Instance.FindCarTicket( (ePlayerCarType) i );
            if( carTicket.Quantity > 0f ){
                Market.TicketCarUpgrade upgradeTicket = Market.Store.Instance.FindUpgradeTicket(  ( ePlayerCarType ) i , eUpgradeType.Engine );
                if( upgradeTicket.upgradeLevel == Common.cMaxUpgrade){
                    tuneSpeed = true;
                }
                upgradeTicket = Market.Store.Instance.FindUpgradeTicket(  ( ePlayerCarType ) i , eUpgradeType.Brake );
                if( upgradeTicket.upgradeLevel == Common.cMaxUpgrade){
                    tuneBrake = true;
                }
                upgradeTicket = Market.Store.Instance.FindUpgradeTicket(  ( ePlayerCarType ) i , eUpgradeType.Handling );
                if( upgradeTicket.upgradeLevel == Common.cMaxUpgrade){
                    tuneHandling = true;
                }
                if( tuneSpeed && tuneBrake && tuneHandling ){
                    totalBoughts++;
                }
                tuneSpeed = false;
                tuneBrake = false;
                tuneHandling = false;
            }
            
        }

        if( totalBoughts == 4 ){
            SimpleGPGS.SimpleGooglePlayGames.instance.UnlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER_1");
        }

        if( totalBoughts == System.Enum.GetNames(typeof(ePlayerCarType)).Length -1 ){
            SimpleGPGS.SimpleGooglePlayGames.instance.UnlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER_2");
        }
    }

    /// <summary>
    /// Polled every frame from Update. Escape closes an open popup first, and only with no popup
    /// showing does it step back from the bike or rider screen. On the main screen Escape does
    /// nothing here.
    /// </summary>
    private void leerTouch() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            if (_guiConfirm != null && _guiConfirm.activeInHierarchy) {
                Destroy(_guiConfirm);
            } else if (_BotoneraMotos.activeInHierarchy || _BotoneraDriver.activeInHierarchy) {
                goBack();
            }
        }

        // Each touch is handled on its own, and the z coordinate stays 0. Stationary and canceled
        // phases are ignored, so a canceled touch never produces a release or a tap.
        foreach (var touch in Input.touches) {
            Vector3 position = Vector3.zero;

            position.x = touch.position.x;
            position.y = touch.position.y;

            if (touch.phase == TouchPhase.Began) {
                OnPointerDown(position);
            } else if (touch.phase == TouchPhase.Ended) {
                OnPointerUp(position);
            } else if (touch.phase == TouchPhase.Moved) {
                OnPointer(position);
            }
        }        
    }        
}
