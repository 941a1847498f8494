/*
 * Drives one traffic car forward or backward along z. FixedUpdate moves it by velocity while it is
 * active and has not crashed. Update eases velocity toward a target set by the lane. It brakes
 * when raycasts find cars, the player car, a crossing car or cows ahead, and changes lane when
 * side rays report an obstacle. The lane number sets the target x, the target speed and the
 * direction; in TwoWay mode lanes 1 and 2 run toward -z. setCollision switches the car to a
 * physics-driven crash state, and setIsActive(false) parks it at the origin and resets it for
 * reuse.
 */
using UnityEngine;
using System;

public class IACarController : MonoBehaviour
{
	/// <summary>
	/// Used only by the downward probe in detectForwardCars and by the rays in detectSideCars; the
	/// long forward ray and all cow rays ignore layers.
	/// </summary>
	[SerializeField]
	private LayerMask m_mask;

	/// <summary>
	/// Each pair of lights is switched only when both of its objects are assigned, so any pair may
	/// be left empty.
	/// </summary>
	[Serializable]
	public class IACarLight
	{
		public GameObject TurnLeft;
		public GameObject TurnRight;
		public GameObject XenonLeft;
		public GameObject XenonRight;
		public GameObject BrakeLeft;
		public GameObject BrakeRight;
	}

	/// <summary>
	/// Yaw in degrees, written to the rotation on every movement step; setForward(false) sets it to
	/// 180 and init sets it to 0.
	/// </summary>
	private float 		_angulo;
	private bool 		_forward;
	private bool 		_colision;
	private bool		_playerCarCollision;
	private bool 		_isActive;
	/// <summary>
	/// Current on/off phase shared by both turn lights; blinkTurnLigths flips it.
	/// </summary>
	private bool		_blinkTurnLigths;
	/// <summary>
	/// These three flags are requests for the current frame: Update sets them while deciding and
	/// clears them after the lights are drawn.
	/// </summary>
	private bool		_ligthsTurnEnabled;
	private bool		_ligthsBrakeEnabled;
	private bool		_ligthsEmergencyEnabled;
	private float		_ligthsTimer;
	private float		_hornTimer;
	/// <summary>
	/// Half a lane width; with a road 20 wide and 4 lanes it is 20 / 4 * 0.5 = 2.5.
	/// </summary>
	private float 		_desplazamientoCarril;
	/// <summary>
	/// Signed speed along z, negative for cars driving toward -z.
	/// </summary>
	private float 		velocity;
	private float 		_targetVelocity;
	/// <summary>
	/// Lane center x; for lane 2 on that road it is 20 / 4 * 2 - 2.5 = 7.5.
	/// </summary>
	private float 		_targetPosX;
	/// <summary>
	/// The switches handle lanes 1 to 4; after init it is 0, which gives a target speed of 0 and
	/// leaves cambiarCarril unchanged.
	/// </summary>
	private int 		_numeroCarril;
	private bool 		_nightMode;
	private bool 		cambioCarrilAutomatico;
	private Game 		_game;
	private eGameMode 	_gameMode;
	public IACarLight 	_lights;

	/// <summary>
	/// Set by detectForwardCars when a crossing car is hit and read by Update to choose the harder
	/// braking.
	/// </summary>
	bool transversaldetect = false;

	public float velocityZ;

	// Use this for initialization
	void Start ()
	{
		// Requires a scene object named "Game"; setNumeroCarril and cambiarCarril read _game, so
		// they must run after Start.
		_game = GameObject.Find("Game").GetComponent<Game>();
		_gameMode = Configuration.Instance.getGameMode();
		_nightMode = Configuration.Instance.getNightMode();
		
		_desplazamientoCarril = _game.AnchoRoad / _game.CantidadCarriles * 0.5f;

		// Headlights follow night mode; Update repeats this check so a change during play takes
		// effect.
		if (_lights.XenonLeft != null && _lights.XenonRight != null && Configuration.Instance.getNightMode())
		{
			_lights.XenonLeft.SetActive(true);
			_lights.XenonRight.SetActive(true);
		}
		else if (_lights.XenonLeft != null && _lights.XenonRight != null)
		{
			_lights.XenonLeft.SetActive(false);
			_lights.XenonRight.SetActive(false);
		}
	}

