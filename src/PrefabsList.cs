/*
 * Holds inspector-assigned prefabs for road segments, player cars and drivers, AI traffic and
 * effects, and hands them out on request; the object persists across scenes. Road requests draw a
 * random prefab from the array that matches an eRoadType. Car and driver requests search by the
 * type that a component on each prefab reports. Effect getters return single prefabs.
 */
using UnityEngine;

public class PrefabsList : MonoBehaviour {

	//Prefabs de las carreteras

	[SerializeField]
	private GameObject[] RoadsNewFields;

	/// <summary>
	/// Each road array backs one eRoadType case in getRandomRoad and must be non-empty before that
	/// type is requested.
	/// </summary>
	[SerializeField]
	private GameObject[] RoadsNewDesertIN;
	[SerializeField]
	private GameObject[] RoadsNewDesertOUT;
	[SerializeField]
	private GameObject[] RoadsNewDesert;
	
	
	//Puente 
	[SerializeField]
	private GameObject[] RoadsNewDesertBridgeIN;
	[SerializeField]
	private GameObject[] RoadsNewDesertBridgeOUT;
	[SerializeField]
	private GameObject[] RoadsNewDesertBridge;
	
	[SerializeField]
	private GameObject[]RoadsNewMontainIN;
	[SerializeField]
	private GameObject[]RoadsNewMontainOUT;
	[SerializeField]
	private GameObject[]RoadsNewMontain;
	
	[SerializeField]
	private GameObject[]RoadsNewBridgeIn;
	[SerializeField]
	private GameObject[]RoadsNewBridgeOut;
	[SerializeField]
	private GameObject[]RoadsNewBridge;
	[SerializeField]
	
	private GameObject[]RoadsNewCityIn;
	[SerializeField]
	private GameObject[]RoadsNewCity;
	
	[SerializeField]
	private GameObject[]RoadsNewTunnelIn;
	[SerializeField]
	private GameObject[]RoadsNewTunnel;
	[SerializeField]
	private GameObject[]RoadsNewTunnelOut;
	
	#region PlayerObj
	//Player Cars

	[SerializeField]
	private GameObject[] PlayerCars;

	/// <summary>
	/// Every driver prefab needs an AnimatorToRagdoll component, which getPlayerConductor reads.
	/// </summary>
	[SerializeField]
	private GameObject[] PlayerConductors;
	#endregion PlayerObj

	#region IACarObj
	//IA Cars
	[SerializeField]
	private GameObject[] IACars;

	/// <summary>
	/// The same array serves getBlockIACars for a random pick and getBlockIACarsList for the whole
	/// set.
	/// </summary>
	[SerializeField]
	private GameObject[] BlocksIACars;
	#endregion IACarObj

	//Efectos
	[SerializeField]
	private GameObject SkidMark;

	[SerializeField]
	private GameObject Spark;

	[SerializeField]
	private GameObject CarFlames;

	[SerializeField]
	private GameObject CarNitroFlames;

	[SerializeField]
	private GameObject VelEffect;

	void Start () {
		DontDestroyOnLoad(gameObject);
	}
	
	void Update () {
	
	}

	public GameObject[] getIACarsList()
	{
		return IACars;
	}

	/// <summary>
	/// Random.Range with int bounds excludes the upper bound, so with 4 prefabs the index is 0 to
	/// 3. An empty array gives index 0, and the access throws IndexOutOfRangeException.
	/// </summary>
	public GameObject getBlockIACars()
	{
		int tipo = Random.Range (0, BlocksIACars.Length);

		return BlocksIACars[tipo];
	}

	public GameObject[] getBlockIACarsList()
	{
		return BlocksIACars;
	}

