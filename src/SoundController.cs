/*
 * Builds and drives a vehicle's audio. Start creates countdown and ambient sources and launches a
 * coroutine that waits for the object tagged "PlayerCar". That coroutine then builds the engine,
 * transmission, brake, crash, scrape, shift and wind sources, taking the engine clips from its
 * ConfigCar. Each source lives on its own child object tagged "audio", and stopAllSound and
 * playAllSound find sources by that tag; countdown and ambient sources are retagged so those calls
 * leave them alone. FixedUpdate sets engine volume and pitch from RPM and throttle input, while
 * the collision callbacks trigger crash and scrape clips scaled by impact speed and angle.
 */
using UnityEngine;
using System.Collections;

public class SoundController : MonoBehaviour
{
	/// <summary>
	/// Runs the same setup as Start, so each call adds another set of child audio objects and
	/// restarts the car search.
	/// </summary>
	public void init()
	{
		Start();
	}
	private AudioClip engineThrottle;
	private AudioClip engineNoThrottle;
	public AudioClip startEngine;
	public GameObject enginePosition;
	public AudioClip transmission;
	public AudioClip brakeNoise;
	public AudioClip skid;
	public AudioClip crashHiSpeed;
	public AudioClip crashLowSpeed;
	public AudioClip scrapeNoise;
	public AudioClip shiftTrigger;
	public AudioClip wind;
	
	private AudioSource engineThrottleSource;
	private AudioSource engineNoThrottleSource;
	private AudioSource startEngineSource;
	private AudioSource transmissionSource;
	private AudioSource brakeNoiseSource;
	private AudioSource[] skidSource;
	private AudioSource crashHiSpeedSource;
	private AudioSource crashLowSpeedSource;
	private AudioSource scrapeNoiseSource;
	private AudioSource ABSTriggerSource;
	private AudioSource shiftTriggerSource;
	private AudioSource windSource;
	private AudioSource[] rollingNoiseSource;
	
	public  float engineThrottleVolume = 0.35f;
	public  float engineThrottlePitchFactor = 1.0f;
	public  float engineNoThrottleVolume = 0.35f;
	public  float engineNoThrottlePitchFactor = 1.0f;
	public  float startEngineVolume = 1.0f;
	public  float startEnginePitch = 1.0f;
	public  float transmissionVolume = 0.5f;
	public  float transmissionVolumeReverse = 0.5f;
	public  float transmissionSourcePitch = 1.0f;
	public  float brakeNoiseVolume = 0.2f;
	public  float skidVolume = 1.0f;
	public  float skidPitchFactor = 1.0f;
	public  float crashHighVolume = 0.75f;
	public  float crashLowVolume = 0.7f;
	public  float scrapeNoiseVolume = 1.0f;
	public  float shiftTriggerVolume = 1.0f;
	public  float windVolume = 1.0f;
	
	private float volumeFactor;
	private int i;
	private int k;
	private bool isSoundPlay = true;
	
	public CarController _car = null;
	public CarController.Engine _engine;
	void Start()
	{
	 	// The countdown and ambient sources use the camera's world position as their local offset
	 	// under this object.
	 	camera = GameObject.Find("Main Camera");
		StartCoroutine(InitializeCarPropertiesAsync());
		count_1SoundSource = CreateAudioSource(count_1Sound, false, false, camera.transform.position);
		// Retagging keeps stopAllSound and playAllSound from stopping or restarting the countdown
		// and ambient clips.
		count_1SoundSource.transform.gameObject.tag = "Untagged";
		
		count_2SoundSource = CreateAudioSource(count_2Sound, false, false, camera.transform.position);
		count_2SoundSource.transform.gameObject.tag = "Untagged";
		
		count_3SoundSource = CreateAudioSource(count_3Sound, false, false, camera.transform.position);
		count_3SoundSource.transform.gameObject.tag = "Untagged";
		
		count_goSoundSource = CreateAudioSource(count_goSound, false, false, camera.transform.position);
		count_goSoundSource.transform.gameObject.tag = "Untagged";
		
		ambientSoundSource = CreateAudioSource(FieldSound, true, true, camera.transform.position);
		ambientSoundSource.transform.gameObject.tag = "Untagged";
		playAmbientSound(eRoadType.RoadNewField);
	}
	
