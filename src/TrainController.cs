using UnityEngine;

public class TrainController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

        // Past local x 52 the train jumps back 75 units, so it loops endlessly.
        if (transform.localPosition.x >= 52){
             transform.position -= new Vector3(75, 0, 0);
        }

        // Moves 2 units per second along x.
        transform.position += new Vector3(Time.deltaTime * 2, 0, 0);
    }
}
