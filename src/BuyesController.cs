/*
 * Static purchase helpers that look up tickets in Market.Store.Instance and hand purchases back to
 * it. The car path logs an analytics event on every call, while the upgrade path logs one only
 * when brake, engine and handling all sit at Common.cMaxUpgrade.
 */
using UnityEngine;

public class BuyesController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	//Comprar una moto
	public static void buyCar(ePlayerCarType _selectedCarType){

		Market.TicketCar TicketMoto = Market.Store.Instance.FindCarTicket (_selectedCarType);
		//googleAnalitycs
		GoogleAnalytics.instance.SaveEvent ("CarSelection", "CompraMoto",_selectedCarType.ToString());
		
		// Only a car with Quantity zero is bought, so a car already held is not bought again,
		// though the event above is still sent.
		if (TicketMoto.Quantity ==0) {
			Market.Store.Instance.buyCar (TicketMoto);
		}
		
	}
	
	//comprar mejoras
	public static void buyUpgrade(ePlayerCarType _selectedCarType, eUpgradeType pType){
		
		Market.TicketCarUpgrade TicketUpgrade = Market.Store.Instance.FindUpgradeTicket(_selectedCarType, pType);
		
		// An upgrade already at or above Common.cMaxUpgrade is not bought.
		if(TicketUpgrade.upgradeLevel<Common.cMaxUpgrade){
			Market.Store.Instance.buyCarUpgrade(TicketUpgrade);
		}
		
		Market.TicketCarUpgrade TicketBrake = Market.Store.Instance.FindUpgradeTicket(_selectedCarType, eUpgradeType.Brake);
		Market.TicketCarUpgrade TicketEngine = Market.Store.Instance.FindUpgradeTicket(_selectedCarType, eUpgradeType.Engine);
		Market.TicketCarUpgrade TicketHandling = Market.Store.Instance.FindUpgradeTicket(_selectedCarType, eUpgradeType.Handling);
		
		// Checked after buying, so the upgrade just bought counts; later calls while all three
		// stay maxed log the event again.
		if(TicketBrake.upgradeLevel == Common.cMaxUpgrade && TicketEngine.upgradeLevel == Common.cMaxUpgrade && TicketHandling.upgradeLevel == Common.cMaxUpgrade){
			//googleAnalitycs
			GoogleAnalytics.instance.SaveEvent ("CarSelection", "BuyAllUpgrade",_selectedCarType.ToString());
			
		}
	
	}
	
}