	private IEnumerator InitializeCarPropertiesAsync()
	{
		// Polls once per frame. A "PlayerCar" object without a CarController keeps the loop
		// running.
		while (_car == null) 
		{
			GameObject playerCar = GameObject.FindGameObjectWithTag("PlayerCar");
			if (playerCar != null) _car = playerCar.GetComponent<CarController>();
			yield return null;
		}
		
		Vector3 enginePositionV = Vector3.zero;
		if (enginePosition != null)
		{
			enginePositionV = enginePosition.transform.position;
		}
		
		engineThrottle = _car.gameObject.GetComponent<ConfigCar>().EngineThrottle;
		engineNoThrottle = _car.gameObject.GetComponent<ConfigCar>().EngineNoThrottle;
		
		// These looping sources start at volume 0 and become audible once FixedUpdate sets their
		// volume from RPM.
		engineThrottleSource = CreateAudioSource(engineThrottle, true, true, enginePositionV);
		engineNoThrottleSource = CreateAudioSource(engineNoThrottle, true, true, enginePositionV);
		// Both engine loops take the car's VolumeSound as their scaling factor, replacing any
		// inspector value.
		engineThrottleVolume = _car.gameObject.GetComponent<ConfigCar>().VolumeSound;
		engineNoThrottleVolume = _car.gameObject.GetComponent<ConfigCar>().VolumeSound;
		
		
		transmissionSource = CreateAudioSource(transmission, true, true, Vector3.zero);
		brakeNoiseSource = CreateAudioSource(brakeNoise, true, true, Vector3.zero);
		
		// Created as a looping source but not started here.
		startEngineSource = CreateAudioSource(startEngine, true, false, enginePositionV);
		startEngineSource.volume = startEngineVolume;
		startEngineSource.pitch = startEnginePitch;
		
		crashHiSpeedSource = CreateAudioSource(crashHiSpeed, false, false, Vector3.zero);
		crashLowSpeedSource = CreateAudioSource(crashLowSpeed, false, false, Vector3.zero);
		scrapeNoiseSource = CreateAudioSource(scrapeNoise, false, false, Vector3.zero);
		shiftTriggerSource = CreateAudioSource(shiftTrigger, false, false, Vector3.zero);
		
		shiftTriggerSource.volume = shiftTriggerVolume;
		windSource = CreateAudioSource(wind, true, true, Vector3.zero);

	}
	
	void Update()
	{
		// _engine is refreshed from the car only once it already holds a value. While no
		// CarController is found, the search repeats every frame and silences every "audio"-tagged
		// source each time.
		if(_engine != null && _car != null)
		{
			_engine = _car.getEngine();
		}
		else if(_car == null)
		{
			GameObject playerCar = GameObject.FindGameObjectWithTag("PlayerCar");
			if (playerCar != null) _car = playerCar.GetComponent<CarController>();
			if(_car == null)
			{
				stopAllSound();
			}
		}
	}
	
	 void FixedUpdate()
	{

		if (_engine != null)
		{
			float rpm = 0;
			// rpm is the engine's fraction of its maximum revs. At 3000 of 6000 it is 0.5, so with
			// pitch factor 1 both loops play at pitch 1.5; pitch reaches its cap of 3 at full
			// revs.
			rpm = (_engine.RPM / Mathf.Clamp(_engine.maxRPM, 1, _engine.maxRPM));
			
			if (engineNoThrottleSource != null)
			{
				// Gets louder as throttle input falls. With input 1 it stays at 0.5; with input 0,
				// volume 0.35 and rpm 0.5 it is 0.675.
				engineNoThrottleSource.volume = Mathf.Clamp01(0.5f + (1.0f - getInput()) * engineNoThrottleVolume * rpm);
				engineNoThrottleSource.pitch = Mathf.Clamp(engineNoThrottlePitchFactor * rpm * 3.0f, 0.0f, 3.0f);
			}
			
			if (engineThrottleSource != null)
			{
				// With input 1, volume 0.35 and rpm 0.5 this gives 0.5 + 0.175 + 0.175 = 0.85;
				// with input 0 it gives 0.675.
				engineThrottleSource.volume = Mathf.Clamp01(0.5f+getInput() * engineThrottleVolume*rpm + engineThrottleVolume*rpm);
				engineThrottleSource.pitch = Mathf.Clamp(engineThrottlePitchFactor * rpm * 3.0f, 0.0f, 3.0f);
			}
			
			
			
		}		
	}
	