	/// <summary>
	/// Each case draws a uniform index into its own array, as getBlockIACars does. Any eRoadType
	/// value without a case leaves road null, and null is returned.
	/// </summary>
	public GameObject getRandomRoad(eRoadType pType)
	{
		GameObject road = null;
		int indice;
		
		switch (pType) 
		{



			case eRoadType.RoadNewField:
				indice = Random.Range(0,RoadsNewFields.Length);
				road = RoadsNewFields[indice];
			break;

			case eRoadType.RoadDesertIn:
				indice = Random.Range(0,RoadsNewDesertIN.Length);
				road = RoadsNewDesertIN[indice];
			break;

			case eRoadType.RoadDesertOut:
				indice = Random.Range(0,RoadsNewDesertOUT.Length);
				road = RoadsNewDesertOUT[indice];
			break;

			case eRoadType.RoadDesert:
				indice = Random.Range(0,RoadsNewDesert.Length);
				road = RoadsNewDesert[indice];
			break;
			
		case eRoadType.RoadsDesertBridgeIn:
			indice = Random.Range(0,RoadsNewDesertBridgeIN.Length);
			road = RoadsNewDesertBridgeIN[indice];
			break;
			
		case eRoadType.RoadsDesertBridge:
			indice = Random.Range(0,RoadsNewDesertBridge.Length);
			road = RoadsNewDesertBridge[indice];
			break;
			
		case eRoadType.RoadsDesertBridgeOut:
			indice = Random.Range(0,RoadsNewDesertBridgeOUT.Length);
			road = RoadsNewDesertBridgeOUT[indice];
			break;

			case eRoadType.RoadsMontainIn:
				indice = Random.Range(0,RoadsNewMontainIN.Length);
				road = RoadsNewMontainIN[indice];
			break;
			
			case eRoadType.RoadsMontain:
				indice = Random.Range(0,RoadsNewMontain.Length);
				road = RoadsNewMontain[indice];
			break;
			
			case eRoadType.RoadsMontainOut:
				indice = Random.Range(0,RoadsNewMontainOUT.Length);
				road = RoadsNewMontainOUT[indice];
			break;
			
			//Bridge
			case eRoadType.RoadsBridgeIn:
				indice = Random.Range(0,RoadsNewBridgeIn.Length);
				road = RoadsNewBridgeIn[indice];
			break;
			
			case eRoadType.RoadsBridgeOut:
				indice = Random.Range(0,RoadsNewBridgeOut.Length);
				road = RoadsNewBridgeOut[indice];
			break;
			
			case eRoadType.RoadsBridge:
				indice = Random.Range(0,RoadsNewBridge.Length);
				road = RoadsNewBridge[indice];
			break;
			
			//City
			
			case eRoadType.RoadsCityIn:
				indice = Random.Range(0,RoadsNewCityIn.Length);
				road = RoadsNewCityIn[indice];
			break;
			
			case eRoadType.RoadsCity:
				indice = Random.Range(0,RoadsNewCity.Length);
				road = RoadsNewCity[indice];
			break;   			
			
			//Tunnel 
			
			case eRoadType.RoadsTunnelIn:
				indice = Random.Range(0,RoadsNewTunnelIn.Length);
				road = RoadsNewTunnelIn[indice];
			break;
			
			case eRoadType.RoadsTunnel:
				indice = Random.Range(0,RoadsNewTunnel.Length);
				road = RoadsNewTunnel[indice];
			break;
			
			case eRoadType.RoadsTunnelOut:
				indice = Random.Range(0,RoadsNewTunnelOut.Length);
				road = RoadsNewTunnelOut[indice];
			break;
		}

		return road;
	}

	/// <summary>
	/// Starts from the first car as a fallback, so an unmatched type still returns PlayerCars[0].
	/// If several cars report the same type, the last one wins because the loop keeps overwriting.
	/// Every entry needs a CarController, and the array must be non-empty.
	/// </summary>
	public GameObject getPlayerCar(ePlayerCarType pType)
	{
		GameObject Obj;

		Obj = PlayerCars[0];

		foreach(GameObject newObj in PlayerCars)
		{
			if (newObj.GetComponent<CarController>().getCarType() == pType)
			{
				Obj = newObj;
			}
		}

		return Obj;
	}

	/// <summary>
	/// Unlike getPlayerCar, there is no fallback: an unmatched type returns null, and with
	/// duplicates the last match is returned.
	/// </summary>
	public GameObject getPlayerConductor(ePlayerConductorType pType)
	{
		GameObject Obj = null;
		foreach(GameObject newObj in PlayerConductors)
		{
			if (newObj.GetComponent<AnimatorToRagdoll>().getConductorType() == pType)
			{
				Obj = newObj;
			}
		}

		return Obj;
	}

	#region Efectos

	/// <summary>
	/// The effect getters return the serialized prefab references as assigned, with no selection.
	/// </summary>
	public GameObject getSkidMark()
	{
		return SkidMark;
	}
	
	public GameObject getSpark()
	{
		return Spark;
	}

	public GameObject getCarFlames()
	{
		return CarFlames;
	}

	public GameObject getCarNitroFlames()
	{
		return CarNitroFlames;
	}

	public GameObject getVelocityEffect()
	{
		return VelEffect;
	}
	
	#endregion efectos
}
