/*
 * Turns a car into a free physics body after a crash. Start disables driving, sets rigidbody mass,
 * drag and gravity, and hides the overtake object. MotoRigido later freezes the body, and
 * ActivarCarController re-enables driving.
 */
using UnityEngine;

public class ChoqueController : MonoBehaviour 
{
    private GameObject _camara;
    private CameraController _camaraController;
    [SerializeField]
    private GameObject _Overtake;
	private float TimerParalizar;

	// Use this for initialization
	void Start () 
	{
        GetComponent<CarController>().enabled = false;

        _camara = GameObject.Find("Main Camera");
        _camaraController = _camara.GetComponent<CameraController>();

        rigidbody.freezeRotation = false;
        rigidbody.drag = 0.0f;
        rigidbody.angularDrag = 0.05f;
        rigidbody.mass = 1500.0f;
        rigidbody.centerOfMass = Vector3.up * 0.5f;
        rigidbody.useGravity = true; 
        
        GetComponent<CarController>().enabled = false;

        _Overtake.SetActive(false);
    }
	
	// Update is called once per frame
	void Update () 
	{
		
	}

    public void MotoRigido()
    {
        // Every position and rotation axis is frozen, so physics no longer moves or turns the car
        // until these constraints are cleared.
        rigidbody.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezePositionX |
                          RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
    }

    public void ActivarCarController()
    {
        GetComponent<CarController>().enabled = true;
    }
}