	void OnCollisionEnter(Collision collInfo)
	{
		if (collInfo.contacts.Length > 0)
		{
			// Contacts on the "Wheel" layer are ignored, so wheels touching the road make no crash
			// sound.
			if (collInfo.contacts[0].thisCollider.gameObject.layer != LayerMask.NameToLayer("Wheel"))
			{
				// Loudness grows with impact speed, reaching full at 10 units/s, and with how
				// head-on the hit is; the 0.3 floor keeps glancing hits audible. A head-on hit at
				// 12 units/s gives 1 × 1 = 1 and also fires the high-speed crash. At 5 units/s
				// head-on it gives 0.5 and plays only the low-speed crash.
				volumeFactor = Mathf.Clamp01(collInfo.relativeVelocity.magnitude * 0.1f);
				volumeFactor *= Mathf.Clamp01(0.3f + Mathf.Abs(Vector3.Dot(collInfo.relativeVelocity.normalized,collInfo.contacts[0].normal)));
				
				if (volumeFactor > 0.9f && !crashHiSpeedSource.isPlaying)
				{
					crashHiSpeedSource.volume = Mathf.Clamp01(volumeFactor * crashHighVolume);
					crashHiSpeedSource.Play();
				}
				if (!crashLowSpeedSource.isPlaying)
				{
					crashLowSpeedSource.volume = Mathf.Clamp01(volumeFactor * crashLowVolume);
					crashLowSpeedSource.Play();
				}
				
				if (!scrapeNoiseSource.isPlaying)
				{
					scrapeNoiseSource.volume = SetScrapeNoiseVolume(collInfo, 1);
					// On first contact the scrape plays once; OnCollisionStay then switches it to
					// looping.
					scrapeNoiseSource.loop = false;
					scrapeNoiseSource.Play();
				}
			}
		}
	}
	
	void OnCollisionExit()
	{
	}
	
	void OnCollisionStay(Collision collInfo)
	{
		// Dividing speed by 10 makes a sustained scrape quieter than the first contact at the same
		// speed.
		scrapeNoiseSource.volume = SetScrapeNoiseVolume(collInfo, 10);
		scrapeNoiseSource.loop = true;

		if (!scrapeNoiseSource.isPlaying)
		{
			scrapeNoiseSource.Play();
		}

	}

	private float SetScrapeNoiseVolume(Collision collInfo, float factor = 1)
	{
		float pow = collInfo.relativeVelocity.magnitude / factor;
		
		float maxDot = 0;
		if (collInfo.contacts.Length > 0)
		{
			// Glancing contacts, where relative velocity runs along the surface, give maxDot near
			// 1, and head-on contacts give near 0. For speed 20 and dot 0.5, OnCollisionEnter
			// yields 20 × 0.5 = 10, clamped to 1, while OnCollisionStay yields 2 × 0.5 = 1.
			maxDot = 1.0f - Mathf.Abs(Vector3.Dot(collInfo.contacts[0].normal, collInfo.relativeVelocity.normalized));
		}
		
		return Mathf.Clamp01(pow * maxDot * scrapeNoiseVolume);
	}
	
	private float getInput()
	{

		float inpVal = 0f;
		// Returns 0 without a car, so engine volumes then depend on RPM alone.
		if(_car != null)
		{
			inpVal = _car.getInputerVertical();	
		}
		return inpVal;
	}
	
	public void stopAllSound()
	{
		// Sets the flag that isPlaySound reports.
		isSoundPlay = false;
		GameObject[] allSounds = GameObject.FindGameObjectsWithTag("audio");
		foreach (GameObject audioObj in allSounds)
		{
			audioObj.GetComponent<AudioSource>().Stop();
		}
	}
	
	public void playAllSound()
	{
		isSoundPlay = true;
		GameObject[] allSounds = GameObject.FindGameObjectsWithTag("audio");
		foreach (GameObject audioObj in allSounds)
		{
			// Only the looping sources play again; the one-shot crash, scrape and shift clips wait
			// for their events.
			if (audioObj.GetComponent<AudioSource>().loop)
				audioObj.GetComponent<AudioSource>().Play();
		}
	}
	
	public bool isPlaySound()
	{
		return isSoundPlay;
	}
	
