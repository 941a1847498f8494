/*
 * Runs the rider selection screen. Start builds the fixed bike and rider orders, spawns the saved
 * bike, then seats the saved rider on it as a child. Each Update reads touches, and each one
 * raycasts from the camera named "GUI Camera" to find buttons; a press starts a button animation
 * and a release on the same object schedules goLeft, goRight, goBack or goPlay after the
 * animation's delay. Holding the rotation area spins the bike by drag distance; otherwise it turns
 * slowly by itself. FixedUpdate keeps the rider on the bike and the bike on the vertical axis, and
 * goPlay saves the chosen rider before changing scene.
 */
using UnityEngine;
using BxServices;

public class GuiConductorSelection : MonoBehaviour
{
	#region variables

		[SerializeField]
		LayerMask Layer;
		[SerializeField]
		GameObject btn_play;
		[SerializeField]
		GameObject btn_back;
		[SerializeField]
		GameObject btn_Left;
		[SerializeField]
		GameObject btn_Right;
		
		/// <summary>
		/// Delay returned by the button animation calls; the release handler passes it to Invoke so
		/// the routine runs after the animation.
		/// </summary>
		private float _TimerInvoke;
		/// <summary>
		/// Object hit when the current press began; it is cleared when the finger slides off it, so
		/// a later release no longer triggers it.
		/// </summary>
		private GameObject _ObjectPressed = null;
		
		////SHOP//
		[SerializeField]
		GameObject Ob_buy;
		[SerializeField]
		GameObject btn_buy;
		
		[SerializeField]
		private GameObject Panel_Blanco;
		[SerializeField]
		private GameObject Panel_Piso;
		[SerializeField]
		private GameObject GuiConfirmPrefab;
		
		[SerializeField]
		private TextMesh LabelMoney;
		[SerializeField]
		private TextMesh LabelCarPrice;
		
		[SerializeField]
		private TextMesh LabelUpgradeEnginePrice;
		[SerializeField]
		private TextMesh LabelUpgradeBrakePrice;
		[SerializeField]
		private TextMesh LabelUpgradeHandlingPrice;
		
		[SerializeField]
		private LevelBar _levelSpeed;
		[SerializeField]
		private LevelBar _levelHandling;
		[SerializeField]
		private LevelBar _levelBrake;

		[SerializeField]
		private Transform _base;

		/// <summary>
		/// The three riders Start fills in; next/prev cycling walks through them.
		/// </summary>
		private ePlayerConductorType[] _orderConductorType = new ePlayerConductorType[3];
		private ePlayerConductorType _selectedConductorType;
		private GameObject _selectedConductor;
		private GameObject _guiConfirm;
		/// <summary>
		/// Screen x of the previous pointer event; drag rotation uses the difference from it, and
		/// each hold, press and release refreshes it.
		/// </summary>
		private float _lastX = 0;
		
		/// <summary>
		/// Set by OnPointerHold while the frame's touches are read and cleared at the end of
		/// Update, so auto rotation pauses only on frames where the rotation area is held.
		/// </summary>
		private bool rotateAreaTouched = false;

		private int IndexCond;
		/// <summary>
		/// Bike order indexed by the saved car index; the index read in Start must be within 0 to 6
		/// or the array read throws.
		/// </summary>
		private ePlayerCarType[] _orderCarType = new ePlayerCarType[7];
		private ePlayerCarType _selectedCarType;
		private GameObject _selectedCar;
		private int IndexCar;
		/// <summary>
		/// Raised by goRight and consumed at the top of the next Update, so the next-rider swap
		/// happens there rather than in the Invoke callback.
		/// </summary>
		private bool _preNext = false;
		private Color color = default(Color);
		#endregion

	#region MonoBehaviour Cycle

