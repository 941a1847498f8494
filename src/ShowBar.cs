/*
 * Slides a bar in from off screen when asked, holds it there for 2.5 seconds, then slides it back.
 * init must run first: it records the current position as the shown spot and moves the bar
 * sideways off screen.
 */
using UnityEngine;

public class ShowBar : MonoBehaviour {

    private const float cMaxShowTime = 2.5f;
	private const float cSlideTime = 1f;
	
	private float _time;
	private Vector3 _showPos;
	private Vector3 _hidePos;
	private bool _show;
	
	public void Start()
	{
	}
	
	public void init(bool pLeft)
	{
		_show = false;
		_showPos = transform.position;
		_hidePos = transform.position;
				
		Debug.Log("_showPos.x START: " + _showPos.x);
		Debug.Log("_hidePos.x: START" + _hidePos.x);
		
		// Left bars hide 2.3 units to the left and others 2 units to the right, scaled by the
		// configured X factor.
		if (pLeft)
			_hidePos.x -= 2.3f*Configuration.Instance.getScaleXFactor();
		else
			_hidePos.x += 2f*Configuration.Instance.getScaleXFactor();
		
        transform.position = _hidePos;
	}
	
	public void show()
	{
		_show = true;
	}
		
	void Update () 
	{
		// The timer runs only while x exactly equals the shown x, which MoveTowards reaches
		// exactly, so the hold starts on arrival.
		if (this.gameObject.transform.position.x == _showPos.x)
			_time += Time.deltaTime;
		
		if (_time > cMaxShowTime)
		{
			_time = 0;
			_show = false;
		}
		
		// The bar moves at 3 units per second toward the shown or hidden x.
		if (_show)
            transform.position = Vector3.MoveTowards(this.gameObject.transform.position, new Vector3(_showPos.x, this.gameObject.transform.position.y), Time.deltaTime*3);
		else
            transform.position = Vector3.MoveTowards(this.gameObject.transform.position, new Vector3(_hidePos.x, this.gameObject.transform.position.y), Time.deltaTime*3);
		
		Debug.Log ("_showPos.x : " + _showPos.x);
		Debug.Log("_hidePos.x: " + _hidePos.x);
	}
}
