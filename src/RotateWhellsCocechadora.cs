using UnityEngine;

public class RotateWhellsCocechadora : MonoBehaviour
{
	public float velocity;

	private Vector3 rot;

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		

		// Frame-rate independent: velocity is in degrees per second about negative X.
		rot += Vector3.left * velocity * Time.deltaTime;
		transform.localRotation = Quaternion.Euler (rot);
	}
}
