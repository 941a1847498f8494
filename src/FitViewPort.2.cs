/*
 * Adjusts its camera once at Start for a design aspect ratio. Orthographic cameras scale
 * orthographicSize and perspective ones scale fieldOfView by the virtual ratio over the screen
 * ratio, while StretchToFill forces the camera aspect instead.
 */
using UnityEngine;


[RequireComponent (typeof (Camera))]
public class FitViewPort : MonoBehaviour {
	
	[SerializeField]
	private float virtualAspectRatio;
	
	[SerializeField]
	private ScaleMode scaleMode;
	
	// Use this for initialization
	void Start () {
		
		float  defaultAspectRatioWidth  = Screen.width;
		float  defaultAspectRatioHeight = Screen.height;
		float  defaultAspectRatio = defaultAspectRatioWidth / defaultAspectRatioHeight;

		
		if (GetComponent<Camera>().orthographic){
			switch(scaleMode){
			
			case ScaleMode.ScaleAndCrop: 
				       	// For a 16:9 design (1.78) on a 4:3 screen (1.33), the size grows about
				       	// 1.33 times.
				       	GetComponent<Camera>().orthographicSize *= (virtualAspectRatio / defaultAspectRatio);
						break;
						
			case ScaleMode.ScaleToFit: 
				// If the screen is already as wide as the virtual ratio or wider, the camera keeps
				// its size.
				if( virtualAspectRatio <= defaultAspectRatio ) return;
				else 	GetComponent<Camera>().orthographicSize *= (virtualAspectRatio / defaultAspectRatio);
						break;
				    
			case ScaleMode.StretchToFill:
						GetComponent<Camera>().aspect = virtualAspectRatio;
						break;
			}
		}
		else{	
			switch(scaleMode){
			
			case ScaleMode.ScaleAndCrop: 
						GetComponent<Camera>().fieldOfView *= (virtualAspectRatio / defaultAspectRatio);
						break;
						
			case ScaleMode.ScaleToFit: 
						if( virtualAspectRatio <= defaultAspectRatio )  return;
						else GetComponent<Camera>().fieldOfView *= (virtualAspectRatio / defaultAspectRatio);
						break;
				    
			case ScaleMode.StretchToFill:
						GetComponent<Camera>().aspect = virtualAspectRatio;
						break;
			}
		}
		
		
	}
}
