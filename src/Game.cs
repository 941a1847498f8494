/*
 * Runs one road-racing session. Start applies the stored music and sound settings, builds the
 * traffic pool and calls init, which clears leftover traffic and road pieces, spawns the player
 * vehicle and rider, lays the road, adds the rival in the race modes and places the checkpoint.
 * Each frame, Update drives a state held in a GameState object: in begin it runs the countdown
 * into play, and in play it adds distance, high-speed and opposite-lane stats to the score, runs
 * the timer and moves to end or revive. Other components report events through public calls such
 * as addOvertake, reduceHealth, addcheckPoint and addTime. setRevive either restarts through init
 * or rebuilds only the player and traffic, and SavePlayerGameInfo turns the score into coins and
 * leaderboard reports.
 */
using UnityEngine;
using SimpleGPGS;

public class Game : MonoBehaviour
{

	[SerializeField]
	private bool _modoDebug;
	[SerializeField]
	private ePlayerCarType PlayerCarType;
	[SerializeField]
	private ePlayerConductorType PlayerConductorType;
	[SerializeField]
	public eGameMode GameMode;

	[SerializeField]
	private float MaxHealth;
	[SerializeField]
	private int MinVelocityOverTake;
	[SerializeField]
	private int MinVelocityHighSpeed;
	[SerializeField]
	private int MinVelocityOppositeDistance;

	//Puntaje
	[SerializeField]
	public int ScoreOverTake;
	[SerializeField]
	public int ScoreHighSpeedTime;
	[SerializeField]
	public int ScoreDistance;
	[SerializeField]
	public int ScoreOppositeDistance;
	[SerializeField]
	public int ScoreCheckpoint;
	[SerializeField]
	public float CheckpointInitialMultiplicator;
	/// <summary>
	/// Grows by CheckpointStepMultiplicator at each checkpoint in the non-race modes and scales the
	/// coins and leaderboard score in SavePlayerGameInfo; for example, 1.0 with a step of 0.5
	/// becomes 2.0 after two checkpoints.
	/// </summary>
	[SerializeField]
	public float CheckpointStepMultiplicator; //Agrega este valor a CheckPointInitialMultiplacor
	/// <summary>
	/// Copy of the inspector value of CheckpointInitialMultiplicator taken in Start, so init can
	/// undo the growth from earlier runs.
	/// </summary>
	float backUpInitialMul;
	[SerializeField]
	public int ScoreWinRace;

	[SerializeField]
	private int MaxIACarPool;
	[SerializeField]
	private float InitialTime;
	[SerializeField]
	private float CheckpointTime;
	[SerializeField]
	private float RaceDistance;

	[SerializeField]
	private float CoeficienteMoneyDay;
	[SerializeField]
	private float CoeficienteMoneyNight;

	[SerializeField]
	private Checkpoint _checkpoint;

	//Sonidos X2
	[SerializeField]
	AudioClip _hornSound;
	[SerializeField]
	AudioClip[] _crashSounds;
	[SerializeField]
	AudioClip _skidSound;
	[SerializeField]
	AudioClip _backfireSound;
	[SerializeField]
	public GameObject AudioSourceNitro;
	[SerializeField]
	public AudioClip IACarHornSound;
	[SerializeField]
	public AudioClip checkpointSound;

	[SerializeField]
	private GameObject _tutorialSprite;

	/// <summary>
	/// Set through setVioVideo and cleared when the player vehicle is rebuilt; while true,
	/// OnApplicationPause does not pause the game.
	/// </summary>
	private bool viendoVideo = false;

	public float AnchoRoad;
	public int CantidadCarriles;

	private float _score;
	private float _healt;
	private bool _playerWinRace;
	private int _cantOverTakes;
	private float _Nitrolevel;

	//Variables de stats
	private float _totalHighSpeedTime;
	private float _maxHighSpeedTime;
	/// <summary>
	/// Length of the current run above MinVelocityHighSpeed; _maxHighSpeedTime keeps the longest
	/// such run.
	/// </summary>
	private float _lastHighSpeedTime;
	/// <summary>
	/// Set when speed drops below the threshold, so the run length is zeroed lazily on the next
	/// fast frame and stays readable until then.
	/// </summary>
	private bool _clearLastHighSpeedTime;
	private float _distance;
	private float _distanceIA;
	private float _oppositeDistance;
	/// <summary>
	/// Opposite-lane limit on x, set in init to 40% of AnchoRoad; for example, a road 20 wide gives
	/// 8.
	/// </summary>
	private float _maxPosOppositeDistance;

	//CountDown
	private GameState gameState;
	private int _countDownCount;
	private float _countDownTime;

	//Carreteras
	private int _roadCount;
	private int _maxRoadCount;
	private eRoadType _roadType;

	// Para poder cambiar las secuencias de las carreteras
	private int Secuencia;

	//Handler Crash Glass
	private bool _CrashGlass = false;

	private IACarsPool _iaCarsPool;

	//Player
	private GameObject _playerCar;

	//Race IACar
	private GameObject iacar;
	private GameObject _playerConductor;
	private GameObject _IACarConductor;

	//Time
	[SerializeField]
	private float _timer;
	/// <summary>
	/// Counts checkpoints in any mode; in Race and RaceT a value above zero makes Update end the
	/// game.
	/// </summary>
	private int _checkPointCount;

	//PrefabsList
	PrefabsList _PrefabsList;

	//HUD
	HUD _hud;

	CarController _playerCarController;
	CarController _IACarController;

	/// <summary>
	/// Z of the checkpoint in Race mode, set to 3000 by init.
	/// </summary>
	private float _checkpointPosition;


	public void setPlayerWinner(CarController pController)
	{
		Debug.Log("SETEO EL PLAYER WINNER");
		_playerCarController = pController;
	}

