/*
 * Moves a block of AI cars along +z at a set speed and destroys it once the player is well past
 * its finalPos marker. It also reports its difficulty, end point, static state, and which
 * environments it may be used in.
 */
using UnityEngine;

public class IaCarBlockController : MonoBehaviour{
    [SerializeField] private GameObject finalPos;
    [SerializeField] private float velocity;
    [SerializeField] private int difficultyLevel;
    [SerializeField] private bool useInBridge;
    [SerializeField] private bool useInCity;
    [SerializeField] private bool useInDesert;
    [SerializeField] private bool useInDesertBridge;
    [SerializeField] private bool useInField;
    [SerializeField] private bool useInMontain;
    [SerializeField] private bool useInTunnel;
    private Game _game;
    private GameObject _playerCar;
    
    // Start is called before the first frame update
    void Start()
    {
        _game = GameObject.Find("Game").GetComponent<Game>();
        _playerCar = _game.getPlayerCar();
    }

    // Update is called once per frame
    void Update()
    {
        // Uses finalPos's world z plus 100. With finalPos at z 500, the block is destroyed when
        // the player reaches z 600.
        if (finalPos.transform.position.z + 100 <= _playerCar.transform.position.z){
            Destroy(this.gameObject);
        }
    }
    void FixedUpdate(){
        // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so the block moves
        // velocity units per second of physics time.
        moveCar(Time.deltaTime);
    }

    /// <summary>
    /// Zero and negative values are ignored, so this call can neither stop nor reverse a block.
    /// </summary>
    public void setVelocity(float val){
        if (val > 0){
            velocity = val;
        }
    }

    public int getDifficultyLevel(){
        return difficultyLevel;
    }
    public Vector3 getFinalPos(){
        // Returns the position relative to the parent, unlike the world position Update compares
        // against.
        return finalPos.transform.localPosition;
    }

    void moveCar(float deltaTime){
        Vector3 tPos = this.gameObject.transform.position;
        // Every step pins y to 0.1, just above the road, and leaves x unchanged.
        tPos.y = 0.1f;
        tPos.z += velocity * deltaTime;
        this.transform.position = tPos;
    }


    /// <summary>
    /// Returns the inspector flag for the given environment. All always accepts, and any value not
    /// listed rejects.
    /// </summary>
    public bool getEnvironmentAcept(eEnvironment _val){
        bool _res = false;
        switch (_val)
        {
            case eEnvironment.Bridge:
                _res = this.useInBridge;
                break;
            case eEnvironment.City:
                _res = this.useInCity;
                break;
            case eEnvironment.Desert:
                _res = this.useInDesert;
                break;
            case eEnvironment.DesertBridge:
                _res = this.useInDesertBridge;
                break;
            case eEnvironment.Field:
                _res = this.useInField;
                break;
            case eEnvironment.Montain:
                _res = this.useInMontain;
                break;
            case eEnvironment.Tunnel:
                _res = this.useInTunnel;
                break;
                case eEnvironment.All:
                _res = true;
                break;
            default:
                break;
        }
        return _res;
    }

    public bool IsStaticBlock(){
        // Only an exact velocity of 0, which setVelocity cannot produce, marks the block as
        // static.
        if (velocity == 0){
            return true;
        }
        return false;
    }

}
