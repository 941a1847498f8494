using UnityEngine;

/// <summary>
/// Press and release effect of a menu button: pressing shrinks it, releasing restores it. Each
/// call returns how long its animation lasts, which the menus wait before acting.
/// </summary>
public class ButtonEffect : MonoBehaviour
{
	[SerializeField] float _animationTime = 0.1f;
	[SerializeField] float _pressedScale = 0.9f;

	Vector3 _normalScale;

	void Awake()
	{
		_normalScale = transform.localScale;
	}

	public float setAnimacionBoton(bool animate)
	{
		if (animate)
			transform.localScale = _normalScale * _pressedScale;
		return _animationTime;
	}

	public float setAnimacionBotonEnd(bool animate)
	{
		if (animate)
			transform.localScale = _normalScale;
		return _animationTime;
	}
}
