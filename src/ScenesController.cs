/*
 * Controls the camera and display of a workshop scene where a motorcycle and a driver are chosen.
 * Start plays the camera animator, reads the saved car and driver types from Configuration, spawns
 * that bike with its seated driver and hides the showroom figure for the saved driver. Other code
 * calls setIrHacia with a mode string, a slot index, a speed and an optional skip flag. From then
 * on each Update eases the animator's X and Y floats toward that slot, turns the spotlight and
 * sets the state that getState returns. Driver slots also change the selected driver, and
 * MoverCamera and DragActivate report whether the camera has settled.
 */
using UnityEngine;
using Market;

public class ScenesController : MonoBehaviour {

    /// <summary>
    /// Set by setIrHacia and never cleared here, so Update keeps stepping toward the last target on
    /// every frame.
    /// </summary>
    private bool _Animar;
    /// <summary>
    /// Starts true, and only motorcycle moves change it. It is false while the camera is more than
    /// 0.5 away from its slot and true once within that distance or when skipping. MoverCamera
    /// exposes it.
    /// </summary>
    private bool _AceptarNuevoToque = true;
    /// <summary>
    /// Expected to be "IrAMotorcycle", "IrADriver" or "ToInitial"; any other value, including the
    /// empty default, matches no case and Update does nothing.
    /// </summary>
    private string _IrHacia = string.Empty;
    /// <summary>
    /// Multiplied by Time.deltaTime to form the Lerp fraction. For example, 5 at 60 fps gives about
    /// 0.083, so each frame covers roughly 8% of the remaining gap. Lerp clamps a fraction of 1 or
    /// more, which makes the camera jump straight to the target.
    /// </summary>
    private float _VelIrHacia = 1.0f;
    private bool _SkipAnim;

    private Animator _CamAnimator;
    [SerializeField]
    private Light _SpotLight;

    /// <summary>
    /// Slot index. Motorcycle slots 0 to 7 target X -2 and Y from 3 down to -4 (Y = 3 - index).
    /// Driver slots -1 to -4 target X 2 with Y 3, 2, 1 and 4.
    /// </summary>
    private int camPosition;
    private eWorkShopState _State;
    private ePlayerCarType _selectedCarType;
    /// <summary>
    /// InstanciarMotoSeleccionada spawns this type, so to change the displayed bike, set this and
    /// then call that method.
    /// </summary>
    public ePlayerCarType SelectedCarType
    {
        get { return _selectedCarType; }
        set {_selectedCarType = value; }
    }

    private ePlayerConductorType _selectedDriverType;
    public ePlayerConductorType SelectedDriverType
    {
        get { return _selectedDriverType; }
        set {_selectedDriverType = value; }
    }
    private GameObject _MotoSelected;
    private GameObject _DriverSelected;

    /// <summary>
    /// Four showroom figures that need at least four slots. The switches hide index 0 for Hogan, 1
    /// for SexyGirl, 2 for BikerMale and 3 for GhostPumpkin.
    /// </summary>
    [SerializeField]
    private GameObject[] _DriversMostrador;

	// Use this for initialization
	void Start () {
        // Needs an object named "Camera" with an Animator whose float parameters X and Y position
        // the camera throughout this class.
        _CamAnimator = GameObject.Find("Camera").GetComponent<Animator>();
        _CamAnimator.enabled = true;
        _CamAnimator.Play("CameraPosition");
        _State = eWorkShopState.Initial;
        _selectedCarType = Configuration.Instance.getPlayerCarType();
        _selectedDriverType = Configuration.Instance.getPlayerConductorType();
        InstanciarMotoSeleccionada();
        // Hides the showroom copy of the driver already seated on the spawned bike; a type not
        // listed here leaves every figure as the scene has it.
        switch(Configuration.Instance.getPlayerConductorType())
        {
            case ePlayerConductorType.BikerMale:
                _DriversMostrador[0].SetActive(true);
                _DriversMostrador[1].SetActive(true);
                _DriversMostrador[2].SetActive(false);
                _DriversMostrador[3].SetActive(true);
                break;
            case ePlayerConductorType.SexyGirl:
                _DriversMostrador[0].SetActive(true);
                _DriversMostrador[1].SetActive(false);
                _DriversMostrador[2].SetActive(true);
                _DriversMostrador[3].SetActive(true);
                break;
            case ePlayerConductorType.Hogan:
                _DriversMostrador[0].SetActive(false);
                _DriversMostrador[1].SetActive(true);
                _DriversMostrador[2].SetActive(true);
                _DriversMostrador[3].SetActive(true);
                break;
            case ePlayerConductorType.GhostPumpkin:
                _DriversMostrador[0].SetActive(true);
                _DriversMostrador[1].SetActive(true);
                _DriversMostrador[2].SetActive(true);
                _DriversMostrador[3].SetActive(false);
                break;
        }
	}
	
