/*
 * Each frame shows or hides the snow, rain and sand effects according to three flags and, while an
 * effect is shown, moves it ahead of the player car. The car is found by the PlayerCar tag in
 * Start and searched for again from Update whenever an effect is on and no car is held.
 */
using UnityEngine;

public class WeatherController : MonoBehaviour {

	[Header("Snow Config")]
	[SerializeField]
	private bool _WithSnow;

	[SerializeField]
	private GameObject _Snow;

	[Header("Rain Config")]
	[SerializeField]
	private bool _WithRain;	

	[SerializeField]
	private GameObject _Rain;

	[Header("Sand Config")]
	[SerializeField]
	private bool _WithSand;
	
	[SerializeField]
	private GameObject _Sand;

	private GameObject _PlayerCar;

	void Start () {
		
		_PlayerCar = GameObject.FindGameObjectWithTag ("PlayerCar"); 
	}
	
	void Update () {
	
		if (_WithSnow)
		{
			_Snow.SetActive(true);
			if(_PlayerCar != null)
			{
				// The effect is placed ahead by the car's forward speed: a car at z 100 moving 20
				// along z puts the snow at z 135, at a fixed height of 5.
				_Snow.transform.position =  new Vector3(_PlayerCar.transform.position.x,5,_PlayerCar.transform.position.z + 15 +_PlayerCar.rigidbody.velocity.z);
			}
			else
			{
				_PlayerCar = GameObject.FindGameObjectWithTag ("PlayerCar"); 
			}
		}
		else
		{
			_Snow.SetActive(false);

		}

		if (_WithRain)
			{
				_Rain.SetActive(true);
				if(_PlayerCar != null)
				{
					_Rain.transform.position = new Vector3(_PlayerCar.transform.position.x,_PlayerCar.transform.position.y,_PlayerCar.transform.position.z +_PlayerCar.rigidbody.velocity.z);
				}
				else
				{
					_PlayerCar = GameObject.FindGameObjectWithTag ("PlayerCar"); 
				}

			}
		else
		{
			_Rain.SetActive(false);
			
		}

		if (_WithSand)
			{
				_Sand.SetActive(true);
				if(_PlayerCar != null)
				{
					// Sand follows only the car's z and stays pinned at x and y zero.
					_Sand.transform.position =  new Vector3(0,0,_PlayerCar.transform.position.z+10 + _PlayerCar.rigidbody.velocity.z);
				}
				else
				{
					_PlayerCar = GameObject.FindGameObjectWithTag ("PlayerCar"); 
				}

			}
		else
		{
			_Sand.SetActive(false);
			
			
		}
	}

	/// <summary>
	/// Each setter flips its flag rather than setting it, so two calls restore the previous state.
	/// </summary>
	public void setSnow()
	{
		_WithSnow = !_WithSnow;
	}

	public void setRain()
	{
		_WithRain = !_WithRain;
	}

	public void setSand()
	{
		_WithSand = !_WithSand;
	}
}
