using UnityEngine;

/// <summary>
/// Spins the object about its local Y axis.
/// </summary>
public class ConcreteCylinderController : MonoBehaviour {
	private Vector3 rot;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Adds one degree per frame, so spin speed follows frame rate.
		rot += Vector3.up;
		transform.localRotation = Quaternion.Euler(rot);
	}
}
