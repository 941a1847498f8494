/*
 * Pulses a sprite material's alpha down to 0 and back up to 1, taking about one second each way.
 */
using UnityEngine;

public class RemoveAdsBlink : MonoBehaviour {

    [SerializeField]
    private SpriteRenderer _sprite;

    private bool _fadingOut;

	// Use this for initialization
	void Start () {

        _fadingOut = true;
	}
	
	// Update is called once per frame
	void Update () {

        Color c = _sprite.material.color;

        if (_fadingOut)
        {
            c.a -= Time.deltaTime;
            _sprite.material.color = c;
            // The direction flips only once alpha has passed the bound, so it overshoots by up to
            // one frame's step.
            if (c.a < 0)
                _fadingOut = false;
        }
        else
        {
            c.a += Time.deltaTime;
            _sprite.material.color = c;
            if (c.a > 1)
                _fadingOut = true;
        }
	
	}
}
