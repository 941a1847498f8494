/*
 * Counts an overtake when an AI car leaves the trigger on the player's car.
 */
using UnityEngine;

public class OvertakeCollider : MonoBehaviour 
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

    void OnTriggerExit(Collider other)
    {
        if (transform.parent.tag == "PlayerCar" && other.gameObject.tag == "IACar")
        {
            Game _gam = GameObject.Find("Game").GetComponent<Game>();
            // Only an AI car that has not collided counts, while the game is in play and the
            // player is faster than the minimum overtake speed.
            if (!other.gameObject.GetComponent<IACarController>().getCollision() && _gam.getGameState() == eGameState.play &&
                _gam.getPlayerCar().GetComponent<CarController>().speedometer.KPH > _gam.getMinVelocityOverTake())
                _gam.addOvertake();
        }
    }
}
