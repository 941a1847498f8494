/*
 * Keeps a shadow sprite under its parent object every frame, laid flat on the ground, turned only
 * with the parent's heading, and fading as the parent rises.
 */
using UnityEngine;

public class CarShadowController : MonoBehaviour 
{
	//Attributes
	[SerializeField] private SpriteRenderer _Sprite;

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		transform.position = new Vector3 (transform.parent.position.x, 0.01f, transform.parent.position.z);
		transform.rotation = Quaternion.Euler (0, transform.parent.rotation.eulerAngles.y, 0);
		// The parent's height is clamped to 0..1 and the shadow's alpha becomes 1 minus that
		// height, so at height 0.25 the alpha is 0.75, and at 1 or above the shadow is invisible.
		float _tamano = 1;

		if (gameObject.transform.parent.transform.position.y >= 1) 
		{
			_tamano = 1;
		}
		else if (gameObject.transform.parent.transform.position.y <= 0)
		{
			_tamano = 0;
		}
		else 
		{
			_tamano = gameObject.transform.parent.transform.position.y;
		}

		Color _color = new Color(_Sprite.renderer.material.color.r, _Sprite.renderer.material.color.g, _Sprite.renderer.material.color.b, 
		                    Mathf.Abs(1 - _tamano));
		_Sprite.renderer.material.color = _color;
	}
}
