/*
 * Once at Start, resizes an orthographic camera for a design aspect ratio: ScaleAndCrop multiplies
 * orthographicSize by the virtual ratio over the screen ratio, ScaleToFit does so only when the
 * screen is narrower, and StretchToFill sets aspect.
 */
using UnityEngine;

[RequireComponent (typeof (Camera))]
public class FixResolution : MonoBehaviour {

	[SerializeField]
	private float virtualAspectRatio;
	
	[SerializeField]
	private ScaleMode scaleMode;

	// Use this for initialization
	void Start () {

	float  defaultAspectRatioWidth  = Screen.width;
	float  defaultAspectRatioHeight = Screen.height;
	float  defaultAspectRatio = defaultAspectRatioWidth / defaultAspectRatioHeight;


	// Perspective cameras are left untouched.
	if (camera.isOrthoGraphic){
		switch(scaleMode){
			
			case ScaleMode.ScaleAndCrop: 
				       	camera.orthographicSize *= (virtualAspectRatio / defaultAspectRatio);
						break;
						
			case ScaleMode.ScaleToFit: 
				if( virtualAspectRatio <= defaultAspectRatio ) return;
				else 	camera.orthographicSize *= (virtualAspectRatio / defaultAspectRatio);
						break;
				    
			case ScaleMode.StretchToFill:
						camera.aspect = virtualAspectRatio;
						break;
			}
		}
		
	}
}
