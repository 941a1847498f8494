/*
 * Drops an object onto the road once the player's car comes within 45 units along Z. Update keeps
 * asking Game for the player car until one exists, then triggers the drop once. dropIACar detaches
 * the object and gives it a Rigidbody with mass 5000. Depending on the two flags, it then pushes
 * the object backward or toward a random side.
 */
using UnityEngine;

public class MosquitoDropCar : MonoBehaviour
{
	[SerializeField]
	private GameObject objectDrop;
	
	[SerializeField]
	private bool dropZ;
	
	[SerializeField]
	private bool dropX;

	private Game game;

	private GameObject playerCar;

	private bool dropActive;

	// Use this for initialization
	void Start ()
	{
		game = GameObject.Find("Game").GetComponent<Game>();
		playerCar = game.getPlayerCar();
		dropActive = true;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(!playerCar)
		{
			playerCar = game.getPlayerCar();
		}
		else
		{
			if(dropActive)
			{
				// Only the Z distance counts, so a car in another lane still triggers the drop.
				if(Mathf.Abs(playerCar.transform.position.z - transform.position.z) < 45.0f )
				{
					dropActive = false;
					dropIACar();
				}
			}
		}
	}


	
	private void dropIACar()
	{
		// Unparenting first lets physics move the object on its own instead of following this one.
		objectDrop.transform.parent = null;
		objectDrop.AddComponent<Rigidbody>();
		objectDrop.rigidbody.mass = 5000.0f;
		if(dropZ == true)
		{
			objectDrop.rigidbody.AddRelativeForce(Vector3.back * 50.0f, ForceMode.Force);
		}
		else
		{
			if(dropX == true)
			{
				int n = Random.Range(0,2);
				if(n > 0)
				{
					objectDrop.rigidbody.AddRelativeForce(Vector3.left * 10.0f, ForceMode.Force);
					objectDrop.rigidbody.AddTorque(Vector3.forward * 1.0f);
				}
				else
				{
					objectDrop.rigidbody.AddRelativeForce(Vector3.left * -10.0f, ForceMode.Force);
					objectDrop.rigidbody.AddTorque(Vector3.forward * 1.0f);
				}
			}
		}
	}
}