	// Update is called once per frame
	void Update () {
        // Nothing moves until setIrHacia has been called at least once.
        if(_Animar == true)
        {
            switch(_IrHacia)
            {
                case ("IrAMotorcycle"):
                    float valX = 0; 
                    float valY = 0;
                    switch(camPosition)
                    {
                        case ( 0 ):
                            if (_SkipAnim == false)
                            {
                                // Each slot eases the animator's current values toward its target.
                                // For example, X at 0 with speed 5 and deltaTime 0.02 gives a
                                // fraction of 0.1 and X becomes -0.2.
                                valX = Mathf.Lerp(_CamAnimator.GetFloat("X"), -2, Time.deltaTime * _VelIrHacia);
                                valY = Mathf.Lerp(_CamAnimator.GetFloat("Y"), 3, Time.deltaTime * _VelIrHacia);
                                // New touches are accepted once the eased point is within 0.5 of
                                // the slot target.
                                if (Vector2.Distance(new Vector2(valX, valY), new Vector2(-2, 3)) <= 0.5f)
                                    _AceptarNuevoToque = true;
                                else
                                    _AceptarNuevoToque = false;
                            }
                            else 
                            {
                                // Skipping snaps straight to the target, so touches are accepted
                                // right away.
                                valX = -2;
                                valY = 3;
                                _AceptarNuevoToque = true;
                            }
                            break;
                        case (1):
                            if (_SkipAnim == false)
                            {
                                valX = Mathf.Lerp(_CamAnimator.GetFloat("X"), -2, Time.deltaTime * _VelIrHacia);
                                valY = Mathf.Lerp(_CamAnimator.GetFloat("Y"), 2, Time.deltaTime * _VelIrHacia);
                                if (Vector2.Distance(new Vector2(valX, valY), new Vector2(-2, 2)) <= 0.5f)
                                    _AceptarNuevoToque = true;
                                else
                                    _AceptarNuevoToque = false;
                            }
                            else
                            {
                                valX = -2;
                                valY = 2;
                                _AceptarNuevoToque = true;
                            }
                            break;
                        case (2):
                            if (_SkipAnim == false)
                            {
                                valX = Mathf.Lerp(_CamAnimator.GetFloat("X"), -2, Time.deltaTime * _VelIrHacia);
                                valY = Mathf.Lerp(_CamAnimator.GetFloat("Y"), 1, Time.deltaTime * _VelIrHacia);
                                if (Vector2.Distance(new Vector2(valX, valY), new Vector2(-2, 1)) <= 0.5f)
                                    _AceptarNuevoToque = true;
                                else
                                    _AceptarNuevoToque = false;
                            }
                            else
                            {
                                valX = -2;
                                valY = 1;
                                _AceptarNuevoToque = true;
                            }
                            break;
                        case (3) :
                            if (_SkipAnim == false)
                            {
                                valX = Mathf.Lerp(_CamAnimator.GetFloat("X"), -2, Time.deltaTime * _VelIrHacia);
                                valY = Mathf.Lerp(_CamAnimator.GetFloat("Y"), 0, Time.deltaTime * _VelIrHacia);
                                if (Vector2.Distance(new Vector2(valX, valY), new Vector2(-2, 0)) <= 0.5f)
                                    _AceptarNuevoToque = true;
                                else
                                    _AceptarNuevoToque = false;
                            }
                            else
                            {
                                valX = -2;
                                valY = 0;
                                _AceptarNuevoToque = true;
                            }
                            break;
                        case (4):
                            if (_SkipAnim == false)
                            {
                                valX = Mathf.Lerp(_CamAnimator.GetFloat("X"), -2, Time.deltaTime * _VelIrHacia);
                                valY = Mathf.Lerp(_CamAnimator.GetFloat("Y"), -1, Time.deltaTime * _VelIrHacia);
                                if (Vector2.Distance(new Vector2(valX, valY), new Vector2(-2, -1)) <= 0.5f)
                                    _AceptarNuevoToque = true;
                                else
                                    _AceptarNuevoToque = false;
                            }
                            else
                            {
                                valX = -2;
                                valY = -1;
                                _AceptarNuevoToque = true;
                            }
                            break;
                        case (5):
                            if (_SkipAnim == false)
                            {
                                valX = Mathf.Lerp(_CamAnimator.GetFloat("X"), -2, Time.deltaTime * _VelIrHacia);
                                valY = Mathf.Lerp(_CamAnimator.GetFloat("Y"), -2, Time.deltaTime * _VelIrHacia);
                                if (Vector2.Distance(new Vector2(valX, valY), new Vector2(-2, -2)) <= 0.5f)
                                    _AceptarNuevoToque = true;
                                else
                                    _AceptarNuevoToque = false;
                            }
                            else
                            {
                                valX = -2;
                                valY = -2;
                                _AceptarNuevoToque = true;
                            }
                            break;
                        case (6):
                            if (_SkipAnim == false)
                            {
                                valX = Mathf.Lerp(_CamAnimator.GetFloat("X"), -2, Time.deltaTime * _VelIrHacia);
                                valY = Mathf.Lerp(_CamAnimator.GetFloat("Y"), -3, Time.deltaTime * _VelIrHacia);
                                if (Vector2.Distance(new Vector2(valX, valY), new Vector2(-2, -3)) <= 0.5f)
                                    _AceptarNuevoToque = true;
                                else
                                    _AceptarNuevoToque = false;
                            }
                            else
                            {
                                valX = -2;
                                valY = -3;
                                _AceptarNuevoToque = true;
                            }
                            break;
                        case (7):
                            if (_SkipAnim == false)
                            {
                                valX = Mathf.Lerp(_CamAnimator.GetFloat("X"), -2, Time.deltaTime * _VelIrHacia);
                                valY = Mathf.Lerp(_CamAnimator.GetFloat("Y"), -4, Time.deltaTime * _VelIrHacia);
                                if (Vector2.Distance(new Vector2(valX, valY), new Vector2(-2, -4)) <= 0.5f)
                                    _AceptarNuevoToque = true;
                                else
                                    _AceptarNuevoToque = false;
                            }
                            else
                            {
                                valX = -2;
                                valY = -4;
                                _AceptarNuevoToque = true;
                            }
                            break;
                    }
                   
                    // For a slot outside 0 to 7, valX and valY stay 0 and the camera snaps to the
                    // origin. The state becomes Motorcycle at once, not on arrival.
                    _CamAnimator.SetFloat("X", valX);
                    _CamAnimator.SetFloat("Y", valY);
                    _State = eWorkShopState.Motorcycle;
                    setSpotLightRotation(new Vector3(6.7f, 8.9f, -8.922f));
                    break;
                case ("IrADriver"):
				
					// All four figures are shown while choosing a driver, including the one
					// matching the seated driver.
					_DriversMostrador[0].SetActive(true);
		            _DriversMostrador[1].SetActive(true);
		            _DriversMostrador[2].SetActive(true);
		            _DriversMostrador[3].SetActive(true);
					
                    // valX and valY were declared in the previous case section, which shares one
                    // scope with this one, so they must be assigned here before use.
                    valX = 0;
                    valY = 0;
                    switch (camPosition)
                    {
                        case (-1):
                            if (_SkipAnim == false)
                            {
                                valX = Mathf.Lerp(_CamAnimator.GetFloat("X"), 2, Time.deltaTime * _VelIrHacia);
                                valY = Mathf.Lerp(_CamAnimator.GetFloat("Y"), 3, Time.deltaTime * _VelIrHacia);
                            }
                            else
                            {
                                valX = 2;
                                valY = 3;
                            }
                            _CamAnimator.SetFloat("X", valX);
                            _CamAnimator.SetFloat("Y", valY);
                            // The choice follows the slot and is rewritten every frame, even
                            // before the camera arrives: -1 is Hogan, -2 SexyGirl, -3 BikerMale
                            // and -4 GhostPumpkin.
                            _selectedDriverType = ePlayerConductorType.Hogan;
                            break;
                        case (-2):
                            if (_SkipAnim == false)
                            {
                                valX = Mathf.Lerp(_CamAnimator.GetFloat("X"), 2, Time.deltaTime * _VelIrHacia);
                                valY = Mathf.Lerp(_CamAnimator.GetFloat("Y"), 2, Time.deltaTime * _VelIrHacia);
                            }
                            else
                            {
                                valX = 2;
                                valY = 2;
                            }
                            _CamAnimator.SetFloat("X", valX);
                            _CamAnimator.SetFloat("Y", valY);
                            _selectedDriverType = ePlayerConductorType.SexyGirl;
                            break;
                        case (-3):
                            if (_SkipAnim == false)
                            {
                                valX = Mathf.Lerp(_CamAnimator.GetFloat("X"), 2, Time.deltaTime * _VelIrHacia);
                                valY = Mathf.Lerp(_CamAnimator.GetFloat("Y"), 1, Time.deltaTime * _VelIrHacia);
                            }
                            else
                            {
                                valX = 2;
                                valY = 1;
                            }
                            _CamAnimator.SetFloat("X", valX);
                            _CamAnimator.SetFloat("Y", valY);
                            _selectedDriverType = ePlayerConductorType.BikerMale;
                            break;
                        case (-4):
                            if (_SkipAnim == false)
                            {
                                valX = Mathf.Lerp(_CamAnimator.GetFloat("X"), 2, Time.deltaTime * _VelIrHacia);
                                valY = Mathf.Lerp(_CamAnimator.GetFloat("Y"), 4, Time.deltaTime * _VelIrHacia);
                            }
                            else
                            {
                                valX = 2;
                                valY = 4;
                            }
                            _CamAnimator.SetFloat("X", valX);
                            _CamAnimator.SetFloat("Y", valY);
                            _selectedDriverType = ePlayerConductorType.GhostPumpkin;
                            break;
                    }
                    
                    // For slots outside -1 to -4 these calls push 0,0 and leave the selected
                    // driver unchanged.
                    _CamAnimator.SetFloat("X", valX);
                    _CamAnimator.SetFloat("Y", valY);
                    setSpotLightRotation(new Vector3(2f, 2f, 325));
                    _State = eWorkShopState.Driver;
                    break;

                case ("ToInitial"):


                    // Tests the values from before this frame's step. For example, when returning
                    // from driver slot (2,3), the lineup is restored only once both values have
                    // eased below 0.5.
                    if (_CamAnimator.GetFloat("X") < 0.5f && _CamAnimator.GetFloat("Y") < 0.5f)
                    {
                        // Reads the saved Configuration type, not _selectedDriverType, so a driver
                        // picked in the driver view but not saved does not change which figure is
                        // hidden.
                        switch (Configuration.Instance.getPlayerConductorType())
                        {
                            case ePlayerConductorType.BikerMale:
                                _DriversMostrador[0].SetActive(true);
                                _DriversMostrador[1].SetActive(true);
                                _DriversMostrador[2].SetActive(false);
                                _DriversMostrador[3].SetActive(true);
                                break;
                            case ePlayerConductorType.SexyGirl:
                                _DriversMostrador[0].SetActive(true);
                                _DriversMostrador[1].SetActive(false);
                                _DriversMostrador[2].SetActive(true);
                                _DriversMostrador[3].SetActive(true);
                                break;
                            case ePlayerConductorType.Hogan:
                                _DriversMostrador[0].SetActive(false);
                                _DriversMostrador[1].SetActive(true);
                                _DriversMostrador[2].SetActive(true);
                                _DriversMostrador[3].SetActive(true);
                                break;
                            case ePlayerConductorType.GhostPumpkin:
                                _DriversMostrador[0].SetActive(true);
                                _DriversMostrador[1].SetActive(true);
                                _DriversMostrador[2].SetActive(true);
                                _DriversMostrador[3].SetActive(false);
                                break;
                        }
                    }
                    if (_SkipAnim == false)
                    {
                        // Eases both axes toward 0, the initial view that DragActivate checks for.
                        valX = Mathf.Lerp(_CamAnimator.GetFloat("X"), 0, Time.deltaTime * _VelIrHacia);
                        valY = Mathf.Lerp(_CamAnimator.GetFloat("Y"), 0, Time.deltaTime * _VelIrHacia);
                    }
                    else
                    {
                        valX = 0;
                        valY = 0;
                    }
                    
                    _CamAnimator.SetFloat("X", valX);
                    _CamAnimator.SetFloat("Y", valY);
                    _State = eWorkShopState.Initial;
                    setSpotLightRotation(new Vector3(0.9f, 0, 325));
                    break;
            }
        }
    }

