/*
 * Runs a coin shop screen: on start it shows the coin balance, shows or hides the rewarded-video
 * button, and waits for billing before filling three price labels. Each frame leerTouch reads
 * Escape and touches. A touch that begins and ends on the same object on Layer, as seen from the
 * camera named "GUI Camera", is dispatched by that object's name to a purchase, the rewarded ad,
 * closing a popup or leaving the scene. _btnPressed carries the press target from OnPointerDown to
 * OnPointerUp. Purchase and ad callbacks refresh the balance label and open a success or failure
 * popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Market;
using OnePF;
using BxServices;
using BxLib.Ads;


public class GuiStore : MonoBehaviour
{
	[SerializeField] private LayerMask Layer;
	[SerializeField] private GameObject _btn_Back;
	[SerializeField] private GameObject Rewarded;

	
	private float _TimerInvoke; 
	private GameObject _ObjectPressed;

	
	[SerializeField] private TextMesh Coins;
	[SerializeField] private TextMesh Monto;
	[SerializeField] private GameObject PurchaseOk;
	[SerializeField] private GameObject VideoOk;
	[SerializeField] private GameObject VideoFailled;
	

	[SerializeField] private GameObject textAfterAd;

	[SerializeField] private TextMesh Price1;
	[SerializeField] private TextMesh Price2;
	[SerializeField] private TextMesh Price3;

	GameObject _btnPressed;



	void Start()
	{
		// The rewarded button is shown only when an ad is ready; otherwise a load is requested for
		// the next visit.
		bool ad = BxAds.instance.IsRewardedAdAvailableToShow();
		Rewarded.SetActive(false);
		if(ad)
		{
		Rewarded.SetActive(ad);
		}
		else
		{
			Rewarded.SetActive(ad);
			BxAds.instance.LoadAdFromPriorities(AdPlacementId.Rewarded);
		}
		
		setCoins();

		// textAfterAd is visible exactly when ads are enabled.
		if (BxLib.Ads.BxAds.instance.IsAdsEnabled())
				textAfterAd.SetActive(true);
			else
				textAfterAd.SetActive(false);

		listenRestoreTransactionsSuccess();

		StartCoroutine(loadProductDetails());
	}

	/// <summary>
	/// Checks once a second until billing is initialized, then queries the three SKUs once. Each
	/// returned detail is matched by Sku to its label; other SKUs are ignored, and a label with no
	/// matching detail keeps its current text.
	/// </summary>
	IEnumerator loadProductDetails()
	{
		
		while(!Market.Store.Instance.isBillingInitialized){
			yield return new WaitForSeconds(1);
		}
	
		string[] ids = { "coins1", "coins2" ,"coins3"};
		Market.Store.Instance.QueryProductDetails(ids, delegate(OnePF.SkuDetails[] details) {
			foreach (OnePF.SkuDetails s in details) {
				if (s.Sku == "coins1")
				{
					Price1.text = s.Price;
				}
				if (s.Sku == "coins2")
				{
					Price2.text = s.Price;
				}
				if (s.Sku == "coins3")
				{
					Price3.text = s.Price;
				}

				
			}
		});
	}

	void setCoins ()
	{
		// "n0" formats with group separators and no decimals, so a stock of 235000 shows as
		// "235,000" in a culture that uses commas.
		Coins.text = Market.Store.Instance.FindCoin().Stock.ToString("n0");
		
	}
	void Update()
	{
		leerTouch();
	}

	/// <summary>
	/// Buys "coins1" for 20000 coins; the callback refreshes the balance, opens PurchaseOk and
	/// writes the same amount into Monto. Packs 2 and 3 follow the same shape with 90000 and
	/// 235000.
	/// </summary>
	void ComprarBuyPack1()
	{
		Market.Store.Instance.BuyCoins("coins1", 20000.0F,(Market.ITransaction t) => 
		{
		        
			setCoins();
			PurchaseOk.SetActive(true);
			Monto.text = "20000";
		});
	}

	void ComprarBuyPack2()
	{
		Market.Store.Instance.BuyCoins("coins2", 90000.0F,(Market.ITransaction t) => 
		{
			setCoins();
			PurchaseOk.SetActive(true);
			Monto.text = "90000";
		});
	}

	void ComprarBuyPack3()
	{
		Market.Store.Instance.BuyCoins("coins3", 235000.0F,(Market.ITransaction t) => 
		{
			setCoins();
			PurchaseOk.SetActive(true);
			Monto.text = "235000";
		});
	}

	void VerVideo()
	{
	}


	void buyUnlockAllSuccess(Market.ITransaction transaction)
	{
		
	}
	
	void buyRemoveAdsSuccess(Market.ITransaction transaction)
	{

	}

	void buyCoinsSuccess(Market.ITransaction transaction)
	{
		
	}
	void listenRestoreTransactionsSuccess()
	{
	}

	void OnPointerDown(Vector3 pointer)
	{
		// Cleared first so that a touch missing every button cannot reuse an earlier press.
		_btnPressed = null;
		// Every camera named "GUI Camera" is tested; if more than one hits, the last hit is kept.
		foreach (Camera c in Camera.allCameras)
		{
			if (c.name == "GUI Camera")
			{
				Ray ray = c.ScreenPointToRay(pointer);
				RaycastHit hit = new RaycastHit();
				// Only hits on Layer within 10 units of the GUI camera count; a miss leaves no
				// button pressed.
				if (Physics.Raycast(ray, out hit, 10, Layer))
				{
					_btnPressed=hit.transform.gameObject;
				}
			}
		}
	}
	
	void OnPointerUp(Vector3 position)
	{
		foreach (Camera c in Camera.allCameras)
		{
			if (c.name == "GUI Camera")
			{
				Ray ray = c.ScreenPointToRay(position);
				RaycastHit hit = new RaycastHit();
				bool isHit = Physics.Raycast(ray, out hit, 10, Layer);
				if (isHit)
				{
					GameObject obj = hit.transform.gameObject;

					// If the finger slid onto a different object before lifting, nothing is
					// triggered.
					if(obj == _btnPressed)
					{
					switch (obj.name)
					{
						case "Back":
							// _TimerInvoke is never assigned in this class, so goBack runs after
							// its default delay of 0 seconds.
							Invoke("goBack", _TimerInvoke);
							break;

						case "BuyPack1":
						        
							ComprarBuyPack1();
							break;

						case "BuyPack2":
						
							ComprarBuyPack2();
							break;

						case "BuyPack3":
							
							ComprarBuyPack3();
							break;

						case "Rewarded":
							// The button stays hidden until onAdRewardedClosed or
							// onAdRewardedError sets its visibility again.
							Rewarded.SetActive(false);
							mostrarVideo();
							break;

						case "bt-cierre":
							PurchaseOk.SetActive(false);
							break;


						case "bt-cierre-video":
							VideoFailled.SetActive(false);
							VideoOk.SetActive(false);
							// Closing the video popup re-checks availability, so the rewarded
							// button returns only when another ad is ready.
							if(BxAds.instance.IsRewardedAdAvailableToShow())
							{
								Rewarded.SetActive(true);
							}
							else
							{
								Rewarded.SetActive(false);
							}
							break;

							
					}
					}
				}
			}
		}
	}
	private void mostrarVideo()
	{
		BxLib.Ads.BxAds.instance.ShowRewardedAd(onAdRewardedOpened,onAdRewardedClosed,onAdRewardedError);
	}
	

	void OnDestroy()
	{

	}

	void OnPointer(Vector3 position)
	{
		foreach (Camera c in Camera.allCameras)
		{
			if (c.name == "GUI Camera")
			{
				Ray ray = c.ScreenPointToRay(position);
				RaycastHit hit = new RaycastHit();
				bool isHit = Physics.Raycast(ray, out hit, 10);
				if (isHit)
				{
					GameObject obj = hit.transform.gameObject;
					
					if (_ObjectPressed != null && obj.name != _ObjectPressed.name)
					{
						_ObjectPressed = null;
						
					}
				}
				else
				{
					if (_ObjectPressed != null)
					{
						_ObjectPressed = null;
						
					}
				}
			}
		}
	}

	
	void goBack()
	{
		Application.LoadLevel(Configuration.Instance.GetSceneWorkShopString()) ;
	}

	void goBuy1()
	{
		Store.Instance.BuyCoins("coins1", 50000, buyCoinsSuccess);
	}
	void goBuy2()
	{
		Store.Instance.BuyCoins("coins2", 125000, buyCoinsSuccess);
	}
	void goBuy3()
	{
		Store.Instance.BuyCoins("coins3", 275000, buyCoinsSuccess);
	}
	void goBuy4()
	{
		Store.Instance.BuyCoins("coins4", 450000, buyCoinsSuccess);
	}

	void goRemoveAds()
	{
		Store.Instance.buyRemoveAds(buyRemoveAdsSuccess);
	}

	void goUnlockAll()
	{
		Store.Instance.BuyUnlockAll(buyUnlockAllSuccess);
	}

	void goFullVersion()
	{
		Application.OpenURL(Common.urlFullVersion);
		
	}

	void goRestoreTransactions()
	{
		Store.Instance.restoreTransactions();
	}

	void leerTouch()
	{
		// Escape closes one popup per press, checked in the order PurchaseOk, VideoOk,
		// VideoFailled; only when none is open does it leave for the workshop scene.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (PurchaseOk.active)
			{
				PurchaseOk.SetActive(false);
			}
			else if (VideoOk.active)
			{
				VideoOk.SetActive(false);
			}
			else if (VideoFailled.active)
			{
				VideoFailled.SetActive(false);
			}
			else
			{
				Application.LoadLevel(Configuration.Instance.GetSceneWorkShopString());
			}
		}


		foreach (Touch touch in Input.touches)
		{
			Vector3 position = Vector3.zero;
			position.x = touch.position.x;
			position.y = touch.position.y;
			
			// Stationary and Canceled phases are ignored, so a canceled touch never reaches
			// OnPointerUp and fires nothing.
			if (touch.phase == TouchPhase.Began)
			{
				OnPointerDown(position);
			}
			else if (touch.phase == TouchPhase.Ended)
			{
				OnPointerUp(position);
			}
			else if (touch.phase == TouchPhase.Moved)
			{
				OnPointer(position);
			}
		}
	}

	


	//-----------------

	public void onAdLoadClosed(){
		
	}
	public void onAdWinClosed()
	{
		

	}
	public void onAdLoseClosed()
	{
		
	}
	public void onAdExitClosed()
	{
	
	}

	public void onAdRewardedOpened(BxLib.Ads.AdProviders p)
	{
		Debug.Log("ShowRewardedAd.Opened " + p.ToString());
	}
	/// <summary>
	/// A failed ad shows VideoFailled without a reward, then sets the button by availability and
	/// requests a load when no ad is ready.
	/// </summary>
	public void onAdRewardedError(BxLib.Ads.AdProviders p, BxLib.Ads.BxAdsErrorCode error, string message)
	{
		VideoFailled.SetActive(true);
		bool ad = BxLib.Ads.BxAds.instance.IsRewardedAdAvailableToShow();
		Rewarded.SetActive(ad);
		if(!ad)
		{
			BxAds.instance.LoadAdFromPriorities(AdPlacementId.Rewarded);
		}
	}
	/// <summary>
	/// On success 500 coins are added to the coin item and saved before the label is refreshed;
	/// otherwise VideoFailled opens. Either way the button tracks availability and a new load is
	/// requested when none is ready.
	/// </summary>
	public void onAdRewardedClosed(bool sucess, double v, BxLib.Ads.AdProviders p)
	{
		if(sucess){
		
		        
		Store.Instance.Give(Store.Instance.FindCoin(),  500);
		Store.Instance.Save();
			setCoins();
		VideoOk.SetActive(true);
		}
		else
		{
			VideoFailled.SetActive(true);
		}
		bool ad = BxLib.Ads.BxAds.instance.IsRewardedAdAvailableToShow();
		Rewarded.SetActive(ad);
		if(!ad)
		{
			BxAds.instance.LoadAdFromPriorities(AdPlacementId.Rewarded);
		}
		
	}

}
