using UnityEngine;

public class BackGroundScale : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
		/// <summary>
		/// Runs on every enable, so the background is refitted to the current screen each time.
		/// </summary>
		void OnEnable(){
		SpriteRenderer sprite = GetComponent<SpriteRenderer> ();
		
		if(sprite!=null){
			
			//obtengo tamaño con escala 1 en los dos ejes (x:sprite.bounds.size.x , y:sprite.bounds.size.y)
			transform.localScale = new Vector3(1,1, 1);				
			float imgWidth = sprite.sprite.bounds.size.x;			
			float imgHeight = sprite.sprite.bounds.size.y;			
			 
	//obtengo tamaño de la camara
			
			//obtengo el tamaño de la camara que visualiza la parte GUI, desde el centro de la camara al borde el superior
			float vHeight=1;
			float vWidth=1;
			// Needs an object named "GUI Camera" with a Camera, or this line throws.
			Camera cameraGUI = GameObject.Find("GUI Camera").GetComponent<Camera>();
			vHeight= cameraGUI.orthographicSize*2;
			// orthographicSize is half the view height, so size 5 on 1920x1080 gives a view of 10
			// by 17.78 units.
			vWidth=vHeight/Screen.height*Screen.width;
			
			//calculo escala que se necesita para que el tamaño del sprite tenga el mismo tamaño que la camara 
			//x:
			Vector3 imgEscala = transform.localScale;
			// X and Y are scaled separately, so the image fills the view without keeping its own
			// proportions.
			imgEscala.x = vWidth/imgWidth;
			transform.localScale = imgEscala;
		
			//y:
			imgEscala = transform.localScale;
			imgEscala.y = vHeight/imgHeight;
			transform.localScale = imgEscala;
			
		
		}
		
	}
}