    /// <summary>
    /// Can be called on any frame to retarget. Leaving out _skipAnim restores easing.
    /// _AceptarNuevoToque is not reset here and keeps its last value until a motorcycle move
    /// changes it.
    /// </summary>
    public void setIrHacia(string _val, int pos,  float _vel, bool _skipAnim = false)
    {
        _IrHacia = _val;
        camPosition = pos;
        _VelIrHacia = _vel;
        _Animar = true;
        _SkipAnim = _skipAnim;
    }

    public eWorkShopState getState()
    {
        return _State;
    }

    /// <summary>
    /// Applies the vector as Euler angles in degrees to the light's local rotation.
    /// </summary>
    private void setSpotLightRotation(Vector3 _Rot)
    {
        _SpotLight.transform.localRotation = Quaternion.Euler(_Rot);
    }

    /// <summary>
    /// Acts only when the store ticket for the selected type has a Quantity above zero; otherwise
    /// the previous bike, driver and saved car type stay as they are.
    /// </summary>
    public void InstanciarMotoSeleccionada()
    {
        TicketCar ticket = Store.Instance.FindCarTicket(_selectedCarType);
        bool canSpawnCar = ticket.Quantity > 0;

        if (canSpawnCar == true)
        {
            // Replaces the previous instance, so at most one displayed bike is tracked.
            if (_MotoSelected != null)
                Destroy(_MotoSelected);

            // The prefab comes from the object tagged "PrefabsList" and is placed at a fixed
            // showroom position turned 235 degrees.
            _MotoSelected = Instantiate(GameObject.FindWithTag("PrefabsList").GetComponent<PrefabsList>().getPlayerCar(_selectedCarType), new Vector3(-0.192f, 0.03180005f, -3.18f), Quaternion.Euler(new Vector3(0f, 235f, 0f))) as GameObject;
            // Removes the prefab's AudioListener so the spawned copy does not add another listener
            // to the scene.
            Destroy(_MotoSelected.GetComponent<AudioListener>());
            Rigidbody rigidbody = _MotoSelected.GetComponent<Rigidbody>();
            // Kinematic, so physics does not move the display bike.
            if (rigidbody != null)
                rigidbody.isKinematic = true;

            // The car type is saved only after a bike has actually been spawned.
            Configuration.Instance.setPlayerCarType(_selectedCarType);

            // An empty pivot parented to the bike for DragMouseOrbit to circle, so it is destroyed
            // together with the bike.
            GameObject parentTarget = new GameObject();
            parentTarget.transform.position = new Vector3(-0.2f, 0.7f, -3.2f);
            parentTarget.transform.parent = _MotoSelected.transform;
            // ESTO ES PARA HACER ROTAR LA MOTO
            gameObject.GetComponent<DragMouseOrbit>().setTarget(parentTarget.transform);

            if (_DriverSelected != null)
                Destroy(_DriverSelected);

            // The seated driver comes from the saved Configuration type; setSitDown poses it for
            // the car type, and parenting makes it follow the bike.
            _DriverSelected = Instantiate(GameObject.FindWithTag("PrefabsList").GetComponent<PrefabsList>().getPlayerConductor(Configuration.Instance.getPlayerConductorType()), new Vector3(-0.192f, 0.03180005f, -3.18f), Quaternion.Euler(new Vector3(0f, 55f, 0f))) as GameObject;
            _DriverSelected.GetComponent<AnimatorToRagdoll>().setSitDown(_selectedCarType);
            Destroy(_DriverSelected.GetComponent<AudioListener>());
            _DriverSelected.transform.parent = _MotoSelected.transform;
        }
    }

    public GameObject getMotoSelected()
    {
        return _MotoSelected;
    }

    /// <summary>
    /// True only when both camera floats are within 0.02 of the origin. For example, starting from
    /// 2 with a per-frame fraction of about 0.083, 2×0.917^n drops below 0.02 after about 53
    /// frames, roughly 0.9 s at 60 fps.
    /// </summary>
    public bool DragActivate()
    {
        if (Mathf.Abs(_CamAnimator.GetFloat("X")) < 0.02f && Mathf.Abs(_CamAnimator.GetFloat("Y")) < 0.02f)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Returns the driver chosen by driver-slot position, which can differ from the type saved in
    /// Configuration.
    /// </summary>
    public ePlayerConductorType getDriverSelected()
    {
        return _selectedDriverType;
    }
    
    /// <summary>
    /// Reports whether the camera is close enough to its motorcycle slot to accept another touch.
    /// </summary>
    public bool MoverCamera()
    {
        return _AceptarNuevoToque;
    }
}
