/*
 * Each frame, manages this object's lights against the PlayerCar-tagged object found at start.
 * Lights behind it are destroyed, lights under 50 units ahead are switched on, and lights further
 * ahead or at exactly its z are switched off.
 */
using UnityEngine;

public class TunnelLightController : MonoBehaviour
{
    GameObject _Moto;
    // Start is called before the first frame update
    void Start()
    {
        _Moto = GameObject.FindWithTag("PlayerCar");
    }

    // Update is called once per frame
    void Update()
    {
        foreach (Light child in gameObject.transform.GetComponentsInChildren<Light>())
        {
            if (child.gameObject.transform.position.z < _Moto.transform.position.z)
            {
                GameObject.Destroy(child.gameObject);
            }else if (child.gameObject.transform.position.z > _Moto.transform.position.z){
                // With the player at z 100, a light at z 140 is on and one at z 160 is off.
                if(child.gameObject.transform.position.z - _Moto.transform.position.z < 50){
                    child.enabled = true;
                }else{
                    child.enabled = false;
                }
            }else{
                child.enabled = false;
            }
        }
    }
}
