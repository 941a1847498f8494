/*
 * Spawns traffic when the player car or a race AI car enters this trigger, then moves the trigger
 * forward so that it is met again. Start picks the option set for the game mode, works out lane
 * geometry from Game and builds the block prefab list for the road ahead. On each entry the
 * trigger does one of two things. It may place pooled AI cars ahead, or one car behind when the
 * entering car is slow, and then advance. Once a block is armed, it instead instantiates a block
 * prefab ahead of the player and parents itself to that block.
 */
using UnityEngine;
using System.Collections;

public class IACarSpawner : MonoBehaviour
{

	[SerializeField]
	private LayerMask m_mask;

    [SerializeField]
    private AnimationCurve _CurveSpawner;
 
    [SerializeField]
    private float _SpawnTime = 0.5f;
 
    /// <summary>
    /// Runs from 0 to 1 over and over, and SpawnIACars reads it as the input to _CurveSpawner.
    /// </summary>
    private float _TimerControl = 0.0f;
        
    private int CantidadAutosFin;

    [System.Serializable]
    public class IACarSpawnerOptions
    {
        public int CantidadAutos;       //cantidad de autos IAcars que aparecen en 150 mts (1/3 del largo de cada road)
        public int LargoRoad;           //cuanto tiene de largode cada road (300)
        public float DistanceSpawnBlockMin;
        public float DistanceSpawnBlockMax;
    }

    public IACarSpawnerOptions RaceModeOptions;
    public IACarSpawnerOptions TimeModeOptions;
    private IACarSpawnerOptions _modeOptions;

    private float _anchoCarril = 15f;
    private float _desplazamientoCarril = 7.5f;
    
    private bool _modoDebug = false;

    /// <summary>
    /// Set when the player passes DistanceSpawnBlock in OneWay mode; the next trigger entry then
    /// spawns a block instead of cars.
    /// </summary>
    private bool activeBlock;
    [SerializeField]
    private float DistanceSpawnBlock;
    [SerializeField]
    private int difficultyLevel = 1;
    [SerializeField]
    private ArrayList iACarBlockList;
    private int backuplevel = 1;

	Game _game;
    eGameMode _gameMode;

	void Awake()
	{
	}
	
	void Start () 
	{
        _game = GameObject.Find("Game").GetComponent<Game>();

        _gameMode = Configuration.Instance.getGameMode();

        if (_gameMode == eGameMode.Race || _gameMode == eGameMode.RaceT)
        {
            _modeOptions = RaceModeOptions;
        }
        else
        {
            _modeOptions = TimeModeOptions;
        }

        _modoDebug = _game.GetModoDebug();
        // Lanes are equal slices of the road width, and cars go to the centre of a lane. With
        // AnchoRoad 60 and 4 lanes, the width is 15 and the offset 7.5, so lane 3 sits at x = 7.5
        // + 15*2 = 37.5.
        _anchoCarril = _game.AnchoRoad / _game.CantidadCarriles;
        _desplazamientoCarril = (_game.AnchoRoad / _game.CantidadCarriles) / 2f;

        _TimerControl = 0.0f;

        DistanceSpawnBlock = UnityEngine.Random.Range(_modeOptions.DistanceSpawnBlockMin, _modeOptions.DistanceSpawnBlockMax);
        iACarBlockList = new ArrayList();

        // Takes the environment of the road piece whose 200-unit span from its z contains the
        // point LargoRoad + 150 past this trigger. If several pieces match, the last one found
        // wins; if none match, the value stays All.
        eEnvironment environment = eEnvironment.All;
        foreach (GameObject roadobj in GameObject.FindGameObjectsWithTag("Road"))
        {
            if (roadobj.name != "RoadBody")
            {
                if (((this.transform.position.z + _modeOptions.LargoRoad) + 50 + 100) > (roadobj.transform.position.z))
                {
                    if (((this.transform.position.z + _modeOptions.LargoRoad) + 50 + 100) < (roadobj.transform.position.z + 200))
                    {
                        environment = roadobj.GetComponent<RoadTypeEnvironment>().getEnvironment();
                    }
                }
            }
        }
        refreshBlocksList(environment);

        activeBlock = false;

        backuplevel = difficultyLevel;
	}

	void Update () 
	{
	    // Dividing by _SpawnTime makes one sweep from 0 to 1 take about _SpawnTime seconds, and
	    // the reset to 0 drops any overshoot.
	    _TimerControl += Time.deltaTime / _SpawnTime;
	    if (_TimerControl > 1.0f)
	    {
	        _TimerControl = 0.0f;
	    }
	}


