/*
 * Drives a purchase confirmation popup. Touches go to press and release handlers that raycast from
 * cameras named GUI Camera, and a button counts as tapped only when the release hits the same
 * object the press hit. setCoins shows the price and, by comparing it with the coin stock from
 * Store, shows either the yes and no confirm buttons or the store redirect buttons, each with
 * matching text. The store no button hides the popup, and the store yes button logs an analytics
 * event and loads SceneStore. SetState and getState store and return an ePopupBuy value.
 */
using UnityEngine;
using System.Collections.Generic;
using BxAppConfig;
using Market;
using System.Globalization;


public class GuiPopupBuy : MonoBehaviour {
    //public and inspector variables
    [SerializeField]
    private GameObject popup;
    [SerializeField]
    private ePopupBuy _state;
    [SerializeField]
    private GameObject _buttonYes;
    [SerializeField]
    private GameObject _buttonNo;
    [SerializeField]
    private GameObject _buttonStoreYes;
    [SerializeField]
    private GameObject _buttonStoreNo;
    [SerializeField]
    private GameObject _buttonNoEnoughCoins;
    [SerializeField]
    private TextMesh Label;
    [SerializeField]
    private TextMesh Label2;
    [SerializeField]
    private TextMesh Label3;
    /// <summary>
    /// Object hit by the latest press, or null when that press hit nothing; OnPointerUp compares
    /// the release against it.
    /// </summary>
    private GameObject _InitialSelection;
    [SerializeField]
    private Sprite[] _Imagenes_Fondos;
    [SerializeField]
    private GameObject _GameObject_BackGround;
    [SerializeField]
    private TextMesh _Text_Coin;
    //private variables
    private Vector3 _InitialTouch = Vector3.zero;
    void Start () {
	
	}
	
	void Update () {
        leerTouch();
	}

    void OnPointer(Vector3 position)
    {
        foreach (Camera cam in Camera.allCameras)
        {
            if (cam.name == "GUI Camera")
            {
                Ray ray = cam.ScreenPointToRay(position);
                RaycastHit hit = new RaycastHit();
                bool collision = Physics.Raycast(ray.origin, ray.direction, out hit, 10.0f);
                if (collision)
                {
                    GameObject Selection = hit.transform.gameObject;
                }
            }
        }
    }
    void OnPointerUp(Vector3 position)
    {
        foreach (Camera cam in Camera.allCameras)
        {
            if (cam.name == "GUI Camera")
            {
                _InitialTouch = Vector3.zero;
                Ray ray = cam.ScreenPointToRay(position);
                RaycastHit hit = new RaycastHit();
                bool collision = Physics.Raycast(ray.origin, ray.direction, out hit, 10.0f);
                if (collision)
                {
                    GameObject Selection = hit.transform.gameObject;
                    // Requiring the press and the release to hit the same object means dragging
                    // off a button cancels the tap; after a press that hit nothing, no release can
                    // match.
                    if (_InitialSelection == Selection)
                    {
                        // Only the two store buttons are matched here; any other object hit,
                        // including the yes and no buttons, gets no action from this handler.
                        switch (Selection.name)
                        {
                            case "btn_StoreNo":
                                popup.SetActive(false);
                                break;
                            case "btn_StoreYes":
                                // WorkShop defaults to SceneWorkShop, so an unset preference
                                // counts as Mode_1, and any other stored value gives Mode_2.
                                if (PlayerPrefs.GetString("WorkShop", "SceneWorkShop") == "SceneWorkShop")
                                {
                                    GoogleAnalytics.instance.SaveEvent("Moto_Customization - Moto_Customization", "Store_Access ", "Mode_1");
                                }
                                else
                                {
                                    GoogleAnalytics.instance.SaveEvent("Moto_Customization - Moto_Customization", "Store_Access ", "Mode_2");
                                }
                                // Loading SceneStore replaces the current scene.
                                Application.LoadLevel("SceneStore");
                                break;
                        }
                       
                    }
                }
            }
        }
    }
    void OnPointerDown(Vector3 position)
    {
        // Cleared first so a press that hits nothing cannot leave an older button selected.
        _InitialSelection = null;
        foreach (Camera cam in Camera.allCameras)
        {
            if (cam.name == "GUI Camera")
            {
                Ray ray = cam.ScreenPointToRay(position);
                RaycastHit hit = new RaycastHit();
                bool collision = Physics.Raycast(ray.origin, ray.direction, out hit, 10.0f);
                if (collision)
                {
                    GameObject Selection = hit.transform.gameObject;
                    _InitialSelection = Selection;

                }
            }
        }
    }
    void leerTouch()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {

        }
        // Every touch is processed, so each finger's began and ended phases update the single
        // shared _InitialSelection.
        foreach (Touch touch in Input.touches)
        {
                    Vector3 position = Vector3.zero;
                    position.x = touch.position.x;
                    position.y = touch.position.y;
                    //MouseDown
                    if (touch.phase == TouchPhase.Began)
                    {

                        OnPointerDown(position);
                    }
                    //MouseUp
                    if (touch.phase == TouchPhase.Ended)
                    {

                        OnPointerUp(position);
                    }
                    //MousePress
                    if (touch.phase == TouchPhase.Moved)
                    {

                        OnPointer(position);
                    }
        }
    }
    public void SetState(ePopupBuy _val)
    {
        _state = _val;
    }

    public void setCoins(string _val)
    {
        // The price text is shown before parsing, so it is displayed even if parsing then fails.
        _Text_Coin.text = _val;

        // Parsing uses the invariant culture, so a dot is the decimal separator whatever the
        // device locale, and text that is not a number throws FormatException. Equal counts as
        // affordable: a price of 250 with a stock of 250 or 300 shows the confirm buttons, and
        // with a stock of 200 it shows the store prompt.
        if (float.Parse(_val,CultureInfo.InvariantCulture.NumberFormat) <= Store.Instance.FindCoin().Stock)
        {
            _buttonNo.SetActive(true);
            _buttonYes.SetActive(true);
            _buttonStoreNo.SetActive(false);
            _buttonStoreYes.SetActive(false);
            Label.text = "ARE YOU SURE YOU WANT";
            Label2.text = "TO BUY THIS ITEM?";
            // Cleared so text left from an earlier not-enough-coins state does not remain.
            Label3.text = string.Empty;
        }
        else
        {
            _buttonNo.SetActive(false);
            _buttonYes.SetActive(false);
            _buttonStoreNo.SetActive(true);
            _buttonStoreYes.SetActive(true);
            Label.text = "YOU DON'T HAVE ENOUGH COINS.";
            Label2.text = "WOULD YOU LIKE";
            Label3.text = "TO GO TO THE STORE?";
            
        }
    }

    public ePopupBuy getState()
    {
        return _state;
    }
}