	public CarController getPlayerWinner()
	{
		return _playerCarController;
	}

	public void setIAWinner(CarController pController)
	{
		_IACarController = pController;
	}

	public CarController getIAWinner()
	{
		return _IACarController;
	}

	public void setCheckPointPosition(float pPosition)
	{
		_checkpointPosition = pPosition;
	}

	public float getCheckPointPosition()
	{
		return _checkpointPosition;
	}

	void Start()
	{
		// State must exist before init, which calls setGameState; the rest of Start likewise has
		// to run before init, which needs _PrefabsList, _iaCarsPool and backUpInitialMul.
		gameState = new GameState();
		setMusic(true);
		if (Configuration.Instance.getMusicInGame())
		{
			GameObject.Find("MusicSource").audio.volume = 1f;
		}
		else
		{
			GameObject.Find("MusicSource").audio.volume = 0f;
		}

		if (Configuration.Instance.getSound())
		{
			AudioListener.volume = 1f;
		}
		else
		{
			AudioListener.volume = 0f;
		}
		_PrefabsList = (PrefabsList)GameObject.FindWithTag("PrefabsList").GetComponent("PrefabsList");
		_iaCarsPool = new IACarsPool(MaxIACarPool);
		// Captured once here, before init and before any checkpoint can change the multiplier.
		backUpInitialMul = CheckpointInitialMultiplicator;

		init();
	}

	//Propiedades
	public bool showHiScore = true;

	public void init()
	{
		// Destroying a parent also destroys its children, so the spawner is detached first to
		// survive the removal of the block it sits in.
		GameObject[] iaCarBlocks = GameObject.FindGameObjectsWithTag("IACarBlock");
		foreach (GameObject obj in iaCarBlocks)
		{
			GameObject.Find("IACarSpawner").transform.parent = null;
			Destroy(obj);
		}

		GameObject[] goIAcars = GameObject.FindGameObjectsWithTag("IACar");
		foreach (GameObject obj in goIAcars)
		{
			// Only loose traffic is destroyed here; cars still parented to something are left
			// alone.
			if (obj.transform.parent == null)
			{
				Destroy(obj);
			}
		}

		PlayerPrefs.SetInt("FirstRoad", 0);

		setGameState(eGameState.begin);

		// While the tutorial sprite is active, Update holds back the countdown, so play cannot
		// start until it is hidden.
		if (!Configuration.Instance.getTutorialShowed() && !_tutorialSprite.activeSelf)
		{
			_tutorialSprite.SetActive(true);
		}

		// In debug mode the timer starts at zero and counts up instead of down.
		if (!_modoDebug)
		{
			_timer = InitialTime;
		}
		else
		{
			_timer = 0;
		}
		_checkPointCount = 0;
		// Achievement counter for this session; setRevive does not reset it, so checkpoints before
		// and after a revive add up.
		_CheckpointInThisGame = 0;
		_score = 0;
		_healt = MaxHealth;
		_Nitrolevel = 0.0f;
		_playerWinRace = false;
		_cantOverTakes = 0;
		_totalHighSpeedTime = 0;
		_maxHighSpeedTime = 0;
		_lastHighSpeedTime = 0;
		_clearLastHighSpeedTime = false;
		_distance = 0;
		_oppositeDistance = 0;

		_countDownTime = 0;
		_countDownCount = 0;


		GameObject[] frontLimits = GameObject.FindGameObjectsWithTag("frontLimit");
		foreach (GameObject obj in frontLimits)
		{
			// Destroy takes effect only at the end of the frame, so the tag is cleared first to
			// keep crearRoad, later in this same call, from finding these old limits.
			obj.gameObject.tag = "Untagged";
			Destroy(obj);
		}
		//Se elige la secuencia de carreteras
		Secuencia = 7;
		if (Secuencia == 7)
		{
			_roadCount = 1;
			_maxRoadCount = 10;
			_roadType = eRoadType.RoadNewField;
		}

		PlayerCarType = Configuration.Instance.getPlayerCarType();
		PlayerConductorType = Configuration.Instance.getPlayerConductorType();
		GameMode = Configuration.Instance.getGameMode();
		// The player must exist before the spawner is placed 10 units ahead of it on z.
		crearPlayerCar(false);

		crearRoad();

		GameObject.Find("IACarSpawner").transform.position = new Vector3(10, 0, getPlayerCar().transform.position.z + 10);
		if (GameObject.Find("IACarSpawner"))
		{
			GameObject.Find("IACarSpawner").GetComponent<IACarSpawner>().resetDistanceBlock();
		}

		if (GameMode == eGameMode.Race)
		{
			crearIACarRace();
		}
		else if (GameMode == eGameMode.RaceT)
		{
			crearIACarRaceT();
		}

		// The pool is reset only after old traffic and road are gone and the new player and road
		// exist.
		_iaCarsPool.init();

		_maxPosOppositeDistance = AnchoRoad * 0.4f;
		_hud = (HUD)GameObject.FindWithTag("HUD").GetComponent(typeof(HUD));

		// Checkpoint is centred on the road width; Race and RaceT put it at z 3000, and the other
		// modes put it at z 2000.
		if (GameMode == eGameMode.Race)
		{
			setCheckPointPosition(3000);
			_checkpoint.transform.position = new Vector3(AnchoRoad * 0.5f, 0, getCheckPointPosition());
		}
		else if (GameMode == eGameMode.RaceT)
		{
			_checkpoint.transform.position = new Vector3(AnchoRoad * 0.5f, 0, 3000);
		}
		else
		{
			_checkpoint.transform.position = new Vector3(AnchoRoad * 0.5f, 0, 2000);
		}

		// Undoes the per-checkpoint growth from the previous run.
		CheckpointInitialMultiplicator = backUpInitialMul;
		GameObject.Find("IACarSpawner").GetComponent<IACarSpawner>().resetDifficultyLevel();
		GameObject.Find("Daylight").GetComponent<LightTunnel>().setInTunnelLight(false);
		GameObject.Find("Main Camera").GetComponent<CameraController>().init();

		// Notifies components on this same GameObject; a missing receiver is not an error.
		SendMessage("OnGameInitialized", this, SendMessageOptions.DontRequireReceiver);
		showHiScore = true;
	}

