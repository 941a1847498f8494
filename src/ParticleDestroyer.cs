using UnityEngine;

public class ParticleDestroyer : MonoBehaviour 
{
	/// <summary>
	/// Seconds before the effect object is destroyed.
	/// </summary>
	private float timeOut = 1.5f;
	// Use this for initialization
	void Start () 
	{
		Invoke ("DestroyNow",timeOut);
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	void DestroyNow()
	{
		Destroy(gameObject);
	}
}