	private AudioSource CreateAudioSource(AudioClip clip, bool loop, bool playImmediately, Vector3 position)
	{
		
		// Each source gets its own child object tagged "audio" so stopAllSound and playAllSound
		// can find it. The given position is local to this object.
		GameObject newGameObj = new GameObject("audio");
		newGameObj.transform.tag = "audio";
		
		newGameObj.transform.parent = transform;
		newGameObj.transform.localPosition = position;
		newGameObj.transform.localRotation = Quaternion.identity;
		newGameObj.AddComponent(typeof(AudioSource));
		
		newGameObj.GetComponent<AudioSource>().clip = clip;
		
		newGameObj.GetComponent<AudioSource>().playOnAwake = false;
		
		if (loop)
		{
			// Looping sources start silent and rely on later code to raise their volume.
			newGameObj.GetComponent<AudioSource>().volume = 0.0f;
			newGameObj.GetComponent<AudioSource>().loop = true;
		}
		else
		{
			newGameObj.GetComponent<AudioSource>().loop = false;
		}
		
		if (playImmediately)
		{
			newGameObj.GetComponent<AudioSource>().Play();
		}
		
		return newGameObj.GetComponent<AudioSource>();
	}
	
	

	[SerializeField] [Header("CountDown")]private AudioClip count_1Sound;
	[SerializeField]private AudioClip count_2Sound;
	[SerializeField]private AudioClip count_3Sound;
	[SerializeField]private AudioClip count_goSound;
	
	private AudioSource count_1SoundSource;
	private AudioSource count_2SoundSource;
	private AudioSource count_3SoundSource;
	private AudioSource count_goSoundSource;
	
	[SerializeField] [Header("Ambient")]private AudioClip CitySound;
	[SerializeField]private AudioClip FieldSound;
	[SerializeField]private AudioClip TunnelSound;
	[SerializeField]private AudioClip MountainSound;
	[SerializeField]private AudioClip DesertSound;
	
	private AudioSource ambientSoundSource;
	
	GameObject camera;
	
	private int contCount = 0;
	
	public void playContDown(int countVal)
	{
		// Plays a count only when it is higher than the last one played, or when 1 follows "go"
		// (4) to begin again. Calls of 1, 2, 3, 4 each play once, a repeated 3 is skipped, and
		// after 4 a new 1 starts a fresh countdown.
		if(contCount < countVal||(contCount == 4 && countVal == 1))
		{
			contCount = countVal;
			switch(countVal)
			{
			case 1:
				count_1SoundSource.Play();
				break;
			case 2:
				count_2SoundSource.Play();
				break;
			
			case 3:
				count_3SoundSource.Play();
				break;
			
			case 4:
				count_goSoundSource.Play();
				break;
			
			default:
				break;
			}
		}
	}
	
	public void playAmbientSound(eRoadType val)
	{
		// Volume is 0.8 when the Configuration sound setting is on and 0 otherwise, so the clip
		// still plays, only silently.
		if(Configuration.Instance.getSound())
		{
			ambientSoundSource.volume = 0.8f;
		}
		else
		{
			ambientSoundSource.volume = 0.0f;
		}
		

		
		// Road types not listed keep the current clip playing unchanged.
		switch(val)
		{
		case eRoadType.RoadNewField:
			ambientSoundSource.clip = FieldSound;
			ambientSoundSource.Play();
			break;
			
		case eRoadType.RoadDesertIn:
		case eRoadType.RoadDesertOut:
		case eRoadType.RoadDesert:
		case eRoadType.RoadsDesertBridgeIn:
		case eRoadType.RoadsDesertBridgeOut:
		case eRoadType.RoadsDesertBridge:
		case eRoadType.RoadsBridgeIn:
		case eRoadType.RoadsBridgeOut:
		case eRoadType.RoadsBridge:
			ambientSoundSource.clip = DesertSound;
			ambientSoundSource.Play();
			break;
			
		case eRoadType.RoadsMontain:
		case eRoadType.RoadsMontainIn:
		case eRoadType.RoadsMontainOut:
			ambientSoundSource.clip = MountainSound;
			ambientSoundSource.Play();
			break;
			
		case eRoadType.RoadsCity:
		case eRoadType.RoadsCityIn:
			ambientSoundSource.clip = CitySound;
			ambientSoundSource.Play();
			break;
			
		case eRoadType.RoadsTunnel:
		case eRoadType.RoadsTunnelIn:
		case eRoadType.RoadsTunnelOut:
			ambientSoundSource.clip = TunnelSound;
			ambientSoundSource.Play();
			break;
		}
	}
}
