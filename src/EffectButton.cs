/*
 * Touch button that swaps the sprite on a descendant named _Name_Obj_Sprite as fingers press,
 * slide and lift. While enable is true, Update sends each touch by phase to OnPointerDown,
 * OnPointer or OnPointerUp. Each one raycasts up to 10 units from the camera named "GUI Camera"
 * and sets isActive together with sprite 1 (pressed) or sprite 0 (normal). Callers poll
 * isActiveThis. If enable is false at Start, sprite 2 is shown instead.
 */
using UnityEngine;

public class EffectButton : MonoBehaviour {

	/// <summary>
	/// Indice de imagenes donde:
	/// 0:imagen normal
	/// 1: imagen presionando
	/// </summary>
		
	[SerializeField]
	[Header("Imagenes de Boton")]
	private Sprite[] _Img;

	[SerializeField]
	private string  _Name_Obj_Sprite;

	/// <summary>
	/// True while a touch is pressed on, or dragged onto, this object; read through isActiveThis.
	/// </summary>
	private bool isActive;

	[SerializeField]
	private bool enable=true;
	
	// Use this for initialization
	void Start () {
	
		
		//desactivar boton
		if(!enable){

			Transform[] allDescendants = GetComponentsInChildren<Transform>();

			foreach (Transform child in allDescendants) {
				if (child.gameObject.name== _Name_Obj_Sprite){
					// Slot 2 is the disabled look, so _Img needs at least three entries when the
					// button starts disabled.
					child.gameObject.GetComponent<SpriteRenderer>().sprite = _Img[2];
				}
			}


		}

		

	} //end start
	
	// Update is called once per frame
	void Update () {
	
		//habilitar boton
		if(enable){
			leerTouch ();
		}

	}//end update

	#region Eventos Touch
	/// <summary>
	/// analizo si se presiono el boton"ButtonController"
	/// </summary>
	/// <param name='position'>
	/// Position.
	/// </param>
	private void OnPointerDown(Vector3 position){
		foreach(Camera camera in Camera.allCameras){
			if(camera.name =="GUI Camera"){

				Ray ray = camera.ScreenPointToRay(position);
				RaycastHit hitInfo = new RaycastHit();
				bool isHit =Physics.Raycast(ray, out hitInfo, 10);
				
				if(isHit){
					
					GameObject hitObj =hitInfo.transform.gameObject;


					// A press counts only when the hit transform belongs to this very object.
					if(hitObj==this.gameObject ){
						isActive=true;


						Transform[] allDescendants = GetComponentsInChildren<Transform>();

						foreach (Transform child in allDescendants) {
							if (child.gameObject.name== _Name_Obj_Sprite){
								child.gameObject.GetComponent<SpriteRenderer>().sprite = _Img[1];
							}
						}

					}
					
				}
				
			}
		}
		
	}
	
	/// <summary>
	/// //analizo posicion en que se libera el toque
	/// </summary>
	/// <param name='position'>
	/// Position.
	/// </param>
	private void OnPointerUp(Vector3 position){
		foreach(Camera camera in Camera.allCameras){
			if(camera.name =="GUI Camera"){
				
				Ray ray = camera.ScreenPointToRay(position);
				RaycastHit hitInfo = new RaycastHit();
				bool isHit =Physics.Raycast(ray, out hitInfo, 10);
				
				// A release that hits any collider resets the button, not only one over it; a
				// release over nothing leaves isActive and the pressed sprite unchanged.
				if(hitInfo.transform!=null){
					GameObject hitObj =hitInfo.transform.gameObject;
					
					if(isHit ){

						isActive=false;


						Transform[] allDescendants = GetComponentsInChildren<Transform>();
						
						foreach (Transform child in allDescendants) {
							if (child.gameObject.name== _Name_Obj_Sprite){
								child.gameObject.GetComponent<SpriteRenderer>().sprite = _Img[0];
							}
						}


					}
					

					
				}
				
			}
		}
		
	}
	
	/// <summary>
	/// Handles moving touches: sliding onto another collider or onto empty space releases the
	/// button, and sliding back onto it presses it again.
	/// </summary>
	private void OnPointer(Vector3 position){
		foreach(Camera camera in Camera.allCameras){
			if(camera.name =="GUI Camera"){
				
				Ray ray = camera.ScreenPointToRay(position);
				RaycastHit hitInfo = new RaycastHit();
				bool isHit =Physics.Raycast(ray, out hitInfo, 10);
				
				if(isHit ){
					
					GameObject hitObj =hitInfo.transform.gameObject;
					
					
					if(hitObj!=this.gameObject ){
						isActive=false;


						Transform[] allDescendants = GetComponentsInChildren<Transform>();
						
						foreach (Transform child in allDescendants) {
							if (child.gameObject.name== _Name_Obj_Sprite){
								child.gameObject.GetComponent<SpriteRenderer>().sprite = _Img[0];
							}
						}
						

					}else if(hitObj==this.gameObject ){
						isActive=true;

						Transform[] allDescendants = GetComponentsInChildren<Transform>();
						
						foreach (Transform child in allDescendants) {
							if (child.gameObject.name== _Name_Obj_Sprite){
								child.gameObject.GetComponent<SpriteRenderer>().sprite = _Img[1];
							}
						}
						
					}
					
					
				}else{
					isActive=false;

					Transform[] allDescendants = GetComponentsInChildren<Transform>();
					
					foreach (Transform child in allDescendants) {
						if (child.gameObject.name== _Name_Obj_Sprite){
							child.gameObject.GetComponent<SpriteRenderer>().sprite = _Img[0];
						}
					}
					
				}
				
				
			}
		}
		
	}
	
	
	/// <summary>
	/// Touches are handled one at a time, so a later touch in the same frame can overwrite the
	/// state an earlier one set.
	/// </summary>
	private void leerTouch(){
		
		foreach (Touch touch in Input.touches) {
			Vector3 screenPos = Vector3.zero;
			screenPos.x = touch.position.x;
			screenPos.y = touch.position.y;
			
			//analizo touch
			if (touch.phase == TouchPhase.Began) {
				OnPointerDown(screenPos);
			} else if (touch.phase == TouchPhase.Ended) {
				OnPointerUp(screenPos);

			}else if (touch.phase == TouchPhase.Moved) {
				OnPointer(screenPos);
				
			}		
			
		}
		
	}
	#endregion
	
	public bool isActiveThis(){
		
		return isActive;
		
	}

	/// <summary>
	/// Shows the normal sprite on every enable, even when disabled; on first activation Start runs
	/// after this and then swaps in sprite 2.
	/// </summary>
	void OnEnable(){
	
	Transform[] allDescendants = GetComponentsInChildren<Transform>();
	
	foreach (Transform child in allDescendants) {
		if (child.gameObject.name== _Name_Obj_Sprite){
				child.gameObject.GetComponent<SpriteRenderer>().sprite = _Img[0];
			}
		}
	
	
	}

	//activa o desactiva boton
	public void setBtnEnable(bool val){
	
	// Changes only the flag: touches stop or resume being read, but no sprite is swapped to match.
	this.enable = val;
	}
	
	public bool getBtnEnable(){
	
	return enable;
	}
}
