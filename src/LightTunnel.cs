/*
 * Switches two tunnel lights between lighting only the ParedTunnel layer and also lighting the Car
 * and Conductores layers.
 */
using UnityEngine;

public class LightTunnel : MonoBehaviour {
	
	[SerializeField]
	private Light[] _TunnelLight;

	void Start () {
	
	}
	
	void Update () {
	
	}

	/// <summary>
	/// Expects at least two assigned lights; each mask is a bitwise OR with one bit per layer.
	/// </summary>
	public void setInTunnelLight(bool val)
	{
		if (val) 
		{
			_TunnelLight[0].cullingMask = 1 <<LayerMask.NameToLayer("ParedTunnel") |1 <<LayerMask.NameToLayer("Car")|1 <<LayerMask.NameToLayer("Conductores");
			_TunnelLight[1].cullingMask = 1 <<LayerMask.NameToLayer("ParedTunnel") |1 <<LayerMask.NameToLayer("Car")|1 <<LayerMask.NameToLayer("Conductores");
		}
		else
		{
			_TunnelLight[0].cullingMask = 1 <<LayerMask.NameToLayer("ParedTunnel");
			_TunnelLight[1].cullingMask = 1 <<LayerMask.NameToLayer("ParedTunnel");
		}
	}
}
