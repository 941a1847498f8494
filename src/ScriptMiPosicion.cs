using UnityEngine;

/// <summary>
/// The class name does not match the file name MotoTest2, so Unity cannot attach this script from
/// that file.
/// </summary>
public class ScriptMiPosicion : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
        
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