	/// <summary>
	/// Inicializa los atributos del auto.
	/// </summary>
	private void init()
	{
		// Called only on deactivation, so a pooled car starts its next use stopped and in lane 0.
		_colision 		= false;
		_playerCarCollision	= false;
		_angulo 		= 0f;
		_isActive 		= false;
		velocity 		= 0f;
		_numeroCarril 	= 0;
		_targetVelocity = 0f;
		_forward 		= false;
		cambioCarrilAutomatico = false;
		_ligthsTimer 	= 0f;

		// Cancels any pending automatic lane change, so a reused car does not inherit the previous
		// chain.
		CancelInvoke("cambiarCarrilAutomatico");
	}

	void FixedUpdate()
	{
		// A crashed car is moved by the Rigidbody added in setCollision instead.
		if (!_colision && _isActive)
		{
			moveCar(Time.fixedDeltaTime);
		}
	}

	/// <summary>
	/// Update
	/// </summary>
	void Update()
	{
		if (_lights.XenonLeft != null && _lights.XenonRight != null && Configuration.Instance.getNightMode())
		{
			_lights.XenonLeft.SetActive(true);
			_lights.XenonRight.SetActive(true);
		}
		else if (_lights.XenonLeft != null && _lights.XenonRight != null)
		{
			_lights.XenonLeft.SetActive(false);
			_lights.XenonRight.SetActive(false);
		}

		updateEngineSound();

		// The decision steps below run only for a moving car, and the light flags they raise are
		// consumed at the end of this frame.
		if (_isActive && !_colision)
		{
			float diffX = Mathf.Abs(gameObject.transform.position.x - _targetPosX);
			// While the car is more than 0.01 from its lane center it is changing lane, so the
			// turn signal is requested.
			if (diffX > 0.01f)
			{
				_ligthsTurnEnabled = true;
				// Once within half a lane of the target, the speed and direction for the new lane
				// are recomputed each frame; setVelocity starts from the lane table every time, so
				// repeating it does not compound.
				if (diffX < _desplazamientoCarril)
				{
					setVelocity();
				}
			}

			// With an obstacle ahead, reduceVelocity multiplies velocity by 1 - 2dt; with the
			// factor 10 it is 1 - 20dt, so at dt 0.0167 a frame keeps about 67% of the speed
			// instead of about 97%.
			if (detectForwardCars())
			{
				// A crossing vehicle brakes ten times harder. The flag is cleared only while the
				// car still moves, in either direction.
				if (transversaldetect)
				{
					if (getVelocity() != 0f)
					{
						reduceVelocity(Time.deltaTime*10f);
						transversaldetect = false;
					}
				}
				else
				{
					reduceVelocity(Time.deltaTime);
				}
				_ligthsBrakeEnabled = true;
			}
			else
			{
				if (detectCows())
				{
					if (getVelocity() != 0f)
					{
						reduceVelocity(Time.deltaTime * 10f);
						transversaldetect = false;
					}
					_ligthsBrakeEnabled = true;
				}
				else
				{
					// Closes a fraction dt of the gap to the target each frame; from 0 toward 25
					// with dt 0.02 the first step gives 0.5.
					velocity = velocity + (_targetVelocity - velocity)*Time.deltaTime;
				}
			}

			// Runs even while braking; a hit makes cambiarCarril swap back to the paired lane.
			if (detectSideCars())
			{
				cambiarCarril();
			}
		}

		// Crash handling runs every frame after setCollision and keeps the car flashing and
		// honking.
		if (_colision)
		{
			if (getForward())
			{
				// For a forward car the yaw is kept at least 25 degrees off straight ahead: 10
				// becomes 25 and 350 becomes 335; values between 25 and 335 stay.
				if (transform.rotation.eulerAngles.y <= 25f)
				{
					transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x, 25f, transform.rotation.eulerAngles.z);
				}
				else if (transform.rotation.eulerAngles.y >= 335f) 
				{
					transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x, 335f, transform.rotation.eulerAngles.z);
				}
			}
			// Holds the wreck at the driving height of 0.1.
			if(transform.position.y > 0.1f)
			{
				transform.position = new Vector3(transform.position.x, 0.1f, transform.position.z);
			}
			_ligthsBrakeEnabled = true;
			_ligthsEmergencyEnabled = true;
			// setCollision starts the timer at 0.5, so the first horn sounds about 14.5 s after
			// the crash and then every 15 s, but only while the audio source is enabled.
			_hornTimer += Time.deltaTime;

