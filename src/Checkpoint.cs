/*
 * Turns a display object on at start and reacts when the player's car leaves this trigger,
 * reporting a checkpoint to the scene's Game object. Outside the two race modes, it also adds time
 * and counts the checkpoint unless debug mode is on. It then moves itself 2000 units further along
 * z.
 */
using UnityEngine;
using UnityEngine.UI;

public class Checkpoint : MonoBehaviour
{
    [SerializeField] private GameObject _cuadros;
    [SerializeField] private TextMesh _texto;

    // Start is called before the first frame update
    void Start()
    {
        _cuadros.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnTriggerEnter(Collider other){
        if (other.gameObject.tag == "PlayerCar"){
            
        }

    }

    void OnTriggerExit(Collider other){
        if( other.gameObject.tag == "PlayerCar"){
            

            // In Race and RaceT, only the checkpoint count is updated and the trigger stays where
            // it is.
            if (Configuration.Instance.getGameMode() == eGameMode.Race || Configuration.Instance.getGameMode() == eGameMode.RaceT){
                Game _game = GameObject.Find("Game").GetComponent<Game>();
                _game.addcheckPoint();
            }else{
                Game _game = GameObject.Find("Game").GetComponent<Game>();//llama la propiedad del objeto
                _game.addcheckPoint();
                if (_game.GetModoDebug()){
                }else{
                    
                    if (other.gameObject.tag == "PlayerCar"){
                        _game.addTime();
                        if (Configuration.Instance.getGameMode() != eGameMode.Race){
                            _game.IncCheckpointInThisGame();
                        }
                    }
                }

                // Relocation runs whether or not debug mode is on. It resets y to 0 and pushes z
                // ahead, so a trigger at z 1500 moves to z 3500 and is met again further on.
                transform.position = new Vector3(transform.position.x, 0, transform.position.z + 2000);
            }

        }
    }
}
