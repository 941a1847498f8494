/*
 * Steers and paces a traffic car. Each frame it matches its xenon lights to night mode. While
 * active, it casts three rays forward, from the centre and from each side. On a hit it brakes in
 * proportion to the remaining gap and turns away from that side. With nothing ahead it regains
 * speed up to its starting value and turns back toward yaw 0. setIsActive(false) restores the
 * speed and reruns Start.
 */
using UnityEngine;

public class TESTIACAR : MonoBehaviour
{
    /// <summary>
    /// Groups the light objects for the inspector; only the xenon pair is switched here.
    /// </summary>
    [System.Serializable]
    public class IACarLight
    {
        public GameObject TurnLeft;
        public GameObject TurnRight;
        public GameObject XenonLeft;
        public GameObject XenonRight;
        public GameObject BrakeLeft;
        public GameObject BrakeRight;
    };
    [SerializeField]
    private LayerMask m_mask;
    public IACarLight _lights;
    public bool _isActive;
    public float velocityZ;
    private float initialVelocityZ;
    private Vector3 _vel;
    private bool _forward = false;
    /// <summary>
    /// Reference gap for the braking ratio; it is reset to 1 whenever nothing is detected.
    /// </summary>
    public float initialDistance;
    /// <summary>
    /// Centre-to-centre distance to the object struck by the last ray that hit.
    /// </summary>
    public float distanceContact;
    public float InversedistanceContact;
    /// <summary>
    /// A margin of 0.55 times the car's own box depth, subtracted from the contact distance.
    /// </summary>
    float ColliderDistanceZ;
    private Game _game;
    private int _numeroCarril;
    private float _targetPosX;
    private float _desplazamientoCarril;

    // Use this for initialization
    void Start()
    {
        _forward = false;
        _game = GameObject.Find("Game").GetComponent<Game>();
        if (Configuration.Instance.getNightMode() == true)
        {
            _lights.XenonLeft.SetActive(true);
            _lights.XenonRight.SetActive(true);
        }
        else
        {
            _lights.XenonLeft.SetActive(false);
            _lights.XenonRight.SetActive(false);
        }
        // The starting speed becomes the cap for later acceleration.
        initialVelocityZ = velocityZ;
        _numeroCarril = 0;
        // Half a lane width; for example, a road width of 12 with 4 lanes gives 1.5.
        _desplazamientoCarril = (_game.AnchoRoad / _game.CantidadCarriles) * 0.5f;
        transform.position = new Vector3(0, 5, 10);
    }

    // Update is called once per frame
    void Update()
    {
        // Rechecked every frame, so switching night mode takes effect while the car is driving.
        if (Configuration.Instance.getNightMode() == true)
        {
            _lights.XenonLeft.SetActive(true);
            _lights.XenonRight.SetActive(true);
        }
        else
        {
            _lights.XenonLeft.SetActive(false);
            _lights.XenonRight.SetActive(false);
        }
        if (_isActive == true)
        { 
            InversedistanceContact = distanceContact;
            // Returns 999 when no ray hits. Later rays override earlier ones, so a right-side hit
            // (1) wins over a left-side hit (-1), which wins over a centre hit (0).
            int signo = detectForwardCars();
            
            if ( signo != 999)
            {
                switch (signo)
                {
                    case 1:
                        frenarATiempo();
                        DoblarAIzq();
                        break;
                    case -1:
                         frenarATiempo();
                        DoblarADer();
                        break;
                    case 0:
                         frenarATiempo();
                        break;
                }
            }
            else
            {
                initialDistance = 1;
                distanceContact = 0;
                InversedistanceContact = 0;
                // Speed returns at one unit per second, so recovering from a full stop takes
                // initialVelocityZ seconds.
                velocityZ = Mathf.Clamp(velocityZ + Time.deltaTime, 0, initialVelocityZ) ;
                MantenerDerecho();
            }
            rigidbody.velocity = transform.forward * velocityZ;
        }
    }

    private void frenarATiempo()
    {
        InversedistanceContact = Mathf.Abs(initialDistance - distanceContact);

       
        // Fraction of the reference gap still left. For example, with distanceContact 6, margin
        // 1.1 and initialDistance 1, the result 4.9 is at least 1, so 4.9 becomes the new
        // reference. A later distance of 3.55 then gives 0.5, halving the speed, and anything at
        // or below 0.1 stops the car.
        float porcentajeSpeed = (distanceContact - ColliderDistanceZ) / initialDistance;
        if (porcentajeSpeed < 1)
        {
            if (porcentajeSpeed > 0.1f)
                velocityZ = initialVelocityZ * porcentajeSpeed;
            else
                velocityZ = 0;
        }
        else
        {
            initialDistance = distanceContact - ColliderDistanceZ;
        }
    }