		private void Start()
		{
			if ( Configuration.Instance.getShowFullVersion() ) 
			{
				StartCoroutine( BxUtilsNative.ShowAlertDialog( "Race the Traffic Moto FULL", "Would you like to buy Race the Traffic Moto FULL + AD-FREE?", "Yes", "No", clickFullVersion ) );
			}
			_orderCarType[0]=ePlayerCarType.MotoHarley;
			_orderCarType[1]=ePlayerCarType.MotoDucati;
			_orderCarType[2]=ePlayerCarType.MotoDucati1199;
			_orderCarType[3]=ePlayerCarType.MotoChopper;
			_orderCarType[4]=ePlayerCarType.MotoBrough;
			_orderCarType[5]=ePlayerCarType.MotoDucati900;
			_orderCarType[6]=ePlayerCarType.MotoLotus;

            _selectedCarType = Configuration.Instance.getPlayerCarType();
			IndexCar = Configuration.Instance.getIndexCarSelect();
			// The saved index decides the bike, replacing the type read just above.
			_selectedCarType = _orderCarType[IndexCar];

			// The bike must exist before the rider, because instantiatePlayerConductor reads its
			// position and rotation and parents the rider to it.
			instantiatePlayerCar();
			
			_orderConductorType[0] = ePlayerConductorType.BikerMale;
			_orderConductorType[1] = ePlayerConductorType.SexyGirl;
			_orderConductorType[2] = ePlayerConductorType.Hogan;
            _selectedConductorType = Configuration.Instance.getPlayerConductorType();
            IndexCond = Configuration.Instance.getIndexConductorSelect();
			// As with the bike, the saved index wins; it must be 0, 1 or 2.
			_selectedConductorType = _orderConductorType[IndexCond];
			instantiatePlayerConductor();

			// Gives the bike, which the rider setup left at height 2, a downward velocity of 5
			// units per second.
			_selectedCar.rigidbody.velocity = new Vector3(0,-5,0);
			// The white panel fades out from its material's own colour.
			color = Panel_Blanco.renderer.material.color;
		}

		private void Update()
		{
			if(_preNext)
			{
				_preNext=false;
				showNextConductor();
			}
			// Runs each frame until FadeOut hides the panel.
			if(Panel_Blanco.activeInHierarchy)
				FadeOut();
			
			leerTouch();
			if(!rotateAreaTouched)
			{
				rotateCar();
			}
			rotateAreaTouched = false;
		}

		private void FixedUpdate()
		{
			// The rider follows the bike's physics position first; then the bike is pinned to x =
			// 0 and z = 0, so only its vertical movement is kept.
			_selectedConductor.transform.position = _selectedCar.transform.position;
			_selectedCar.transform.position = new Vector3(0,_selectedCar.transform.position.y,0);
		}
		

		
		/// <summary>
		/// Example: starting at alpha 1, the panel is hidden after roughly one second; the alpha is
		/// kept in the color field and written back to the panel's material each frame.
		/// </summary>
		public void FadeOut()
		{
			// Alpha drops by about 1 per second, then the panel is hidden.
			if(color.a>=0.01f){
				color.a -= Time.deltaTime;
				Panel_Blanco.renderer.material.color=color;
			}else{
				Panel_Blanco.SetActive(false);
			}
		}
	#endregion

	#region GUI Events

		private void OnPointerDown( Vector3 position )
		{
			_lastX = position.x;
			_ObjectPressed = null;
			// Only the camera named "GUI Camera" is used; the ray reaches 10 units and hits only
			// the Layer mask.
			foreach( Camera cam in Camera.allCameras )
			{
				if( cam.name == "GUI Camera" )
				{
					Ray ray = cam.ScreenPointToRay( position );
					RaycastHit hit = new RaycastHit();
					bool IsHit = Physics.Raycast(ray, out hit, 10, Layer);
					
					if( IsHit )
					{
						GameObject HittedObject = hit.transform.gameObject;
						_ObjectPressed = HittedObject;
						switch (HittedObject.name)
						{
							case "btn_right":
								// The press animation starts here; the returned delay is stored,
								// and the release call replaces it.
								_TimerInvoke = btn_Right.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
								break;
							case "btn_left":
								_TimerInvoke = btn_Left.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
								break;
							case "btn_back":
								_TimerInvoke = btn_back.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
								break;
							case "btn_play":
								_TimerInvoke = btn_play.gameObject.GetComponent<ButtonEffect>().setAnimacionBoton(true);
								break;

							// These two act on the press itself, and again if the release lands on
							// the same object.
							case "btn_confirm_no":
								Destroy(_guiConfirm);
								break;
							case "btn_store":
								Application.LoadLevel("SceneStore");
								break;
						}
					}
				}
			}
		}
		
