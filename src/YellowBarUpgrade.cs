/*
 * Animates a yellow bar and a grey bar by easing their x scales toward targets that are normalized
 * from a minimum to maximum range.
 */
using UnityEngine;

public class YellowBarUpgrade : MonoBehaviour {
    //Public And Inspector Variables
    [SerializeField]
    private GameObject _PosLeftYellowBar;
    [SerializeField]
    private GameObject _YellowBar;
    [SerializeField]
    private GameObject _GreyBar;
    [SerializeField]
    private float _minLevel;
    [SerializeField]
    private float _maxLevel;
    /// <summary>
    /// Targets in 0..1 used as x scales; they are public, so they can also be set directly without
    /// the clamping below.
    /// </summary>
    public float _ValorXNormalizadoYellow = 1f;
    public float _ValorXNormalizadoGrey = 1f;

	void Start () {
	
	}
	
	void Update () {
        // Snaps to the anchor object every frame so the bars stay attached to it.
        transform.position = _PosLeftYellowBar.transform.position;
        // Lerp by deltaTime*2 closes that fraction of the gap each frame, about 3.3% at 60 fps, so
        // the bar eases in rather than jumping.
        _YellowBar.transform.localScale = new Vector3(Mathf.Lerp(_YellowBar.transform.localScale.x, _ValorXNormalizadoYellow, Time.deltaTime * 2), _YellowBar.transform.localScale.y, _YellowBar.transform.localScale.z);
        _GreyBar.transform.localScale = new Vector3(Mathf.Lerp(_GreyBar.transform.localScale.x, _ValorXNormalizadoGrey, Time.deltaTime * 2), _GreyBar.transform.localScale.y, _GreyBar.transform.localScale.z);
	}

    public void SetearValorXActual(float _val)
    {
        // Clamps to [_minLevel, _maxLevel] and then maps linearly: with 0 and 10, a value of 4
        // gives 0.4 and 12 gives 1; _maxLevel must be greater than _minLevel.
        if (_val < _minLevel)
        {
            _val = _minLevel;
        }
        else if (_val > _maxLevel)
        {
            _val = _maxLevel;
        }
        _ValorXNormalizadoYellow = (_val - _minLevel) / (_maxLevel - _minLevel);
    }

    public void SetearValorXUpdate(float _val)
    {
        // Same clamp and mapping as SetearValorXActual, but it sets the grey bar's target.
        if (_val < _minLevel)
        {
            _val = _minLevel;
        }
        else if (_val > _maxLevel)
        {
            _val = _maxLevel;
        }
        _ValorXNormalizadoGrey = (_val - _minLevel) / (_maxLevel - _minLevel);
    }
}
