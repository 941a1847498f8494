/*
 * Keeps the Animator off for a random 0 to 3.5 seconds per instance so the animations start out of
 * step, then mirrors the object on X in 6 of 11 cases.
 */
using UnityEngine;

public class JirafaController : MonoBehaviour {
	[SerializeField]
	Animator animator;

	float _randStartAnim;
	private float timerControler;
	// Use this for initialization
	void Start () {
		animator.enabled = false;
		_randStartAnim = Random.Range(0f,3.5f);
	}
	
	// Update is called once per frame
	void Update () {
		timerControler += Time.deltaTime;
		if (timerControler >= _randStartAnim && !animator.enabled) {
			animator.enabled = true;
			if(Random.Range(0, 11) <= 5)
			{	
				transform.localScale= new Vector3(-1.0f, 1.0f, 1.0f) ;
			}
		}

	}
}