			if (_hornTimer > 15f)
			{
				if (audio.enabled)
				{
					audio.PlayOneShot(_game.IACarHornSound);
				}

				_hornTimer = 0f;
			}
		}

		// The blink phase advances only while a signal is requested, so it keeps its last value
		// between uses.
		if (_ligthsEmergencyEnabled || _ligthsTurnEnabled)
		{
			blinkTurnLigths();
		}

		// pLeft is true when the car's x is greater than the target, i.e. when it is moving toward
		// smaller x.
		ColorTurnLights(_ligthsTurnEnabled, _ligthsEmergencyEnabled, gameObject.transform.position.x > _targetPosX);
		ColorBrakeLights(_ligthsBrakeEnabled);

		// Clearing the flags turns the lights off next frame unless something requests them again.
		_ligthsTurnEnabled = false;
		_ligthsBrakeEnabled = false;
		_ligthsEmergencyEnabled = false;
	}

	/// <summary>
	/// Activa y desactiva el sonido del motor.
	/// </summary>
	public void updateEngineSound()
	{
		// Only a disabled source is changed: it is enabled for an active car within
		// audio.maxDistance of the player along z. An enabled source is left as is here.
		if (!audio.enabled)
		{
			if (Mathf.Abs(transform.position.z - _game.getPlayerCar().transform.position.z) < audio.maxDistance)
			{
				audio.enabled = _isActive;
			}
			else
			{
				audio.enabled = false;
			}
		}
	}

	/// <summary>
	/// Mueve el auto
	/// </summary>
	/// <param name="deltaTime">Diferencia de tiempo</param>
	private void moveCar(float deltaTime)
	{
		Vector3 Postemp = gameObject.transform.position;
		// First step: pin the height and advance along z by velocity.
		Postemp.y = 0.1f;
		Postemp.z += velocity * deltaTime;
		transform.position = Postemp;

		Postemp.x = _targetPosX;
		// Second step: slide toward the lane center at 1.5 units per second, so a 5 unit lane
		// change takes about 3.3 s.
		transform.position = Vector3.MoveTowards(gameObject.transform.position, Postemp, 1.5f * deltaTime);

		// Overwrites the rotation each step, discarding any tilt while the car drives.
		gameObject.transform.rotation = Quaternion.AngleAxis(_angulo, Vector3.up);
	}


	/// <summary>
	/// Detecta obtaculos hacia adelante del auto
	/// </summary>
	/// <returns><c>true</c>, if forward cars was detected, <c>false</c> otherwise.</returns>
	private bool detectForwardCars()
	{
		// Expects a BoxCollider; its size sets the ray origins and lengths.
		BoxCollider bCollider = gameObject.collider as BoxCollider;
		Vector3 directionVector;
		Vector3 position = gameObject.transform.position;
		bool result = false;

		// Calcula la posicion del raycast
		if (_forward)
		{
			// The probe point sits half a box length toward -z for a forward car, and toward +z
			// otherwise.
			position.z -= bCollider.size.z * 0.5f;
		}
		else
		{
			position.z += bCollider.size.z * 0.5f;
		}

		// Datos del raycast
		directionVector = Vector3.down;
		// A ray from height 4 down to ground level finds anything overlapping that point, whatever
		// its direction.
		float maxDistance = 4f;
		position.y = 4;

		RaycastHit[] hits = Physics.RaycastAll(position, directionVector, maxDistance, m_mask);

		foreach(RaycastHit hit in hits)
		{
			if (hit.collider.gameObject != gameObject)		// Verifica que no sea el mismo GameObject
			{
				if (hit.collider.gameObject.tag == "IACar")
				{
					// Another traffic car counts only if its center is ahead in the direction of
					// travel.
					if ((hit.collider.gameObject.transform.position.z > transform.position.z && _forward) || (hit.collider.gameObject.transform.position.z < transform.position.z && !_forward))
					{
						result = true;
					}
				}
				else if (hit.collider.gameObject.tag == "PlayerCar")
				{
					result = true;
				}
				else if (hit.collider.gameObject.name == "Transversal Car")
				{
					transversaldetect = true;
					result = true;
				}
			}
		}

		// Datos del raycast
		if (_forward)
		{
			// Backward cars look 60 units ahead instead of 30.
			directionVector = Vector3.forward;
			maxDistance = 30f;
		}
		else
		{
			directionVector = Vector3.back;
			maxDistance = 60f;
		}

		position.y = 0.5f;
		// The length adds the box length, so a box 4 long gives 34 forward or 64 backward; no
		// layer mask is applied here.
		hits = Physics.RaycastAll(position, directionVector, bCollider.size.z + maxDistance);

		foreach(RaycastHit hit in hits)
		{
			if (hit.collider.gameObject != gameObject)		// Verifica que no sea el mismo GameObject
			{
				if (hit.collider.gameObject.tag == "IACar")
				{
					if ((hit.collider.gameObject.transform.position.z > transform.position.z && _forward) || (hit.collider.gameObject.transform.position.z < transform.position.z && !_forward))
					{
						result = true;
					}
				}
				else if (hit.collider.gameObject.tag == "PlayerCar")
				{
					result = true;
				}
				else if (hit.collider.gameObject.name == "Transversal Car")
				{
					transversaldetect = true;
					result = true;
				}
			}
		}

		return result;
	}

	/// <summary>
	/// Detecta un obstaculo en los costados
	/// </summary>
	/// <returns><c>true</c>, if side cars was detected, <c>false</c> otherwise.</returns>
	private bool detectSideCars()
	{
		BoxCollider bCollider = gameObject.collider as BoxCollider;
		Vector3 directionVector;
		Vector3 position = gameObject.transform.position;
		bool result = false;
		// Uses the same formula as _targetPosX, so it is the current lane's center.
		float carrilSeguridad = _game.AnchoRoad / _game.CantidadCarriles * _numeroCarril - _desplazamientoCarril;

		// Verifica si tiene que cambiar de carril
		if (Mathf.Abs(position.x - carrilSeguridad) > 0.1f)	
		{
			// Detecta si hay un obstaculo hacia los costados
			Vector3 originV = new Vector3(position.x, 0.5f, position.z - bCollider.size.z * 0.6f);
			
			// The side rays run only while the car is more than 0.1 from that center, that is
			// during a lane change.
			if (position.x < carrilSeguridad)
			{
				directionVector = Vector3.right;
			}
			else
			{
				directionVector = Vector3.left;
			}

			// Casts across the remaining gap toward the lane center; any hit other than this car
			// counts.
			RaycastHit[] hits = Physics.RaycastAll(originV, directionVector, Mathf.Abs(position.x - carrilSeguridad), m_mask);

			if (hits.Length > 0)
			{
				foreach(RaycastHit hit in hits)
				{
					if (hit.collider.gameObject != gameObject) 	// Verifica que no sea el mismo GameObject
					{
						result = true;
					}
				}
			}
			else
			{
				// Detecta auto hacia los costados cuando pretende cambiar de carril
				originV.x = carrilSeguridad;
				// If the gap is clear, checks 1.5 box lengths along +z from the lane center for a
				// car already there.
				hits = Physics.RaycastAll(originV, Vector3.forward, bCollider.size.z * 1.5f, m_mask);

				if (hits.Length > 0)
				{
					foreach(RaycastHit hit in hits)
					{
						if (hit.collider.gameObject != gameObject) 	// Verifica que no sea el mismo GameObject
						{
							result = true;
						}
					}
				}
			}
		}

		return result;
	}

	/// <summary>
	/// Returns true when cows or the player car are found by three parallel rays along the lane
	/// (center and 0.6 box widths to each side), or when cows are found by four diagonal rays. The
	/// diagonal rays count a cow only if its AIzqCow() result matches their side.
	/// </summary>
	private bool detectCows()
	{
		BoxCollider bCollider = gameObject.collider as BoxCollider;
		Vector3 directionVector;
		Vector3 position = gameObject.transform.position;
		bool result = false;
		float maxDistance = 4f;

		// Calcula la posicion del raycast
		if (_forward)
		{
			position.z -= bCollider.size.z * 0.5f;
		}
		else
		{
			position.z += bCollider.size.z * 0.5f;
		}

		// Calcula la direccion del raycast
		if (_forward)
		{
			directionVector = Vector3.forward;
			maxDistance = 30f;
		}
		else
		{
			directionVector = Vector3.back;
			maxDistance = 60f;
		}
		
		position.y = 0.5f;

		// Raycast hacia la izquierda del auto
		Debug.DrawRay(position - new Vector3(bCollider.size.x * 0.6f, 0f, 0f), directionVector * maxDistance, Color.green);
		// The side rays use maxDistance alone; the center ray adds the box length.
		RaycastHit[] hits = Physics.RaycastAll(position - new Vector3(bCollider.size.x * 0.6f, 0f, 0f), 
		                                       directionVector, maxDistance);
		
		foreach(RaycastHit hit in hits)
		{
			if (hit.collider.gameObject != gameObject) 		// Verifica que no sea el mismo GameObject
			{
				if (hit.collider.gameObject.tag == "cow")
				{
					Debug.DrawRay(position, directionVector * maxDistance, Color.red);
					result = true;
				}
				else if (hit.collider.gameObject.tag == "PlayerCar")
				{
					result = true;
				}
			}
		}

		// Raycast hacia la derecha del auto
		Debug.DrawRay(position + new Vector3(bCollider.size.x * 0.6f, 0f, 0f), directionVector * maxDistance, Color.green);
		hits = Physics.RaycastAll(position + new Vector3(bCollider.size.x * 0.6f, 0f, 0f), 
		                          directionVector, maxDistance);
		
		foreach(RaycastHit hit in hits)
		{
			if (hit.collider.gameObject != gameObject) 		// Verifica que no sea el mismo GameObject
			{
				if (hit.collider.gameObject.tag == "cow")
				{
					Debug.DrawRay(position, directionVector * maxDistance, Color.red);
					result = true;
				}
				else if (hit.collider.gameObject.tag == "PlayerCar")
				{
					result = true;
				}
			}
		}

		// Raycast al centro del auto
		Debug.DrawRay(position, directionVector * maxDistance, Color.green);
		hits = Physics.RaycastAll(position, directionVector, bCollider.size.z + maxDistance);

		foreach(RaycastHit hit in hits)
		{
			if (hit.collider.gameObject != gameObject) 		// Verifica que no sea el mismo GameObject
			{
				if (hit.collider.gameObject.tag == "cow")
				{
					Debug.DrawRay(position, directionVector * maxDistance, Color.red);
					result = true;
				}
				else if (hit.collider.gameObject.tag == "PlayerCar")
				{
					result = true;
				}
			}
		}

		// Moves the origin one full box length, from half a box behind the center to half a box in
		// front of it for a forward car.
		if (_forward)
		{
			position.z += bCollider.size.z;
		}
		else
		{
			position.z -= bCollider.size.z;
		}

		// forward right
		directionVector = transform.forward + Vector3.right;

		maxDistance = 15f;

		Debug.DrawRay(position, directionVector * maxDistance, Color.blue);

		hits = Physics.RaycastAll(position, directionVector, maxDistance);

		foreach(RaycastHit hit in hits)
		{
			if (hit.collider.gameObject.tag == "cow")
			{
				// Rays to the right count a cow only when AIzqCow() is false; the left rays below
				// require true.
				if (!hit.collider.gameObject.GetComponent<CowController>().AIzqCow())
				{
					Debug.DrawRay(position, directionVector * maxDistance, Color.red);
					result = true;
				}
			}
		}

		// forward rightFront
		directionVector = transform.forward + Vector3.right*0.5f;

		maxDistance = 30f;

		Debug.DrawRay(position, directionVector * maxDistance, Color.magenta);

		hits = Physics.RaycastAll(position, directionVector, maxDistance);

		foreach(RaycastHit hit in hits)
		{
			if (hit.collider.gameObject.tag == "cow")
			{
				if (!hit.collider.gameObject.GetComponent<CowController>().AIzqCow())
				{
					Debug.DrawRay(position, directionVector * maxDistance, Color.red);
					result = true;
				}
			}
		}
		// forward leftFront
		directionVector = transform.forward + Vector3.left*0.5f;

		maxDistance = 30f;

		Debug.DrawRay(position, directionVector * maxDistance, Color.white);
		
		hits = Physics.RaycastAll(position, directionVector, maxDistance);
		
		foreach(RaycastHit hit in hits)
		{
			if (hit.collider.gameObject.tag == "cow")
			{
				if (hit.collider.gameObject.GetComponent<CowController>().AIzqCow())
				{
					Debug.DrawRay(position, directionVector * maxDistance, Color.red);
					result = true;
				}
			}
		}

		// forward left
		directionVector = transform.forward + Vector3.left;
		
		maxDistance = 15f;
		
		Debug.DrawRay(position, directionVector * maxDistance, Color.yellow);
		
		hits = Physics.RaycastAll(position, directionVector, maxDistance);
		
		foreach(RaycastHit hit in hits)
		{
			if (hit.collider.gameObject.tag == "cow")
			{
				if (hit.collider.gameObject.GetComponent<CowController>().AIzqCow())
				{
					Debug.DrawRay(position, directionVector * maxDistance, Color.red);
					result = true;
				}
			}
		}

		return result;
	}
	
	/// <summary>
	/// Reduce la velocidad hacia cero
	/// </summary>
	private void reduceVelocity(float dt)
	{
		// Speed decays geometrically rather than reaching zero; dt 0.02 keeps 96% per call.
		velocity *= 1f - 2f * dt;
	}

	/// <summary>
	/// Cambia la velocidad del auto.
	/// </summary>
	public void setVelocity()
	{
		float velocityTemp = 0f;
		// Lanes 1 and 4 give 27.5 and lanes 2 and 3 give 25 after halving; any other lane gives 0.
		switch (_numeroCarril)
		{
		case 1:
			velocityTemp = 55f;
			break;
		case 2:
			velocityTemp = 50f;
			break;
		case 3:
			velocityTemp = 50f;
			break;
		case 4:
			velocityTemp = 55f;
			break;
		}

		velocityTemp /= 2f;

		_targetVelocity = velocityTemp;

		// In TwoWay mode lanes 1 and 2 drive toward -z; setForward then halves and negates the
		// target, so lane 1 gets -13.75.
		if (_gameMode == eGameMode.TwoWay && _numeroCarril < 3)
		{
			setForward(false);
		}
		else
		{
			setForward(true);
		}
	}

	public void setVelocitySpawInicial()
	{
		float velocityTemp = 0f;
		// Spawn speeds are scaled by 0.25: lanes 1 to 4 give 20, 25, 30 and 22.5, and in TwoWay
		// mode lanes 1 and 2 become -10 and -12.5.
		switch (_numeroCarril)
		{
		case 1:
			velocityTemp = 80f;
			break;
		case 2:
			velocityTemp = 100f;
			break;
		case 3:
			velocityTemp = 120f;
			break;
		case 4:
			velocityTemp = 90f;
			break;
		}
		
		velocityTemp *= 0.5f;
		velocityTemp /= 2f;
		
		_targetVelocity = velocityTemp;
		
		if (_gameMode == eGameMode.TwoWay && _numeroCarril < 3)
		{
			setForward(false);
		}
		else
		{
			setForward(true);
		}
	}

	/// <summary>
	/// Activa el cambio de carril automatico.
	/// </summary>
	public void setCambioCarrilAutomatico()
	{
		// The flag keeps the 4 s chain alive; init clears it.
		cambioCarrilAutomatico = true;

		cambiarCarrilAutomatico(); // Hago la primera comprovacion
	}

	/// <summary>
	/// Cambia de carril automaticamente
	/// </summary>
	private void cambiarCarrilAutomatico()
	{
		if (cambioCarrilAutomatico)
		{
			// Schedules the next call before changing lane, so a car toggles lanes every 4 s until
			// the flag is cleared or the invoke is cancelled.
			Invoke("cambiarCarrilAutomatico", 4f); // Se repite en 4s
			cambiarCarril();
		}
	}

	/// <summary>
	/// Cambia de carril.
	/// </summary>
	public void darLugar()
	{
		// Restarting the 0.2 s delay merges calls that arrive close together into one lane change.
		CancelInvoke("cambiarCarril");
		Invoke("cambiarCarril", 0.2f);
	}

	private void cambiarCarril()
	{
		// Swaps between paired lanes 1 and 2 or 3 and 4, so a car never crosses to the other pair
		// of lanes.
		switch (_numeroCarril)
		{
		case 1:
			_numeroCarril ++;
			break;
		case 2:
			_numeroCarril --;
			break;
		case 3:
			_numeroCarril ++;
			break;
		case 4:
			_numeroCarril --;
			break;
		}

		// Only the target changes; moveCar slides the car there and Update recomputes the speed
		// near the end of the move.
		_targetPosX = _game.AnchoRoad / _game.CantidadCarriles * _numeroCarril - _desplazamientoCarril;
	}

	/// <summary>
	/// Hace parpadear las luces de giro.
	/// </summary>
	private void blinkTurnLigths()
	{
		_ligthsTimer += Time.deltaTime;

		// The phase flips after more than 0.25 s, giving about two on/off cycles per second.
		if (_ligthsTimer > 0.25f)
        {
			_ligthsTimer = 0f;
            _blinkTurnLigths = !_blinkTurnLigths;
        }
	}

	private void ColorTurnLights(bool pTurn, bool pEmergency, bool pLeft)
	{
		// Hazard flashing wins over a turn signal and lights both sides in the same phase.
		if(pEmergency && _lights.TurnLeft != null && _lights.TurnRight != null)
		{
			_lights.TurnLeft.SetActive(_blinkTurnLigths);
			_lights.TurnRight.SetActive(_blinkTurnLigths);
		}
		else if (pTurn && _lights.TurnLeft != null && _lights.TurnRight != null)
		{
			_lights.TurnLeft.SetActive(_blinkTurnLigths && pLeft);
			_lights.TurnRight.SetActive(_blinkTurnLigths && !pLeft);
		}
		else if (_lights.TurnLeft != null && _lights.TurnRight != null)
		{
			_lights.TurnLeft.SetActive(false);
			_lights.TurnRight.SetActive(false);
		}
	}
	
	private void ColorBrakeLights(bool pEnabled)
	{
		if (_lights.BrakeLeft != null && _lights.BrakeRight != null)
		{
			// At night the brake lights stay lit as tail lights, whether or not the car is
			// braking.
			_lights.BrakeLeft.SetActive(pEnabled || _nightMode);
			_lights.BrakeRight.SetActive(pEnabled || _nightMode);
		}
	}

	/// <summary>
	/// Activa el estado de colission.
	/// </summary>
	public void setCollision()
	{
		// Only the first call acts, so repeated collision reports do not stack Rigidbodies or
		// reset the timers.
		if (!_colision)
		{
			// Detaching from an IACarBlock parent stops the wreck from moving with that group.
			if (transform.parent != null && transform.parent.tag == "IACarBlock")
			{
				transform.parent = null;
			}

			_colision = true;

			// Heavy and damped, with height and tilt frozen, so the wreck only slides and spins on
			// the road plane.
			if (gameObject.rigidbody == null)
			{
				gameObject.AddComponent<Rigidbody>();
				gameObject.rigidbody.mass = 5000f;
				gameObject.rigidbody.drag = 5f;
				gameObject.rigidbody.angularDrag = 5f;
				gameObject.rigidbody.constraints = RigidbodyConstraints.FreezePositionY 
					| RigidbodyConstraints.FreezeRotationZ 
					| RigidbodyConstraints.FreezeRotationX;
			}

			_blinkTurnLigths 	= false;
			_hornTimer 			= 0.5f;
			_ligthsTimer 		= 0f;
		}
	}

	/// <summary>
	/// Get colission
	/// </summary>
	/// <returns>the colission</returns>
	public bool getCollision()
	{
		return _colision;
	}

	/// <summary>
	/// Indica que chocó con el auto del juegador 
	/// </summary>
	public void setPlayerCarCollision()
	{
		_playerCarCollision = true;
	}

	/// <summary>
	/// Indica si chocó con el auto del juegador 
	/// </summary>
	public bool getPlayerCarCollision()
	{
		return _playerCarCollision;
	}

	/// <summary>
	/// Sets the forward.
	/// </summary>
	/// <param name="pValue">P value.</param>
	public void setForward(bool pValue)
	{
		_forward = pValue;

		if (!_forward)
		{
			// Acts on the current target, so it must follow the target assignment once;
			// setForward(true) changes neither the target nor _angulo.
			_targetVelocity = -_targetVelocity * 0.5f;
			_angulo = 180;
		}
	}
	
	/// <summary>
	/// Gets the forward.
	/// </summary>
	public bool getForward()
	{
		return _forward;
	}

	/// <summary>
	/// Gets the is active.
	/// </summary>
	public bool getIsActive()
	{
		return _isActive;
	}
	
	/// <summary>
	/// Sets the is active.
	/// </summary>
	/// <param name="pValue">P value.</param>
	public void setIsActive(bool pValue)
	{
		_isActive = pValue;
		
		// Activation only sets the flag; the caller sets position, lane and speed. Deactivation
		// parks the car at the origin and resets it through init.
		if (!pValue)
		{
			gameObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
			init();
		}
	}
	
	/// <summary>
	/// Gets the velocity.
	/// </summary>
	public float getVelocity()
	{
		return velocity;
	}

	/// <summary>
	/// Cambia la velocidad sin asignarla directamente
	/// </summary>
	/// <param name="pVelocity">Velocidad target</param>
	public void setTargetVelocity(float pVelocity)
	{
		// Bypasses the lane tables; Update eases velocity toward this value when nothing is
		// detected ahead.
		_targetVelocity = pVelocity;
	}

	public float getTargetVelocity()
	{
		return _targetVelocity;
	}
	
	/// <summary>
	/// Sets the numero carril.
	/// </summary>
	/// <param name="pCarril">P carril.</param>
	public void setNumeroCarril(int pCarril)
	{
		_numeroCarril = pCarril;
		// Sets the lane center but not the speed.
		_targetPosX = _game.AnchoRoad / _game.CantidadCarriles * _numeroCarril - _desplazamientoCarril;
	}
}
