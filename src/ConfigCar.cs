/*
 * Holds per-car tuning set in the inspector: engine clips for throttle and no throttle, minimum
 * speed, brake force, volume and a table of speed levels. Each property only reads or writes its
 * field, with no checks.
 */
using UnityEngine;

public class ConfigCar : MonoBehaviour 
{
	///Attributes
	[SerializeField] private AudioClip _engineThrottle;
	[SerializeField] private AudioClip _engineNoThrottle;
	[SerializeField] private float _MinVel, _breakForce, _volumeSound;
	[SerializeField] private int[] _velocitiesLevel;

	///Get/Set
	public AudioClip EngineThrottle
	{
		get
		{
			return _engineThrottle;
		}
		set
		{
			_engineThrottle = value;
		}
	}

	public AudioClip EngineNoThrottle
	{
		get
		{
			return _engineNoThrottle;
		}
		set
		{
			_engineNoThrottle = value;
		}
	}

	public float MinVel
	{
		get
		{
			return _MinVel;
		}
		set
		{
			_MinVel = value;
		}
	}

	public float BreakForce
	{
		get
		{
			return _breakForce;
		}
		set
		{
			_breakForce = value;
		}
	}

	public float VolumeSound
	{
		get
		{
			return _volumeSound;
		}
		set
		{
			_volumeSound = value;
		}
	}

	/// <summary>
	/// The index must fall inside the inspector-filled array, otherwise an IndexOutOfRangeException
	/// is thrown.
	/// </summary>
	public int getVelocityLevel(int _val)
	{
		return _velocitiesLevel [_val];
	}

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
