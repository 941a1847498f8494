using UnityEngine;

[RequireComponent(typeof(Collider))]
public class IACarDelete : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Zero rotation on every axis keeps the trigger axis-aligned.
		transform.rotation = Quaternion.Euler(0f, 0f, 0f); // Se blanquea rotacion X y Z
	}

	void OnTriggerEnter(Collider other)
	{
		// Only objects behind the player along z are recycled. Active AI cars go back to the pool,
		// and crossing vehicles are destroyed.
		if (GameObject.FindGameObjectWithTag("PlayerCar").transform.position.z > other.gameObject.transform.position.z)
		{
			if (other.gameObject.tag == "IACar" && other.gameObject.GetComponent<IACarController>() && other.gameObject.GetComponent<IACarController>().getIsActive())
			{
				other.gameObject.GetComponent<IACarController>().setIsActive(false);
			}
			if (other.gameObject.name == "Transversal Car")
			{
				Destroy (other.gameObject);
			}
		}
	}
}
