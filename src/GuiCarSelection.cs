/*
 * Runs a vehicle-selection screen where the player pages through seven motorcycle types, spins the
 * displayed model, changes its colour, and spends in-game coin on the bike or its engine, handling
 * and brake upgrades. Each frame Update keeps the model centred and leerTouch sends every touch to
 * the pointer handlers, which raycast from the camera named "GUI Camera" and act on the name of
 * the object hit. A press starts a button animation. A release on the same object ends the
 * animation and schedules the matching go method by name, delayed by the duration the animation
 * reports. Purchases open a confirmation prefab whose answer goYes dispatches on the stored
 * _buyType, and showCarInfo refreshes bars, prices and button visibility after every model change
 * or purchase.
 */
using UnityEngine;


public class GuiCarSelection : MonoBehaviour {
	/// <summary>
	/// The _levelChanged latch means repeated calls before the scene unloads request the load only
	/// once.
	/// </summary>
	public void Continuar(){
		if (!_levelChanged) {
			_levelChanged = true;
			Application.LoadLevel("SceneConductorSelection");
		}
	}
	
	#region Gui controls
	
	/// <summary>
	/// Masks the raycasts in OnPointerDown, OnPointerUp and OnPointerHold; OnPointer raycasts
	/// without it, so any collider within range counts there.
	/// </summary>
	[SerializeField] private LayerMask Layer;
	//GUI Controls
	[SerializeField] private GameObject btn_play;
	[SerializeField] private GameObject btn_back;
	[SerializeField] private GameObject btn_store;
    [SerializeField] private GameObject Ob_buy;
	[SerializeField] private GameObject btn_buy;
	[SerializeField] private GameObject btn_engine;
    [SerializeField] private GameObject btn_handling;
    [SerializeField] private GameObject btn_brake;
    [SerializeField] private GameObject btn_LeftCar;
	[SerializeField] private GameObject btn_RightCar;
	[SerializeField] private GameObject btn_LeftColor;
	[SerializeField] private GameObject btn_RightColor;
	[SerializeField] private GameObject GuiConfirmPrefab;
	[SerializeField] private TextMesh LabelMoney;
	[SerializeField] private TextMesh LabelCarPrice;
	[SerializeField] private TextMesh LabelUpgradeEnginePrice;
	[SerializeField] private TextMesh LabelUpgradeBrakePrice;
	[SerializeField] private TextMesh LabelUpgradeHandlingPrice;
	[SerializeField] private LevelBar _levelSpeed;
	[SerializeField] private LevelBar _levelHandling;
	[SerializeField] private LevelBar _levelBrake;
	//Car controls
	private ePlayerCarType[] _orderCarType=new ePlayerCarType[7];
	[SerializeField] private Transform _base;
	private ePlayerCarType _selectedCarType;
	private GameObject _selectedCar;
	private enum eBuyType { Car, Engine, Handling, Brake };
	private eBuyType _buyType;
	/// <summary>
	/// The live confirmation dialog, destroyed by goYes or goNo.
	/// </summary>
	private GameObject _guiConfirm;
	/// <summary>
	/// Screen x of the previous touch sample; drag rotation turns the model by the difference
	/// between it and the current x.
	/// </summary>
	private float _lastX;
	/// <summary>
	/// Set by OnPointerHold while a finger is on the rotation area; Update skips the automatic spin
	/// for that frame and then clears it.
	/// </summary>
	private bool rotateAreaTouched = false;
	/// <summary>
	/// Position in _orderCarType. It is saved to Configuration on play and restored in Start.
	/// </summary>
	private int Index;
	/// <summary>
	/// Duration returned by the ButtonEffect calls, used as the Invoke delay so an action runs
	/// after its button animation.
	/// </summary>
	private float _TimerInvoke;
	/// <summary>
	/// Object hit when the press began. OnPointerUp acts only if the release hits this same object,
	/// and OnPointer clears it when the finger slides off.
	/// </summary>
	private GameObject _ObjectPressed;
	private bool _levelChanged;
	#endregion
	
