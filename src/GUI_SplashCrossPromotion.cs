/*
 * Fills a splash screen's cross-promotion slots from the ad order that CrossPromotionManager
 * supplies. Start walks that order and puts the first two ids that match a configured entry into
 * the first two slots. When the order holds a single id, Start hides the panel instead. Initialize
 * later hooks one shared open callback into every slot, and the info panel is shown or hidden on
 * request.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GUI_SplashCrossPromotion : MonoBehaviour
{
    [Serializable]
    public class crossPromotionAdsButton
    {
        public string _id;
        public Sprite _spriteImage;
        public Sprite _spriteButton;
        public string _url;
    }

    [Serializable]
    public class SpriteObjects
    {
        public SpriteRenderer _adImage;
        public SpriteButtonClicked _buttonClick;
    }

    [SerializeField]
    List<crossPromotionAdsButton> _adsInfo;

    [SerializeField]
    List<SpriteObjects> _adsButton;

    [SerializeField]
    GameObject _panelCrossPromotion;

    [SerializeField]
    public SpriteRenderer _continueBtn;

    [SerializeField]
    public GameObject _panelInfo;

    bool _initialized = false;
    public bool Initialized {
        get {
            return _initialized;
        }
        set {
            _initialized = value;
        }
    }

    Action _callback;


    List<string> _AdsOrder;

    void Start () {
        // An empty URL and no press effect make the info panel's button fire its own inspector
        // event rather than open a link.
        _panelInfo.GetComponent<SpriteButtonClicked>().InitializeButton(false, string.Empty, string.Empty, null);

        _AdsOrder = BxLib.BxAds.CrossPromotion.CrossPromotionManager.GetInstance().GetStringList();
        // Hide CrossPromotionPanel if there is only one ad
        int nextAd = 0;
        if (_adsInfo != null) {
            // Example: order b, x, a, c with configured a, b, c puts b in slot 0 and a in slot 1.
            // x has no entry, and c comes after both slots are full. Slots left unmatched keep
            // their scene setup.
            for (int i = 0; i < _AdsOrder.Count; i++) {
                // Do not even check for ads if just one left
                if (_AdsOrder.Count == 1) {
                    _panelCrossPromotion.SetActive (false);
                    break;
                }
                // Stop this loop when all the panels have been filled
                if (nextAd == 2) {
                    break;
                }
                // Then check if this Ad is available for crossPromotion
                for (int j = 0; j < _adsInfo.Count; j++) {
                    if (_AdsOrder [i] == _adsInfo [j]._id) {
                        // and fill images and URL accordingly
                        _adsButton [nextAd]._adImage.sprite = _adsInfo [j]._spriteImage;
                        // _adsButton needs at least two entries, since nextAd reaches index 1
                        // before the cap ends the loop.
                        _adsButton [nextAd]._buttonClick.InitializeButton (
                            true,
                            _adsInfo[j]._url,
                            _adsInfo[j]._id,
                            _adsInfo[j]._spriteButton
                        );
                        nextAd++;
                        break;
                    }
                }
            }
        }
    }

	public void Initialize( Action callbackOpen)
    {
        for (int i = 0; i < _adsButton.Count; i++)
        {
            // Each slot's OpenAd runs callbackOpen just before SpriteButtonClicked opens the URL.
            // Initialized only records that this has run.
            _adsButton[i]._buttonClick.OpenAd = () => callbackOpen();
        }

        _initialized = true;
    }

    public void ShowInfoPanel()
    {
        _panelInfo.SetActive(true);
    }

    public void CloseInfoPanel()
    {
        _panelInfo.SetActive(false);
    }
}