		private void OnPointerUp( Vector3 position )
		{
			_lastX = position.x;
			foreach( Camera cam in Camera.allCameras )
			{
				if( cam.name == "GUI Camera" )
				{
					Ray ray = cam.ScreenPointToRay( position );
					RaycastHit hit = new RaycastHit();
					bool IsHit = Physics.Raycast( ray, out hit, 10, Layer );
					
					if( IsHit )
					{
						GameObject HittedObject = hit.transform.gameObject;
						// Only the button the press began on, and the finger did not leave, acts.
						if(_ObjectPressed == HittedObject)
						switch( HittedObject.name )
						{
							case "btn_right":
								_TimerInvoke = btn_Right.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
								// Invoke calls by method name after the animation delay, so
								// renaming goRight and its siblings breaks these calls silently.
								Invoke("goRight",_TimerInvoke);
							break;
							case "btn_left":
								_TimerInvoke = btn_Left.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
								Invoke("goLeft",_TimerInvoke);
							break;
							case "btn_back":
								_TimerInvoke = btn_back.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
								Invoke("goBack",_TimerInvoke);
							break;
							case "btn_play":
								_TimerInvoke = btn_play.gameObject.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
								Invoke("goPlay",_TimerInvoke);
							break;
							case "btn_confirm_no":
								Destroy(_guiConfirm);
							break;
							case "btn_store":
								Application.LoadLevel("SceneStore");
							break;
						}
					}
				}
			}
		}
		
		void OnPointer( Vector3 position )
		{
			foreach( Camera cam in Camera.allCameras )
			{
				if( cam.name == "GUI Camera" )
				{
					Ray ray = cam.ScreenPointToRay( position );
					RaycastHit hit = new RaycastHit();
					// Unlike the press and release raycasts, this one uses no layer mask, so any
					// collider can count as the object under the finger.
					bool IsHit = Physics.Raycast( ray, out hit, 10 );
					
					// if we touched something very cool, but if we touched
					// something from object pressed, verify if we still touching the object
					if( IsHit )
					{
						GameObject HittedObject = hit.transform.gameObject;
						// Objects are compared by name here; sliding off ends the button animation
						// and forgets the press, so the release does nothing.
						if((_ObjectPressed != null)&&(HittedObject.name != _ObjectPressed.name))
						{
							if(_ObjectPressed.GetComponent<ButtonEffect>())
							{
								_TimerInvoke = _ObjectPressed.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
							}
							_ObjectPressed = null;
						}
					}
					// if we didnt touch something, but we saved the object pressed
					else if(_ObjectPressed != null){ 
						if(_ObjectPressed.GetComponent<ButtonEffect>())
							_TimerInvoke = _ObjectPressed.GetComponent<ButtonEffect>().setAnimacionBotonEnd(true);
						_ObjectPressed = null;
					}
				}
			}
		}
	#endregion

	#region Routines

		private void  goLeft()
		{
			showPrevConductor();
		}
		
		private void goRight()
		{
			// Only flags the swap; Update performs it on its next run.
			_preNext = true;
		}
		
		private void goPlay()
		{
			// Saves the chosen rider type and index to Configuration before leaving the screen.
			Configuration.Instance.setPlayerConductorType( _selectedConductorType );
			Configuration.Instance.setIndexConductorSelected(IndexCond);
			Application.LoadLevel( "SceneModeSelection" );
		}
		
		private void goBack()
		{
			Application.LoadLevel( "SceneCarSelection" );
		}

		private void instantiatePlayerConductor()
		{
			// Replaces any previous rider, so each cycle leaves only the new one.
			if( _selectedConductor != null ) Destroy(_selectedConductor);
		
			// Spawns the prefab for the selected type at the bike's position; its rotation is then
			// copied from the bike and turned 180 degrees about up.
			_selectedConductor = (GameObject) Instantiate( 
				GameObject.FindWithTag("PrefabsList").GetComponent<PrefabsList>().getPlayerConductor( _selectedConductorType ),
			                                              _selectedCar.transform.position,
			                                              new Quaternion(0,0,0,0) );
			_selectedConductor.transform.rotation = _selectedCar.transform.rotation;
			Destroy(_selectedConductor.GetComponent<AudioListener>());
			// The sitting pose depends on the selected bike type.
			_selectedConductor.GetComponent<AnimatorToRagdoll>().setSitDown(_selectedCarType);
			_selectedConductor.transform.Rotate(Vector3.up*180);
			// Parenting makes the rider move and turn with the bike; then the bike is lifted to
			// height 2 above this object's x and z.
			_selectedConductor.transform.parent = _selectedCar.transform;
			_selectedCar.transform.position = new Vector3( transform.position.x, 2f, transform.position.z );
		}

