using UnityEngine;
public class BoatController : MonoBehaviour {
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Moves 5 units and rolls 10 degrees per second of physics time.
    /// </summary>
    void FixedUpdate(){
        transform.Translate(transform.forward * -Time.fixedDeltaTime * 5f);
        transform.Rotate(new Vector3(0, 0, (Time.fixedDeltaTime)*10f));
    }
}
