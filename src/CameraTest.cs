/*
 * Moves and turns this object from keyboard and mouse input every frame. A and D slide it along
 * world x (A toward +x) and W and S along world z, at one unit per second. Q and E and the two
 * mouse buttons rotate it at a speed that the scroll wheel adjusts.
 */
using UnityEngine;

public class CameraTest : MonoBehaviour
{
    /// <summary>
    /// Turn speed in degrees per second for Q, E and the mouse buttons. Scrolling can bring it to
    /// zero, which stops those turns, or below zero, which reverses them.
    /// </summary>
    float _velRot = 5;
    // Start is called before the first frame update
    void Start(){}

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.A)){
            this.transform.position += Vector3.right * Time.deltaTime;
        }
        if (Input.GetKey(KeyCode.D)){
            this.transform.position += Vector3.left * Time.deltaTime;
        }
        if (Input.GetKey(KeyCode.W)){
            this.transform.position += Vector3.forward * Time.deltaTime;
        }
        if (Input.GetKey(KeyCode.S)){
            this.transform.position += Vector3.back * Time.deltaTime;
        }

        if (Input.GetKey(KeyCode.Q)){
            // Q and E turn about the local x axis in opposite directions. At the starting speed of
            // 5, that is 5 degrees per second.
            Vector3 q = Vector3.left * Time.deltaTime * ( - _velRot);
            this.transform.Rotate(q);
        }
        if (Input.GetKey(KeyCode.E)){
            Vector3 q = Vector3.left * Time.deltaTime * (_velRot);
            this.transform.Rotate(q);
        }
        if (Input.GetMouseButton(0)){
            Vector3 q = Vector3.up * Time.deltaTime * ( - _velRot);
            this.transform.Rotate(q);
        }
        if (Input.GetMouseButton(1)){
            Vector3 q = Vector3.up * Time.deltaTime * (_velRot);
            this.transform.Rotate(q);
        }

        // Any scroll movement changes the speed by exactly one per frame, whatever the scroll
        // amount.
        if (Input.GetAxis ("Mouse ScrollWheel") > 0f ){
            _velRot ++;
        }
        if (Input.GetAxis ("Mouse ScrollWheel") < 0f ){
            _velRot --;
        }
    }
}
