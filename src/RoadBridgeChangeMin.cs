using UnityEngine;
using UnityEngine.Animations;

public class RoadBridgeChangeMin : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter(Collider other)
    {
         // On a Conductor or Car touch, passes -20 to the ragdoll's setPosYmin and disables the
         // camera controller.
         if (other.gameObject.tag == "Conductor" || other.gameObject.tag == "Car"){
            AnimatorToRagdoll a_Ragdoll = GameObject.FindGameObjectWithTag("Conductor").GetComponent<AnimatorToRagdoll>();
            a_Ragdoll.setPosYmin(-20);
            GameObject.Find("Main Camera").GetComponent<CameraController>().enabled = false;
         }
    }
}
