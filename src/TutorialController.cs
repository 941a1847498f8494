/*
 * Hides the tutorial when the player presses Escape, which is the Android back button, or taps the
 * Sprite_Tutorial object. A tap becomes a ray from the camera named GUI Camera with a 10-unit
 * range. The shown flag in Configuration is set only when a Game object exists in the scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialController : MonoBehaviour
{

	[SerializeField]
	private Sprite []Sprites_Tutorial;
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		leerTouch ();
	}

	void leerTouch(){

		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (GameObject.Find ("Game")) {
				Configuration.Instance.setTutorialShowed();
			}

			gameObject.SetActive(false);
			
		}

		// Only the end of a touch counts, so a tap hides the tutorial on release.
		foreach (Touch touch in Input.touches) {	
			Vector3 pos = new Vector3 ();
			pos.x = touch.position.x;
			pos.y = touch.position.y;
			
			switch (touch.phase) {	
			case TouchPhase.Ended:

				OnPointerUp(pos);
				
				break;
			}
		}


	}

	void OnPointerUp(Vector3 position){
		
		
		Ray ray;
		RaycastHit hit;

		foreach (Camera c in Camera.allCameras) {
			
			if (c.name == "GUI Camera") {
				ray = c.ScreenPointToRay (position);
				hit = new RaycastHit ();
				if (Physics.Raycast (ray, out hit, 10)) {
					GameObject o = hit.transform.gameObject;
					switch (o.name) {
					case "Sprite_Tutorial":
						
						if (GameObject.Find ("Game")) {
							
							Configuration.Instance.setTutorialShowed();
							
						}

							gameObject.SetActive(false);
						

						break;
					}
				}
			}
		}
		
		
		
	}


}
