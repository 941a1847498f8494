/*
 * Places a cow on one roadside at random and walks it forward. If the player's car hits it, it
 * spins toward the main camera and, on reaching it, tells Game to show cracked glass and destroys
 * itself. If an AI car hits it, it tips over while still walking. It only acts within 800 units
 * ahead of the player.
 */
using UnityEngine;

public class CowController : MonoBehaviour{
    [SerializeField] Animator _animator;
    private bool _AIzq;
    private bool transversaldetect;
    private bool CollisionOn;
    private bool CollisionOn2;
    private CameraController _camara;
    private float TimerDestroy = 0;
    private Game _game;
    private bool YaRoto = false;

    // Start is called before the first frame update
    void Start(){
        _game = GameObject.Find("Game").GetComponent<Game>();
        _camara = GameObject.Find("Main Camera").GetComponent<CameraController>();
        // Integer Random.Range excludes its upper bound, so this is an even choice between 1 and
        // 2.
        if (Random.Range(1,3) == 1){
           // This side is x 28 with a yaw of 215 to 269 degrees; the other side is x -8 with a yaw
           // of 90 to 134. _AIzq is true for the x -8 side.
           transform.position = new Vector3(28, 0, transform.position.z); 
           _AIzq = false;
           int _random = Random.Range(215, 270);
           transform.eulerAngles = new Vector3(0, _random, 0);
        }else{
            transform.position = new Vector3(-8, 0, transform.position.z);
            _AIzq = true;
            int _random = Random.Range(90, 135);
           transform.eulerAngles = new Vector3(0, _random, 0);
        }
    }

    // Update is called once per frame
    void Update(){
        // Destroyed once it is 80 or more units behind the player along z.
        if (transform.position.z - _game.getPlayerCar().transform.position.z <= -80){
            Destroy(gameObject);
        }
        if (transform.position.z - _game.getPlayerCar().transform.position.z <= 800) {
            if (CollisionOn){
                transform.Rotate(new Vector3(2.5f, 5, 0));
                // MoveTowards at 30 units per second lands exactly on the target once it is close
                // enough, which lets the equality check below succeed.
                transform.position = Vector3.MoveTowards(transform.position, _camara.transform.position, Time.deltaTime * 30);
                // YaRoto ensures setCrashGlass is called only once, even if this branch runs again
                // before destruction.
                if (transform.position == _camara.transform.position && !YaRoto){
                    _game.setCrashGlass(true);
                    YaRoto = true;
                    Destroy(gameObject);
                }
            }else{
                if (transform.position.y > 0){
                    // Drops 0.05 units per frame while above ground, which depends on frame rate.
                    // Once at or below zero, y is clamped to 0.
                    transform.position += Vector3.down * 0.05f;
                    if (_AIzq){
                        transform.Translate(Vector3.forward * Time.deltaTime * 2);
                    }else{
                        transform.Translate(Vector3.forward * Time.deltaTime * 2);
                    }
                }else{
                    transform.position = new Vector3(transform.position.x, 0, transform.position.z);
                    if (_AIzq){
                        transform.Translate(Vector3.forward * Time.deltaTime * 2);
                    }else{
                        transform.Translate(Vector3.forward * Time.deltaTime * 2);
                    }
                }
                if (CollisionOn2 && !CollisionOn){
                    // After an AI car hit, it tilts one degree per frame about z, with a slight
                    // yaw, until the z angle passes 90.
                    if (transform.rotation.eulerAngles.z <= 90) {
                        transform.Rotate(new Vector3(0, 0.1f, 1));
                    }
                }

            }
        }
        
    }
    /// <summary>
    /// "Cow Trigger" must match the Animator parameter name. A player hit takes precedence over an
    /// AI hit in Update.
    /// </summary>
    void OnCollisionEnter(Collision col){
        if (col.gameObject.tag == "PlayerCar"){
            _animator.SetTrigger("Cow Trigger");
            CollisionOn = true;
        }
        if (col.gameObject.tag == "IACar"){
            _animator.SetTrigger("Cow Trigger");
            CollisionOn2 = true;
        }

    }

    public bool AIzqCow(){
        return _AIzq;
    }
}