	// IA Conductor y carro Race
	private void crearIACarRace()
	{
		//Crear la IACar
		Destroy(GameObject.FindWithTag("IACarRace"));

		// x is the centre of lane index 1: with a road width of 20 and 4 lanes, 20/4*1 + 20/4/2 =
		// 7.5, while the player starts in lane 2 at 12.5.
		iacar = (GameObject)Instantiate(_PrefabsList.getPlayerCar(PlayerCarType), new Vector3(AnchoRoad / CantidadCarriles * 1 + AnchoRoad / CantidadCarriles / 2, 0.1f, 50), new Quaternion(0, 0, 0, 0));
		iacar.tag = "IACarRace";
		iacar.name = "IACarRace";
		setIAWinner(iacar.GetComponent<CarController>());

		//Crear el Conductor de la IACar
		int IAConductorTypeNum;
		// Random.Range on ints excludes the upper bound, so this picks any index of the enum; the
		// cast assumes its values run from 0 to count − 1.
		IAConductorTypeNum = Random.Range(0, System.Enum.GetNames(typeof(ePlayerConductorType)).Length);
		ePlayerConductorType IAConductorType = (ePlayerConductorType)IAConductorTypeNum;
		GameObject IAConductors = _PrefabsList.getPlayerConductor(IAConductorType);
		// The spawn point does not matter, because the rider is moved onto the rival vehicle a few
		// lines below.
		_IACarConductor = (GameObject)Instantiate(IAConductors, new Vector3(AnchoRoad / CantidadCarriles * 2 + AnchoRoad / CantidadCarriles / 2, 0.1f, 50), new Quaternion(0, 0, 0, 0));

		//Uno los objetos
		_IACarConductor.GetComponent<AnimatorToRagdoll>().setSitDown(PlayerCarType);
		// The same 180-degree turn is given to the player's rider, so both face the same way on
		// their vehicles.
		_IACarConductor.transform.Rotate(Vector3.up * 180);
		_IACarConductor.transform.position = iacar.transform.position;
		_IACarConductor.transform.parent = iacar.transform;

	}

	// IA Conductor y carro Race
	private void crearIACarRaceT()
	{
		//Crear la IACar
		Destroy(GameObject.FindWithTag("IACarRace"));
		// Tracks the prefab picked below, so the rider's seated pose matches the rival vehicle and
		// not the player's.
		ePlayerCarType IACarPlayerCarType = ePlayerCarType.MotoHarley;

		// The tournament level picks the rival: 1–2 MotoHarley, 3–4 MotoLotus, 5–8 MotoDucati900,
		// 9–12 MotoDucati1199, 13–16 MotoDucati, 17–20 MotoChopper, and 21–24 or any other value
		// MotoBrough.
		switch (Configuration.Instance.getLevelTournament())
		{
			case 1:
			case 2:
				iacar = (GameObject)Instantiate(_PrefabsList.getPlayerCar(ePlayerCarType.MotoHarley), new Vector3(AnchoRoad / CantidadCarriles * 1 + AnchoRoad / CantidadCarriles / 2, 0.1f, 50), new Quaternion(0, 0, 0, 0));
				IACarPlayerCarType = ePlayerCarType.MotoHarley;
				break;
			case 3:
			case 4:
				iacar = (GameObject)Instantiate(_PrefabsList.getPlayerCar(ePlayerCarType.MotoLotus), new Vector3(AnchoRoad / CantidadCarriles * 1 + AnchoRoad / CantidadCarriles / 2, 0.1f, 50), new Quaternion(0, 0, 0, 0));
				IACarPlayerCarType = ePlayerCarType.MotoLotus;
				break;
			case 5:
			case 6:
			case 7:
			case 8:
				iacar = (GameObject)Instantiate(_PrefabsList.getPlayerCar(ePlayerCarType.MotoDucati900), new Vector3(AnchoRoad / CantidadCarriles * 1 + AnchoRoad / CantidadCarriles / 2, 0.1f, 50), new Quaternion(0, 0, 0, 0));
				IACarPlayerCarType = ePlayerCarType.MotoDucati900;
				break;
			case 9:
			case 10:
			case 11:
			case 12:
				iacar = (GameObject)Instantiate(_PrefabsList.getPlayerCar(ePlayerCarType.MotoDucati1199), new Vector3(AnchoRoad / CantidadCarriles * 1 + AnchoRoad / CantidadCarriles / 2, 0.1f, 50), new Quaternion(0, 0, 0, 0));
				IACarPlayerCarType = ePlayerCarType.MotoDucati1199;
				break;
			case 13:
			case 14:
			case 15:
			case 16:
				iacar = (GameObject)Instantiate(_PrefabsList.getPlayerCar(ePlayerCarType.MotoDucati), new Vector3(AnchoRoad / CantidadCarriles * 1 + AnchoRoad / CantidadCarriles / 2, 0.1f, 50), new Quaternion(0, 0, 0, 0));
				IACarPlayerCarType = ePlayerCarType.MotoDucati;
				break;
			case 17:
			case 18:
			case 19:
			case 20:
				iacar = (GameObject)Instantiate(_PrefabsList.getPlayerCar(ePlayerCarType.MotoChopper), new Vector3(AnchoRoad / CantidadCarriles * 1 + AnchoRoad / CantidadCarriles / 2, 0.1f, 50), new Quaternion(0, 0, 0, 0));
				IACarPlayerCarType = ePlayerCarType.MotoChopper;
				break;
			case 21:
			case 22:
			case 23:
			case 24:
				iacar = (GameObject)Instantiate(_PrefabsList.getPlayerCar(ePlayerCarType.MotoBrough), new Vector3(AnchoRoad / CantidadCarriles * 1 + AnchoRoad / CantidadCarriles / 2, 0.1f, 50), new Quaternion(0, 0, 0, 0));
				IACarPlayerCarType = ePlayerCarType.MotoBrough;
				break;
			default:
				iacar = (GameObject)Instantiate(_PrefabsList.getPlayerCar(ePlayerCarType.MotoBrough), new Vector3(AnchoRoad / CantidadCarriles * 1 + AnchoRoad / CantidadCarriles / 2, 0.1f, 50), new Quaternion(0, 0, 0, 0));
				IACarPlayerCarType = ePlayerCarType.MotoBrough;
				break;
		}


		iacar.tag = "IACarRace";
		iacar.name = "IACarRace";

		//Crear el Conductor de la IACar
   		int IAConductorTypeNum;
   		IAConductorTypeNum = Random.Range(0,System.Enum.GetNames(typeof(ePlayerConductorType)).Length);
   		ePlayerConductorType IAConductorType = (ePlayerConductorType)IAConductorTypeNum;
   		GameObject IAConductors = _PrefabsList.getPlayerConductor(IAConductorType);
   		_IACarConductor = (GameObject)Instantiate (IAConductors, new Vector3(AnchoRoad/CantidadCarriles*2 + AnchoRoad/CantidadCarriles/2,0.1f,50), new Quaternion(0,0,0,0));

		// Forces unit scale on the new rider before it is parented to the vehicle.
		_IACarConductor.transform.localScale = new Vector3(1, 1, 1);

		//Uno los objetos
		_IACarConductor.GetComponent<AnimatorToRagdoll>().setSitDown(IACarPlayerCarType);
		_IACarConductor.transform.Rotate(Vector3.up * 180);
		_IACarConductor.transform.position = iacar.transform.position;
		_IACarConductor.transform.parent = iacar.transform;
	}

