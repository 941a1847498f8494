using UnityEngine;

public class RoadLightController : MonoBehaviour
{
    [SerializeField] float _desplazamiento;
    
    private Game _game;
    // Start is called before the first frame update
    void Start()
    {
        _game = GameObject.Find("Game").GetComponent<Game>();
    }

    // Update is called once per frame
    void Update()
    {
        // Once the player passes it, the light jumps ahead by _desplazamiento and is reset to x 0,
        // y 0.
        if(transform.position.z < _game.getPlayerCar().transform.position.z){
            transform.position = new Vector3(0, 0, transform.position.z + _desplazamiento);
        }
    }
}
