/*
 * Corrects the attached camera once at Start for a design aspect ratio. It multiplies
 * orthographicSize or fieldOfView by virtualAspectRatio over the screen ratio, or sets aspect
 * outright for StretchToFill.
 */
using UnityEngine;


[RequireComponent (typeof (Camera))]
public class FitViewport : MonoBehaviour {

	[SerializeField]
	private float virtualAspectRatio;

	[SerializeField]
	private ScaleMode scaleMode;

	// Use this for initialization
	void Start () {

		float  defaultAspectRatioWidth  = Screen.width;
		float  defaultAspectRatioHeight = Screen.height;
		// The pixel counts are held in floats before dividing, so 1920 by 1080 gives 1.78 rather
		// than the integer result 1.
		float  defaultAspectRatio = defaultAspectRatioWidth / defaultAspectRatioHeight;

		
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
		else{	
			switch(scaleMode){
			
			case ScaleMode.ScaleAndCrop: 
						// Perspective cameras scale the vertical field of view by that factor,
						// e.g. 60 degrees × 1.33 gives about 80.
						camera.fieldOfView *= (virtualAspectRatio / defaultAspectRatio);
						break;
						
			case ScaleMode.ScaleToFit: 
						if( virtualAspectRatio <= defaultAspectRatio )  return;
						else camera.fieldOfView *= (virtualAspectRatio / defaultAspectRatio);
						break;
				    
			case ScaleMode.StretchToFill:
						camera.aspect = virtualAspectRatio;
						break;
			}
		}
		
	
	}
}
