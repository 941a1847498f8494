/*
 * Draws a progress bar toward the next checkpoint from the total and remaining distances pushed in
 * by other code. Each frame it recomputes the bar's x scale and keeps a marker at the bar's right
 * edge. In Race and RaceT modes both the bar and the marker are hidden.
 */
using UnityEngine;

public class DistanceBar : MonoBehaviour {
	
	[SerializeField]
	private GameObject bodyBar;
	[SerializeField]
	private GameObject motoIndicator;
	[SerializeField]
	private TextMesh distanceText;

	[SerializeField]
	private float maxScaleBodyBar;
	

	
	private SpriteRenderer imgBodyBar;
	private SpriteRenderer imgMotoIndicator;
	
	
	private float Maxdistance = 1;
	private float distanceNowToCheckpoint;
	
	
	private eGameMode _gameMode;
	
	// Use this for initialization
	void Start () {
		imgBodyBar = bodyBar.GetComponent<SpriteRenderer>();
		imgMotoIndicator = motoIndicator.GetComponent<SpriteRenderer>();
		
		bodyBar.transform.localScale = new Vector3(0.001f, bodyBar.transform.localScale.y, bodyBar.transform.localScale.z);
		// bounds.size.x is the sprite's world width, so this places the marker at the bar's right
		// end.
		motoIndicator.transform.position = new Vector3(bodyBar.transform.position.x + imgBodyBar.bounds.size.x, motoIndicator.transform.position.y, motoIndicator.transform.position.z);
		
		_gameMode = Configuration.Instance.getGameMode();
		
		if (_gameMode == eGameMode.Race || _gameMode == eGameMode.RaceT)
		{
			bodyBar.SetActive (false);
			motoIndicator.SetActive (false);
		}
	}
	
	// Update is called once per frame
	void Update () {
		bodyBar.transform.localScale = new Vector3(recalculateScale(), bodyBar.transform.localScale.y, bodyBar.transform.localScale.z);
		motoIndicator.transform.position = new Vector3(bodyBar.transform.position.x + imgBodyBar.bounds.size.x, motoIndicator.transform.position.y, motoIndicator.transform.position.z);
	}
	
	public void setMaxDistance(float val){
		Maxdistance = val;
	}
	
	public void setDistanceNow(float val){
		// 50 is subtracted from the remaining distance before it is used, e.g. 550 is stored as
		// 500.
		distanceNowToCheckpoint = val - 50;
	}
	
	private float recalculateScale(){
		float val = 0;
		
		// The result is the covered fraction of the bar: with Maxdistance 2000 and 500 remaining,
		// scale is 0.75 of maxScaleBodyBar. It is not clamped, so remaining above the maximum
		// gives a negative scale. Maxdistance stays 1 until setMaxDistance is called.
		val = maxScaleBodyBar * (1- distanceNowToCheckpoint/ Maxdistance);
		
		return val;
	}
	
}