	private void crearPlayerCar(bool revive)
	{
		// Clears the previous player vehicle and rider before any new ones are made, so only one
		// pair exists.
		Destroy(_playerCar);
		Destroy(_playerConductor);
		viendoVideo = false;

		GameObject[] conductores = GameObject.FindGameObjectsWithTag("Conductor");
		foreach (GameObject conductor in conductores)
		{
			Destroy(conductor);
		}

		GameObject playerCar = _PrefabsList.getPlayerCar(PlayerCarType);
		GameObject playerCarInstantiate;
		GameObject playerConductor = _PrefabsList.getPlayerConductor(PlayerConductorType);
		GameObject playerConductorInstantiate;
		// In Race and RaceT the player starts at rest in lane 2 at z 50; other modes start centred
		// on the road with a forward velocity of 10.
		if (GameMode == eGameMode.Race)
		{
			playerCarInstantiate = (GameObject)Instantiate(playerCar, new Vector3(AnchoRoad / CantidadCarriles * 2 + AnchoRoad / CantidadCarriles / 2, 0.1f, 50), new Quaternion(0, 0, 0, 0));
			playerCarInstantiate.rigidbody.velocity = new Vector3(0, 0, 0);
			playerConductorInstantiate = (GameObject)Instantiate(playerConductor, new Vector3(AnchoRoad / CantidadCarriles * 2 + AnchoRoad / CantidadCarriles / 2, 0.1f, 50), new Quaternion(0, 0, 0, 0));
		}
		else if (GameMode == eGameMode.RaceT)
		{
			playerCarInstantiate = (GameObject)Instantiate(playerCar, new Vector3(AnchoRoad / CantidadCarriles * 2 + AnchoRoad / CantidadCarriles / 2, 0.1f, 50), new Quaternion(0, 0, 0, 0));
			playerCarInstantiate.rigidbody.velocity = new Vector3(0, 0, 0);
			playerConductorInstantiate = (GameObject)Instantiate(playerConductor, new Vector3(AnchoRoad / CantidadCarriles * 2 + AnchoRoad / CantidadCarriles / 2, 0.1f, 50), new Quaternion(0, 0, 0, 0));
		}
		else
		{
			// On revive the vehicle keeps the z stored by setGameState(revive), so the run goes on
			// from where it stopped; the rider is spawned at z 50 but is moved onto the vehicle
			// below.
			if (revive)
			{
				playerCarInstantiate = (GameObject)Instantiate(playerCar, new Vector3(AnchoRoad * 0.5f, 0, revivePosition.z), new Quaternion(0, 0, 0, 0));
			}
			else
			{
				playerCarInstantiate = (GameObject)Instantiate(playerCar, new Vector3(AnchoRoad * 0.5f, 0, 50), new Quaternion(0, 0, 0, 0));
			}
			playerCarInstantiate.rigidbody.velocity = new Vector3(0, 0, 10);
			playerConductorInstantiate = (GameObject)Instantiate(playerConductor, new Vector3(AnchoRoad * 0.5f, 0, 50), new Quaternion(0, 0, 0, 0));
		}

		_playerCar = playerCarInstantiate;
		// The listener is turned on for the new player vehicle, so the sound follows it.
		_playerCar.GetComponent<AudioListener>().enabled = true;

		_playerConductor = playerConductorInstantiate;
		_playerConductor.transform.position = _playerCar.transform.position;
		_playerConductor.transform.Rotate(Vector3.up * 180);
		_playerConductor.transform.parent = _playerCar.transform;

		GameObject mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
		mainCamera.GetComponent<CameraController>().setPlayerCar(_playerCar.transform);

		CarController playerCarController = _playerCar.GetComponent<CarController>();
		// Stores the controller that UpdateInGamePlayerCarData reads speed and distance from.
		setPlayerWinner(playerCarController);
	}

