using UnityEngine;

public class RoadTypeEnvironment : MonoBehaviour
{
    [SerializeField]private eEnvironment environment;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Set in the inspector and only read at runtime.
    /// </summary>
    public eEnvironment getEnvironment(){
        return environment;
    }
}