	// Use this for initialization
	void Start () {
		//Make adapt to resolution
		this.transform.localScale=new Vector3(Configuration.Instance.getScaleXFactor(), Configuration.Instance.getScaleYFactor(),1);
		
		// Coin stock shown with the "n0" format, so group separators follow the current culture
		// and there are no decimals.
		LabelMoney.text= Market.Store.Instance.FindCoin().Stock.ToString("n0");
		_orderCarType[0]=ePlayerCarType.MotoHarley;
		_orderCarType[1]=ePlayerCarType.MotoDucati;
		_orderCarType[2]=ePlayerCarType.MotoDucati1199;
		_orderCarType[3]=ePlayerCarType.MotoChopper;
		_orderCarType[4]=ePlayerCarType.MotoBrough;
		_orderCarType[5]=ePlayerCarType.MotoDucati900;
		_orderCarType[6]=ePlayerCarType.MotoLotus;
		
		_selectedCarType=Configuration.Instance.getPlayerCarType();
		// The stored index selects the model, so it must be within 0..6 or the array access
		// throws.
		Index=Configuration.Instance.getIndexCarSelect();
		_selectedCarType=_orderCarType[Index];
		instantiatePlayerCar();
	}
	
	
	// Update is called once per frame
	void Update () {
		// Pins the model to x = 0, z = 0 while y stays free, so the drop that instantiatePlayerCar
		// starts still plays out vertically.
		_selectedCar.transform.position=new Vector3(0,_selectedCar.transform.position.y,0);
		// Touches are handled before the spin so that rotateAreaTouched reflects this frame's
		// input.
		leerTouch();
		if (!rotateAreaTouched) {
			rotateCar();
		}
		rotateAreaTouched=false;
	}
	
