/*
 * Keeps this object 400 ahead of the camera at the camera's x. Its height is a Road-tagged
 * object's y, plus 244 times a random step from -1 to 2, minus 12; with step 2 that is road y +
 * 476. FixedUpdate reapplies this position, so a setPosy shift lasts only until the next fixed
 * step. Update applies the position once after Start or restartFirstTime.
 */
using UnityEngine;

public class PictureController : MonoBehaviour 
{
  	Transform _MainCamara;
  	Transform _RoadPosition;
  	int _imagen;
	private bool _firstTime = true;
	// Use this for initialization
	void Start () 
  	{
		_MainCamara = GameObject.Find("Main Camera").transform;

        this.transform.localScale += new Vector3(20.1f, 20.1f, 0);
        this.init();
    }
    public void init()
    {
        _imagen = Random.Range(-1, 3);
    }
  	void FixedUpdate () 
  	{
        if (_RoadPosition == null)
        {
            _RoadPosition = GameObject.FindWithTag("Road").transform;
        } 
		transform.position = new Vector3(_MainCamara.transform.position.x, _RoadPosition.transform.position.y + (244 * _imagen)  - 12, _MainCamara.transform.position.z + 400);
    }
    void Update()
    {
        if (this._firstTime)
        {
            this._firstTime = false;
            if (_RoadPosition == null)
            {
                _RoadPosition = GameObject.FindWithTag("Road").transform;
            } 
		    transform.position = new Vector3(_MainCamara.transform.position.x, _RoadPosition.transform.position.y + (244 * _imagen)  - 12, _MainCamara.transform.position.z + 400);
        }
    }
    
    public void setPosy(float val)
    {
        this.transform.position+= new Vector3(0,val*1.6f,0);
    }
    public void restartFirstTime()
    {
        this._firstTime=true;
    }
}
