/*
 * Offers a revive after a run ends. Start fills in the distance to the checkpoint, the bonus and
 * the coin cost, then disables whichever payment is unavailable, or goes straight to game over if
 * neither is available. Touches follow the press-and-release pattern of the other menus, and
 * holding the finger off the pressed button cancels it. A coin revive pays at once, a video revive
 * waits for the rewarded ad's callbacks, and declining or any ad failure ends the game through
 * goReviveNo, which removes this panel.
 */
using UnityEngine;

/// <summary>
/// -This class manages the revive GUI, assigns actions to buttons etc.
/// </summary>
public class GuiRevive : MonoBehaviour {

    [SerializeField] LayerMask Layer;

    private bool touched = false;

    GameObject _ObjectPressed = null;

    [SerializeField]GameObject _btn_Yes_Video;
    [SerializeField]GameObject _btn_Yes_Coins;

    [SerializeField]
    [Header("GUI Text")]
    TextMesh txt_Distance;
    [SerializeField]
    TextMesh txt_Porcen;
    [SerializeField]
    TextMesh txt_costCoinsRevive;
    [SerializeField]
    TextMesh txt_costVideoRevive;

    /// <summary>
    /// Coin price of a revive, set in the inspector; Start compares stock against it and
    /// goReviveYesCoins subtracts it.
    /// </summary>
    [SerializeField]
    float valorReviveCoins;

    public float getValorReviveCoins()
    {
        return valorReviveCoins;
    }



    void Start()
    {
        Game game = GameObject.Find("Game").GetComponent<Game>();
        txt_Distance.text = ((game.getCheckPointDistance() - game.getDistance()) / 1000).ToString("n1") + " km";
        // Shows the next multiplier's gain over 1 as a percent. With
        // CheckpointInitialMultiplicator at 1.0 it reads (1.25 × 100) − 100 = +25%.
        txt_Porcen.text = "+" + (((game.CheckpointInitialMultiplicator + 0.25f) * 100) - 100).ToString() + "%";
        txt_costCoinsRevive.text = valorReviveCoins.ToString() + " coins";

        // With neither a ready ad nor enough coins there is nothing to offer, so the game ends
        // right away.
        if (!BxLib.Ads.BxAds.instance.IsRewardedAdAvailableToShow() && Market.Store.Instance.FindCoin().Stock < valorReviveCoins)
        {
            goReviveNo();
        }
        else if (!BxLib.Ads.BxAds.instance.IsRewardedAdAvailableToShow())
        {
            _btn_Yes_Video.GetComponent<EffectButton>().setBtnEnable(false);
            txt_costVideoRevive.color = Color.white;
            // With no ad ready, the video button is disabled, its cost text turns white, and a
            // rewarded ad load is requested.
            BxLib.Ads.BxAds.instance.LoadAdFromPriorities(BxLib.Ads.AdPlacementId.Rewarded);
        }
        else if (Market.Store.Instance.FindCoin().Stock < valorReviveCoins)
        {
            _btn_Yes_Coins.GetComponent<EffectButton>().setBtnEnable(false);
            txt_costCoinsRevive.color = Color.white;
        }
    }

    void OnDestroy()
    {
    }

