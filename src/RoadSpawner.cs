/*
 * When the player car or a race AI car first enters this road piece's trigger, spawns the next
 * piece at the furthest front-limit marker, parented under Roads. Before picking the prefab, it
 * advances the road state held in Game: the current road type, a count of pieces of that type, and
 * a maximum for it. In sequence 7, reaching the maximum moves to the next type in a fixed loop and
 * recalculates LOD. In sequences 1 to 3, reaching the maximum only restarts the count on the same
 * type.
 */
using UnityEngine;

public class RoadSpawner : MonoBehaviour
{
    /// <summary>
    /// Set by the first qualifying entry and never cleared, so each piece spawns at most one
    /// successor.
    /// </summary>
    private bool _collision;
    private GameObject _FPS;
    private PerformanceScript _PerformanceScript;
    /// <summary>
    /// Counts qualifying entries; spawning happens only when it reaches exactly 1.
    /// </summary>
    private int CollaiderControl;
    // Start is called before the first frame update
    void Start()
    {
        _collision = false;
        // Requires a scene object named FPS with a PerformanceScript. Its LOD is recalculated on
        // every road type change.
        _FPS = GameObject.Find ("FPS");
        _PerformanceScript = _FPS.GetComponent<PerformanceScript>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Looks up the prefab list, Game and SoundController by tag or name on every call, so those
    /// objects must exist when a spawn happens.
    /// </summary>
    void spawnRoad(Vector3 pos){
        PrefabsList _prefabList = GameObject.FindWithTag("PrefabsList").GetComponent<PrefabsList>();
        Game _game = GameObject.Find("Game").GetComponent<Game>();
        SoundController _soundController = GameObject.Find("SoundController").GetComponent<SoundController>();
        
        eRoadType _roadType = _game.getRoadType();
        int _roadCount = _game.getRoadCount();
        int _maxRoadCount = _game.getMaxRoadCount();
        int _sequence = _game.GetSecuencia();
        
        
        // Plays ambient sound for the type read before any change below. A new type's sound
        // therefore starts with the following piece.
        _soundController.playAmbientSound(_roadType);

        // Example: in sequence 7 with RoadsCity, count 4 and max 4, the type becomes RoadsBridgeIn
        // with max 1 and count 1, so a bridge entry piece spawns now. With count 2 instead, the
        // count becomes 3 and another city piece spawns.
        if (_sequence == 7){
            if ( _roadCount == _maxRoadCount){
                // The loop runs field, city in, city, bridge in, bridge, bridge out, desert in,
                // desert, desert out, desert bridge in, desert bridge, desert bridge out, mountain
                // in, mountain, mountain out, tunnel in, tunnel, tunnel out, then back to field. A
                // type not listed keeps its type and max, with the count reset to 1.
                switch (_roadType)
                {
                    case eRoadType.RoadNewField:
                        _PerformanceScript.CalculateLOD();
                        _roadType = eRoadType.RoadsCityIn;
                        _maxRoadCount = 1;
                        break;
                    case eRoadType.RoadsCityIn:
                        _PerformanceScript.CalculateLOD();
                        _roadType = eRoadType.RoadsCity;
                        _maxRoadCount = 4;
                        break;
                    case eRoadType.RoadsCity:
                        _PerformanceScript.CalculateLOD();
                        _roadType = eRoadType.RoadsBridgeIn;
                        _maxRoadCount = 1;
                        break;
                    case eRoadType.RoadsBridgeIn:
                        _PerformanceScript.CalculateLOD();
                        _roadType = eRoadType.RoadsBridge;
                        _maxRoadCount = 3;
                        break;
                    case eRoadType.RoadsBridge:
                        _PerformanceScript.CalculateLOD();
                        _roadType = eRoadType.RoadsBridgeOut;
                        _maxRoadCount = 1;
                        break;
                    case eRoadType.RoadsBridgeOut:
                        _PerformanceScript.CalculateLOD();
                        _roadType = eRoadType.RoadDesertIn;
                        _maxRoadCount = 1;
                        break;
                    case eRoadType.RoadDesertIn:
                        _PerformanceScript.CalculateLOD();
                        _roadType = eRoadType.RoadDesert;
                        _maxRoadCount = 4;
                        break;
                    case eRoadType.RoadDesert:
                        _PerformanceScript.CalculateLOD();
                        _roadType = eRoadType.RoadDesertOut;
                        _maxRoadCount = 1;
                        break;
                    case eRoadType.RoadDesertOut:
                        _PerformanceScript.CalculateLOD();
                        _roadType = eRoadType.RoadsDesertBridgeIn;
                        _maxRoadCount = 1;
                        break;
                    case eRoadType.RoadsDesertBridgeIn:
                        _PerformanceScript.CalculateLOD();
                        _roadType = eRoadType.RoadsDesertBridge;
                        _maxRoadCount = 4;
                        break;
                    case eRoadType.RoadsDesertBridge:
                        _PerformanceScript.CalculateLOD();
                        _roadType = eRoadType.RoadsDesertBridgeOut;
                        _maxRoadCount = 1;
                        break;
                    case eRoadType.RoadsDesertBridgeOut:
                        _PerformanceScript.CalculateLOD();
                        _roadType = eRoadType.RoadsMontainIn;
                        _maxRoadCount = 1;
                        break;
                    case eRoadType.RoadsMontainIn:
                        _PerformanceScript.CalculateLOD();
                        _roadType = eRoadType.RoadsMontain;
                        _maxRoadCount = 1;
                        break;
                    case eRoadType.RoadsMontain:
                        _PerformanceScript.CalculateLOD();
                        _roadType = eRoadType.RoadsMontainOut;
                        _maxRoadCount = 1;
                        break;
                    case eRoadType.RoadsMontainOut:
                        _PerformanceScript.CalculateLOD();
                        _roadType = eRoadType.RoadsTunnelIn;
                        _maxRoadCount = 1;
                        break;
                    case eRoadType.RoadsTunnelIn:
                        _PerformanceScript.CalculateLOD();
                        _roadType = eRoadType.RoadsTunnel;
                        _maxRoadCount = 4;
                        break;
                    case eRoadType.RoadsTunnel:
                        _PerformanceScript.CalculateLOD();
                        _roadType = eRoadType.RoadsTunnelOut;
                        _maxRoadCount = 1;
                        break;
                    case eRoadType.RoadsTunnelOut:
                        _PerformanceScript.CalculateLOD();
                        _roadType = eRoadType.RoadNewField;
                        _maxRoadCount = 4;
                        break;
                }
                // Type, max and count are written back together, so Game always holds a consistent
                // triple for the next spawn.
                _game.setRoadType(_roadType);
                _game.setMaxRoadCount(_maxRoadCount);
                _game.setRoadCount(1);
            }else{
                _game.setRoadCount(_roadCount+1);
            }
        }else if ( _sequence == 1 ){
            if ( _roadCount == _maxRoadCount){
                _game.setRoadType(_roadType);
                _game.setMaxRoadCount(_maxRoadCount);
                _game.setRoadCount(1);
            }else{
                _game.setRoadCount(_roadCount+1);
            }
        }else if ( _sequence == 2 ){
            if ( _roadCount == _maxRoadCount){
                _game.setRoadType(_roadType);
                _game.setMaxRoadCount(_maxRoadCount);
                _game.setRoadCount(1);
            }else{
                _game.setRoadCount(_roadCount+1);
            }
        }else if ( _sequence == 3 ){
            if ( _roadCount == _maxRoadCount){
                _game.setRoadType(_roadType);
                _game.setMaxRoadCount(_maxRoadCount);
                _game.setRoadCount(1);
            }else{
                _game.setRoadCount(_roadCount+1);
            }
        }
            

        // Picks a random prefab of the type as it stands after the advance, using this piece's
        // rotation.
        GameObject _road = _prefabList.getRandomRoad(_roadType);
        _road = (GameObject) Instantiate(_road, pos, this.gameObject.transform.rotation);

        // Requires a scene object named Roads to hold every spawned piece.
        _road.transform.parent = GameObject.Find("Roads").transform;
        
    }

    void OnTriggerEnter(Collider other)
    {
        // Colliders tagged TunnelIn are ignored before any other check and never advance
        // CollaiderControl.
        if (other.tag == "TunnelIn"){
            return;
        }

        if (!_collision){
            if (other.gameObject.tag == "PlayerCar" || other.gameObject.tag == "IACarRace"){
                CollaiderControl++;
                if(CollaiderControl == 1){
                    _collision = true;
                    // Starts from the object named FrontLimit and keeps whichever
                    // frontLimit-tagged object has the largest z. The new piece takes that z with
                    // this piece's x and y.
                    Transform _cFrontLimit = GameObject.Find("FrontLimit").transform;
                    GameObject[] _frontLimits = GameObject.FindGameObjectsWithTag("frontLimit");
                    foreach (GameObject _c in _frontLimits)
                    {
                        if (_c.transform.position.z > _cFrontLimit.position.z)
                        {
                            _cFrontLimit = _c.transform;
                        }
                    }
                    Vector3 _newlocation = new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, _cFrontLimit.transform.position.z);
                    spawnRoad(_newlocation);
                }
            }
        }
    }
    /// <summary>
    /// Destroys every frontLimit-tagged object in the scene. The object named FrontLimit is
    /// affected only if it carries that tag.
    /// </summary>
    public void FrontLimitsDestroy(){
        GameObject[] _frontLimits = GameObject.FindGameObjectsWithTag("frontLimit");
        foreach (GameObject _c in _frontLimits)
        {
            Destroy(_c);
        }
    }
}
