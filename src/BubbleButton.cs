/*
 * Relays a promotion bubble's button presses, either to an inspector event or to the scene's
 * CrossPromotionController, which Start looks up once before the panel methods can work.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using BxLib.BxAds.CrossPromotion;

public class BubbleButton : MonoBehaviour
{
    [SerializeField]
    UnityEvent _callback;

    CrossPromotionController _cpc;

    SpriteRenderer _sprite;

    void Start()
    {
        _cpc = FindObjectOfType<CrossPromotionController>();
        _sprite = GetComponent<SpriteRenderer>();
    }

    public void ButtonCallback()
    {
        _callback.Invoke();
    }

    public void InfoPanel(bool value)
    {
        _cpc.InfoPanelActive(value);
    }

    public void ClosePanel()
    {
        // Passes the BubbleController on this object or a parent as the bubble to close.
        _cpc.CloseBubble(transform.gameObject.GetComponentInParent<BubbleController>());
    }
}
