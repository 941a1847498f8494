/*
 * Rotates a speedometer needle, starting from the -72 degrees set in Start.
 */
using UnityEngine;

public class IndicatorSpeed : MonoBehaviour {
	
	
	private Game _game;
	
	// Use this for initialization
	void Start () {
		
		_game = (Game)GameObject.Find("Game").GetComponent("Game");
		
		gameObject.transform.rotation = Quaternion.Euler(new Vector3(0,0,-72));
	}
	
	// Update is called once per frame
	void Update () {
		
		
		if(_game.getPlayerCar() != null)
		{
			CarController car = _game.getPlayerCar ().GetComponent<CarController> ();
			if( car != null  && car.speedometer != null)
			{
		       // The needle sits at 72 degrees at rest and turns 0.43 degrees per km/h, e.g. 100
		       // km/h gives 72-43 = 29 degrees.
		       gameObject.transform.rotation =  Quaternion.Euler(new Vector3(0,0,72-car.speedometer.KPH*0.43f));
			}
		}
	}
}
