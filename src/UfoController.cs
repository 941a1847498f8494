using UnityEngine;

public class UfoController : MonoBehaviour
{
	private Vector3 rot;
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
		// Adds one degree about Y per frame, so spin speed follows frame rate.
		rot += new Vector3(0,1.0f,0);
		
		transform.rotation = Quaternion.Euler (rot);
	}
}
