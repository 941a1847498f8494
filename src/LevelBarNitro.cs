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
	/// Fill level is the material's _Height value, clamped to 0..1.
	/// </summary>
	public float level{
	    get{
			return _NitroBar.GetFloat("_Height");
		}
		set { 			
			value = Mathf.Clamp01(value);
			_NitroBar.SetFloat("_Height",value);
		}
	}
}
