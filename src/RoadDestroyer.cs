/*
 * Destroys this road piece once it is more than 1000 units behind the player car. This is skipped
 * in Race and RaceT, and while the car's ChocoLaMoto flag is set. The car reference is fetched
 * again each frame until the player car exists.
 */
using UnityEngine;

public class RoadDestroyer : MonoBehaviour
{
    private Game _game;
    private CarController _car;
    // Start is called before the first frame update
    void Start()
    {
        _game = GameObject.Find("Game").GetComponent<Game>();
        if (_game.getPlayerCar() != null){
            _car = _game.getPlayerCar().GetComponent<CarController>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (_car == null){
            // The frame that finds the car only stores it; distance checks begin on the next
            // frame.
            if (_game.getPlayerCar() != null) _car = _game.getPlayerCar().GetComponent<CarController>();
        }else{
            if (_game.getGameMode() != eGameMode.Race && _game.getGameMode() != eGameMode.RaceT){
                if (this.transform.position.z + 1000 < _game.getPlayerCar().transform.position.z){
                    if (!_car.ChocoLaMoto){                   
                        Destroy(this.gameObject);
                    }
                }
            }
        }
    }
}
