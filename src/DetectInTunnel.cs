/*
 * When the player's car enters, toggles tunnel mode. If the main camera is not in tunnel mode, the
 * Daylight LightTunnel and the camera are switched to it; otherwise both are switched back, so one
 * trigger handles entry and exit.
 */
using UnityEngine;

public class DetectInTunnel : MonoBehaviour{
    private GameObject _daynight;
    // Start is called before the first frame update
    void Start()
    {
        _daynight = GameObject.Find("Daylight");
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter (Collider other){
        if (other.tag == "PlayerCar"){
            if (!GameObject.Find("Main Camera").GetComponent<CameraController>().getCamInTunnel()){
                _daynight.GetComponent<LightTunnel>().setInTunnelLight(true);
                GameObject.Find("Main Camera").GetComponent<CameraController>().CamInTunnel(true);
            }else{
                _daynight.GetComponent<LightTunnel>().setInTunnelLight(false);
                GameObject.Find("Main Camera").GetComponent<CameraController>().CamInTunnel(false);
            }
        }
    }
}
