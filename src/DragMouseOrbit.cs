/*
 * Orbits the camera around a target given through setTarget, with touch drags to turn and a
 * two-finger pinch to zoom. leerTouch adds Mouse X/Y readings into velocityX and velocityY.
 * LateUpdate turns these into yaw and pitch, places the camera distance units behind the target,
 * then decays the velocities so the spin eases out. Nothing moves until a target is set.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Mouse drag Orbit with zoom")]
public class DragMouseOrbit : MonoBehaviour {

	private Transform target;
	public float distance = 4.0f;

	public float xSpeed = 2.5f;
	public float ySpeed = 2.5f;

	public float yMinLimit = 5f;
	public float yMaxLimit = 80f;

	public float distanceMin = 3f;
	public float distanceMax = 4f;

	private float rotationYAxis = 0.0f;
	private float rotationXAxis = 0.0f;

	private float velocityX = 0.0f;
	private float velocityY = 0.0f;

	public float smoothTime = 2f;

	// Use this for initialization
	void Start () {
	Vector3 angles = transform.eulerAngles;
		rotationYAxis = angles.y;
		rotationXAxis = angles.x;

		// Make the rigid body not change rotation
		if (rigidbody)
			rigidbody.freezeRotation = true;

		this.gameObject.transform.position= new Vector3(-0.2000211f, 1.680671f,-7.085715f);
		this.gameObject.transform.rotation= Quaternion.Euler(new Vector3(13.73f, 0,0));

	
	}

	/// <summary>
	/// Runs before Start and on every re-enable, replacing Inspector values; its limits (pitch 2 to
	/// 80, distance 2.5 to 5.6) differ from the field initializers.
	/// </summary>
	void OnEnable(){
		//inicializo de nuevo las variables en caso se que el componente sea desactivado/activado
		distance = 4.0f;

          xSpeed = 2.5f;
          ySpeed = 2.5f;

          yMinLimit = 2f;
          yMaxLimit = 80f;

          distanceMin = 2.5f;
          distanceMax = 5.6f;

         smoothTime = 2f;

		Vector3 angles = transform.eulerAngles;
		rotationYAxis = angles.y;
		rotationXAxis = angles.x;
		
		this.gameObject.transform.position= new Vector3(-0.2000211f, 1.680671f,-7.085715f);
		this.gameObject.transform.rotation= Quaternion.Euler(new Vector3(13.73f, 0,0));
		
	}

	void LateUpdate ()	{
	
    if (target) {

		leerTouch ();

		rotationYAxis += velocityX;
		rotationXAxis -= velocityY;

		// Only pitch is clamped; ClampAngle first wraps one turn, e.g. 370 becomes 10, before
		// clamping to the limits.
		rotationXAxis = ClampAngle( rotationXAxis, yMinLimit, yMaxLimit);

		Quaternion toRotation = Quaternion.Euler (rotationXAxis, rotationYAxis, 0);
		Quaternion rotation = toRotation;

			//zoom camera		
		if (Input.touchCount == 2) {
			Touch touch_R0 = Input.GetTouch (0);
			Touch touch_R1 = Input.GetTouch (1);
			
			if (touch_R0.phase == TouchPhase.Moved && touch_R1.phase == TouchPhase.Moved) {

				Vector3 touch_gap = touch_R0.position - touch_R1.position;
				Vector3 touch_prevGap = (touch_R0.position - touch_R0.deltaPosition) - (touch_R1.position - touch_R1.deltaPosition);
				
				if (touch_gap.magnitude > touch_prevGap.magnitude) {
					// Spreading the fingers moves the camera in and pinching moves it out, by
					// fixedDeltaTime × 5 per frame, e.g. 0.1 units at a 0.02 fixed step.
					distance = Mathf.Clamp (distance - Time.fixedDeltaTime*5f, distanceMin, distanceMax);
				} else {
					distance = Mathf.Clamp (distance + Time.fixedDeltaTime*5f, distanceMin, distanceMax);
				}
				
			} 
		}

		//Camera Vector
		
		Vector3 negDistance = new Vector3(0,0,-distance);
		// Rotating (0,0,-distance) by the same rotation the camera takes keeps it behind the
		// target and facing it.
		Vector3 Position = rotation * negDistance + target.position;
		transform.rotation = rotation;
		transform.position = Position;

		// At 60 fps with smoothTime 2, each frame removes about 3.3% of the velocity.
		velocityX = Mathf.Lerp (velocityX, 0, Time.deltaTime * smoothTime);
		velocityY = Mathf.Lerp (velocityY, 0, Time.deltaTime * smoothTime);

	}

	}

	public static float ClampAngle (float angle, float min, float max){
		if (angle < -360f)
			angle += 360f;
		if (angle > 360f)
			angle -= 360f;
	return Mathf.Clamp (angle, min, max);
	}

	//Lectura deTouch
	
	private void leerTouch(){
		
		foreach (Touch touch in Input.touches) {
			Vector3 screenPos = Vector3.zero;
			screenPos.x = touch.position.x;
			screenPos.y = touch.position.y;
			
			//analizo touch
			if (touch.phase == TouchPhase.Moved) {
				// Yaw gain grows with distance; every moving touch adds the same axis reading, so
				// two moving fingers double the push.
				velocityX += xSpeed * Input.GetAxis("Mouse X") * distance * 0.02f;
				velocityY += ySpeed * Input.GetAxis("Mouse Y") * 0.02f;
			}
		}
		
	}
	
	public void setTarget(Transform _val){
		target = _val;
	
	}
}