    private void DoblarAIzq()
    {
        // Turns at 20 degrees per second about the world up axis.
        transform.Rotate(Vector3.up * -1, Time.deltaTime * 20);
    }

    private void DoblarADer()
    {
        transform.Rotate(Vector3.up, Time.deltaTime * 20);
    }

    private void MantenerDerecho()
    {
        // eulerAngles.y lies in [0,360): above 180 the car turns right, below 180 it turns left.
        // Exactly 0 or 180 produces no turn.
        if (transform.rotation.eulerAngles.y > 180)
        {
            if (transform.rotation.eulerAngles.y < 360)
            {
                DoblarADer();
            }
        }
        else if (transform.rotation.eulerAngles.y < 180)
        {
            if (transform.rotation.eulerAngles.y > 0)
            {
                DoblarAIzq();
            }
        }
        else
            transform.Rotate( Vector3.zero);
    }

    private int detectForwardCars()
    {
        // Needs a BoxCollider on this object, since its size sets the ray origins and the margin.
        BoxCollider boxCollider = gameObject.collider as BoxCollider;
        Vector3 fwd;
        Vector3 pos = gameObject.transform.position;
        int _valPosition = 999;
        // _forward is never set true in this class, so the rays start half the box depth ahead
        // along world Z.
        if (_forward == true)
        {
            pos.z -= boxCollider.size.z * 0.5f;
        }
        else 
        {
            pos.z += boxCollider.size.z * 0.5f;
        }
        fwd = transform.forward;
        float distance = 10;
        pos.y = 0.5f;
        Debug.DrawRay(pos, fwd * distance, Color.green);
        RaycastHit hit;
        // The return value is ignored; the checks below rely on hit.collider being null when
        // nothing is struck.
        Physics.Raycast(pos, fwd, out hit, distance, m_mask);
        if (hit.collider != null && hit.collider.gameObject != gameObject)
        {
            distanceContact = Vector3.Distance(hit.collider.gameObject.transform.position, transform.position);
            ColliderDistanceZ = boxCollider.size.z * 0.55f;
            _valPosition = 0;
        }
        // Shifts along world X, not the car's own side axis. Subtracting half the width and then
        // adding the full width gives the left and right rays.
        pos.x -= boxCollider.size.x * 0.5f;
        Debug.DrawRay(pos, fwd * distance, Color.blue);
        Physics.Raycast(pos, fwd, out hit, distance, m_mask);
        if (hit.collider != null && hit.collider.gameObject != gameObject)
        {
            distanceContact = Vector3.Distance(hit.collider.gameObject.transform.position, transform.position);
            ColliderDistanceZ = boxCollider.size.z * 0.55f;
            _valPosition = -1;
        }
        pos.x += boxCollider.size.x;
        Debug.DrawRay(pos, fwd * distance, Color.blue);
        Physics.Raycast(pos, fwd, out hit, distance, m_mask);
        if (hit.collider != null && hit.collider.gameObject != gameObject)
        {
            distanceContact = Vector3.Distance(hit.collider.gameObject.transform.position, transform.position);
            ColliderDistanceZ = boxCollider.size.z * 0.55f;
            _valPosition = 1;
        }

        return _valPosition;
    }

    public void setIsActive(bool pValue)
    {
        this._isActive = pValue;
        if (pValue == false)
        {
            this.gameObject.transform.position = new Vector3(0, 0, 0);
            // Speed is restored only when the stored starting speed is positive.
            if (initialVelocityZ > 0) velocityZ = initialVelocityZ;
            // Rerunning Start rechecks the lights, resets the lane to 0, recomputes the lane
            // offset and moves the car to Start's fixed position.
            Start();
        }
    }

    public bool getIsActive()
    {
        return this._isActive;
    }

    public void setNumeroCarril(int pCarril)
    {
        _numeroCarril = pCarril;
        // Lane target X = lane width × lane - half lane; for example, width 12, 4 lanes and lane 1
        // give 3 - 1.5 = 1.5.
        _targetPosX = (_game.AnchoRoad / _game.CantidadCarriles) * _numeroCarril - _desplazamientoCarril;
    }
}
