using UnityEngine;

//Fuerza el modo día en esta pantalla
public class ForceChangeDayNight : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Forces day mode when the scene starts; a Daylight in the same scene would overwrite it
        // on its next Update.
        Configuration.Instance.setNightMode(false);
	}	
}
