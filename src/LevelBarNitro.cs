using UnityEngine;

public class LevelBarNitro : MonoBehaviour {

	
	[SerializeField]
	private Material _NitroBar;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// The setter only clamps its argument; the material is never written.
	/// </summary>
	public float health{
	    get{
			return _NitroBar.GetFloat("_Height");
		}
		set { 			
			value = Mathf.Clamp01(value);
		}
	}
}