	#region Touch event system
	/// <summary>
	/// Loops over all cameras and acts for each one named "GUI Camera", raycasting up to 10 units.
	/// The confirm buttons belong to the instantiated dialog, so they are found by name rather than
	/// through serialized fields. The duration stored here is overwritten on release before it is
	/// used.
	/// </summary>
	private void OnPointerDown(Vector3 position) {
		_ObjectPressed = null;
		_lastX=position.x;
		foreach (Camera _c in Camera.allCameras) {
			if(_c.name=="GUI Camera"){
				Ray _r = _c.ScreenPointToRay(position);
				RaycastHit _hit = new RaycastHit();
				if (Physics.Raycast(_r, out _hit, 10, Layer)) {
					GameObject _obj= _hit.transform.gameObject;
					_ObjectPressed=_obj;
					
					switch(_obj.name)
					{
					case "btn_right":			
						_TimerInvoke=btn_RightCar.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
						break;
					case "btn_left":
						_TimerInvoke=btn_LeftCar.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
						break;
					case "btn_colorright":
						_TimerInvoke=btn_RightColor.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
						break;
					case "btn_colorleft":
						_TimerInvoke=btn_LeftColor.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
						break;
					case "btn_back":
						_TimerInvoke=btn_back.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
						break;
					case "btn_play":
						_TimerInvoke=btn_play.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
						break;
					case "btn_buy":
						_TimerInvoke=btn_buy.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
						break;
					case "btn_buyupgradeEngine":
						_TimerInvoke=btn_engine.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
						break;
					case "btn_buyupgradeHandling":
						_TimerInvoke=btn_handling.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
						break;
					case "btn_buyupgradeBrake":
						_TimerInvoke=btn_brake.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
						break;
					case "btn_confirm_yes":
						GameObject goYes=GameObject.Find("btn_confirm_yes");						
						_TimerInvoke=goYes.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);						
						break;
					case "btn_confirm_no":
						GameObject goNO= GameObject.Find("btn_confirm_no");
						_TimerInvoke=goNO.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);						
						break;
					case "btn_store":
						_TimerInvoke=btn_store.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
						break;
					default:
						break;
					}				
				}
			}
		}
	}
	
	/// <summary>
	/// Invoke takes the method name as a string, so renaming any go method silently stops its
	/// button from working. If the object hit differs from _ObjectPressed, nothing happens.
	/// </summary>
	private void OnPointerUp(Vector3 position) {
		_lastX=position.x;
		foreach (Camera _c in Camera.allCameras) {
			if(_c.name=="GUI Camera"){
				Ray _r = _c.ScreenPointToRay(position);
				RaycastHit _hit = new RaycastHit();
				if (Physics.Raycast(_r, out _hit, 10, Layer)) {
					GameObject _obj= _hit.transform.gameObject;
					
					// Only the button the press began on, and the finger did not leave, acts.
					if(_ObjectPressed==_obj)
					switch(_obj.name)
					{
					case "btn_right":			
						_TimerInvoke=btn_RightCar.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
						Invoke("goRightCar",_TimerInvoke);
						break;
					case "btn_left":
						_TimerInvoke=btn_LeftCar.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
						Invoke("goLeftCar",_TimerInvoke);
						break;
					case "btn_colorright":
						_TimerInvoke=btn_RightColor.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
						Invoke("goRightColor",_TimerInvoke);
						break;
					case "btn_colorleft":
						_TimerInvoke=btn_LeftColor.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
						Invoke("goLeftColor",_TimerInvoke);
						break;
					case "btn_back":
						_TimerInvoke=btn_back.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
						Invoke("goBack",_TimerInvoke);
						break;
					case "btn_play":
						_TimerInvoke=btn_play.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
						Invoke("goPlay",_TimerInvoke);
						break;
					case "btn_buy":
						_TimerInvoke=btn_buy.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
						Invoke("goBuy",_TimerInvoke);
						break;
					case "btn_buyupgradeEngine":
						_TimerInvoke=btn_engine.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
						Invoke("goBuyEngine",_TimerInvoke);
						break;
					case "btn_buyupgradeHandling":
						_TimerInvoke=btn_handling.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
						Invoke("goBuyHandling",_TimerInvoke);
						break;
					case "btn_buyupgradeBrake":
						_TimerInvoke=btn_brake.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
						Invoke("goBuyBrake",_TimerInvoke);
						break;
					case "btn_confirm_yes":
						GameObject goYes=GameObject.Find("btn_confirm_yes");
						_TimerInvoke=goYes.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
						Invoke("goYes",_TimerInvoke);
						break;
					case "btn_confirm_no":
						GameObject goNO= GameObject.Find("btn_confirm_no");
						_TimerInvoke=goNO.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
						Invoke("goNo",_TimerInvoke);
						break;
					case "btn_store":
						_TimerInvoke=btn_store.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
						Invoke("goStore",_TimerInvoke);
						break;
					default:
						break;
					}				
				}
			}
		}
	}
	
	/// <summary>
	/// Called for moving touches. If the ray hits an object whose name differs from the pressed
	/// one, or hits nothing, the press animation is ended and _ObjectPressed is cleared, which
	/// cancels the later release. The comparison is by name, so two objects sharing a name count as
	/// the same one.
	/// </summary>
	private void OnPointer(Vector3 position) {
		foreach (Camera _c in Camera.allCameras) {
			if(_c.name=="GUI Camera"){
				Ray _r = _c.ScreenPointToRay(position);
				RaycastHit _hit = new RaycastHit();
				if (Physics.Raycast(_r, out _hit, 10)) {
					GameObject _obj= _hit.transform.gameObject;
					if(_ObjectPressed!=null && _obj.name!=_ObjectPressed.name){
						if(_ObjectPressed.GetComponent<ButtonEffect>())
							_TimerInvoke=_ObjectPressed.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
						_ObjectPressed=null;
					}
				} else if(_ObjectPressed!=null){
					if(_ObjectPressed.GetComponent<ButtonEffect>())
						_TimerInvoke=_ObjectPressed.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
					_ObjectPressed=null;
				}
			}
		}
	}
	
	/// <summary>
	/// Runs for every touch in every phase, so dragging across "area_rotation" rotates the model
	/// continuously. For example, with _lastX 300 and a new x of 260, the base turns by (300 - 260)
	/// * 0.5 = 20 degrees. _lastX is updated afterwards for the next sample.
	/// </summary>
	private void OnPointerHold (Vector3 position) {
		foreach (Camera _c in Camera.allCameras) {
			if(_c.name=="GUI Camera"){
				Ray _r = _c.ScreenPointToRay(position);
				RaycastHit _hit = new RaycastHit();
				if (Physics.Raycast(_r, out _hit, 10, Layer)) {
					GameObject _obj= _hit.transform.gameObject;
			
					switch(_obj.name)
					{
					case "area_rotation":
						rotateCar(position.x);
						rotateAreaTouched=true;
						break;
					default:
						break;
					}				
				}	
			}
		}
		_lastX=position.x;
	}
	
	/// <summary>
	/// The Escape key, which is also the Android back button, returns to the workshop scene. All
	/// touches share _lastX and _ObjectPressed, so several fingers at once interfere with each
	/// other.
	/// </summary>
	private void leerTouch(){
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.LoadLevel(Configuration.Instance.GetSceneWorkShopString());
		}
		foreach (Touch touch in Input.touches) {
			Vector3 _position=Vector3.zero;
			_position.x=touch.position.x;
			_position.y=touch.position.y;
			if (touch.phase == TouchPhase.Began) {
				OnPointerDown(_position);
			} else if (touch.phase == TouchPhase.Ended) {
				OnPointerUp(_position);
			} else if (touch.phase == TouchPhase.Moved) {
				OnPointer(_position);
			}
			// Runs after the phase handler. On Began, OnPointerDown has already set _lastX to this
			// x, so the first hold sample rotates by zero.
			OnPointerHold(_position);
		}
	}
	#endregion
	
	#region Methods
	/// <summary>
	/// Saves both the type and its index before loading, so Start can restore the same model next
	/// time.
	/// </summary>
	private void goPlay(){
		Configuration.Instance.setPlayerCarType(_selectedCarType);
		Configuration.Instance.setIndexCarSelected(Index);
		Continuar();
	}
	
	private void goBack(){
		Application.LoadLevel(Configuration.Instance.GetSceneWorkShopString());
	}
	
	private void goStore(){
		Application.LoadLevel("SceneStore");
	}
	
	/// <summary>
	/// Records which purchase the dialog is for; goYes reads it when the player confirms.
	/// </summary>
	private void goBuy(){
		_buyType=eBuyType.Car;
		_guiConfirm=(GameObject)Instantiate(GuiConfirmPrefab);
	}
	
	private void goBuyEngine(){
		_buyType=eBuyType.Engine;
		_guiConfirm=(GameObject)Instantiate(GuiConfirmPrefab);
	}
	
	private void goBuyHandling(){
		_buyType=eBuyType.Handling;
		_guiConfirm=(GameObject)Instantiate(GuiConfirmPrefab);
	}
	
	private void goBuyBrake(){
		_buyType=eBuyType.Brake;
		_guiConfirm=(GameObject)Instantiate(GuiConfirmPrefab);
	}
	
	private void goRightCar(){
		showNextCar();
	}
	
	private void goLeftCar(){
		showPrevCar();
	}
	
	private void goRightColor(){
		showNextColor();
	}
	
	private void goLeftColor(){
		showPrevColor();
	}
	
	
	/// <summary>
	/// The dialog is destroyed whether or not the purchase goes through.
	/// </summary>
	private void goYes(){
		switch(_buyType)
		{
		case eBuyType.Car:			
			buyCar();
			break;
		case eBuyType.Engine:
			buyUpgrade(eUpgradeType.Engine);
			break;
		case eBuyType.Handling:
			buyUpgrade(eUpgradeType.Handling);
			break;
		case eBuyType.Brake:
			buyUpgrade(eUpgradeType.Brake);
			break;
		}
		Destroy(_guiConfirm);
	}
	
	private void goNo(){
		Destroy(_guiConfirm);
	}
	
	/// <summary>
	/// Automatic spin of 20 degrees per second about y. The model takes the base's whole rotation,
	/// so the tilt set in instantiatePlayerCar is replaced on the first frame this runs.
	/// </summary>
	private void rotateCar(){
		Vector3 rotation = _base.rotation.eulerAngles;
		rotation.y+=20 * Time.deltaTime;
		_selectedCar.transform.rotation=Quaternion.Euler(rotation);
		_base.rotation=Quaternion.Euler(rotation);
	}
	
	/// <summary>
	/// Turns by 0.5 degrees per pixel; a leftward drag (smaller x) increases the y angle.
	/// </summary>
	private void rotateCar(float pPointX){
		Vector3 rotation = _base.rotation.eulerAngles;
		rotation.y+=(_lastX-pPointX)*0.5f;
		_selectedCar.transform.rotation=Quaternion.Euler(rotation);
		_base.rotation=Quaternion.Euler(rotation);
	}
	
	/// <summary>
	/// Destroys the previous model and clones the prefab for _selectedCarType from the object
	/// tagged "PrefabsList". The clone is placed at y = 2 and given a downward velocity of 10 so it
	/// drops onto the base, and both are reset to 220 degrees. Its AudioListener is removed so the
	/// clone adds no extra listener to the scene.
	/// </summary>
	private void instantiatePlayerCar(){
		if (_selectedCar != null) {
			Destroy(_selectedCar);
		}
		_selectedCar =(GameObject)Instantiate(GameObject.FindWithTag("PrefabsList").GetComponent<PrefabsList>().getPlayerCar(_selectedCarType),new Vector3(0,2,0),new Quaternion(0,0,0,0));
		_selectedCar.transform.rotation=Quaternion.Euler(5,220,5);
		GameObject.Find("Base").transform.rotation=Quaternion.Euler(0,220,0);		
		_selectedCar.rigidbody.velocity= new Vector3(0,-10,0);
		Destroy(_selectedCar.GetComponent<AudioListener>());
		showCarInfo();
	}
	
	/// <summary>
	/// Tries the stored colour index plus one. The new index is saved only if setPlayerColor
	/// accepts it, so at the end of the range the colour stays as it is, with no wrap-around.
	/// </summary>
	private void showNextColor(){
		CarController _car = _selectedCar.GetComponent<CarController>();
		int index=Configuration.Instance.getPlayerCarColor(_car.getCarType())+1;
		if(_car.setPlayerColor(index)){
			Configuration.Instance.setPlayerCarColor(_car.getCarType(),index);
		}		
	}
	
	private void showPrevColor(){
		CarController _car = _selectedCar.GetComponent<CarController>();
		int index=Configuration.Instance.getPlayerCarColor(_car.getCarType())-1;
		if(_car.setPlayerColor(index)){
			Configuration.Instance.setPlayerCarColor(_car.getCarType(),index);
		}
	}

	/// <summary>
	/// Wraps forward. For example, Index 6 becomes 7, which equals Length, so it resets to 0.
	/// </summary>
	private void showNextCar(){
		Index++;
		if(Index==_orderCarType.Length){
			Index=0;
		}
		_selectedCarType=_orderCarType[Index];
		instantiatePlayerCar();
	}
	
	/// <summary>
	/// Wraps backward: from 0 the index goes to -1 and resets to 6.
	/// </summary>
	private void showPrevCar(){
		Index--;
		if(Index==-1){
			Index=_orderCarType.Length-1;
		}
		_selectedCarType=_orderCarType[Index];
		instantiatePlayerCar();
	}
	
	
	
	/// <summary>
	/// loadUpgrades runs first so that the level reads below reflect the stored upgrades.
	/// </summary>
	public void showCarInfo(){
		 // show car and upgrade tipe data		
		CarController _car = _selectedCar.GetComponent<CarController>();
		_car.loadUpgrades();
		
		//update level bars				
		float _levelFactor=_car.getWheelRadius()*1.5f;
		// Only the speed bar is scaled, by wheel radius * 1.5. For example, a radius of 0.4 gives
		// a factor of 0.6, so a level of 5 shows as 3. The brake and handling bars use raw levels.
		_levelSpeed.setLevel(_car.engine.getLevel()*_levelFactor,_car.engine.getMaxLevel()*_levelFactor,_car.engine.getNextLevel()*_levelFactor);
		_levelBrake.setLevel(_car.breakSystem.getLevel(),_car.breakSystem.getMaxLevel(),_car.breakSystem.getNextLevel());
		_levelHandling.setLevel(_car.handling.getLevel(),_car.handling.getMaxLevel(),_car.handling.getNextLevel());
		
		// show and hide gui components
		Market.TicketCar _t= Market.Store.Instance.FindCarTicket(_selectedCarType);
		if (_t == null) { Debug.Log("CarTicket Null"); }
		// A Quantity of exactly 1 counts as owned, and that decides the play, buy and upgrade
		// button visibility below.
		bool buyed=_t.Quantity==1;
		Debug.Log(_t.Id + " : " + _t.Quantity);
		if (buyed) { Debug.Log("Buyed");}

		btn_play.SetActive(buyed);
        Ob_buy.SetActive(!buyed);

		btn_engine.SetActive(buyed);
		btn_handling.SetActive(buyed);
		btn_brake.SetActive(buyed);
		
		
		string _carPrice= string.Empty;
		if(!buyed){
			_carPrice=_t.getPrice.ToString("n0");			
		}							
		LabelCarPrice.text=	_carPrice;
		
		// The buy button needs price <= coin stock. It sits under Ob_buy, which is hidden for
		// owned bikes anyway.
		if(_t.getPrice<= Market.Store.Instance.FindCoin().Stock){			
				btn_buy.SetActive(true);
		}else{			
				btn_buy.SetActive(false);
		}
		
		// showUpgradeLevel can only hide buttons, so it has to run after the upgrade buttons are
		// enabled above.
		showUpgradeLevel(eUpgradeType.Engine);
		showUpgradeLevel(eUpgradeType.Brake);
		showUpgradeLevel(eUpgradeType.Handling);						
	}
	
	/// <summary>
	/// The price label is left empty once the level reaches Common.cMaxUpgrade. The button is
	/// hidden at max level or when the price exceeds the coin stock. For example, a price of 1500
	/// against 1200 coins shows "1,500" (en-US) but hides the button.
	/// </summary>
	private void showUpgradeLevel(eUpgradeType pType){
		
		Market.TicketCarUpgrade _t =Market.Store.Instance.FindUpgradeTicket(_selectedCarType, pType);
		float _playerMoney=Market.Store.Instance.FindCoin().Stock;
		
		string _Price= string.Empty;
		if(_t.upgradeLevel<Common.cMaxUpgrade){
			_Price=_t.actualPrice.ToString("n0");			
		}
				
		switch(pType)
		{
		case eUpgradeType.Engine:
			LabelUpgradeEnginePrice.text=_Price;			
			break;
		case eUpgradeType.Brake:
			LabelUpgradeBrakePrice.text=_Price;			
			break;
		case eUpgradeType.Handling:
			LabelUpgradeHandlingPrice.text=_Price;						
			break;
		}
		
		if(_t.upgradeLevel>=Common.cMaxUpgrade || _t.actualPrice>_playerMoney){			
			switch(pType)
				{
				case eUpgradeType.Engine:
					btn_engine.SetActive(false);
					break;
				case eUpgradeType.Brake:
					btn_brake.SetActive(false);
					break;
				case eUpgradeType.Handling:
					btn_handling.SetActive(false);
					break;					
			}
		}		
	}
	
	/// <summary>
	/// The analytics event is sent before the ownership check, so it is recorded even when the bike
	/// is already owned. Only an unowned ticket is bought, after which the screen and coin label
	/// are refreshed.
	/// </summary>
	private void buyCar(){
		Market.TicketCar _t =Market.Store.Instance.FindCarTicket(_selectedCarType);
		GoogleAnalytics.instance.SaveEvent("CarSelection", "CompraMoto", _selectedCarType.ToString());
		if(_t.Quantity==0){
			Market.Store.Instance.buyCar(_t);
			showCarInfo();
			LabelMoney.text= Market.Store.Instance.FindCoin().Stock.ToString("n0");
		}
	}
	
	/// <summary>
	/// Buys one level below the cap and refreshes the screen. Afterwards, if all three upgrade
	/// types are at max, an analytics event is sent, and it is sent again on each later
	/// confirmation.
	/// </summary>
	private void buyUpgrade(eUpgradeType pType){
		Market.TicketCarUpgrade _t =Market.Store.Instance.FindUpgradeTicket(_selectedCarType, pType);

		if(_t.upgradeLevel<Common.cMaxUpgrade){		
			Market.Store.Instance.buyCarUpgrade(_t);
			showCarInfo();
			LabelMoney.text= Market.Store.Instance.FindCoin().Stock.ToString("n0");					
		}
		Market.TicketCarUpgrade _t2 =Market.Store.Instance.FindUpgradeTicket(_selectedCarType, eUpgradeType.Brake);
		Market.TicketCarUpgrade _t3 =Market.Store.Instance.FindUpgradeTicket(_selectedCarType, eUpgradeType.Engine);
		Market.TicketCarUpgrade _t4 =Market.Store.Instance.FindUpgradeTicket(_selectedCarType, eUpgradeType.Handling);
		if(_t2.upgradeLevel==Common.cMaxUpgrade && _t3.upgradeLevel==Common.cMaxUpgrade && _t4.upgradeLevel==Common.cMaxUpgrade)
			GoogleAnalytics.instance.SaveEvent("CarSelection", "BuyAllUpgrade", _selectedCarType.ToString());
	}
	#endregion
	
	#region variables
	private Color color = new Color();
	#endregion
}