	void OnTriggerEnter(Collider other)
	{
		if (!_modoDebug)
		{
			if ((other.gameObject.tag == "PlayerCar") || (other.gameObject.tag == "IACarRace"))
			{
                //! SACAMOS SU PADRE ?
                if (this.transform.parent != null)
                {
                    // Detaches the trigger from a block it was parented to by spawnBlockIACars, so
                    // it stops following that block and later moves happen in world space.
                    this.transform.parent = null;
                }
                
                //actualizar blocklist
                if (activeBlock == true)
                {
                    eEnvironment environment = eEnvironment.Field;
                    foreach (GameObject roadobj in GameObject.FindGameObjectsWithTag("Road"))
                    {
                        if (roadobj.name != "RoadBody")
                        {
                            if (((this.transform.position.z + _modeOptions.LargoRoad) + 50 + 100) > (roadobj.transform.position.z))
                            {
                                if (((this.transform.position.z + _modeOptions.LargoRoad) + 50 + 100) < (roadobj.transform.position.z + 200))
                                {
                                    environment = roadobj.GetComponent<RoadTypeEnvironment>().getEnvironment();
                                }
                            }
                        }
                    }
                    refreshBlocksList(environment);
                    //spawn IACars block
                    spawnBlockIACars();
                    activeBlock = false;
                    // Difficulty rises after the list was refreshed, so this block comes from the
                    // old level and later refreshes admit harder prefabs.
                    difficultyLevel++;
                }
                else
                {
                    // Blocks are armed only in OneWay mode, once the player passes
                    // DistanceSpawnBlock; the next threshold is then set a random distance past
                    // the player.
                    if (_gameMode == eGameMode.OneWay)
                    {
                        if (_game.getPlayerCar().transform.position.z >= DistanceSpawnBlock)
                        {
                            activeBlock = true;
                            DistanceSpawnBlock = _game.getPlayerCar().transform.position.z + UnityEngine.Random.Range(_modeOptions.DistanceSpawnBlockMin, _modeOptions.DistanceSpawnBlockMax);
                        }
                    }

                    //el ultimo autoIA recibe metodo de spawn
                    if (other.gameObject.transform.parent.rigidbody.velocity.magnitude < 15f)
                    {
                        this.SpawnBackIACars();
                        this.transform.position = this.transform.position + new Vector3(0, 0, 20);
                    }
                    else
                    {
                        this.SpawnIACars();
                        this.transform.position = this.transform.position + new Vector3(0, 0, _modeOptions.LargoRoad);
                    }
                    
                }
                
                
			}
		}
	}
	
