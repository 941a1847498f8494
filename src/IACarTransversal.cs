/*
 * Drives a crossing car back and forth along x and turns it into a physics object once it is hit.
 * Update backs the car off whenever detectForwardCars sees an IACar or PlayerCar. While the car
 * has not crashed, it turns 180 degrees past x -40 or x 60 and otherwise moves forward. _forward
 * records the heading, so the ray points to +x after the turn at -40 and to -x after the turn at
 * 60.
 */
using UnityEngine;

public class IACarTransversal : MonoBehaviour
{

	private bool _colision = false;
	private bool _blinkTurnLigths = false;
	
	private float _hornTimer = 0;
	
	private float _ligthsTimer = 0;
		
    /// <summary>
    /// Set by the first collision with the player or an IACar; it stops turning and driving, but
    /// the backing off in Update still runs.
    /// </summary>
    bool choco;
	bool _forward=false;
	void Start () 
	{
        _forward=false;
	}

	void Update ()
	{
        if (detectForwardCars())
        {
            transform.Translate(Vector3.back * 10 * Time.deltaTime);
        }
        if (!choco)
        {
            if (transform.position.x < -40)
            {
                _forward = true;
                transform.Rotate(0, 180, 0);
                // The shifts at the two turns are opposite, so one full lap leaves no net offset.
                transform.localPosition = transform.localPosition - new Vector3(-5, 0, 4.5f);
            }
            if (transform.position.x > 60)
            {
                _forward = false;
                transform.Rotate(0, 180, 0);
                transform.localPosition = transform.localPosition + new Vector3(-5, 0, 4.5f);
            }
            else
            {
                transform.Translate(Vector3.forward * 15 * Time.deltaTime);
            }
        }
	}
	
	private void OnCollisionEnter(Collision col)
	{
        if (!choco)
        {
            if (col.gameObject.tag == "PlayerCar")
            {
                choco = true;
                if (this.gameObject.rigidbody==null)
                {
                    this.gameObject.AddComponent<Rigidbody>();
                    this.gameObject.rigidbody.mass=50;
                }
                // The launch scales with the player's z speed: at 20 the velocity becomes (0, 40,
                // 40).
                this.gameObject.rigidbody.velocity = ((Vector3.up + Vector3.forward) * col.gameObject.rigidbody.velocity.z) * 2;
            }
            else if (col.gameObject.tag== "IACar")
            {
                choco = true;
                if (this.gameObject.rigidbody==null)
                {
                    this.gameObject.AddComponent<Rigidbody>();
                    this.gameObject.rigidbody.mass=50;
                }
            }
        }
	}

    bool detectForwardCars()
    {
        BoxCollider col = this.gameObject.collider as BoxCollider;
        Vector3 direction;
        Vector3 rayPosition = this.gameObject.transform.position;
        bool detectForward=false;
        float range;
        if (_forward)
        {
            direction = Vector3.right;
            range = 18;
        }
        else
        { 
            direction = Vector3.left;
            range = 18;
        }
        rayPosition.y = 0.5f;
        // The ray starts at the car's position at height 0.5 and is as long as the collider's z
        // size plus 18; hits on the car's own collider are ignored.
        RaycastHit[] collisions = Physics.RaycastAll(rayPosition, direction, col.size.z + range);

        foreach (RaycastHit hit in collisions)
        {
            if (hit.collider.gameObject != this.gameObject)
            {

                if (hit.collider.gameObject.tag == "IACar")
                {
                    detectForward = true;
                }

                if (hit.collider.gameObject.tag == "PlayerCar")
                {
                    detectForward=true;
                }
            }
        }
        return detectForward;
    }
}
