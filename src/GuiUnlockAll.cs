/*
 * Offers an unlock-all purchase when configuration asks for it. Start hides Controls and, if
 * getShowUnlockGui returns true, opens a native Yes/No dialog. A Positive answer starts
 * BuyUnlockAll. On success the car info on GuiCarSelection is refreshed and this object is
 * destroyed.
 */
using UnityEngine;
using Market;
using OnePF;
using BxServices;

public class GuiUnlockAll : MonoBehaviour
{
	[SerializeField] private LayerMask Layer;
	[SerializeField] private GameObject Controls;

	private bool _show;
	void Start ()
	{
		_show = Configuration.Instance.getShowUnlockGui();
		Controls.SetActive (false);
		if(_show)
		{
			StartCoroutine(BxUtilsNative.ShowAlertDialog("Unlock All","Would you like to unlock all items?","Yes","No", clickUnlockAll));
		}
	}
	
	void Update ()
	{
	}

	void clickUnlockAll(BxUtilsNative.DialogResult result)
	{
		if (result == BxUtilsNative.DialogResult.Positive)
		{
			Store.Instance.BuyUnlockAll(buyUnlockAllSuccess);
		}
	}

	void buyUnlockAllSuccess(Market.ITransaction transaction)
	{
		// Find returns null when no active object has that name, and the refresh is then skipped.
		GameObject obj = GameObject.Find("GuiCarSelection");
		if(obj!= null)
		{
			obj.GetComponent<GuiCarSelection>().showCarInfo();
		}
	
		Object.Destroy(gameObject);
	}
	void noBuy()
	{
		Object.Destroy(gameObject);
	}
	
	void OnPointerDown(Vector3 position)
	{
		foreach (Camera c in Camera.allCameras)
		{
			if (c.name == "GUI Camera")
			{
				Ray ray = c.ScreenPointToRay(position);
				RaycastHit hit = new RaycastHit();
				bool isHit = Physics.Raycast(ray, out hit, 10, Layer);
				if(isHit)
				{
					GameObject obj = hit.transform.gameObject;
					switch (obj.name)
					{
						// "btn_unlock_no" removes this object; "btn_unlock_yes" does nothing here.
						case "btn_unlock_no":
							noBuy();
							break;
							
						case "btn_unlock_yes":
							break;
					}
				}
				
			}
		}
	}
	
	
	void leerTouch()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.LoadLevel("SceneModeSelection");
		}
		
		foreach (Touch touch in Input.touches)
		{
			Vector3 position = Vector3.zero;
			position.x = touch.position.x;
			position.y = touch.position.y;
			
			// Only a finished touch is passed on, so a button acts on release.
			if (touch.phase == TouchPhase.Ended)
			{
				OnPointerDown(position);
			}

		}
	}
}