	private void SpawnIACars()
	{

        if (_game == null)
        {
            _game = GameObject.Find("Game").GetComponent<Game>();
        }
		int _carril;
		GameObject _iacar = null;
		float _CantidadAutos;



        // Race modes take the count straight from the curve. In TwoWay the count grows with
        // distance, so CantidadAutos 3 at z 5000 gives floor(3 + 2) = 5. Other modes add the
        // checkpoint count to the curve value.
        if (_gameMode == eGameMode.Race || _gameMode == eGameMode.RaceT)
        {
            _CantidadAutos = _CurveSpawner.Evaluate(_TimerControl);
        }
        else if (_gameMode == eGameMode.TwoWay)
        {
            _CantidadAutos = Mathf.Floor(_modeOptions.CantidadAutos + (this.transform.position.z * 0.0004f));
        }
        else
        {
            _CantidadAutos = (_CurveSpawner.Evaluate(_TimerControl) + _game.getCheckPointCount());
        }

        // The count is a float, so a count of 2.4 runs i = 0, 1, 2. A count of zero skips the
        // loop, and the division below never runs.
        for (int i = 0; i < _CantidadAutos; i++)
		{
            _carril = UnityEngine.Random.Range(0, _game.CantidadCarriles) + 1;

            float x = (_desplazamientoCarril + (_anchoCarril * (_carril - 1)));

            // Cars are spread evenly over LargoRoad: with 300 and a count of 3, they sit 0, 100
            // and 200 past the point 150 ahead of the trigger.
            float z = (_modeOptions.LargoRoad / _CantidadAutos) * i;


            Vector3 v = new Vector3(x, 0.2f, 150 + this.transform.position.z + (z));


            _iacar = _game.getIACar();



			if (_iacar != null)
			{
                //Detectamos si hay auto en el spawner
                float rayLength = ((BoxCollider)_iacar.collider).size.z + 100;
                // The ray starts half its length behind the target spot and runs forward, so it
                // covers the collider length plus 100, centred on the target. Any hit on m_mask
                // layers skips this car.
                Vector3 rayPosition = new Vector3(v.x, 0.5f, v.z - (rayLength * 0.5f));

                RaycastHit[] collisions = Physics.RaycastAll(rayPosition, Vector3.forward, rayLength, m_mask.value);

                // When the spot is occupied, the car from getIACar is neither moved nor activated.
                if ((collisions != null) && collisions.Length == 0)
                {
                    // ASIGNAMOS POSICION, ACTIVAMOS E INDICAMOS VELOCIDAD 
                    _iacar.transform.position = v;

                    IACarController iaCarController = _iacar.GetComponent<IACarController>();
                    iaCarController.setIsActive(true);
                    iaCarController.setNumeroCarril(_carril);
                    iaCarController.setVelocity();

                    // Only the first and third car of a batch get automatic lane changes.
                    if (i == 0 || i == 2)
                    {
                        iaCarController.setCambioCarrilAutomatico();
                    }
                }
			}
		}
	}
	
	
	private void SpawnBackIACars()
	{
        if (_game == null)
        {
            _game = GameObject.Find("Game").GetComponent<Game>();
        }
		int _carril;
		GameObject _iacar = null;
		float _CantidadAutos = 1f;
		for (int i=0;i<_CantidadAutos;i++)
		{

            _carril = UnityEngine.Random.Range(0, _game.CantidadCarriles) + 1;

            float x = (_desplazamientoCarril + (_anchoCarril * (_carril - 1)));

            // A single car goes 15 behind the player car in a random lane, and its free-space
            // check covers only the collider length.
            float z = (_game.getPlayerCar().transform.position.z - 15);
			Vector3 v = new Vector3(x,0.2f,z);
		

                   _iacar = _game.getIACar();


			if (_iacar != null)
			{
                //Detectamos si hay auto en el spawner
                float rayLength = ((BoxCollider)_iacar.collider).size.z;
                Vector3 rayPosition = new Vector3(v.x, 0.5f, v.z - (rayLength * 0.5f));

                RaycastHit[] collisions = Physics.RaycastAll(rayPosition, Vector3.forward, rayLength, m_mask.value);

                if ((collisions != null) && collisions.Length == 0)
                {
                    _iacar.transform.position = v;
				
                    IACarController iaCarController = _iacar.GetComponent<IACarController>();
                    iaCarController.setIsActive(true);
                    iaCarController.setNumeroCarril(_carril);
                    iaCarController.setVelocity();
                }
                    

			}
		}

	}

    private void spawnBlockIACars()
    {
        if (_game == null)
        {
            _game = GameObject.Find("Game").GetComponent<Game>();
        }
        float z = (_game.getPlayerCar().transform.position.z + 250);
        GameObject _iacar = null;
        _iacar = (GameObject)Instantiate(
            getRandomBlockIACar(),
                new Vector3(0, 0, z),
                Quaternion.identity);
        _iacar.GetComponent<IaCarBlockController>().setVelocity(0f);
        // Parenting the trigger to the block places it 50 before the block's final position. It
        // then moves with the block and is met near the block's end, where OnTriggerEnter detaches
        // it.
        this.transform.parent = _iacar.transform;
        this.transform.localPosition = new Vector3(0, 0, _iacar.GetComponent<IaCarBlockController>().getFinalPos().z - 50);
    }

    private void refreshBlocksList(eEnvironment _val)
    {
        PrefabsList _prefabslist;
        _prefabslist = (PrefabsList)(GameObject.FindWithTag("PrefabsList").GetComponent("PrefabsList"));
        GameObject[] _blocklist = _prefabslist.getBlockIACarsList();
        // The list is cleared first, so it holds only prefabs at or below difficultyLevel that
        // accept the given environment.
        iACarBlockList.Clear();
        foreach (GameObject _block in _blocklist)
        {
            if ((_block.GetComponent<IaCarBlockController>().getDifficultyLevel() <= difficultyLevel) && (_block.GetComponent<IaCarBlockController>().getEnvironmentAcept(_val)))
                iACarBlockList.Add(_block);
        }
    }

    private GameObject getRandomBlockIACar()
    {
        int _index = UnityEngine.Random.Range(0, iACarBlockList.Count);
        return (GameObject)iACarBlockList[_index];
    }

    public void resetDistanceBlock()
    {

        // _modeOptions is set in Start, so a call made before Start keeps the current distance.
        if (_modeOptions != null)
        {
            DistanceSpawnBlock = UnityEngine.Random.Range(_modeOptions.DistanceSpawnBlockMin, _modeOptions.DistanceSpawnBlockMax);
        }
    }

    public void resetDifficultyLevel()
    {
        difficultyLevel = backuplevel;
    }

}
