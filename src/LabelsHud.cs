/*
 * Copies game values into HUD text meshes and bars every LateUpdate: score, speed, health, nitro
 * and timer, plus either the gap to the AI car or the distance to the next checkpoint, depending
 * on mode. Opposite-lane distance, high speed time and overtakes are cached, so their labels and
 * flash bars update only when the value changes. It shows the high score notice once per run and
 * exposes methods for other code to show the checkpoint and time-up notices.
 */
using UnityEngine;

public class LabelsHud : MonoBehaviour {


	[SerializeField]
	private LevelBarNitro LabelNitro;
	
	[SerializeField]
	private TextMesh LabelSpeed;
	[SerializeField]
	private TextMesh LabelScore;
	[SerializeField]
	private TextMesh LabelOverTakes;
	[SerializeField]
	private TextMesh LabelDistance;
	[SerializeField]
	private TextMesh LabelOppositeDistance;
	[SerializeField]
	private TextMesh LabelHighSpeedTime;
	[SerializeField]
	private LevelBarHealth levelHealth;
	[SerializeField]
	private TextMesh LabelTimer;
	
	[SerializeField]
	private TextMesh TituloLabelTimer;
	
	[SerializeField]
	private TextMesh UnidadLabelTimer;

	
	[SerializeField]
	private TextMesh valorCheckpoint;

	
	[SerializeField]
	private TextMesh LabelDistancia;
	
	[SerializeField]
	private DistanceBar distanceBar;
	
	private Game _game;
	
	[SerializeField]
	private ShowBar HighSpeedTimeBar;
	[SerializeField]
	private ShowBar OppositeDistanceBar;
	[SerializeField]
	private ShowBar OverTakesBar;
	
	
	[SerializeField]
	private GameObject checkPointNotice;
	[SerializeField]
	private GameObject HighScoreNotice;
	[SerializeField]
	private GameObject timeupNoticePRFB;
	[SerializeField]
	private Transform timeupNoticePivot;
	GameObject instanceTimeUp;

	[SerializeField]
	private GameObject CheckPointValBar;
	
	
	private eGameMode _gameMode;
	
	/// <summary>
	/// These hold the last values shown; because they start at 0, the first nonzero value from the
	/// game triggers a bar show.
	/// </summary>
	private float _highSpeedTime;
	private float _oppositeDistance;
	private int _overTakes;
	
	// Use this for initialization
	void Start () {
		_game = (Game)GameObject.Find("Game").GetComponent("Game");
		
        _gameMode = Configuration.Instance.getGameMode ();
		
		HighSpeedTimeBar.init ( true );
		OppositeDistanceBar.init ( false );
		OverTakesBar.init ( true );

		if (_gameMode == eGameMode.Race || _gameMode == eGameMode.RaceT)
		{
			// Race modes hide the whole timer group through its parent.
			LabelTimer.transform.parent.gameObject.SetActive (false);
			
		}
		
		if (_gameMode != eGameMode.TwoWay)
		{
			OppositeDistanceBar.gameObject.SetActive (false);
		}
		// The bar is looked up by object name, replacing whatever was assigned in the inspector.
		distanceBar = GameObject.Find("DistanceToCheckBar").GetComponent<DistanceBar>();
		// The full bar width stands for 2000 units of remaining distance.
		distanceBar.setMaxDistance(2000);

		
		
		_highSpeedTime = 0;
		_oppositeDistance = 0;
		_overTakes = 0;

		
		if(_game.CheckpointInitialMultiplicator>1){
			CheckPointValBar.SetActive(true);
		}
		else{
			CheckPointValBar.SetActive(false);
		}
	}
	
