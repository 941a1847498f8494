using UnityEngine;

public class CowUfo : MonoBehaviour {
	private Vector3 rot;

	private float rotx;
	private float roty;
	private float rotz;

	// Use this for initialization
	void Start ()
	{
		// Each instance picks its own spin per axis, up to 2 degrees per frame.
		rotx = Random.Range(-2.0f,2.0f);

		roty = Random.Range(-2.0f,2.0f);
		rotz = Random.Range(-2.0f,2.0f);
	}
	
	// Update is called once per frame
	void Update ()
	{
		rot += new Vector3(rotx,roty,rotz);
		
		transform.rotation = Quaternion.Euler (rot);
	}
}
