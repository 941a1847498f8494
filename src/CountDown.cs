/*
 * Shows one of four countdown graphics (3, 2, 1 or go) for the step index passed to setCount, and
 * plays the matching countdown sound. Each call first hides all four graphics.
 */
using UnityEngine;

public class CountDown : MonoBehaviour {
	
	[SerializeField]
	private GameObject _count_1;
	[SerializeField]
	private GameObject _count_2;
	[SerializeField]
	private GameObject _count_3;
	[SerializeField]
	private GameObject _count_go;
	
	private SoundController soundController;
	
	// Use this for initialization
	void Start () {
		init();	
	}
	
	void init(){
		_count_1.SetActive(false);
		_count_2.SetActive(false);
		_count_3.SetActive(false);
		_count_go.SetActive(false);
		
		// init runs again on every setCount call, so the sound controller is looked up by name
		// each time.
		soundController = GameObject.Find("SoundController").GetComponent<SoundController>();
	}
		
	// Update is called once per frame
	void Update () {
	
	}
	
	public void setCount(int pCount){
		init();
		
		// Index 0 shows the 3 graphic with sound 1, on up to index 3 showing go with sound 4. Any
		// other value leaves all four hidden and plays nothing.
		switch(pCount){
		
			case 0:
				_count_3.SetActive(true);
				soundController.playContDown(1);
				break;
			case 1:
				_count_2.SetActive(true);
				soundController.playContDown(2);
				break;
			case 2:
				_count_1.SetActive(true);
				soundController.playContDown(3);
				break;
			case 3:
				_count_go.SetActive(true);
				soundController.playContDown(4);
				break;
		}
		
	}
	
	
}
