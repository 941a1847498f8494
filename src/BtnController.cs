/*
 * Swaps the sprite on the first SpriteRenderer found under _btnOn: slot 0 when enabled, slot 1
 * when disabled, or no sprite when the array holds only one entry.
 */
using UnityEngine;

public class BtnController : MonoBehaviour {

	[SerializeField]
	private GameObject _btnOn;
	
	[SerializeField]
	private Sprite[] Img_OnOff;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void changeSprite(bool pEnabled){
		
		if(pEnabled){
			_btnOn.GetComponentInChildren<SpriteRenderer>().sprite = Img_OnOff[0];
		}
		else{
			
			if(Img_OnOff.Length>1){
				_btnOn.GetComponentInChildren<SpriteRenderer>().sprite = Img_OnOff[1];
			}
			else{
				_btnOn.GetComponentInChildren<SpriteRenderer>().sprite = null;
			}
		}
		
	}
}
