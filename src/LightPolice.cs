/*
 * Pulses both lens flares together with a sine of time, clamped so that each is dark for half of
 * every cycle and peaks at 0.5.
 */
using UnityEngine;

public class LightPolice : MonoBehaviour 
{
	
	[SerializeField]
	private LensFlare _LightBlue;
	[SerializeField]
	private LensFlare _LightRed;
	
	void Start () 
	{
		_LightBlue.brightness = 0;
		_LightRed.brightness = 0.5f;
	}
	
	
	void Update () 
	{
		_LightBlue.brightness = Mathf.Clamp(Mathf.Sin(Time.time*5),0,0.5f);
		_LightRed.brightness = Mathf.Clamp(Mathf.Sin(Time.time*5),0,0.5f);
	}
		      
	
}
