/*
 * Turns a sprite into a pointer-driven button. A press on the sprite dims it and its child
 * TextMesh labels. A release over the sprite either fires the inspector event, when no URL is set,
 * or runs OpenAd and then opens the URL.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class SpriteButtonClicked : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerEnterHandler, IPointerUpHandler, IPointerExitHandler
{
    public delegate void OpenAdDelegate();
    public OpenAdDelegate OpenAd;

    [SerializeField]
    public SpriteRenderer _spriteBtn;

    [SerializeField]
    UnityEvent _callback;

    private bool _PressEffect = true;

    private string _url = string.Empty;
    private string _name = string.Empty;

    private bool _pressed;

    private Color _colorPressed;
    private Color _colorReleased;

    public void InitializeButton(bool pressEffect, string url, string name, Sprite sprite)
    {
        _PressEffect = pressEffect;

        _url = url;
        _name = name;
        // A null sprite falls back to this object's own SpriteRenderer sprite, which the splash
        // info panel depends on.
        _spriteBtn.sprite = sprite == null ? this.gameObject.GetComponent<SpriteRenderer>().sprite : sprite;
    }

    void Start()
    {
        _colorReleased = _spriteBtn.material.color;
        _colorPressed = _colorReleased;
        // Example: a released alpha of 1 gives a pressed alpha of 0.5. With the effect off, both
        // colors match. InitializeButton must run before Start for its flag to count.
        if (_PressEffect) _colorPressed.a -= 0.5f;
    }

    void GoToUrl()
    {
        if (OpenAd != null)
        {
            OpenAd();
        }
        Application.OpenURL(_url);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Only a press that lands on the sprite object itself arms the button.
        if (eventData.pointerEnter == _spriteBtn.gameObject)
        {
            _pressed = true;

            SetColor(_colorPressed);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (_pressed)
        {
            SetColor(_colorPressed);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // pointerEnter at release is the object now under the pointer, so dragging off before
        // lifting cancels the action.
        if (eventData.pointerEnter == _spriteBtn.gameObject)
        {
            if (_url == string.Empty)
            {
                this._callback.Invoke();
            }
            else
            {
                GoToUrl();
            }
        }

        // Cleared on every release, wherever it lands, so a later Enter no longer dims the sprite.
        _pressed = false;

        SetColor(_colorReleased);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (_pressed)
        {
            SetColor(_colorReleased);
        }
    }

    void SetColor(Color targetColor)
    {
        _spriteBtn.material.color = targetColor;

        TextMesh[] mesh = GetComponentsInChildren<TextMesh>();
        foreach (TextMesh text in mesh)
        {
            text.color = targetColor;
        }
    }
}