	private void crearRoad()
	{
		//Destruyo todos los roads anteriores
		Destroy(GameObject.Find("Roads"));
		if (GameObject.Find("FrontLimit"))
		{
			// The old limit is renamed so the Find calls below return the one inside the freshly
			// spawned road.
			GameObject.Find("FrontLimit").transform.name = "caca";
		}

		// Lays four road pieces under a new Roads object; the first starts at z 0, and each later
		// piece starts at the highest z of any object tagged frontLimit.
		GameObject roads = new GameObject();
		roads.name = "Roads";
		GameObject road = (GameObject)Instantiate(_PrefabsList.getRandomRoad(_roadType), new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0));
		Transform frontLimit = GameObject.Find("FrontLimit").transform;
		road.transform.parent = roads.transform;
		road = (GameObject)Instantiate(_PrefabsList.getRandomRoad(_roadType), new Vector3(0, 0, frontLimit.transform.position.z), new Quaternion(0, 0, 0, 0));
		road.transform.parent = roads.transform;
		frontLimit = GameObject.Find("FrontLimit").transform;
		// Picks the furthest limit so a new piece is not placed over one already laid.
		GameObject[] frontLimits = GameObject.FindGameObjectsWithTag("frontLimit");
		foreach (GameObject obj in frontLimits)
		{
			if (obj.transform.position.z > frontLimit.position.z)
			{
				frontLimit = obj.transform;
			}
		}
		road = (GameObject)Instantiate(_PrefabsList.getRandomRoad(_roadType), new Vector3(0, 0, frontLimit.transform.position.z), new Quaternion(0, 0, 0, 0));
		road.transform.parent = roads.transform;
		frontLimit = GameObject.Find("FrontLimit").transform;
		frontLimits = GameObject.FindGameObjectsWithTag("frontLimit");
		foreach (GameObject obj in frontLimits)
		{
			if (obj.transform.position.z > frontLimit.position.z)
			{
				frontLimit = obj.transform;
			}
		}
		road = (GameObject)Instantiate(_PrefabsList.getRandomRoad(_roadType), new Vector3(0, 0, frontLimit.transform.position.z), new Quaternion(0, 0, 0, 0));
		road.transform.parent = roads.transform;
		frontLimit = GameObject.Find("FrontLimit").transform;
		frontLimits = GameObject.FindGameObjectsWithTag("frontLimit");
		foreach (GameObject obj in frontLimits)
		{
			if (obj.transform.position.z > frontLimit.position.z)
			{
				frontLimit = obj.transform;
			}
		}
		road = (GameObject)Instantiate(_PrefabsList.getRandomRoad(_roadType), new Vector3(0, 0, frontLimit.transform.position.z), new Quaternion(0, 0, 0, 0));
		road.transform.parent = roads.transform;
	}

	public int GetSecuencia()
	{
		return this.Secuencia;
	}

	void UpdateInGamePlayerCarData()
	{

		// Nothing is counted until a player controller has been stored by crearPlayerCar.
		if (getPlayerWinner() != null)
		{
			addDistance(getPlayerWinner().speedometer.Distance);
			if (getPlayerWinner().speedometer.KPH > MinVelocityHighSpeed)
			{
				// A new fast run starts from zero only after a slow frame has set the clear flag;
				// for example, 3 s fast, then slow, then 2 s fast leaves the run at 2 and the
				// maximum at 3.
				if (_clearLastHighSpeedTime)
				{
					_lastHighSpeedTime = 0;
					_clearLastHighSpeedTime = false;
				}
				addHighSpeedTime(Time.deltaTime);
				if (_lastHighSpeedTime > _maxHighSpeedTime)
				{
					_maxHighSpeedTime = _lastHighSpeedTime;
				}
			}
			else
			{
				_clearLastHighSpeedTime = true;
			}

			if (GameMode == eGameMode.TwoWay)
			{
				// TwoWay only: opposite-lane distance counts while the vehicle's x is below the
				// 40% limit and its speed is above MinVelocityOppositeDistance.
				if (_playerCar.transform.position.x < _maxPosOppositeDistance && getPlayerWinner().speedometer.KPH > MinVelocityOppositeDistance)
				{
					addOppositeDistance(getPlayerWinner().speedometer.Distance);
				}
			}

		}
	}

	public void SavePlayerGameInfo()
	{
		// Coins are floor(score × multiplier × day coefficient); for example, a score of 12345 ×
		// 1.5 × 0.1 = 1851.75 gives 1851.
		Market.Store.Instance.Give(Market.Store.Instance.FindCoin(), Mathf.Floor(this.getScore() * CheckpointInitialMultiplicator * this.getCoeficienteMoney()));
		Market.Store.Instance.Save();

		GameObject leaderBoardGO = GameObject.Find("LeaderBoard");
		// Leaderboard reports are skipped when no LeaderBoard object is in the scene, but coins
		// are still given and saved.
		if (leaderBoardGO != null)
		{
			leaderBoardGO.GetComponent<LeaderBoard>().reportScore(this.getScore() * CheckpointInitialMultiplicator);
			leaderBoardGO.GetComponent<LeaderBoard>().reportMaxHighSpeedTime(_maxHighSpeedTime);
			leaderBoardGO.GetComponent<LeaderBoard>().reportDistance(_distance);
			leaderBoardGO.GetComponent<LeaderBoard>().reportOppositeDistance(_oppositeDistance);
		}
	}

	private void updateCountDown()
	{
		// Checked before this frame's time is added, so a step is shown one frame after the
		// threshold is passed; each step resets the time.
		if (_countDownTime > 0.000005f)
		{
			_countDownTime = 0;
			_countDownCount++;
			GameObject.Find("CountDown").GetComponent<CountDown>().setCount(_countDownCount);
		}

		if (_countDownCount == 0)
		{
			GameObject.Find("CountDown").GetComponent<CountDown>().setCount(0);
		}

		// After four steps the state moves to play and the counters are zeroed for the next
		// countdown.
		if (_countDownCount == 4)
		{
			setGameState(eGameState.play);
			_countDownCount = 0;
			_countDownTime = 0;
		}

		// Time builds up only on frames whose deltaTime is below 0.0001.
		if (Time.deltaTime < 0.0001f)
		{
			_countDownTime += Time.deltaTime;
		}
	}

	void Update()
	{
		// Reapplied every frame for the player's vehicle type.
		_playerConductor.GetComponent<AnimatorToRagdoll>().setSitDown(PlayerCarType);

		//pregunto por el gamestate
		if (getGameState() == eGameState.play)
		{
			UpdateInGamePlayerCarData();
			if (!GameObject.Find("SoundController").GetComponent<SoundController>().isPlaySound())
			{
				GameObject.Find("SoundController").GetComponent<SoundController>().playAllSound();
			}

			// Only the non-race modes use the timer; in debug mode it counts up, and otherwise it
			// counts down and is clamped at 0 so the exact-zero test below can match.
			if (GameMode != eGameMode.Race && GameMode != eGameMode.RaceT && getGameState() == eGameState.play)
			{
				if (!_modoDebug)
				{
					_timer -= Time.deltaTime;
				}
				else
				{
					_timer += Time.deltaTime;
				}


				if (_timer < 0) _timer = 0;
			}
			else
			{
				// In Race and RaceT the first checkpoint ends the game; addcheckPoint has already
				// decided the winner by then.
				if (_checkPointCount > 0)
				{
					setGameState(eGameState.end);
				}
			}

			if (!_modoDebug)
			{
				// Health or time at zero ends a Race, but in all other modes, RaceT included, it
				// asks for revive, which setGameState may turn into end.
				if (_healt == 0 || _timer == 0)
				{
					if (getGameMode() == eGameMode.Race)
					{
						setGameState(eGameState.end);
					}
					else
					{
						setGameState(eGameState.revive);
					}
				}
			}
		}
		else
		{
			if (getGameState() == eGameState.begin)
			{
				// Sounds are stopped during the countdown and restarted by the play branch.
				if (GameObject.Find("SoundController").GetComponent<SoundController>().isPlaySound())
				{
					GameObject.Find("SoundController").GetComponent<SoundController>().stopAllSound();
				}
				if (!_tutorialSprite.activeSelf) updateCountDown();
			}
		}
	}


	public bool GetShowingTutorial()
	{
		return _tutorialSprite.activeSelf;
	}

	public GameObject getPlayerCar()
	{
		return _playerCar;
	}

	public GameObject getIACar()
	{
		return _iaCarsPool.getIACar();
	}

	public void instantiateIACars(int pCant)
	{
		// Replaces the pool with a new one sized pCant; it is not initialised here.
		_iaCarsPool = new IACarsPool(pCant);
	}

	public int getIACarsActive()
	{
		return _iaCarsPool.cantIACarActive();
	}

	public int getRoadCount()
	{
		return (_roadCount);
	}

	public void setRoadCount(int pCount)
	{
		_roadCount = pCount;
	}

	public int getMaxRoadCount()
	{
		return (_maxRoadCount);
	}

	public void setMaxRoadCount(int pCount)
	{
		_maxRoadCount = pCount;
	}

	public void setRoadType(eRoadType pType)
	{
		_roadType = pType;
	}

	public eRoadType getRoadType()
	{
		return _roadType;
	}

	public float getHealth()
	{
		return (_healt);
	}


	public void reduceHealth(float pValue)
	{
		// Damage is scaled by 0.1, and anything under 1 snaps to 0 so Update's exact-zero test
		// triggers; for example, 1.5 − 10×0.1 = 0.5 becomes 0.
		_healt -= pValue * 0.1f;
		if (_healt < 1) _healt = 0;
	}

	public float getNitro()
	{
		return (_Nitrolevel);
	}

	public void setNitro(float val)
	{
		// Adds to the level with a cap of 100; there is no lower bound, so a negative val can take
		// it below 0.
		_Nitrolevel += val;
		if (_Nitrolevel >= 100)
			_Nitrolevel = 100;
	}

	private int _CheckpointInThisGame = 0;

	public void IncCheckpointInThisGame()
	{
		_CheckpointInThisGame++;

		// Unlocks one achievement for each of the first five checkpoints of the session; later
		// ones unlock nothing here.
		if (_CheckpointInThisGame == 1)
		{
			SimpleGooglePlayGames.instance.UnlockAchievement("ACHIEVEMENT_ID_CHECKPOINT_X1");
		}
		else if (_CheckpointInThisGame == 2)
		{
			SimpleGooglePlayGames.instance.UnlockAchievement("ACHIEVEMENT_ID_CHECKPOINT_X2");
		}
		else if (_CheckpointInThisGame == 3)
		{
			SimpleGooglePlayGames.instance.UnlockAchievement("ACHIEVEMENT_ID_CHECKPOINT_X3");
		}
		else if (_CheckpointInThisGame == 4)
		{
			SimpleGooglePlayGames.instance.UnlockAchievement("ACHIEVEMENT_ID_CHECKPOINT_X4");
		}
		else if (_CheckpointInThisGame == 5)
		{
			SimpleGooglePlayGames.instance.UnlockAchievement("ACHIEVEMENT_ID_CHECKPOINT_X5");
		}
	}

	public void addcheckPoint()
	{
		// Checkpoints count only during play.
		if (gameState.getGameState() == eGameState.play)
		{
			this.audio.PlayOneShot(checkpointSound);
			_checkPointCount++;

			SimpleGooglePlayGames.instance.IncrementAchievement("ACHIEVEMENT_ID_CHECKPOINTS", 1);

			if (GameMode == eGameMode.Race)
			{

				// The player wins only if ahead of the rival on z when reaching the checkpoint,
				// and _playerWinRace keeps the bonus to one award.
				if (_playerCar.transform.position.z > GameObject.FindWithTag("IACarRace").transform.position.z && !_playerWinRace)
				{
					_playerWinRace = true;



					float multiplicador = 0f;
					switch (PlayerCarType)
					{
						case ePlayerCarType.MotoDucati: multiplicador = 1.2f; break;
						case ePlayerCarType.MotoDucati1199: multiplicador = 1.5f; break;
						case ePlayerCarType.MotoChopper: multiplicador = 1.4f; break;
						case ePlayerCarType.MotoBrough: multiplicador = 1.3f; break;
						case ePlayerCarType.MotoDucati900: multiplicador = 1f; break;
						case ePlayerCarType.MotoLotus: multiplicador = 1.6f; break;
						case ePlayerCarType.MotoHarley: multiplicador = 1.1f; break;
						case ePlayerCarType.MaxCars: multiplicador = 1f; break;
						default: break;
					}


					// The bonus is a base set by difficulty times the multiplier for the vehicle
					// type; for example, Hard with MotoDucati gives 50000 × 1.2 = 60000.
					switch (Configuration.Instance.getRaceModeDifficult())
					{
						case eIALevel.Basic: _score += 10000.0f * multiplicador; break;
						case eIALevel.Medium: _score += 20000.0f * multiplicador; break;
						case eIALevel.Hard: _score += 50000.0f * multiplicador; break;
						case eIALevel.Extreme: _score += 100000.0f * multiplicador; break;
						default: break;
					}
				}
			}
			else if (GameMode == eGameMode.RaceT)
			{
				if (_playerCar.transform.position.z > GameObject.FindWithTag("IACarRace").transform.position.z && !_playerWinRace)
				{
					_playerWinRace = true;
					// Called once per win because of the _playerWinRace guard.
					Configuration.Instance.setNextLevelTournament();

					float multiplicador = 0f;
					switch (PlayerCarType)
					{
						case ePlayerCarType.MotoDucati: break;
						case ePlayerCarType.MotoDucati1199: break;
						case ePlayerCarType.MotoChopper: break;
						case ePlayerCarType.MotoBrough: break;
						case ePlayerCarType.MotoDucati900: break;
						case ePlayerCarType.MotoLotus: break;
						case ePlayerCarType.MotoHarley: break;
						case ePlayerCarType.MaxCars: break;
						default: break;
					}

					switch (Configuration.Instance.getRaceModeDifficult())
					{
						case eIALevel.Basic: _score += 10000.0f * multiplicador; break;
						case eIALevel.Medium: _score += 20000.0f * multiplicador; break;
						case eIALevel.Hard: _score += 50000.0f * multiplicador; break;
						case eIALevel.Extreme: _score += 100000.0f * multiplicador; break;
						default: break;
					}
				}
			}
			else
			{
				// Non-race checkpoints raise the multiplier used in SavePlayerGameInfo instead of
				// adding score directly.
				CheckpointInitialMultiplicator += CheckpointStepMultiplicator;
				GameObject.Find("Labels").GetComponent<LabelsHud>().enableCheckPointNotice();
			}
		}
	}

	public int getCheckPointCount()
	{
		return (_checkPointCount);
	}

	public bool getPlayerWinRace()
	{
		return (_playerWinRace);
	}

	public void addTime()
	{
		// Time bonuses are ignored outside play.
		if (gameState.getGameState() == eGameState.play)
			_timer += CheckpointTime;
	}

	public float getTimer()
	{
		return (_timer);
	}

	private void addDistance(float pDistance)
	{
		_distance += pDistance;
		_score += ScoreDistance * pDistance;
	}

	private void addDistanceIA(float pDistance)
	{
		_distanceIA += pDistance;
	}

	private void addOppositeDistance(float pDistance)
	{
		_oppositeDistance += pDistance;
		_score += ScoreOppositeDistance * pDistance;
	}

	private void addHighSpeedTime(float dt)
	{
		_lastHighSpeedTime += dt;
		_totalHighSpeedTime += dt;
		_score += ScoreHighSpeedTime * dt;
	}

	public void addOvertake()
	{
		_cantOverTakes++;
		_score += ScoreOverTake;
		setNitro(5.0f);
	}

	public float getScore()
	{
		return (_score);
	}

	public int getOverTakes()
	{
		return (_cantOverTakes);
	}

	public float getTotalHighSpeedTime()
	{
		return _totalHighSpeedTime;
	}

	public float getLastHighSpeedTime()
	{
		return _lastHighSpeedTime;
	}

	public float getDistance()
	{
		return _distance;
	}

	public float getRaceDistance()
	{
		// Checkpoint z minus the distance covered so far.
		return _checkpoint.transform.position.z - _distance;
	}

	public float getOppositeDistance()
	{
		return _oppositeDistance;
	}

	public int getMinVelocityOverTake()
	{
		return MinVelocityOverTake;
	}

	public float getCoeficienteMoney()
	{
		// Always returns the day coefficient.
		return CoeficienteMoneyDay;
	}

	public float getCheckPointDistance()
	{
		return _checkpoint.transform.position.z;
	}

	public float getIACarDistance()
	{
		// Positive when the rival is ahead; needs an object tagged IACarRace, because FindWithTag
		// returns null when none exists.
		return GameObject.FindWithTag("IACarRace").transform.position.z - _playerCar.transform.position.z;
	}

	public float getIACarPositionX()
	{
		// The rival's x shifted by a fixed 8 units.
		return GameObject.FindWithTag("IACarRace").transform.position.x - 8f;
	}

	public eGameMode getGameMode()
	{
		return GameMode;
	}

	public bool GetModoDebug()
	{
		return _modoDebug;
	}

	public void setCrashGlass(bool val)
	{
		_hud.setCrashGlass(true);
	}

	// GameState

	public void setGameState(eGameState pState)
	{

		eGameState lastGameState = gameState.getGameState();
		Debug.Log("pState: " + pState);
		// Only on entering revive from another state, with the timer at zero, does the engine stop
		// and the time-up label show.
		if (pState == eGameState.revive && lastGameState != eGameState.revive)
		{
			if (_timer == 0)
			{
				_playerCar.GetComponent<CarController>().StopEngine();
				GameObject.Find("Labels").GetComponent<LabelsHud>().showTimeup();
			}
		}
		if (pState == eGameState.revive)
		{
			// The position is stored before the possible switch to end, so setRevive always finds
			// the last place the vehicle stood.
			setRevivePosition(getPlayerCar().transform.position);
			// Revive is offered only if a rewarded ad can be shown or the coin stock is at least
			// 10000; otherwise the game ends.
			if (!BxLib.Ads.BxAds.instance.IsRewardedAdAvailableToShow() && Market.Store.Instance.FindCoin().Stock < 10000f)
			{
				pState = eGameState.end;
			}
		}

		gameState.setGameState(pState, true);
		if (pState == eGameState.play)
		{
			this.audio.Play();
		}
	}

	public void setSimpleGameState(eGameState pState)
	{
		// Same state store as setGameState, but with false in place of true and none of its
		// revive, time-up or audio side effects.
		gameState.setGameState(pState, false);
	}

	private void createTimeUpPopup()
	{
	}

	public eGameState getGameState()
	{
		return (gameState.getGameState());
	}

	Vector3 revivePosition;
	public void setRevivePosition(Vector3 pos) {
		revivePosition = pos;
	}

	public void setRevive()
	{
		// Race restarts from scratch through init; other modes keep the score, stats and
		// multiplier and rebuild only the player and traffic.
		if (GameMode == eGameMode.Race)
		{
			init();
		}
		else
		{
			GameObject[] iaCarBlocks = GameObject.FindGameObjectsWithTag("IACarBlock");
			foreach (GameObject obj in iaCarBlocks)
			{
				GameObject.Find("IACarSpawner").transform.parent = null;
				// The spawner is moved 10 units ahead of the current player before its block is
				// destroyed.
				GameObject.Find("IACarSpawner").transform.position = new Vector3(10, 0, getPlayerCar().transform.position.z + 10);
				Destroy(obj);
			}

			GameObject[] goIAcars = GameObject.FindGameObjectsWithTag("IACar");
			foreach (GameObject obj in goIAcars)
			{
				if (obj.transform.parent == null)
				{
					Destroy(obj);
				}
				// Destroy is deferred to the end of the frame, so every car, including the ones
				// just marked, is still moved to the origin.
				obj.transform.position = Vector3.zero;
			}
			crearPlayerCar(true);

			// The timer is raised to at least InitialTime, and any larger time left is kept.
			if (_timer <= InitialTime)
			{
				_timer = InitialTime;
			}
			_iaCarsPool.init();
			_healt = MaxHealth;
			GameObject.Find("Main Camera").GetComponent<CameraController>().init();
			GameObject.Find("IACarSpawner").GetComponent<IACarSpawner>().resetDifficultyLevel();
			// Back to begin, so the countdown runs again before play resumes.
			setGameState(eGameState.begin);
		}
	}

	public void playHornSound()
	{
		this.audio.PlayOneShot(_hornSound);
	}

	public void playCrashSound()
	{
		// Random.Range on ints excludes the upper bound, so any clip can be chosen; the array must
		// hold at least one.
		int randomNum = Random.Range(0, _crashSounds.Length);
		this.audio.PlayOneShot(_crashSounds[randomNum]);
	}

	public void playSkidSound()
	{
		this.audio.PlayOneShot(_skidSound);
	}

	public void playBackfireSound()
	{
		this.audio.PlayOneShot(_backfireSound);
	}

	public void playBackNitroSound()
	{

		AudioSourceNitro.audio.volume = 0.75f;
		AudioSourceNitro.audio.Play();
	}

	public void StopBackNitroSound()
	{
		// Fades by deltaTime per call, so called every frame from 0.75 it goes quiet after about
		// 0.75 s.
		if (AudioSourceNitro.audio.volume > 0)
			AudioSourceNitro.audio.volume -= Time.deltaTime;
	}

	public void setMusic(bool pInGame)
	{
		if (pInGame)
		{
			GameObject.Find("MusicSource").GetComponent<MusicController>().setInGameMusic();
		}
		else
		{
			GameObject.Find("MusicSource").GetComponent<MusicController>().setMenuMusic();
		}
	}

	void OnApplicationPause(bool pauseStatus)
	{
		// Pauses only when the app goes to the background, no video flag is set and the game is in
		// play or begin.
		if (pauseStatus && !viendoVideo)
		{
			if (this.getGameState() == eGameState.play || this.getGameState() == eGameState.begin)
			{
				this.setGameState(eGameState.pause);
			}

		}
	}

	public void setVioVideo(bool val)
	{
		this.viendoVideo = val;
	}
}
