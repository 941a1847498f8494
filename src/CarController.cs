/*
 * Drives one car on a straight multi-lane road, either the player's car (tag "PlayerCar") or a
 * rival (tag "IACarRace"), by turning the values in an Inputer into rigidbody velocity and wheel
 * torque. Start creates the Speedometer and Inputer, finds prefabs and camera, and calls
 * loadUpgrades, which sets the upgrade levels of the nested Engine, BreakSystem and Handling and
 * the rival's difficulty; Update needs all of these. Each frame Update lets a rival fill its
 * Inputer, measures speed, derives engine RPM and shifts gears. It then sets lateral and forward
 * velocity, drives the wheels and clamps position and rotation to the road. OnCollisionEnter
 * handles crashes with traffic, blocks and rivals: health loss, sparks, sound and, for the player,
 * throwing the rider as a ragdoll.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class CarController : MonoBehaviour {

    /// <summary>
    /// Pairs a visual wheel transform with its WheelCollider; WheelActions reads and updates the
    /// per-wheel timers and angles kept here.
    /// </summary>
    [Serializable]
	public class Wheel {
		public Transform transform;
		public WheelCollider collider;
		/// <summary>
		/// Accumulated spin in degrees: WheelActions adds collider rpm × 6 per second (360 degrees
		/// / 60 s), so 100 rpm adds 600 degrees each second.
		/// </summary>
		public float rotationValue;
		/// <summary>
		/// Seconds of hard braking above 75 KPH; WheelActions shows the skidmark between 0.1 and
		/// 0.3 s and halves this value every frame once braking stops.
		/// </summary>
		public float skidmarkTime;
		public ParticleSystem psSmoke;
		/// <summary>
		/// Front wheels get steering yaw and never motor torque; rear wheels get the torque and the
		/// rear collider's rpm feeds the engine RPM.
		/// </summary>
		public bool isFront;

        /// <summary>
        /// WheelActions skips the whole skidmark step while this is null.
        /// </summary>
        private GameObject _skidmark;

        public GameObject getSkidmark()
        {
            return _skidmark;
        }

        public void setSkidmark ()
        {
        }
	}

	/// <summary>
	/// Engine state: gear table, current gear and RPM, plus a base force and base max RPM that both
	/// grow with the upgrade level through the car type's upgrade coefficient.
	/// </summary>
	[Serializable]
	public class Engine {
		/// <summary>
		/// CalcEngineRPM multiplies the rear wheel rpm by half the entry at the current gear, and
		/// ShiftGears scans this array for a gear whose RPM lands between minRPM and maxRPM.
		/// </summary>
		public float[] gearRatios;
		/// <summary>
		/// Index into gearRatios; it must stay inside the array because CalcEngineRPM indexes it
		/// directly.
		/// </summary>
		public int currentGear;
        /// <summary>
        /// Unscaled torque; read through force, which applies the upgrade scaling.
        /// </summary>
        [SerializeField] private float _force;        
        public float minRPM;
        /// <summary>
        /// Set by upgrade() and used as a linear multiplier of the upgrade coefficient in maxRPM,
        /// force and the level helpers.
        /// </summary>
        private int upgradeLevel;
        /// <summary>
        /// Unscaled RPM ceiling; setmaxRPM adds to it, which is how the nitro boost raises and
        /// later lowers it.
        /// </summary>
        [SerializeField] private float _maxRPM;
		/// <summary>
		/// Written every in-game frame from CalcEngineRPM, so it already has the 1000 floor
		/// applied.
		/// </summary>
		public float RPM;
        /// <summary>
        /// Selects the upgrade coefficient; Start copies the controller's car type here so every
        /// scaled value uses the right coefficient.
        /// </summary>
        public ePlayerCarType _carType;

        public Engine()
        {

        }

        /// <summary>
        /// Scales the base linearly: with base 6000, coefficient 0.1 and level 2 the result is 6000
        /// × 1.2 = 7200; during nitro the boost is scaled too, (6000 + 4500) × 1.2 = 12600.
        /// </summary>
        public float maxRPM
        {
            get
            {
                return _maxRPM * (1f + Configuration.Instance.getCoeficienteUpgrade(_carType) * upgradeLevel);
            }
        }

        /// <summary>
        /// Same linear scaling as maxRPM. Assigning a value adds it to the base instead of
        /// replacing it.
        /// </summary>
        public float force
        {
            get {
                return _force * (1f + Configuration.Instance.getCoeficienteUpgrade(_carType) * upgradeLevel);
            }
            set
            {
                _force += value;
            }
        }
        /// <summary>
        /// Stores the level as given without clamping, so values above Common.cMaxUpgrade, as the
        /// Race-mode rivals can receive, scale force and RPM further.
        /// </summary>
        public void upgrade(int pLevel)
        {
            upgradeLevel = pLevel;
        }
        public int getupgradeLevel()
        {
            return upgradeLevel;
        }

        /// <summary>
        /// Upgraded max RPM divided by 100 as a display level; it reads maxRPM, so an active nitro
        /// boost shows up here.
        /// </summary>
        public float getLevel()
        {
            return maxRPM * 0.01f;
        }
        public void setmaxRPM(float val)
        {
            _maxRPM += val;
		}

        /// <summary>
        /// Base max RPM / 100, with no upgrade or coefficient applied.
        /// </summary>
        public float getOriginalLevel()
        {
            return _maxRPM * 0.01f;
        }

        /// <summary>
        /// The level the engine would show at Common.cMaxUpgrade, e.g. base 6000, coefficient 0.1
        /// and a maximum of 3 give 6000 × 1.3 / 100 = 78.
        /// </summary>
        public float getMaxLevel()
        {
            return _maxRPM * (1f + Configuration.Instance.getCoeficienteUpgrade(_carType) * Common.cMaxUpgrade) * 0.01f;
        }

        /// <summary>
        /// Level for one upgrade step above the current one; when the current level equals
        /// Common.cMaxUpgrade it repeats the current value.
        /// </summary>
        public float getNextLevel()
        {
            int level;

            if (upgradeLevel == Common.cMaxUpgrade)
                level = upgradeLevel;
            else
                level = upgradeLevel + 1;

            return _maxRPM * (1f + Configuration.Instance.getCoeficienteUpgrade(_carType) * level) * 0.01f;
        }

        /// <summary>
        /// Sets the current RPM directly, bypassing CalcEngineRPM and its 1000 floor.
        /// </summary>
        public void SetRMP0(float val)
        {
            RPM = val;
        }
    }

	/// <summary>
	/// Brake strength that grows by a flat 2.5 per upgrade level; Update subtracts it from forward
	/// speed while the car brakes.
	/// </summary>
	[Serializable]
	public class BreakSystem {
        private int upgradeLevel;
        [SerializeField] private float _breakForce;

        public BreakSystem()
        {    
        }

        public float breakForce
        {
            get
            {
                // Linear in the level: base 10 at level 2 gives 10 + 5 = 15.
                return _breakForce + 2.5f * upgradeLevel;
            }         
        }
        public void upgrade(int pLevel)
        {
            upgradeLevel = pLevel;
        }

        public float getLevel()
        {
            return breakForce;
        }

        public float getOriginalLevel()
        {
            return _breakForce;
        }

        /// <summary>
        /// A fixed 7.5 above base, i.e. three 2.5 steps.
        /// </summary>
        public float getMaxLevel()
        {
            return _breakForce + 7.5f;
        }

        /// <summary>
        /// One step above the current level, held at the current level once it equals
        /// Common.cMaxUpgrade.
        /// </summary>
        public float getNextLevel()
        {
            int level;

            if (upgradeLevel == Common.cMaxUpgrade)
                level = upgradeLevel;
            else
                level = upgradeLevel + 1;

            return _breakForce +  2.5f * level;
        }
    }

    /// <summary>
    /// Steering strength that grows by a flat 2.5 per upgrade level; Update uses it for lateral
    /// acceleration, lateral damping, the lateral speed cap and the target steering angle.
    /// </summary>
    [Serializable]
    public class Handling
    {
        private int upgradeLevel;
        [SerializeField] private float _handlingForce;

        public Handling()
        {
        }

        public float handlingForce
        {
            get
            {
                // Base 20 at level 1 gives 22.5.
                return _handlingForce + 2.5f * upgradeLevel;
            }

        }
        public void upgrade(int pLevel)
        {
            upgradeLevel = pLevel;
        }

        public float getLevel()
        {
            return handlingForce;
        }

        public float getOriginalLevel()
        {
            return _handlingForce;
        }

        public float getMaxLevel()
        {
            return _handlingForce + 7.5f;
        }

        /// <summary>
        /// Mirrors BreakSystem.getNextLevel with the handling base.
        /// </summary>
        public float getNextLevel()
        {
            int level;

            if (upgradeLevel == Common.cMaxUpgrade)
                level = upgradeLevel;
            else
                level = upgradeLevel + 1;

            return _handlingForce +  2.5f * level;
        }
    }

    /// <summary>
    /// Control values read by Update and WheelActions; the player's come from outside through the
    /// setters, a rival's are rewritten each frame by updateInputIACarRace.
    /// </summary>
    public class Inputer {
		public bool handbreak;
		/// <summary>
		/// Positive accelerates, negative brakes; setBrakePlayer and the end of Update force it to
		/// -1 while the brake flag is set.
		/// </summary>
		public float vertical;
		/// <summary>
		/// Steering from -1 to 1; above 0.5 or below -0.5 counts as a hard turn for the skid sound
		/// and the driver animation.
		/// </summary>
		public float horizontal;
		/// <summary>
		/// Update plays the horn and clears this in the same frame, so one press gives one horn.
		/// </summary>
		public bool horn;
        /// <summary>
        /// Held flag; the boost lasts while it stays true and nitro remains.
        /// </summary>
        public bool nitro;

        public Inputer()
        {
        }

        /// <summary>
        /// Note the argument order: vertical first, then horizontal.
        /// </summary>
        public void SetAxis(float pVertical, float pHorizontal)
        {
            horizontal = pHorizontal;
            vertical = pVertical;
        }

        public void SetHorn(bool pHorn)
        {
            horn = pHorn;
        }

        public void SetNitro(bool pNitro)
        {
            nitro = pNitro;
        }
    }

    /// <summary>
    /// Converts the car's forward velocity into display speeds and tracks forward travel between
    /// calls.
    /// </summary>
    public class Speedometer {
	    private Vector3 lastPos;
		public float KPH;
		public float MPH;
		public float Distance;

        public Speedometer()
        {
        }

        /// <summary>
        /// x and y are zeroed before the distance, so Distance is the forward (z) travel since the
        /// previous call; lastPos starts at zero, so the first call measures from the origin. KPH
        /// is forward velocity × 2 and MPH divides by 1.609344: velocity 40 gives 80 KPH and about
        /// 49.7 MPH.
        /// </summary>
        public void CalcSpeed(Vector3 currentPosition, float pVelocity) {

            currentPosition.x = 0;
            currentPosition.y = 0;
            Distance = Vector3.Distance(lastPos, currentPosition);
            lastPos = currentPosition;
            
            KPH = pVelocity * 2.0f;
            MPH = KPH / 1.609344f;
		}
	}

    /// <summary>
    /// Supplies the BreakForce multiplier used for the player's braking and the MinVel read in
    /// limitMovements.
    /// </summary>
    [SerializeField]
    private ConfigCar _configCar;

    /// <summary>
    /// Start sets this true; the rider-ejection crash path only runs while it is true.
    /// </summary>
    private bool EsMoto;
    [SerializeField]
    private ePlayerCarType _carType;
    
    [SerializeField]
	private Material[] _pinturas;
    [SerializeField]
    private Material _pinturaIACarRace;
    private eIALevel _IALevel;
    [SerializeField]
    private GameObject[] _body;
    [SerializeField]
    private Collider _collider;
    /// <summary>
    /// Driver object, found lazily in Update as a "Conductor" whose parent is tagged "PlayerCar";
    /// it receives the turn animation and becomes the ragdoll in a crash.
    /// </summary>
    private GameObject _Conductor;
    /// <summary>
    /// Same lookup for a driver whose parent is tagged "IACarRace".
    /// </summary>
    private GameObject _IAConductor;
    /// <summary>
    /// Filled by getIACarSensor on every call; each holds all hits of one ray.
    /// </summary>
    private RaycastHit[] SensorLeft;
    private RaycastHit[] SensorMedium;
    private RaycastHit[] SensorRight;
    private RaycastHit[] SensorDiagIzq;
    private RaycastHit[] SensorDiagDer;

    /// <summary>
    /// While true, the end of each Update forces full brake.
    /// </summary>
    private bool _brakePlayer;

    /// <summary>
    /// wheelR's collider rpm feeds CalcEngineRPM and getWheelRadius.
    /// </summary>
    public Wheel wheelF, wheelR;
	public Engine engine;
	public BreakSystem breakSystem;
    public Handling handling;
    public Light[] rearLights,frontLights;
    public bool LightCrash;
	public Speedometer speedometer;
	/// <summary>
	/// Created in Start; getInputerVertical returns 1 until then.
	/// </summary>
	Inputer inputer;

    [SerializeField]
    private Transform _playerCarBody;
    [SerializeField]
    private Transform[] _exhaust;

    /// <summary>
    /// True only while an object named "Game" exists; Update re-checks this every frame.
    /// </summary>
    private bool _inGame;
    /// <summary>
    /// Source of game state, health, nitro, road width, lane count and all sounds.
    /// </summary>
    private Game _game;
    /// <summary>
    /// Start looks it up only for a non-rival car when no "garage new" object exists.
    /// </summary>
    private CameraController _camara;

    /// <summary>
    /// _playSkidSound re-arms the skid sound once the car stops a hard maneuver; _skidSoundTime
    /// counts how long the current one has lasted.
    /// </summary>
    private bool _playSkidSound;
    private float _skidSoundTime;

    /// <summary>
    /// Prefabs taken from the "PrefabsList" object in Start: shift/backfire flames, nitro flames
    /// and crash sparks.
    /// </summary>
    private GameObject _sparkPrefab;
    private GameObject _FlamesPrefab;
    private GameObject _FlamesNitroPrefab;

    private bool _IACarRaceLeft;
    /// <summary>
    /// Seconds of the current nitro boost; zero also means no boost is applied, which lets Update
    /// add and remove the 4500 RPM exactly once per boost.
    /// </summary>
    private float timerNitro;
    private float timerSirena;
    /// <summary>
    /// Driver turn blend from -1 to 1, moved at 5 units per second, so a full swing from 0 to 1
    /// takes 0.2 s.
    /// </summary>
    private float timerTurn;
    private float timerExtra;
    /// <summary>
    /// Filled by FindPlayerCarAsync with the other racer.
    /// </summary>
    private CarController _oponentCar;

    /// <summary>
    /// Set once the rider is thrown or killed; it keeps the ejection branch from running a second
    /// time.
    /// </summary>
    public bool ChocoLaMoto;

    /// <summary>
    /// Maps reaction names to signed codes: the sign gives the side (positive right, negative left)
    /// and the magnitude the kind.
    /// </summary>
    static Dictionary<string, int> crashReactions = new Dictionary<string, int>
    {
        {"Nada",0},
        {"Normal_Right",1},
        {"Normal_Left",-1},
        {"Mano_Right",2},
        {"Mano_Left",-2},
        {"Face_Right",3},
        {"Face_Left",-3}
    };

    [Header("IA")]
    [SerializeField]
    private float _velocityReductionDistance;
    [SerializeField]
    private float _velocityIncreaseDistance;
    [SerializeField]
    private float _velocityReductionFactor;
    [SerializeField]
    private float _velocityIncreaseFactor;

    /// <summary>
    /// Non-null while TurnOverTime runs; the IA routines only pick a new obstacle turn when it is
    /// null.
    /// </summary>
    private Coroutine _turnRoutine;
    /// <summary>
    /// Steering direction (-1, 0 or 1) held while an obstacle is ahead, set by TurnOverTime from
    /// detectTurn.
    /// </summary>
    private int _obstacleTurn;

    [SerializeField]
    private float _turnReaction = 0.001f;
    
    /// <summary>
    /// timerChoque times the sideways push after a bump between the racers; _choquePlayerIA is its
    /// direction, +1 or -1, or 0 when no push is active.
    /// </summary>
    private float timerChoque;
    private AnimatorToRagdoll ragdoll;
    private int _choquePlayerIA;

    [SerializeField]
    private float cAnguloMaximo = 5; // El máximo ángulo de giro
    [SerializeField]
    private float cAnguloMaximoRotacion = 10;
    [SerializeField]
    private float cAnguloMaximoInclinacion = 5;
    /// <summary>
    /// Multiplies maxRPM in WheelActions; the IA routines set it from the gap to the player, while
    /// the player's car keeps 1.
    /// </summary>
    private float m_engineRPMFactor = 1f;
    
    public Engine getEngine()
    {
        return engine;
    }

    void Awake() {
    }

    /// <summary>
    /// Sets upgrade levels: the player's car uses the store tickets for its type, any other car
    /// starts at Common.cMaxUpgrade. Rivals then get a difficulty: in tournament mode from the
    /// level number, in race mode from the configured difficulty, which also resets their upgrades
    /// to the ticket levels plus a bonus.
    /// </summary>
    public void loadUpgrades()
    {
        if (tag == "PlayerCar") {
            Market.TicketCarUpgrade t = Market.Store.Instance.FindUpgradeTicket(_carType, eUpgradeType.Engine);

            engine.upgrade(t.upgradeLevel);

            t = Market.Store.Instance.FindUpgradeTicket(_carType, eUpgradeType.Brake);

            breakSystem.upgrade(t.upgradeLevel);

            t = Market.Store.Instance.FindUpgradeTicket(_carType, eUpgradeType.Handling);

            handling.upgrade(t.upgradeLevel);
        } 
        else
        {
            // Non-player cars start fully upgraded; tournament rivals keep this, Race-mode rivals
            // are overwritten below.
            engine.upgrade(Common.cMaxUpgrade);
            breakSystem.upgrade(Common.cMaxUpgrade);
            handling.upgrade(Common.cMaxUpgrade);
        }

        if (Configuration.Instance.getGameMode() == eGameMode.RaceT && tag!="PlayerCar")
        { 
            // Difficulty cycles every four levels: 1, 5, 9 … give Basic, 2, 6, 10 … Medium, 3, 7,
            // 11 … Hard, 4, 8, 12 … Extreme, up to 28. Any other number leaves _IALevel unchanged.
            switch (Configuration.Instance.getLevelTournament())
            {
                case 1:
                case 5:
                case 9:
                case 13:
                case 17:
                case 21:
                case 25:
                    _IALevel = eIALevel.Basic;
                break;
                case 2:
                case 6:
                case 10:
                case 14:
                case 18:
                case 22:
                case 26:
                    _IALevel = eIALevel.Medium;
                break;
                case 3:
                case 7:
                case 11:
                case 15:
                case 19:
                case 23:
                case 27:
                    _IALevel = eIALevel.Hard;
                break;
                case 4:
                case 8:
                case 12:
                case 16:
                case 20:
                case 24:
                case 28:
                    _IALevel = eIALevel.Extreme;
                break;
            }
        }
        else
            if (Configuration.Instance.getGameMode() == eGameMode.Race && tag != "PlayerCar")
            {
                // The rival reads the tickets of its own _carType, so it matches whatever the
                // store holds for that type.
                Market.TicketCarUpgrade t = Market.Store.Instance.FindUpgradeTicket(_carType, eUpgradeType.Engine);

                Market.TicketCarUpgrade t1 = Market.Store.Instance.FindUpgradeTicket(_carType, eUpgradeType.Brake);

                Market.TicketCarUpgrade t2 = Market.Store.Instance.FindUpgradeTicket(_carType, eUpgradeType.Handling);

                // Besides the difficulty, each case sets the engine bonus: Basic +0, Medium and
                // Hard +1, Extreme +2 levels, e.g. ticket level 1 becomes 3 on Extreme. Brake and
                // handling always follow the tickets.
                _IALevel = Configuration.Instance.getRaceModeDifficult();

                switch (_IALevel)
                {
                    case eIALevel.Basic:
                        Debug.Log("INTELIGENCIA BÁSICA.");
                        engine.upgrade(t.upgradeLevel);
                        breakSystem.upgrade(t1.upgradeLevel);
                        handling.upgrade(t2.upgradeLevel);

                        // The factors multiply the serialized values in place, so a second call to
                        // loadUpgrades would scale them again.
                        _velocityIncreaseFactor *= 1f;
                        _velocityReductionFactor *= 1f;
                        break;

                    case eIALevel.Medium:
                        Debug.Log("INTELIGENCIA MEDIA.");
                        engine.upgrade(t.upgradeLevel + 1);
                        breakSystem.upgrade(t1.upgradeLevel);
                        handling.upgrade(t2.upgradeLevel);
                        _velocityIncreaseFactor *= 1f;
                        _velocityReductionFactor *= 1f;
                        break;

                    case eIALevel.Hard:
                        Debug.Log("INTELIGENCIA HARD.");
                        engine.upgrade(t.upgradeLevel + 1);
                        breakSystem.upgrade(t1.upgradeLevel);
                        handling.upgrade(t2.upgradeLevel);
                        // Hard scales both rubber-band factors by 0.9, making the rival slow down
                        // less when ahead and speed up less when behind.
                        _velocityIncreaseFactor *= 0.9f;
                        _velocityReductionFactor *= 0.9f;
                        break;

                    case eIALevel.Extreme:
                        Debug.Log("INTELIGENCIA EXTREME.");
                        engine.upgrade(t.upgradeLevel + 2);
                        breakSystem.upgrade(t1.upgradeLevel);
                        handling.upgrade(t2.upgradeLevel);
                        // Extreme scales both factors by 1.5.
                        _velocityIncreaseFactor *= 1.5f;
                        _velocityReductionFactor *= 1.5f;
                        break;
                }
            }
    }

    /// <summary>
    /// Polls once per frame until the other racer appears: the player's car looks for "IACarRace",
    /// any other car for "PlayerCar". If none ever exists the coroutine keeps polling.
    /// </summary>
    private IEnumerator FindPlayerCarAsync()
    {
        while (_oponentCar == null)
        {
            GameObject go = GameObject.FindGameObjectWithTag(CompareTag("PlayerCar") ? "IACarRace" : "PlayerCar");

            if (go != null)
            {
                _oponentCar = go.GetComponent<CarController>();
            }

            yield return null;
        }
    }

    /// <summary>
    /// Sets up per-car state; it must run before Update, which reads the Speedometer, Inputer,
    /// prefabs and upgrade levels created here.
    /// </summary>
    void Start() {
        
        GameObject game = GameObject.Find("Game");

        if (game != null)
        {
            _inGame = true;
            _game = game.GetComponent<Game>();

            for(int i = 0; i < frontLights.Length; i++)
            {
                // Headlights follow night mode only inside a race; outside one they are switched
                // off and the car's AudioListener is disabled.
                frontLights[i].enabled = Configuration.Instance.getNightMode();
            }
        }
        else
        {
            _inGame = false;
            GetComponent<AudioListener>().enabled = false;

            for (int i = 0; i < frontLights.Length; i++)
            {
                frontLights[i].enabled = false;
            }
        }

        // Copied before loadUpgrades so the engine's coefficient lookups use this car's type.
        engine._carType = _carType;

        // Centre of mass at 0.1 above the rigidbody origin in local space.
        rigidbody.centerOfMass = new Vector3(0,0.1f,0);

		speedometer = new Speedometer ();
		inputer = new Inputer ();

        // Each lookup requires an object tagged "PrefabsList" to exist.
        _sparkPrefab = GameObject.FindWithTag("PrefabsList").GetComponent<PrefabsList>().getSpark();
        _FlamesPrefab = GameObject.FindWithTag("PrefabsList").GetComponent<PrefabsList>().getCarFlames();
        _FlamesNitroPrefab = GameObject.FindWithTag("PrefabsList").GetComponent<PrefabsList>().getCarNitroFlames();

        _IACarRaceLeft = false;
        _playSkidSound = false;
        _skidSoundTime = 0f;

        loadUpgrades();

        if (tag == "IACarRace")
        {
            // The rival drops its AudioListener so the scene keeps the player's one.
            Destroy(GetComponent<AudioListener>());

            setIACarRaceColor();
        }
        else
        {
            setPlayerColor(Configuration.Instance.getPlayerCarColor(_carType));
            // Only the rear wheel's setter is called.
            wheelR.setSkidmark();

            if (!GameObject.Find("garage new"))
            {
                _camara = GameObject.Find("Main Camera").GetComponent<CameraController>();
            }
        }

        if (_camara)
        {
            _camara.enabled = true;

            // The camera starts in its non-crash mode.
            _camara.setCameraInCollision(false);
        }

        EsMoto = true;

        if (GameObject.Find("SoundController"))
        {
            GameObject.Find("SoundController").GetComponent<SoundController>().playAllSound();
        }

        StartCoroutine(FindPlayerCarAsync());
    }

    /// <summary>
    /// Per-frame driving. Order matters: a rival's input is filled first, then speed and RPM are
    /// measured from the current gear, the gear may shift (the new gear's RPM is seen next frame),
    /// input becomes velocity, wheels are driven, and limitMovements clamps the result.
    /// </summary>
    void Update() {

        // "Game" is looked up every frame, so _inGame and _game follow the scene as objects appear
        // and disappear.
        GameObject game = GameObject.Find("Game");

        if (game != null)
        {
            _inGame = true;
            _game = game.GetComponent<Game>();

            for (int i = 0; i < frontLights.Length; i++)
            {
                frontLights[i].enabled = Configuration.Instance.getNightMode();
            }
        }
        else
        {
            _inGame = false;
        }

        if (_inGame)
        {
            if (tag == "IACarRace")
            {
                updateInputIACarRace();
            }

            // Searches until found; when several conductors sit under a "PlayerCar", the last one
            // in the returned array is kept.
            if (_Conductor == null)
            {
                GameObject[] conductors = GameObject.FindGameObjectsWithTag("Conductor");

                foreach (GameObject condutor in conductors)
                {   
                    if (condutor.gameObject.transform.parent != null && condutor.gameObject.transform.parent.tag == "PlayerCar")
                    {
                        _Conductor = condutor.gameObject;
                    }
                }
            }

            // Speed comes from forward (z) velocity only.
            speedometer.CalcSpeed(transform.position, gameObject.rigidbody.velocity.z);
            engine.RPM = CalcEngineRPM(engine.currentGear);
            ShiftGears();

            // FASE DE INICIO
            if (_game.getGameState() == eGameState.play)
            {
                // Target yaw is horizontal × handlingForce minus the current yaw, limited to
                // ±cAnguloMaximo: steering fully right with handling 20 and yaw 3 gives 17, which
                // is cut to 5.
                float h = Mathf.DeltaAngle(0, gameObject.transform.rotation.eulerAngles.y);
                float newAngle = Mathf.DeltaAngle(0, inputer.horizontal * handling.handlingForce) - h;

                if (Mathf.Abs(newAngle) > cAnguloMaximo)
                {
                    newAngle = (newAngle / Mathf.Abs(newAngle)) * cAnguloMaximo;
                }


                // Lateral speed: steering adds handlingForce × horizontal × 2 per second, except
                // when steering outward past x 9.25 or 0.75, where it stays unchanged; without
                // steering it shrinks by handlingForce × 0.3 per second, e.g. handling 20 and a
                // 0.02 s frame multiply it by 0.88.
                float velocity = gameObject.rigidbody.velocity.x;
                
                if (inputer.horizontal != 0)
                {
                    if (inputer.horizontal > 0 && transform.position.x >= 9.25f)
                    {
                    }
                    else
                        if (inputer.horizontal < 0 && transform.position.x <= 0.75f)
                    {
                    }
                    else
                    {
                        velocity += handling.handlingForce * inputer.horizontal * Time.deltaTime * 2;
                    }
                }
                else
                {
                    velocity *= (1 - handling.handlingForce * Time.deltaTime * 0.3f);
                }

                //MOVIMIENTO CAMARA
                if (_camara != null)
                    _camara.setAcelerate((int)inputer.vertical);


                // Lateral speed is capped at 10 + 5% of handling, so handling 20 allows ±11.
                if (Mathf.Abs(velocity) > 10f + handling.handlingForce * 0.05f)
                {
                    velocity = (velocity / Mathf.Abs(velocity)) * (10f + handling.handlingForce * 0.05f);
                }

                float maximoTimer = 0.4f;

                // After a bump the push adds 1 per frame toward _choquePlayerIA for up to 0.4 s.
                // For a rival, updateInputIACarRace also advances the same timer and resets it
                // past 0.2 s, so the timer moves twice per frame there.
                if (_choquePlayerIA != 0 && timerChoque <= maximoTimer)
                {
                    timerChoque += Time.deltaTime;
                    velocity += 1 * _choquePlayerIA;

                }
                else
                    if (timerChoque > maximoTimer)
                    {
                        _choquePlayerIA = 0;
                        timerChoque = 0;
                    }


                setearValAnimacion("Doblar");
                
                float velocityZ = gameObject.rigidbody.velocity.z;

                // Braking never drives the car backward: negative forward speed is set to 0,
                // otherwise it drops by breakForce × _configCar.BreakForce per second for the
                // player, e.g. 15 × 2 over a 0.02 s frame is 0.6, and by breakForce × 2 for other
                // cars.
                if (inputer.vertical < 0)
                {
                    if (velocityZ < 0)
                        velocityZ = 0;
                    else
                        if (tag == "PlayerCar")
                    {
                        velocityZ -= (breakSystem.breakForce * _configCar.BreakForce) * Time.deltaTime;
                    }
                    else
                        velocityZ -= (breakSystem.breakForce * 2) * Time.deltaTime;
                }

                // Vertical velocity is kept from physics; only x and z are replaced.
                gameObject.rigidbody.velocity = new Vector3(velocity, gameObject.rigidbody.velocity.y, velocityZ);

                WheelActions(wheelF);
                WheelActions(wheelR);
            }
            else
            {
                // Outside the play state the wheels are still driven and animated, but steering,
                // braking and the bump push are skipped.
                WheelActions(wheelF);
                WheelActions(wheelR);
           }

            limitMovements();
        }

        // The skid sound plays at most once per maneuver: hard steering or braking above 75 KPH
        // must last 0.1 s, and the sound re-arms only after the maneuver ends or speed drops to 75
        // or below.
        if (tag == "PlayerCar") {
            if (inputer.horizontal > 0.5f || inputer.horizontal < -0.5f || inputer.vertical < 0) {
                if (speedometer.KPH > 75) {
                    _skidSoundTime += UnityEngine.Time.deltaTime;
                    
                    if (_skidSoundTime > 0.1f)
                    {
                        _skidSoundTime = 0;

                        if (_playSkidSound)
                        {
                            _game.playSkidSound();
                            _playSkidSound = false;
                        }
                    }
                } else {
                    _playSkidSound = true;
                    _skidSoundTime = 0;
                }
            } else {
                _playSkidSound = true;
                _skidSoundTime = 0;
            }

            if (inputer.horn)
            {
                tocarBocina();
                inputer.SetHorn(false);
            }

            // Nitro: a full bar (100) burns in 5 s while the engine's max RPM is 4500 higher.
            // timerNitro counts the seconds of the current boost.
            const float nitroRPM = 4500f;
            const float nitroPerSecond = 20f;

            // On the first frame of a boost the base max RPM rises by nitroRPM, the nitro sound
            // starts and flames spawn at every exhaust, parented to the car. The amount passed to
            // setNitro is negative and never larger than what remains: 0.3 left and a 0.02 s frame
            // give −0.3.
            if (inputer.nitro && _game.getNitro() > 0)
            {
                if (timerNitro == 0)
                {
                    engine.setmaxRPM(nitroRPM);
                    _game.playBackNitroSound();

                    foreach (Transform t in _exhaust)
                    {
                        GameObject instantiatedParticleFlame = (GameObject)Instantiate(_FlamesNitroPrefab, t.position, t.rotation);
                        instantiatedParticleFlame.transform.parent = gameObject.transform;
                    }
                }

                timerNitro += Time.deltaTime;
                _game.setNitro(-Mathf.Clamp(nitroPerSecond * Time.deltaTime, 0, _game.getNitro()));
            }
            else if (_inGame)
            {
                // Removes the boost once when nitro is released or runs out, restoring the base
                // max RPM.
                if (timerNitro > 0)
                {
                    engine.setmaxRPM(-nitroRPM);
                    timerNitro = 0;
                }

                _game.StopBackNitroSound();
            }
        }

        // Rear lights are red while braking or at night, otherwise black and off.
        if (inputer.vertical < 0 || Configuration.Instance.getNightMode())
        {
            ColorRearLights(Color.red, true);
        }
        else
        {
            ColorRearLights(Color.black, false);
        }

        // Applied last, so the forced brake takes effect on the next frame's braking step.
        if (getBrakePlayer())
        {
            inputer.vertical = -1;
        }
    }
    
    /// <summary>
    /// Moves timerTurn toward -1 when steering right, toward 1 when steering left, and back toward
    /// 0 otherwise, snapping to 0 inside ±0.1, then passes it to the driver's animator; it requires
    /// _Conductor to have been found.
    /// </summary>
    void setearValAnimacion(string Anim)
    {
        if (tag == "PlayerCar")
        {
            switch (Anim)
            {
                case "Doblar":

                    if (inputer.horizontal > 0.5f)
                    {
                        if (timerTurn > -1)
                        {
                            timerTurn -= Time.deltaTime * 5;
                        }
                        else
                            timerTurn = -1;
                    }
                    else
                        if (inputer.horizontal < -0.5f)
                    {
                        if (timerTurn < 1)
                        {
                            timerTurn += Time.deltaTime * 5;
                        }
                        else
                            timerTurn = 1;
                    }
                    else
                    {
                        if (timerTurn < -0.1f)
                        {
                            timerTurn += Time.deltaTime * 5;
                        }
                        else
                            if (timerTurn > 0.1f)
                        {
                            timerTurn -= Time.deltaTime * 5;
                        }
                        else
                            timerTurn = 0;
                    }

                    _Conductor.GetComponent<AnimatorToRagdoll>().setAnimationTurn(timerTurn);

                    break;
            }
        }
    }

    /// <summary>
    /// Builds a rival's input each frame: full throttle and no steering, then the bump push, then
    /// the difficulty routine, which may steer, brake and set the RPM factor. Finally the driver's
    /// turn animation follows horizontal the same way setearValAnimacion does.
    /// </summary>
    void updateInputIACarRace()
    {
        if (_IAConductor == null)
        {
            GameObject[] conductors = GameObject.FindGameObjectsWithTag("Conductor");

            foreach (GameObject condutor in conductors)
            {
                // Each conductor is expected to have a parent; the last one under an "IACarRace"
                // is kept.
                if (condutor.gameObject.transform.parent.tag == "IACarRace")
                {
                    _IAConductor = condutor.gameObject;
                }
            }
        }

        inputer.vertical = 1;
        inputer.horizontal = 0;

        float maximoTimer = 0.2f;

        if (_choquePlayerIA != 0 && timerChoque <= maximoTimer)
        {
            timerChoque += Time.deltaTime;
            // The push steers the rival away at full lock until the 0.2 s window ends.
            inputer.horizontal = _choquePlayerIA;
        }
        else
            if (timerChoque > maximoTimer)
            {
                _choquePlayerIA = 0;
                timerChoque = 0;
            }

        if (_IALevel == eIALevel.Basic)
        {
            IABasic();
        }
        else
            if (_IALevel == eIALevel.Medium)
        {
            IAMedium();
        }
        else
            if (_IALevel == eIALevel.Hard)
        {
            IAHard();
        }
        else
            if (_IALevel == eIALevel.Extreme)
        {
            IAExtreme();
        }


        if (tag == "IACarRace")
        {

            if (inputer.horizontal > 0.5f)
            {
                if (timerTurn > -1)
                {
                    timerTurn -= Time.deltaTime * 5;
                }
                else
                    timerTurn = -1;
            }
            else
                if (inputer.horizontal < -0.5f)
                {
                    if (timerTurn < 1)
                    {
                        timerTurn += Time.deltaTime * 5;
                    }
                    else
                        timerTurn = 1;
                }
                else
                {
                    if (timerTurn < -0.1f)
                    {
                        timerTurn += Time.deltaTime * 5;
                    }
                    else
                        if (timerTurn > 0.1f)
                        {
                            timerTurn -= Time.deltaTime * 5;
                        }
                        else
                            timerTurn = 0;
                }

            if(_IAConductor != null)
                _IAConductor.GetComponent<AnimatorToRagdoll>().setAnimationTurn(timerTurn);
        }
    }

    /// <summary>
    /// Keeps the rival half a lane from each edge, e.g. road width 10 with 4 lanes gives a margin
    /// of 1.25: steer right below x 1.25, left at 8.75 or more. In between it avoids obstacles
    /// ahead, otherwise it sets the rubber-band RPM factor from the gap to the player.
    /// </summary>
    void IABasic()
    {
        if (transform.position.x < _game.AnchoRoad / (_game.CantidadCarriles * 2))
        {
            inputer.horizontal = 1;
        }
        else
            if(transform.position.x >= _game.AnchoRoad - (_game.AnchoRoad / (_game.CantidadCarriles * 2)))
            {
                inputer.horizontal = -1;
            }
            else
            {
                GameObject player;
                float distance;

                detectForwardCars(out player, out distance);

                // A positive distance means something is ahead; hits on the player carry +100, so
                // the brake below 2 only reacts to traffic.
                if (distance > 0)
                {
                    if (distance < 2)
                    {
                        inputer.vertical = -1;
                    }
                    
                    if (_turnRoutine == null)
                    {
                        // StartCoroutine runs TurnOverTime up to its first wait, so _obstacleTurn
                        // already holds the new decision when the random flip below reverses it in
                        // 75% of cases.
                        _turnRoutine = StartCoroutine(TurnOverTime(detectTurn(), _turnReaction));

                        if (UnityEngine.Random.Range(0,100) < 75)
                        {
                            _obstacleTurn *= -1;
                        }
                    }

                    inputer.horizontal = _obstacleTurn;
                }
                else
                {
                    GameObject carroPlayer = GameObject.FindGameObjectWithTag("PlayerCar");

                    // Positive gap means the rival is ahead: reduction distance 20, factor 1 and
                    // gap 40 give 0.5, halving its max RPM; behind by 60 with increase distance 30
                    // and factor 1 gives 2.
                    float distanceBetweenCars = transform.position.z - carroPlayer.transform.position.z;

                    if (distanceBetweenCars > 0)
                    {
                        m_engineRPMFactor = (_velocityReductionDistance / distanceBetweenCars) * _velocityReductionFactor;

                        if (m_engineRPMFactor > 1)
                            m_engineRPMFactor = 1;
                    }
                    else
                    {
                        m_engineRPMFactor = (Mathf.Abs(distanceBetweenCars) / _velocityIncreaseDistance) * _velocityIncreaseFactor;

                        if (m_engineRPMFactor < 1)
                            m_engineRPMFactor = 1;
                    }
                }
            }
    }

    IEnumerator TurnOverTime(int turn, float time = 0.001f) {
        _obstacleTurn = turn;
        yield return new WaitForSeconds (time);
        _turnRoutine = null;
    }

    /// <summary>
    /// Same as IABasic, but the fresh turn decision is reversed in 50% of cases.
    /// </summary>
    void IAMedium()
    {
        if (transform.position.x < _game.AnchoRoad / (_game.CantidadCarriles * 2))
        {
            inputer.horizontal = 1;
        }
        else
            if (transform.position.x >= _game.AnchoRoad - (_game.AnchoRoad / (_game.CantidadCarriles * 2)))
            {
                inputer.horizontal = -1;
            }
            else
            {
                GameObject player;
                float distance;

                detectForwardCars(out player, out distance);

                if (distance > 0)
                {
                    if (distance < 2)
                    {
                        inputer.vertical = -1;
                    }

                    if (_turnRoutine == null)
                    {
                        _turnRoutine = StartCoroutine(TurnOverTime(detectTurn(), _turnReaction));

                        if (UnityEngine.Random.Range(0, 100) < 50)
                        {
                            _obstacleTurn *= -1;
                        }
                    }

                    inputer.horizontal = _obstacleTurn;
                }
                else
                {
                    GameObject carroPlayer = GameObject.FindGameObjectWithTag("PlayerCar");

                    float distanceBetweenCars = transform.position.z - carroPlayer.transform.position.z;

                    if (distanceBetweenCars > 0)
                    {
                        m_engineRPMFactor = (_velocityReductionDistance / distanceBetweenCars) * _velocityReductionFactor;

                        if (m_engineRPMFactor > 1)
                            m_engineRPMFactor = 1;
                    }
                    else
                    {
                        m_engineRPMFactor = (Mathf.Abs(distanceBetweenCars) / _velocityIncreaseDistance) * _velocityIncreaseFactor;

                        if (m_engineRPMFactor < 1)
                            m_engineRPMFactor = 1;
                    }
                }
            }
    }

    /// <summary>
    /// Same as IABasic, but the fresh turn decision is reversed in 25% of cases.
    /// </summary>
    void IAHard()
    {
        if (transform.position.x < _game.AnchoRoad / (_game.CantidadCarriles * 2))
        {
            inputer.horizontal = 1;
        }
        else
            if (transform.position.x >= _game.AnchoRoad - (_game.AnchoRoad / (_game.CantidadCarriles * 2)))
            {
                inputer.horizontal = -1;
            }
            else
            {
                GameObject player;
                float distance;

                detectForwardCars(out player, out distance);

                if (distance > 0)
                {
                    if (distance < 2)
                    {
                        inputer.vertical = -1;
                    }

                    if (_turnRoutine == null)
                    {
                        _turnRoutine = StartCoroutine(TurnOverTime(detectTurn(), _turnReaction));

                        if (UnityEngine.Random.Range(0, 100) < 25)
                        {
                            _obstacleTurn *= -1;
                        }
                    }

                    inputer.horizontal = _obstacleTurn;
                }
                else
                {
                    GameObject carroPlayer = GameObject.FindGameObjectWithTag("PlayerCar");

                    float distanceBetweenCars = transform.position.z - carroPlayer.transform.position.z;

                    if (distanceBetweenCars > 0)
                    {
                        m_engineRPMFactor = (_velocityReductionDistance / distanceBetweenCars) * _velocityReductionFactor;

                        if (m_engineRPMFactor > 1)
                            m_engineRPMFactor = 1;
                    }
                    else
                    {
                        m_engineRPMFactor = (Mathf.Abs(distanceBetweenCars) / _velocityIncreaseDistance) * _velocityIncreaseFactor;

                        if (m_engineRPMFactor < 1)
                            m_engineRPMFactor = 1;
                    }
                }
            }
    }

    /// <summary>
    /// Same as IABasic, but the turn from detectTurn is always kept.
    /// </summary>
    void IAExtreme()
    {
        if (transform.position.x < _game.AnchoRoad / (_game.CantidadCarriles * 2))
        {
            inputer.horizontal = 1;
        }
        else
            if (transform.position.x >= _game.AnchoRoad - (_game.AnchoRoad / (_game.CantidadCarriles * 2)))
            {
                inputer.horizontal = -1;
            }
            else
            {
                GameObject player;
                float distance;

                detectForwardCars(out player, out distance);

                if (distance > 0)
                {
                    if (distance < 2)
                    {
                        inputer.vertical = -1;
                    }

                    if (_turnRoutine == null)
                    {
                        _turnRoutine = StartCoroutine(TurnOverTime(detectTurn(), _turnReaction));
                    }

                    inputer.horizontal = _obstacleTurn;
                }
                else
                {
                    GameObject carroPlayer = GameObject.FindGameObjectWithTag("PlayerCar");

                    float distanceBetweenCars = transform.position.z - carroPlayer.transform.position.z;

                    if (distanceBetweenCars > 0)
                    {
                        m_engineRPMFactor = (_velocityReductionDistance / distanceBetweenCars) * _velocityReductionFactor;

                        if (m_engineRPMFactor > 1)
                            m_engineRPMFactor = 1;
                    }
                    else
                    {
                        m_engineRPMFactor = (Mathf.Abs(distanceBetweenCars) / _velocityIncreaseDistance) * _velocityIncreaseFactor;

                        if (m_engineRPMFactor < 1)
                            m_engineRPMFactor = 1;
                    }
                }
            }
    }

    /// <summary>
    /// Casts three forward rays at half height from 40% of the car length ahead: centre, then right
    /// edge, then left edge. Returns the z gap to the first traffic car ahead, that gap + 100 for
    /// the player car, or 0 when nothing is hit.
    /// </summary>
    float SensorController (RaycastHit[] _sensor)
    {
        Vector3 direction;
        Vector3 CarPos = gameObject.transform.position;
        float turn = 0;
        float distanceRay = 30;
        direction = Vector3.forward;

        // Rays reach half the forward speed, e.g. 40 gives 20; when not moving forward they reach
        // 30.
        if (rigidbody.velocity.z > 0)
            distanceRay = rigidbody.velocity.z * 0.5f;

        CarPos.z += _collider.bounds.size.z * 0.4f;
        CarPos.y = 0.5f; //0.5 MEDIA ESTATURA

        Debug.DrawRay (CarPos, (direction * distanceRay), Color.green);

        RaycastHit[] sensorA = Physics.RaycastAll(CarPos, direction, distanceRay);
        foreach (RaycastHit hit in sensorA)
        {
            if (hit.collider.gameObject != gameObject)
            {
                if (hit.collider.gameObject.tag == "IACar")
                {
                    if (hit.collider.gameObject.transform.position.z > transform.position.z)
                    {
                        return turn = hit.collider.gameObject.transform.position.z - transform.position.z;
                    }
                }
                else
                    if (hit.collider.gameObject.tag == "PlayerCar")
                    {
                        return turn = hit.collider.gameObject.transform.position.z - transform.position.z + 100;
                    }
            }
        }

        // +0.5 width moves to the right edge; the later −1 width moves to the left edge.
        CarPos.x += _collider.bounds.size.x * 0.5f;
        sensorA = Physics.RaycastAll(CarPos, direction, distanceRay);
        foreach (RaycastHit hit in sensorA)
        {
            if (hit.collider.gameObject != gameObject)
            {
                if (hit.collider.gameObject.tag == "IACar")
                {
                    if (hit.collider.gameObject.transform.position.z > transform.position.z)
                    {
                        return turn = hit.collider.gameObject.transform.position.z - transform.position.z;
                    }
                }
                else
                    if (hit.collider.gameObject.tag == "PlayerCar")
                    {
                        return turn = hit.collider.gameObject.transform.position.z - transform.position.z + 100;
                    }
            }
        }

        CarPos.x -= _collider.bounds.size.x;
        sensorA = Physics.RaycastAll(CarPos, direction, distanceRay);
        foreach (RaycastHit hit in sensorA)
        {
            if (hit.collider.gameObject != gameObject)
            {
                if (hit.collider.gameObject.tag == "IACar")
                {
                    if (hit.collider.gameObject.transform.position.z > transform.position.z)
                    {
                        return turn = hit.collider.gameObject.transform.position.z - transform.position.z;
                    }
                }
                else
                    if (hit.collider.gameObject.tag == "PlayerCar")
                    {
                        return turn = hit.collider.gameObject.transform.position.z - transform.position.z + 100;
                    }
            }
        }
        return turn;
    }

    /// <summary>
    /// Clamps the car after physics: height kept between 0 and 0.3, with a −20 vertical velocity
    /// when it rose above 0.3; x kept between 0.7 and 9.3. Yaw follows lateral speed and roll leans
    /// against it.
    /// </summary>
    void limitMovements()
    {
        float velocityX = rigidbody.velocity.x;

        if (_game.getGameState() == eGameState.play)
        {
            float maxVel = _configCar.MinVel/2f;

            if (rigidbody.velocity.z < maxVel)
            {
            }
        }

        //PROHIBIR MOVIMIENTOS INCORRECTOS
        Vector3 pos = transform.position;
        float terrainHeight = 0.3f;

        if (pos.y > terrainHeight)
        {
            pos.y = terrainHeight;
            rigidbody.velocity = new Vector3(rigidbody.velocity.x, -20, rigidbody.velocity.z);
        }
        
        if (pos.y < 0)
        {
            pos.y = 0;
        }

        const float anchoLimite = 0.7f;

        pos.x = Mathf.Clamp(pos.x, anchoLimite, 9.3f);
        transform.position = pos;
        
        Vector3 vec = transform.rotation.eulerAngles;
        // Yaw is lateral velocity × 0.8 degrees, so 5 gives 4 degrees; pitch is reset to 0 every
        // frame.
        vec.y = velocityX * 0.8f;
        
        if (Mathf.Abs(vec.y) > 2)
        {
            gameObject.rigidbody.velocity = new Vector3(gameObject.rigidbody.velocity.x, gameObject.rigidbody.velocity.y, gameObject.rigidbody.velocity.z);
        }
        
        transform.rotation = Quaternion.Euler(0, vec.y, 0);

        // After the pure-yaw rotation above, the quaternion's z is 0, so this is 0.8 × lateral
        // speed and the roll becomes −1.44 × lateral speed: 5 gives −7.2 degrees.
        vec.z = Mathf.Lerp(transform.rotation.z, velocityX, 0.8f);
        transform.rotation = Quaternion.Euler(0, vec.y, vec.z*-1.8f);
    }

	/// <summary>
	/// Rear wheel rpm × half the gear ratio, never below 1000: 800 wheel rpm in a ratio-3 gear
	/// gives 1200, and in a ratio-1 gear 400, raised to 1000.
	/// </summary>
	float CalcEngineRPM (int gearIndex) {
		float rpm = wheelR.collider.rpm * 0.5f * engine.gearRatios[gearIndex];

        if (rpm < 1000)
            rpm = 1000;

		return rpm;
	}

    /// <summary>
    /// Spawns one flame per exhaust, parented to the car; the player's car also plays one backfire
    /// per exhaust.
    /// </summary>
    void generateFlames()
    {
        foreach (Transform t in _exhaust)
        {
            GameObject instantiatedParticleFlame = (GameObject)Instantiate(_FlamesPrefab, t.position, t.rotation);
            instantiatedParticleFlame.transform.parent = gameObject.transform;

            if (tag == "PlayerCar")
            {
                _game.playBackfireSound();
            }
        }
    }

    /// <summary>
    /// Above max RPM picks the lowest-index gear whose RPM falls below max; at or below min RPM
    /// picks the highest-index gear whose RPM exceeds min. Either choice spawns flames, even when
    /// it equals the current gear; when no gear fits, nothing changes.
    /// </summary>
    void ShiftGears() {
		// SI SUPERA RPM DEBE CAMBIAR EL TORQUE HACIA ARRIBA PORQUE BAJA LA VELOCIDAD
		if (engine.RPM >= engine.maxRPM) {
			for (int i = 0; i < engine.gearRatios.Length; i++) {
				if (CalcEngineRPM (i) < engine.maxRPM) {
					engine.currentGear = i;
                    generateFlames();
					return;
				}
			}
		}

		// COMO EN EL CASO ANTERIOR PERO APLICANDO TORQUE HACIA ABAJO PARA AUMENTAR DE VELOCIDAD
		if (engine.RPM <= engine.minRPM) 
        {
		    for (int i = engine.gearRatios.Length - 1; i >= 0; i--) 
            {
                if (CalcEngineRPM(i) > engine.minRPM)
                {
                    engine.currentGear = i;
                    generateFlames();
                    return;
                }
			}
		}
	}	

	/// <summary>
	/// Sets motor torque, places and spins the visual wheel, and times skidmarks. Only rear wheels
	/// are driven, and only while RPM is under max RPM × m_engineRPMFactor: throttle gives force ×
	/// vertical, coasting above 50 KPH gives 10% of force, anything else 0.
	/// </summary>
	void WheelActions (Wheel wheel) {

        float currentTorque = 0;
        float engineForce = engine.force;
        float engineMaxRPM = engine.maxRPM * m_engineRPMFactor;

        if (!wheel.isFront)
        {
            if (Mathf.Abs(engine.RPM) < engineMaxRPM)
            {
                if (inputer.vertical > 0 && engineMaxRPM >= 0)
                {
                    currentTorque += engineForce * inputer.vertical;
                }
                else if (inputer.vertical == 0 && speedometer.KPH > 50)
                {
                    currentTorque += engine.force * 0.1f;
                }
            }
        }
        wheel.collider.motorTorque = currentTorque;

		RaycastHit hit;
		Vector3 wheelPos = wheel.collider.transform.TransformPoint (wheel.collider.center);

		// The visual wheel sits one radius above the ground hit within suspension + radius, scaled
		// by the car's height scale; without a hit it hangs at full suspension extension.
		if (Physics.Raycast (wheelPos, -wheel.collider.transform.up, out hit, (wheel.collider.suspensionDistance + wheel.collider.radius) * transform.localScale.y)) {
			wheel.transform.position = hit.point + (wheel.collider.transform.up * transform.localScale.y * wheel.collider.radius);
		} else {
            wheel.transform.position = wheelPos - (wheel.collider.transform.up * transform.localScale.y * wheel.collider.suspensionDistance);
		}

		wheel.rotationValue += wheel.collider.rpm * 6 * Time.deltaTime;

		if (wheel.isFront)
        {
			// Front wheels yaw up to 10 degrees with steering.
			wheel.transform.rotation = wheel.collider.transform.rotation * Quaternion.Euler (wheel.rotationValue, inputer.horizontal * 10, 0);
		} else {
			wheel.transform.rotation = wheel.collider.transform.rotation * Quaternion.Euler (wheel.rotationValue, 0, 0);
		}

        // SKIDMARK
        if (wheel.getSkidmark() != null)
        {
            // While braking above 75 KPH the mark shows after 0.1 s and hides after 0.3 s.
            // Otherwise the timer halves each frame and the mark hides once it falls under 0.1:
            // 0.25 becomes 0.125, then 0.0625 and hides.
            if (inputer.vertical < 0 && speedometer.KPH > 75)
            {
                wheel.skidmarkTime += Time.deltaTime;

                if (wheel.skidmarkTime > 0.3f)
                {
                    wheel.getSkidmark().SetActive(false);
                }
                else
                    if (wheel.skidmarkTime > 0.1f)
                    {
                        wheel.getSkidmark().SetActive(true);
                    }
            }
            else
            {
                wheel.skidmarkTime *= 0.5f;

                if (wheel.skidmarkTime < 0.1f && wheel.skidmarkTime > 0)
                {
                    wheel.skidmarkTime = 0;
                    wheel.getSkidmark().SetActive(false);
                }
            }
        }
	}

    /// <summary>
    /// Plays the horn and asks every traffic car within 20 units straight ahead, at half height, to
    /// make way; each hit tagged "IACar" must carry an IACarController.
    /// </summary>
    private void tocarBocina()
    {
        _game.playHornSound();

        Vector3 pos = gameObject.transform.position;
        pos.y = 0.5f;

        RaycastHit[] carros = Physics.RaycastAll(pos, Vector3.forward, 20);
        foreach (RaycastHit carro in carros)
        {
            if (carro.collider.gameObject.tag == "IACar")
            {
                IACarController car = carro.collider.gameObject.GetComponent<IACarController>();
                car.darLugar();
            }
        }
    }

    /// <summary>
    /// Intensity is 6.25 while braking, 0.5 at night without braking, and left as it was otherwise.
    /// </summary>
    private void ColorRearLights(Color color, bool pEnabled)
    {
        for (int i = 0; i < rearLights.Length; i++)
        {
            rearLights[i].color = color;
            rearLights[i].enabled = pEnabled;
            if(inputer.vertical < 0)
            {
                rearLights[i].intensity = 6.25f;
            }
            else
                if (Configuration.Instance.getNightMode())
                {
                    rearLights[i].intensity = 0.5f;
                }
        }
    }

    /// <summary>
    /// Dark gray reflection, dropped to 0.025 at night during a race.
    /// </summary>
    Color getMaterialReflectionColor() {
		Color color = new Color (0.1f, 0.1f, 0.1f, 1);

		if (Configuration.Instance.getNightMode () && _inGame) {
			color.r = 0.025f;
			color.g = 0.025f;
			color.b = 0.025f;
		}

		return color;
	}

    private void setIACarRaceColor()
    {
        _body[0].renderer.material = _pinturaIACarRace;
        _body[0].renderer.material.SetColor("_ReflectColor", getMaterialReflectionColor());
    }
    
    /// <summary>
    /// Returns a steering value of -1, 0 or 1 from five rays. Checks in order: left diagonal
    /// hitting "Road" gives 1, right diagonal hitting "Road" gives -1; traffic in the centre ray
    /// gives 1 if the right ray is blocked, -1 if the left ray holds traffic, else a random value;
    /// then the right ray alone gives 1 and the left ray alone -1.
    /// </summary>
    private int getIACarSensor()
    {
        Vector3 CarPos = gameObject.transform.position;
        float distanceRay = 5;
        Vector3 direction = Vector3.forward;

        // Forward rays reach 0.35 × forward speed, or 5 when not moving forward; diagonals always
        // reach 5.
        if (rigidbody.velocity.z > 0)
            distanceRay = rigidbody.velocity.z * 0.35f;

        CarPos.z += _collider.bounds.size.z * 0.4f;
        CarPos.y = 0.5f; //0.5 MEDIA ESTATURA

        SensorLeft = Physics.RaycastAll(new Vector3 (CarPos.x - 1.2f, CarPos.y, CarPos.z), direction, distanceRay);
        SensorMedium = Physics.RaycastAll(CarPos, direction, distanceRay);
        SensorRight = Physics.RaycastAll(new Vector3(CarPos.x + 1.2f, CarPos.y, CarPos.z), direction, distanceRay);

        SensorDiagDer = Physics.RaycastAll(new Vector3(CarPos.x + 1f, CarPos.y, CarPos.z), new Vector3(direction.x + 0.3f, direction.y, direction.z), 5);
        SensorDiagIzq = Physics.RaycastAll(new Vector3(CarPos.x - 1f, CarPos.y, CarPos.z), new Vector3(direction.x - 0.3f, direction.y, direction.z), 5);
        
        foreach (RaycastHit hit in SensorDiagIzq)
        {
            if (hit.collider.gameObject.tag == "Road")
            {
                Debug.DrawRay(new Vector3(CarPos.x + 1f, CarPos.y, CarPos.z), new Vector3(direction.x + 0.3f, direction.y, direction.z) * 5, Color.blue);
                return 1;
            }
        }

        foreach (RaycastHit hit in SensorDiagDer)
        {
            if (hit.collider.gameObject.tag == "Road")
            {
                Debug.DrawRay(new Vector3(CarPos.x - 1f, CarPos.y, CarPos.z), new Vector3(direction.x - 0.3f, direction.y, direction.z) * 5, Color.yellow);
                return -1;
            }
        }

        foreach (RaycastHit hit in SensorMedium)
        {

            if (hit.collider.gameObject.tag == "IACar")
            {
                foreach (RaycastHit hitt in SensorRight)
                {
                    if (hitt.collider.gameObject.tag == "IACar" || hitt.collider.gameObject.tag == "cow" || hitt.collider.gameObject.name == "Transversal Car")
                    {
                        return 1;
                    }
                }
            
                foreach (RaycastHit hitt in SensorLeft)
                {
                    if (hitt.collider.gameObject.tag == "IACar")
                    {
                        return -1;
                    }
                }

                return UnityEngine.Random.Range(-1, 1);
            }

        }

        foreach (RaycastHit hit in SensorRight)
        {
            if (hit.collider.gameObject.tag == "IACar" || hit.collider.gameObject.tag == "cow" || hit.collider.gameObject.name == "Transversal Car")
            {
                return 1;
            }
        }

        foreach (RaycastHit hit in SensorLeft)
        {
            if (hit.collider.gameObject.tag == "IACar" || hit.collider.gameObject.tag == "cow" || hit.collider.gameObject.name == "Transversal Car")
            {
                return -1;
            }
        }

        return 0;
    }

	/// <summary>
	/// Ids outside 0 to count − 1 return false and change nothing. Otherwise every material slot of
	/// every body gets the same paint. SetColor acts on the paint material in _pinturas itself, so
	/// every renderer using that paint sees the new reflection color.
	/// </summary>
	public bool setPlayerColor(int pId) {

		bool changed = false;

		if (pId > -1 && pId < _pinturas.Length) {

			foreach (GameObject body in _body)
			{
				Material[] newMaterials = body.GetComponent<MeshRenderer>().materials;

				for (int i = 0; i < body.renderer.materials.Length; i++) {
					newMaterials[i] = _pinturas[pId];
					newMaterials[i].SetColor ("_ReflectColor", getMaterialReflectionColor());
				}

				body.renderer.materials = newMaterials;
			}

			changed = true;
		}

		return changed;
	}

	/// <summary>
	/// Returns the paint count, 0 for an empty array.
	/// </summary>
	public int PinturasLenght() {

		int count = 0;

		if (_pinturas.Length > 0)
			count = _pinturas.Length;

		return count;
	}

    /// <summary>
    /// Uses the same three rays as SensorController but reports the hit object too; distance stays
    /// 0 when nothing counts. Each later ray overwrites earlier results, so a hit on the left-edge
    /// ray wins over the centre one. break only ends the current ray's loop, and traffic not ahead
    /// of the car is skipped.
    /// </summary>
    void detectForwardCars(out GameObject obstacle, out float distance)
    {
        obstacle = null;
        distance = 0;

        Vector3 direction;
        Vector3 CarPos = gameObject.transform.position;
        float distanceRay = 10;
        direction = Vector3.forward;

        if (rigidbody.velocity.z > 0)
            distanceRay = rigidbody.velocity.z * 0.5f;

        CarPos.z += _collider.bounds.size.z * 0.4f;
        CarPos.y = 0.5f; //0.5 MEDIA ESTATURA

        Debug.DrawRay(CarPos, (direction * distanceRay), Color.green);

        RaycastHit[] sensorA = Physics.RaycastAll(CarPos, direction, distanceRay);
        foreach (RaycastHit hit in sensorA)
        {
            if (hit.collider.gameObject != gameObject)
            {
                if (hit.collider.gameObject.tag == "IACar")
                {
                    if (hit.collider.gameObject.transform.position.z > transform.position.z)
                    {
                        obstacle = hit.collider.gameObject;
                        distance = hit.collider.gameObject.transform.position.z - transform.position.z;

                        break;
                    }
                }
                else
                    if (hit.collider.gameObject.tag == "PlayerCar")
                    {
                        obstacle = hit.collider.gameObject;
                        distance = hit.collider.gameObject.transform.position.z - transform.position.z + 100;
                        break;
                    }
            }
        }

        CarPos.x += _collider.bounds.size.x * 0.5f;
        sensorA = Physics.RaycastAll(CarPos, direction, distanceRay);
        foreach (RaycastHit hit in sensorA)
        {
            if (hit.collider.gameObject != gameObject)
            {
                if (hit.collider.gameObject.tag == "IACar")
                {
                    if (hit.collider.gameObject.transform.position.z > transform.position.z)
                    {
                        obstacle = hit.collider.gameObject;
                        distance = hit.collider.gameObject.transform.position.z - transform.position.z;
                        break;
                    }
                }
                else
                    if (hit.collider.gameObject.tag == "PlayerCar")
                    {
                        obstacle = hit.collider.gameObject;
                        distance = hit.collider.gameObject.transform.position.z - transform.position.z + 100;
                        break;
                    }
            }
        }

        CarPos.x -= _collider.bounds.size.x;
        sensorA = Physics.RaycastAll(CarPos, direction, distanceRay);
        foreach (RaycastHit hit in sensorA)
        {
            if (hit.collider.gameObject != gameObject)
            {
                if (hit.collider.gameObject.tag == "IACar")
                {
                    if (hit.collider.gameObject.transform.position.z > transform.position.z)
                    {
                        obstacle = hit.collider.gameObject;
                        distance = hit.collider.gameObject.transform.position.z - transform.position.z;
                        break;
                    }
                }
                else
                    if (hit.collider.gameObject.tag == "PlayerCar")
                    {
                        obstacle = hit.collider.gameObject;
                        distance = hit.collider.gameObject.transform.position.z - transform.position.z + 100; // 100 PARA QUE SE TOMEN LAS MEDIDAS FINALES DE COLISION. (IACarController.cs)
                        break;
                    }
            }

        }
    }

    /// <summary>
    /// Chooses -1, 0 or 1 (toward −x or +x) around an obstacle ahead. The road splits into four
    /// segments: width 10 gives 2.5, so x 2 is the left option, x 5 the middle and x 8 the right.
    /// Edge options turn inward only if no car is near that side; the middle option turns toward
    /// the side whose lane cast hits later or not at all.
    /// </summary>
    int detectTurn()
    {
        int turn = 0;
        Vector3 posT = gameObject.transform.position;
        posT.z += _collider.bounds.size.z*0.5f;
        posT.y = 0.5f; //0.5 MEDIA ESTATURA

        int option = 0;
        float segment = _game.AnchoRoad / 4;

        if (transform.position.x <= segment)
        {
            option = 1;
        }
        else
            if (transform.position.x <= (segment*3))
            {
                option = 2;
            }
            else
            {
                option = 3;
            }

        // Centre look-ahead is 0.35 × forward speed (10 when not moving forward), side lanes 0.5 ×
        // speed (20).
        float distanceA = rigidbody.velocity.z > 0 ? rigidbody.velocity.z * 0.35f : 10;
        float distanceCollision = rigidbody.velocity.z > 0 ? rigidbody.velocity.z * 0.5f : 20;

        // Side casts run one full segment left and right with radius 1.5; a hit on either
        // lengthens the centre look-ahead by 0.1 × forward speed.
        float distanceRayLeft = CheckObstacle(new Ray(posT - new Vector3(segment, 0,0), Vector3.forward), 1.5f, distanceCollision);
        float distanceRayRight = CheckObstacle(new Ray(posT + new Vector3(segment, 0, 0), Vector3.forward), 1.5f, distanceCollision);

        if (distanceRayLeft != 0 || distanceRayRight != 0)
        {
            distanceA += rigidbody.velocity.z * 0.1f;
        }

        Collider obstacle;
        float distanceRayA;

        CheckObstacle(new Ray(posT, Vector3.forward), 1, distanceA, out obstacle, out distanceRayA);

        Debug.DrawRay(posT - new Vector3(segment * 0.5f, 0, 0), Vector3.forward * distanceCollision, Color.blue);
        Debug.DrawRay(posT, Vector3.forward * distanceA, Color.blue);
        Debug.DrawRay(posT + new Vector3(segment * 0.5f, 0, 0), Vector3.forward * distanceCollision, Color.blue);

        if (obstacle != null)
        {
            Collider LeftObstacle = null;
            Collider RightObstacle = null;

            float LeftDistance = float.MaxValue;
            float RightDistance = float.MaxValue;

            // Finds other traffic within one segment: those more than 60 degrees off forward are
            // ignored, and the rest are sorted by the sign of their sideways direction, keeping
            // the last found per side.
            Collider[] colliders = Physics.OverlapSphere(transform.position, segment);

            foreach (Collider collider in colliders)
            {
                if (collider.gameObject != gameObject)
                {
                    if (collider.gameObject.tag == "IACar")
                    {
                        if (collider.gameObject != obstacle.gameObject)
                        {
                            Vector3 carRelativePos = collider.transform.position - transform.position;

                            Vector3 carDir = carRelativePos.normalized;

                            float prod1 = Vector3.Dot(carDir, Vector3.right);
                            float prod2 = Vector3.Dot(carDir, Vector3.forward);

                            if (prod2 > 0.5f)
                            {
                                if (prod1 > 0 && prod1 < 0.75f)
                                {
                                    RightObstacle = collider;
                                    RightDistance = carRelativePos.magnitude;
                                }
                                else
                                    if (prod1 > -0.75f && prod1 < 0)
                                    {
                                        LeftObstacle = collider;
                                        LeftDistance = carRelativePos.magnitude;
                                    }
                            }
                        }
                    }
                }
            }

            if (option == 1)
            {
                if (RightObstacle == null)
                    turn = 1;
            }
            else
            {
                if (option == 2)
                {
                    // A side cast with no hit counts as infinitely far, so the clear side wins:
                    // left hit at 8 and right clear gives turn 1, provided no nearby car sits on
                    // the right.
                    if (distanceRayLeft == 0)
                        distanceRayLeft = float.MaxValue;

                    if (distanceRayRight == 0)
                        distanceRayRight = float.MaxValue;

                    if (distanceRayLeft > distanceRayRight)
                    {
                        if (LeftObstacle == null)
                            turn = -1;
                    }
                    else
                        if (distanceRayLeft < distanceRayRight)
                    {
                        if (RightObstacle == null)
                            turn = 1;
                    }
                    else
                        if (RightDistance > LeftDistance)
                    {
                        turn = 1;
                    }
                    else
                        if (LeftDistance > RightDistance)
                    {
                        turn = -1;
                    }
                    else
                        if (UnityEngine.Random.Range(0, 2) == 0)
                    {
                        turn = 1;
                    }
                    else
                    {
                        turn = -1;
                    }

                }
                else
                    if (option == 3)
                {
                    if (LeftObstacle == null)
                    {
                        turn = -1;
                    }
                }
            }
        }

        return turn;
    }

    /// <summary>
    /// Shortcut that returns only the hit distance, 0 when no traffic car is hit.
    /// </summary>
    float CheckObstacle(Ray ray, float radius, float distance)
    {
        float distanceRay = 0;

        Collider obstacle = null;

        CheckObstacle(ray, radius, distance, out obstacle, out distanceRay);

        return distanceRay;
    }

    /// <summary>
    /// Sweeps a sphere along the ray and keeps the nearest traffic car other than this one; lenght
    /// is the sweep distance to it, with 0 and null when none is found.
    /// </summary>
    void CheckObstacle(Ray ray, float radius, float distance, out Collider obstacle, out float lenght)
    {
        lenght = 0;
        obstacle = null;

        
        RaycastHit[] hits = Physics.SphereCastAll(ray, radius, distance);

        foreach (RaycastHit hit in hits)
        {
            if (hit.collider.gameObject != gameObject)
            {
                if (hit.collider.gameObject.tag == "IACar")
                {
                    if (obstacle != null)
                    {
                        if (hit.distance < lenght)
                        {
                            lenght = hit.distance;
                            obstacle = hit.collider;
                        }
                    }
                    else
                    {
                        lenght = hit.distance;
                        obstacle = hit.collider;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Handles the start of each contact while a game exists. Traffic and block hits may crash the
    /// player: the first hit from each traffic car, or any block hit, is tested, then health,
    /// camera, sound and sparks follow. Side objects only cost health. Bumps between the two racers
    /// start the sideways push.
    /// </summary>
    void OnCollisionEnter(Collision col)
    {
        if (_game != null)
        {
            if (col.gameObject.tag == "IACar" || col.gameObject.transform.root.tag == "IACarBlock")
            {
                if (col.gameObject.GetComponent<IACarController>() || col.gameObject.transform.root.tag == "IACarBlock")
                {
                    IACarController iaCarController = null;

                    if (col.gameObject.GetComponent<IACarController>())
                    {
                        iaCarController = col.gameObject.GetComponent<IACarController>();

                        // Each traffic car is flagged once as hit.
                        if (!iaCarController.getCollision())
                        {
                            iaCarController.setCollision();
                        }
                    }

                    float velocity = Mathf.Abs(speedometer.KPH);

                    if (tag == "PlayerCar")
                    {

                        // The ragdoll branch below expects the hit traffic car to carry an
                        // IACarController unless the root is a block.
                        if (col.gameObject.transform.root.tag == "IACarBlock" || !iaCarController.getPlayerCarCollision())
                        {
                            if (col.gameObject.GetComponent<IACarController>())
                            {
                                iaCarController.setPlayerCarCollision();
                            }

                            ContactPoint contact = col.contacts[0];

                            BoxCollider b = (BoxCollider)col.collider;

                            Vector3 colliderRelativePosition = gameObject.transform.InverseTransformPoint(contact.point);

                            bool contactLateral = false;

                            // A contact is lateral when its local x is non-zero and it lies less
                            // than 1 unit ahead of the car's centre.
                            if (colliderRelativePosition.x < 0 || colliderRelativePosition.x > 0)
                            {
                                if (colliderRelativePosition.z < 1)
                                {
                                    contactLateral = true;
                                }
                            }

                            bool sideAccident = false;

                            if (col.transform.root.tag == "IACarBlock")
                            {
                                sideAccident = col.gameObject.GetComponent<IaCarBlockController>().IsStaticBlock();
                            }

                            // A crash counts for a static block, or when the car is moving or the
                            // traffic car is not heading forward, and the contact is frontal or
                            // speed exceeds 80 KPH: a side scrape at 60 KPH is not a crash, at 90
                            // it is.
                            if (sideAccident || ((velocity > 0 || (iaCarController != null && !iaCarController.getForward())) && (!contactLateral || velocity > 80)))
                            {
                                if (EsMoto == true && ChocoLaMoto == false)
                                {
                                    eEnvironment env = eEnvironment.Field;

                                    // Environment is taken from the "Road" piece that starts
                                    // behind the car within 200 units; the last match wins and
                                    // Field is the default.
                                    foreach (GameObject roadType in GameObject.FindGameObjectsWithTag("Road"))
                                    { 
                                        if (roadType.name != "RoadBody")
                                        {
                                            if (transform.position.z > roadType.transform.position.z)
                                            {
                                                if (transform.position.z < roadType.transform.position.z + 200)
                                                {
                                                    env = roadType.GetComponent<RoadTypeEnvironment>().getEnvironment();
                                                }
                                            }
                                        }
                                    }

                                    if (env == eEnvironment.Tunnel)
                                    {
                                        _camara.CamInTunnel(true);
                                    }
                                    else
                                    {
                                        _camara.CamInTunnel(false);
                                    }

                                    // Counts one step of an achievement.
                                    SimpleGPGS.SimpleGooglePlayGames.instance.IncrementAchievement("ACHIEVEMENT_ID", 1);
                                    _game.setRevivePosition(transform.position);
                                    ChocoLaMoto = true;
                                    GameObject playerCar = GameObject.FindGameObjectWithTag("PlayerCar");

                                    Transform[] playerCarTransforms = playerCar.GetComponentsInChildren<Transform>();

                                    // The rider's "hip" bone is detached from the car and becomes
                                    // the camera target.
                                    foreach (Transform transf in playerCarTransforms)
                                    {
                                        if (transf.gameObject.name == "hip")
                                        {
                                            transf.parent = null;
                                            _camara.setPlayerCar(transf);
                                        }
                                    }

                                    ragdoll = _Conductor.GetComponent<AnimatorToRagdoll>();

                                    ragdoll.SetChildRigidBodiesKinimatic(false);
                                    ragdoll.FuerzaALaEspina(rigidbody.velocity);
                                    // The car is pushed up and forward, then its velocity is
                                    // zeroed; the driver's spine gets the pre-crash velocity.
                                    rigidbody.AddForce((Vector3.up + transform.forward) * 40000);
                                    rigidbody.velocity = Vector3.zero;


                                    _camara.setCameraInCollision(true);

                                    ragdoll.SetChildCollider(true);

                                    wheelF.collider.motorTorque = 0;
                                    wheelR.collider.motorTorque = 0;

                                    // Destroy waits until the end of the frame, so the rest of
                                    // this method still runs.
                                    Destroy(this);
                                }

                                if (_game.getGameState() == eGameState.play)
                                {
                                    // During play a crash removes ten times the
                                    // current health.
                                    _game.reduceHealth(_game.getHealth() * 10);
                                }

                                // Requires a ChoqueController on the same object.
                                GetComponent<ChoqueController>().enabled = true;
                            }
                            else if (_game.getHealth() == 0)
                            {
                                ChocoLaMoto = true;
                                audio.Stop();

                                ragdoll = _Conductor.GetComponent<AnimatorToRagdoll>();

                                ragdoll.SetChildRigidBodiesKinimatic(false);
                                ragdoll.FuerzaALaEspina(rigidbody.velocity);
                                rigidbody.velocity = Vector3.zero;
                                ragdoll.SetChildCollider(true);
                            }

                            // Shake scales with speed; the car keeps half its velocity.
                            _camara.setCollision(velocity);
                            rigidbody.velocity *= 0.5f;

                            _game.playCrashSound();

                            GameObject instantiatedParticleSpark = (GameObject)Instantiate(_sparkPrefab, new Vector3(col.contacts[0].point.x, 0.5f, col.contacts[0].point.z), Quaternion.identity);
                            instantiatedParticleSpark.transform.parent = transform;
                        }
                    }

                    // The hit car spins away from this one in proportion to speed: at 100 KPH with
                    // it on the right, angular velocity y is 10; it also takes 10% of this car's
                    // velocity. Kinematic or body-less cars are untouched.
                    float torsionMult = 1;

                    if (gameObject.transform.position.x < col.gameObject.transform.position.x)
                    {
                        torsionMult = -1;
                    }

                    if (col.gameObject.rigidbody != null && !col.gameObject.rigidbody.isKinematic)
                    {
                        col.gameObject.rigidbody.angularVelocity = new Vector3(0, -10 * torsionMult * velocity * 0.01f, 0);
                        col.gameObject.rigidbody.velocity = rigidbody.velocity*0.1f;
                    }
                }
            }
            else
                if (col.gameObject.name == "Transversal Car" || col.gameObject.tag == "cow")
            {
                float velocity = Mathf.Abs(speedometer.KPH);

                // Health drops by the current KPH.
                _game.reduceHealth(velocity);

                if (tag == "PlayerCar")
                {
                    _camara.setCollision(velocity);
                }

                rigidbody.velocity *= 0.5f;

                _game.playCrashSound();

                GameObject instantiatedParticleSpark = (GameObject)Instantiate(_sparkPrefab, new Vector3(col.contacts[0].point.x, 0.5f, col.contacts[0].point.z), Quaternion.identity);
                instantiatedParticleSpark.transform.parent = transform;
            }

            // The push points away from the other racer: +1 when it is on the −x side.
            if (col.gameObject.tag == "IACarRace")
            {
                if (col.gameObject.transform.position.x < transform.position.x)
                {
                    _choquePlayerIA = 1;
                }
                else
                {
                    _choquePlayerIA = -1;
                }

                _game.playCrashSound();

                GameObject instantiatedParticleSpark = (GameObject)Instantiate(_sparkPrefab, new Vector3(col.contacts[0].point.x, 0.5f, col.contacts[0].point.z), Quaternion.identity);
                instantiatedParticleSpark.transform.parent = transform;
            }

            if (col.gameObject.tag == "PlayerCar")
            {
                if (col.gameObject.transform.position.x < transform.position.x)
                {
                    _choquePlayerIA = 1;
                }
                else
                {
                    _choquePlayerIA = -1;
                }

                GameObject instantiatedParticleSpark = (GameObject)Instantiate(_sparkPrefab, new Vector3(col.contacts[0].point.x, 0.5f, col.contacts[0].point.z), Quaternion.identity);
                instantiatedParticleSpark.transform.parent = transform;
            }
            
        }
    }

	/// <summary>
	/// While the player touches a traffic car or rival, each contact call shifts the player 0.05
	/// units (times the time scale) away from it on x.
	/// </summary>
	void OnCollisionStay(Collision collisionInfo)
	{
		Collider other = collisionInfo.collider;
		if (tag == "PlayerCar") {
			if (other.tag == "IACar" || other.tag == "IACarRace") {

				Vector3 _nuevaPos = rigidbody.position;
				
				if(other.transform.position.x < transform.position.x)
				{
					_nuevaPos.x += 0.05f * Time.timeScale;
				}
				else
				{
					_nuevaPos.x -= 0.05f * Time.timeScale;
				}

				transform.position = _nuevaPos;
			}
		}
	}

	public Inputer getInputer()
	{ 
		return inputer;
	}
	
	/// <summary>
	/// Returns 1, full throttle, before Start has created the Inputer.
	/// </summary>
	public float getInputerVertical()
	{
        if(inputer == null)
        {
            return 1;
        }
        else
		    return inputer.vertical;
	}

    public ePlayerCarType getCarType()
    {
        return _carType;
    }

    public float getWheelRadius()
    {
        return wheelR.collider.radius;
    }

    public bool getBrakePlayer()
    {
        return _brakePlayer;
    }

    /// <summary>
    /// Also sets full brake and no steering at once; Update keeps re-applying the brake while the
    /// flag is true, and clearing the flag leaves vertical at -1 until new input arrives.
    /// </summary>
    public void setBrakePlayer(bool pBrake)
    {
        _brakePlayer = pBrake;
        getInputer().SetAxis(-1, 0);
    }

    /// <summary>
    /// Resets gear and RPM and removes the camera effect; it requires _camara to be set.
    /// </summary>
    public void StopEngine()
    {
        engine.currentGear = 0;
        engine.RPM = 0;
        engine.force = 0;
       _camara.DestroyEffect();
    }
}