	void LateUpdate () {
		
		// The multiplier is rechecked every frame, so the bar follows it during play.
		if(_game.CheckpointInitialMultiplicator>1){
			CheckPointValBar.SetActive(true);
		}
		else{
			CheckPointValBar.SetActive(false);
		}
		
		LabelScore.text = _game.getScore().ToString("n0");
		
		// Clearing showHiScore makes the notice fire once. A stored high score above 0 is
		// required, so a run with no saved score never shows it.
		if( _game.showHiScore && Configuration.Instance.getHighScore()>0 && _game.getScore()> Configuration.Instance.getHighScore() ){
			_game.showHiScore = false;
			HighScoreNotice.SetActive(true);
		}

		if(_gameMode == eGameMode.Race || _gameMode == eGameMode.RaceT)
		{
			// Distances are divided by 1000 and shown with one decimal, e.g. 2500 gives "2.5".
			LabelDistance.text = (_game.getRaceDistance()/1000).ToString("n1");
			
			// Branches on the gap to the AI car: 200 or more shows a fixed "+200", 100 to 200
			// shows the value, and 0 to 100 or -8 to 0 hides the label. Below -8 it shows the
			// negative value, placed at the AI car's x at y -9.
			if (_game.getIACarDistance()>=200)
			{
				LabelDistancia.gameObject.SetActive(true);
				LabelDistancia.text = "+200";
				LabelDistancia.transform.localPosition = new Vector3 (0, -0.4f, 0);
			}
			else if(_game.getIACarDistance()>=100)
			{
				LabelDistancia.gameObject.SetActive(true);
				LabelDistancia.text = _game.getIACarDistance().ToString("n1");
				LabelDistancia.transform.localPosition = new Vector3 (0, -0.4f, 0);
			}
			else if (_game.getIACarDistance()>=0)		
			{
				LabelDistancia.gameObject.SetActive(false);
			}
			else if (_game.getIACarDistance()>=-8)		
			{
				LabelDistancia.gameObject.SetActive(false);
			}
			else
			{
				LabelDistancia.gameObject.SetActive(true);
				LabelDistancia.text = _game.getIACarDistance().ToString("n1");
				LabelDistancia.transform.localPosition = new Vector3 (_game.getIACarPositionX(), -9, 0);
			}
		}
		else
		{
			LabelDistance.text = (_game.getDistance()/1000).ToString("n1");
			
			
			// The label and bar update only while the checkpoint is ahead, and keep their last
			// values once it is passed. Example: checkpoint 3000 and distance 1800 show "1.2" and
			// pass 1200 to the bar.
			if ((_game.getCheckPointDistance()-_game.getDistance())/1000 >= 0)
			{
				LabelDistancia.text = ((_game.getCheckPointDistance()-_game.getDistance())/1000).ToString("n1");
				distanceBar.setDistanceNow(_game.getCheckPointDistance()-_game.getDistance());
			}
			valorCheckpoint.text = "+" + (_game.CheckpointInitialMultiplicator*100 - 100).ToString()+"%";

		}
		
		if(_oppositeDistance != _game.getOppositeDistance())
		{
			_oppositeDistance = _game.getOppositeDistance();
			LabelOppositeDistance.text = (_oppositeDistance/1000).ToString("n1");
			showBarOppositeDistance();
		}
		if(_highSpeedTime != _game.getLastHighSpeedTime())
		{
			_highSpeedTime = _game.getLastHighSpeedTime();
			LabelHighSpeedTime.text = _highSpeedTime.ToString("n1");
			showBarHighSpeedTime();
		}
		
		if(_overTakes != _game.getOverTakes())
		{
			_overTakes = _game.getOverTakes();
			LabelOverTakes.text = _overTakes.ToString();
			showBarOvertakes();
		}
		
		CarController car = _game.getPlayerCar() ? _game.getPlayerCar().gameObject.GetComponent<CarController>() : null;
		if(car && car.speedometer != null)
			LabelSpeed.text = car.speedometer.KPH.ToString("n0");
		
		// Health and nitro are read as 0 to 100 and divided down to the 0 to 1 range that the bars
		// clamp to.
		levelHealth.health = _game.getHealth()/100;
		
		
		// The timer turns red at 10 seconds or less and yellow at 20 or less. Above 20 the colour
		// is not reset, so it keeps the last colour set.
		if(_game.getTimer()<=10.0f)
		{
			LabelTimer.color = Color.red;
			TituloLabelTimer.color = Color.red;
			UnidadLabelTimer.color = Color.red;
		}
		else if(_game.getTimer()<=20.0f)
		{
			LabelTimer.color = Color.yellow;
			TituloLabelTimer.color = Color.yellow;
			UnidadLabelTimer.color = Color.yellow;
		}
		LabelTimer.text = _game.getTimer().ToString("n1");
		LabelNitro.level = _game.getNitro()/100;
        
	}
	
	public void showBarHighSpeedTime()
	{
		HighSpeedTimeBar.show();
	}
	
	public void showBarOvertakes()
	{
		OverTakesBar.show();
	}
	
	public void showBarOppositeDistance()
	{
		OppositeDistanceBar.show();
	}
	
	public void enableCheckPointNotice(){
		// Activating the notice fires its OnEnable, which restarts its animation.
		checkPointNotice.SetActive(true);
	}
	
	public void showTimeup(){
		instanceTimeUp = Instantiate(timeupNoticePRFB) as GameObject;
		// The notice is parented to the pivot and its local transform is zeroed, so it appears
		// exactly at the pivot.
		instanceTimeUp.transform.parent = timeupNoticePivot;
		instanceTimeUp.transform.localPosition = Vector3.zero;
		instanceTimeUp.transform.localRotation = Quaternion.identity;
	}

}
