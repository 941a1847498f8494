/*
 * Draws a level bar as three images scaled along x for current, next and maximum level, each
 * mapped into this bar's own min-to-max range; the name label is set once at start.
 */
using UnityEngine;

public class LevelBar : MonoBehaviour 
{

    [SerializeField]
    private string _nombre;
    [SerializeField]
    private float _minLevel;
    [SerializeField]
    private float _maxLevel;

    [SerializeField]
    private Transform _imgLevel;
    [SerializeField]
    private Transform _imgNextLevel;
    [SerializeField]
    private Transform _imgMaxLevel;

    [SerializeField]
    private TextMesh _labelNombre;

	void Start () 
    {
        _labelNombre.text = _nombre;
	}
	
	void Update () 
    {
	
	}

    public void setLevel(float pCarLevel, float pMaxCarLevel, float pNextLevel)
    {
        Vector3 v = new Vector3();
        // Maps the level to a fraction of the range: with min 0, max 10 and level 4, the x scale
        // is 0.4. Levels outside the range scale beyond 0..1.
        v.x = (pCarLevel - _minLevel) / (_maxLevel - _minLevel);
        v.y = 1f;
        v.z = 1f;
        _imgLevel.localScale = v;

        v.x = (pNextLevel - _minLevel) / (_maxLevel - _minLevel);
        _imgNextLevel.localScale = v;
        v.x = (pMaxCarLevel - _minLevel) / (_maxLevel - _minLevel);
        _imgMaxLevel.localScale = v;
    
    }

}