    void Update()
    {
        leerTouch();
    }
    void leerTouch()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            goReviveNo();
        }

        foreach (Touch aTouch in Input.touches)
        {
            Vector3 posTouch = Vector3.zero;
            posTouch.x = aTouch.position.x;
            posTouch.y = aTouch.position.y;
            if (aTouch.phase == TouchPhase.Began)
            {
                OnPointerDown(posTouch);
            }
            else if (aTouch.phase == TouchPhase.Ended)
            {
                OnPointerUp(posTouch);
            }
            else if (aTouch.phase == TouchPhase.Stationary)
            {
                OnPointer(posTouch);
            }
        }
    }
    void OnPointerDown(Vector3 position)
    {
        touched = false;
        _ObjectPressed = null;
        foreach (Camera aCam in Camera.allCameras)
        {
            if (aCam.name == "GUI Camera")
            {
                Ray ray = aCam.ScreenPointToRay(position);
                RaycastHit hit = new RaycastHit();

                bool isCollider = Physics.Raycast(ray, out hit, 10, Layer);
                if (isCollider)
                {
                    GameObject objectHit = hit.transform.gameObject;
                    _ObjectPressed = objectHit;

                }
            }
        }
    }
    void OnPointerUp(Vector3 position)
    {
        touched = false;
        foreach (Camera aCam in Camera.allCameras)
        {
            if (aCam.name == "GUI Camera")
            {
                Ray ray = aCam.ScreenPointToRay(position);
                RaycastHit hit = new RaycastHit();

                bool isCollider = Physics.Raycast(ray, out hit, 10, Layer);
                if (isCollider)
                {
                    GameObject objectHit = hit.transform.gameObject;

                    // Only the button the press began on, and the finger did not leave, acts.
                    if (_ObjectPressed == objectHit)
                    switch (objectHit.name)
                    {
                        case "btn_reviveCoins_yes":
                            // Disabled buttons still receive raycast hits, so each button's enable
                            // flag is checked before it acts.
                            if (_btn_Yes_Coins.GetComponent<EffectButton>().getBtnEnable())
                                goReviveYesCoins();
                            break;
                        case "btn_reviveVideo_yes":
                            if (_btn_Yes_Video.GetComponent<EffectButton>().getBtnEnable())
                            {
                                // The video button is disabled before the ad starts, so a second
                                // tap cannot request another ad.
                                _btn_Yes_Video.GetComponent<EffectButton>().setBtnEnable(false);
                                goReviveYesVideo();
                            }
                            break;
                        case "btn_revive_no":
                            goReviveNo();
                            break;
                        default:
                            break;
                    }
                }
            }
        }
    }
    void OnPointer(Vector3 position)
    {
        foreach (Camera aCam in Camera.allCameras)
        {
            if (aCam.name == "GUI Camera")
            {
                Ray ray = aCam.ScreenPointToRay(position);
                RaycastHit hit = new RaycastHit();

                bool isCollider = Physics.Raycast(ray, out hit, 10);
                if (isCollider)
                {
                    GameObject objectHit = hit.transform.gameObject;
                    // Sliding onto another object or off every collider forgets the pressed
                    // button, so the later release starts nothing.
                    if (_ObjectPressed != null && objectHit.name != _ObjectPressed.name)
                    {
                        _ObjectPressed = null;
                    }
                }
                else {
                    if (_ObjectPressed != null)
                    {
                        _ObjectPressed = null;
                    }
                }
            }
        }
    }
    void goReviveYesCoins()
    {
        // Stock is reduced and saved before Game revives; Start disables this button whenever
        // stock is below the cost.
        Market.Store.Instance.FindCoin().Stock -= valorReviveCoins;
        Market.Store.Instance.Save();
        GameObject.Find("Game").GetComponent<Game>().setRevive();
        Destroy(this.gameObject);
    }

    void goReviveYesVideo()
    {
        // Game is flagged before the ad shows, and the revive itself waits for onAdRewardedClosed.
        GameObject.Find("Game").GetComponent<Game>().setVioVideo(true);

        BxLib.Ads.BxAds.instance.ShowRewardedAd(onAdRewardedOpened, onAdRewardedClosed, onAdRewardedError);
    }

    void goReviveNo()
    {
        // Game is put in its end state and the GUI controller runs its end step with no delay, and
        // then this panel is destroyed.
        GameObject.Find("Game").GetComponent<Game>().setSimpleGameState(eGameState.end);
        GameObject.Find("GUI Camera").GetComponent<GUIController>().llamarEndSinDelay();
        Destroy(this.gameObject);
    }

    public void onAdLoadClosed() { }
    public void onAdWinClosed() { }
    public void onAdLoseClosed() { }
    public void onAdExitClosed() { }
    public void onAdRewardedOpened(BxLib.Ads.AdProviders p) { Debug.Log("ShowRewardedAd.Opened " + p); }
    public void onAdRewardedError(BxLib.Ads.AdProviders p, BxLib.Ads.BxAdsErrorCode error, string message)
    {
        // An ad that fails to show ends the game, just as declining the revive does.
        goReviveNo();
    }
    public void onAdRewardedClosed(bool sucess, double v,BxLib.Ads.AdProviders p)
    {
        // Only a completed ad revives the player; an ad closed without success ends the game.
        if (sucess)
        {
            GameObject.Find("Game").GetComponent<Game>().setRevive();
            Destroy(this.gameObject);

        }
        else
        {
            goReviveNo();
        }
    }
}
