/*
 * Pops a notice in by growing it from zero scale, holds it for a delay, fades every child sprite
 * and mesh renderer out, then deactivates itself. OnEnable resets scale, timer, flags and alpha,
 * so each re-activation replays the whole sequence. When a text mesh is assigned, it also writes
 * the checkpoint bonus as a percentage.
 */
using UnityEngine;

public class CheckPointNotice : MonoBehaviour {

	[SerializeField] private TextMesh _textMultiplicator;
	
	[SerializeField] private float scale = 1f;
	[SerializeField] private float velocityIn = 1f;
	[SerializeField] private float timeDelay = 1f;
	[SerializeField] private float velocityOut = 1f;
	
	private bool animar;
	private bool vuelve;
	private float timerCount;
	
	// Use this for initialization
	void Start () {
		transform.localScale = Vector3.zero;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(animar){
			// The notice grows uniformly until its x scale passes scale, e.g. about half a second
			// at velocityIn 2 and scale 1. After that the timer counts up to timeDelay, and only
			// then does the fade start.
			if(transform.localScale.x <= scale){
				transform.localScale += new Vector3(Time.deltaTime * velocityIn, Time.deltaTime * velocityIn, Time.deltaTime * velocityIn);
			}else if(timerCount <= timeDelay){
				timerCount += Time.deltaTime;
			}else{
				foreach(SpriteRenderer item in GetComponentsInChildren<SpriteRenderer>()){
					item.color = new Color(item.color.r, item.color.g, item.color.b, item.color.a - Time.deltaTime * velocityOut);
					// Any single renderer reaching near-zero alpha ends the notice, even if other
					// renderers are still visible.
					if(item.color.a <= 0.01f){
						vuelve = true;
					}
				}
				foreach(MeshRenderer item in GetComponentsInChildren<MeshRenderer>()){
					item.material.color = new Color(item.material.color.r, item.material.color.g, item.material.color.b, item.material.color.a - Time.deltaTime * velocityOut);
					if(item.material.color.a <= 0.01f){
						vuelve = true;
					}
				}
			}
			
			// Deactivating fires OnDisable, which stops the animation until the next enable.
			if(vuelve){
				gameObject.SetActive(false);
			}
		}
		
	}
	
	void OnEnable(){
		if(_textMultiplicator != null){
			// Turns the multiplier into a bonus percent, e.g. 1.5 gives 1.5*100-100 = "+50%". This
			// needs an object named "Game" with a Game component.
			_textMultiplicator.text = "+"+(GameObject.Find("Game").GetComponent<Game>().CheckpointInitialMultiplicator * 100 - 100).ToString()+"%";
		}
		animar = true;
		vuelve = false;
		transform.localScale = Vector3.zero;
		timerCount = 0;
		foreach(SpriteRenderer item in GetComponentsInChildren<SpriteRenderer>()){
			// Full alpha is restored because the previous run faded every renderer down.
			item.color = new Color(item.color.r, item.color.g, item.color.b, 1);
		}
		foreach(MeshRenderer item in GetComponentsInChildren<MeshRenderer>()){
			item.material.color = new Color(item.material.color.r, item.material.color.g, item.material.color.b, 1);
		}
	}
	
	void OnDisable(){
		animar = false;
	}
}