		private void instantiatePlayerCar()
		{
			if( _selectedCar != null ) Destroy(_selectedCar);
			// Spawned at height 5 with a fixed tilt, and the object named Base is reset to 220
			// degrees about y.
			_selectedCar = (GameObject) Instantiate( GameObject.FindWithTag("PrefabsList").GetComponent<PrefabsList>().getPlayerCar(_selectedCarType), new Vector3(0,5,0), new Quaternion(0,0,0,0) );
			_selectedCar.transform.rotation=Quaternion.Euler(2,165,5);
			GameObject.Find("Base").transform.rotation=Quaternion.Euler(0,220,0);
			Destroy(_selectedCar.GetComponent<AudioListener>());
		}
		void OnPointerHold(Vector3 position)
		{
			foreach( Camera cam in Camera.allCameras )
			{
				if( cam.name == "GUI Camera" )
				{
					Ray ray = cam.ScreenPointToRay( position );
					RaycastHit hit = new RaycastHit();
					// Only a hit on the object named area_rotation turns the bike, using the x
					// change since the last event.
					bool IsHit = Physics.Raycast( ray, out hit, 10, Layer );
					
					if( IsHit )
					{
						GameObject HittedObject = hit.transform.gameObject;
						switch (HittedObject.name)
						{
							case "area_rotation":
								rotateCar(position.x);
								rotateAreaTouched = true;
							break;
						}
					}
				}
			}
			// Updated after rotating, so the next hold measures from this position.
			_lastX = position.x;
		}
		
		void  leerTouch()
		{	
			if(Input.GetKeyDown(KeyCode.Escape)) {
				Application.LoadLevel( "SceneCarSelection" );
			}
			foreach( Touch touch in Input.touches )
			{
				Vector3 position = Vector3.zero;
				position.x = touch.position.x;
				position.y = touch.position.y;
				// Touch phases map to press, release and slide; stationary and cancelled touches
				// reach none of these three.
				if     (touch.phase==TouchPhase.Began) {	OnPointerDown(position);	}
				else if(touch.phase==TouchPhase.Ended) {	OnPointerUp(position); 		}
				else if(touch.phase==TouchPhase.Moved) {	OnPointer(position); 		}
				// Called once per touch each frame, whatever its phase, with the mouse position
				// rather than the touch position.
				OnPointerHold(Input.mousePosition);
			}
		}

		private void rotateCar()
		{
			Vector3 rot = _base.rotation.eulerAngles;
			// Auto rotation at 20 degrees per second, about 0.33 degrees a frame at 60 frames per
			// second; the base and bike get the same angle.
			rot.y += Time.deltaTime * 20;
			_selectedCar.transform.rotation = Quaternion.Euler(rot);
			_base.rotation=Quaternion.Euler(rot);
		}

		private void rotateCar(float pPointX)
		{
			Vector3 rot = _base.rotation.eulerAngles;
			// Example: dragging from x 300 to x 260 adds (300 - 260) * 0.5 = 20 degrees about y;
			// dragging right turns the other way.
			rot.y += ( _lastX - pPointX ) * 0.5f;
			_selectedCar.transform.rotation = Quaternion.Euler( rot );
			_base.rotation=Quaternion.Euler(rot);
		}

		private void showNextConductor()
		{
			IndexCond ++;
			// Wraps: index 2 becomes 3, equals the length, and returns to 0.
			if( IndexCond == _orderConductorType.Length ) IndexCond = 0;
			_selectedConductorType = _orderConductorType[IndexCond];
			instantiatePlayerConductor();
			// The rebuilt rider lifted the bike to height 2, so it is given the same downward
			// velocity as in Start.
			_selectedCar.rigidbody.velocity = new Vector3(0,-5,0);
		}

		private void showPrevConductor()
		{
			IndexCond --;
			// Wraps: index 0 becomes -1 and returns to 2, the last rider.
			if( IndexCond == -1 ) IndexCond = _orderConductorType.Length-1;
			_selectedConductorType = _orderConductorType[IndexCond];
			instantiatePlayerConductor();
			_selectedCar.rigidbody.velocity = new Vector3(0,-5,0);
		}

		private void showUpgradeLevel( eUpgradeType pType )
		{
		}
		
		private void clickFullVersion( BxUtilsNative.DialogResult result ) 
		{
		    // Only the positive answer of the dialog opened in Start opens the full-version
		    // address held in Common.
		    if( result == BxUtilsNative.DialogResult.Positive ) 
			{
				Application.OpenURL(Common.urlFullVersion);
		    }
		}
	#endregion
}
