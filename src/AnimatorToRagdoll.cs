/*
 * Drives a rider's body first through an Animator and then as a physics ragdoll. Start makes every
 * child rigidbody except the head kinematic, then repeatedly scans for the nearest object with a
 * tag that depends on whether a "Game" object exists. Update eases the _POV transform toward that
 * target, and OnAnimatorIK turns the head to look at it. On a crash,
 * SetChildRigidBodiesKinimatic(false) and FuerzaALaEspina hand the body to physics, and the latter
 * disables the Animator and pushes the spine. setSitDown picks the riding pose, and
 * IsAnimationFinsh later checks that pose's state name.
 */
using UnityEngine;

public class AnimatorToRagdoll : MonoBehaviour {
	private Transform target;
	private Transform targetPoint;
	/// <summary>
	/// Acts only as a switch: Start sets it to 0 in the podium and 10 in game, and
	/// GetNearestTaggedObject only compares it with 0.
	/// </summary>
	private float DistanciaPOV;

	[SerializeField]
	private string searchTag;
	[SerializeField]
	private float scanFrequency;
	[SerializeField]
	private GameObject _POV;
	[SerializeField]
	private float _velMirada;
	/// <summary>
	/// Gathered in Awake, so Start can make them kinematic before the first frame.
	/// </summary>
	private Rigidbody[] childRigidBodies;
	private Collider[] childColliders;

	[SerializeField]
	private ePlayerConductorType _conductorType;
	[SerializeField]
	private Animator _animador;
	[SerializeField]
	private GameObject _waist;
	[SerializeField]
	private AudioClip[] _screamSounds;
	private string _nameAnimation;
	private GameObject _hip;
	/// <summary>
	/// Chooses a layer-0 state by bike type, using the "InGame" variant when a "Game" object is in
	/// the scene. MotoHarley plays the Vespa states, MotoHalloween2 reuses the Brough ones, and
	/// unlisted types fall back to "idle_001". The chosen name is stored for IsAnimationFinsh.
	/// </summary>
	public void setSitDown(ePlayerCarType car){

		switch(car){
		case ePlayerCarType.MotoBrough:
			if(GameObject.Find("Game")){
				_animador.Play("InGame Brough",0);
				_nameAnimation = "InGame Brough";
			}else{
				_animador.Play("Brough",0);
				_nameAnimation = "Brough";
			}
			break;
		case ePlayerCarType.MotoChopper:
			if(GameObject.Find("Game")){
				_animador.Play("InGame Chopper",0);
				_nameAnimation = "InGame Chopper";
			}else{
				_animador.Play("Chopper",0);
				_nameAnimation = "Chopper";	
			}
			break;
		case ePlayerCarType.MotoDucati:
			if(GameObject.Find("Game")){
				_animador.Play("InGame Ducati 1200",0);
				_nameAnimation = "InGame Ducati 1200";
			}else{
				_animador.Play("Ducati 1200",0);
				_nameAnimation = "Ducati 1200";
			}
			break;
		case ePlayerCarType.MotoDucati1199:
			if(GameObject.Find("Game")){
				_animador.Play("InGame Ducati 1199",0);
				_nameAnimation = "InGame Ducati 1199";
			}else{
				_animador.Play("Ducati 1199",0);
				_nameAnimation = "Ducati 1199";
			}
			break;
		case ePlayerCarType.MotoDucati900:
			if(GameObject.Find("Game")){
				_animador.Play("InGame Ducati 900",0);
				_nameAnimation = "InGame Ducati 900";
			}else{
				_animador.Play("Ducati 900",0);
				_nameAnimation = "Ducati 900";
			}
			break;
		case ePlayerCarType.MotoLotus:
			if(GameObject.Find("Game")){
				_animador.Play("InGame Lotus",0);
				_nameAnimation = "InGame Lotus";
			}else{
				_animador.Play("Lotus",0);
				_nameAnimation ="Lotus";
			}
			break;
		case ePlayerCarType.MotoHarley:
			if(GameObject.Find("Game")){
				_animador.Play("InGame Vespa",0);
				_nameAnimation ="InGame Vespa";
			}else{
				_animador.Play("Vespa",0);
				_nameAnimation ="Vespa";
			}
			break;
		case ePlayerCarType.MotoHalloween2:
			if(GameObject.Find("Game")){
				_animador.Play("InGame Brough",0);
				_nameAnimation = "InGame Brough";
			}else{
				_animador.Play("Brough",0);
				_nameAnimation = "Brough";
			}
			break;
		default:
			_animador.Play("idle_001",0);
			_nameAnimation ="idle_001";
			break;
		}
	}
	/// <summary>
	/// Returns true only while layer 0's current state has the name that setSitDown last played.
	/// </summary>
	public bool IsAnimationFinsh(){
		if(_animador.GetCurrentAnimatorStateInfo(0).IsName(_nameAnimation)){
			return true;
		}
		return false;
	}
	private void Awake(){
		childRigidBodies = GetComponentsInChildren<Rigidbody>();
		childColliders = GetComponentsInChildren<Collider>();

	}

	private void Start(){
		SetChildRigidBodiesKinimatic (true);
		_animador.enabled = true;
		_hip = GameObject.Find("hip");
		targetPoint = _POV.transform;
		InvokeRepeating( "ScanForTarget",0,scanFrequency);

		GameObject game = GameObject.Find("Game");
		// With no "Game" object the podium scene is assumed: the head follows the main camera, and
		// a DistanciaPOV of 0 makes GetNearestTaggedObject skip its forward filter. In game it
		// tracks IACar objects ahead.
		if(game == null){
			//Podio
			searchTag = "MainCamera";
			DistanciaPOV = 0f;
		}else{
			//Juego
			searchTag = "IACar";
			DistanciaPOV = 10.0f;
		}

	}

	public void setAnimationTurn(float _val){
		_animador.SetFloat("Turn",_val);
	}

	private void Update() {
		if (target != null){
			// Moves the look point by a fraction Time.deltaTime*_velMirada of the remaining gap
			// each frame. With _velMirada 5 at 60 fps that is about 8%, so the head turns smoothly
			// instead of snapping when the target changes.
			targetPoint.transform.position = Vector3.Lerp(targetPoint.transform.position,target.transform.position,Time.deltaTime*_velMirada);
		}
	}

	// Look-at IK only takes effect when it is set from the animator's IK pass.
	private void OnAnimatorIK(int layerIndex) {
		if (target != null){
			_animador.SetLookAtPosition(targetPoint.transform.position);
			_animador.SetLookAtWeight(_importancia);
		}
	}

	/// <summary>
	/// Look-at weight used on each IK pass; 1 turns the head fully toward the point.
	/// </summary>
	[SerializeField] private float _importancia = 1f;
	private float _posYMin = 0.2f;
	public void setPosYmin(float val){
		_posYMin = val;
	}

	/// <summary>
	/// With false, the body is first detached from its parent so the ragdoll moves in world space.
	/// The rigidbody named "head" is non-kinematic either way.
	/// </summary>
	public void SetChildRigidBodiesKinimatic( bool isKinematic){
        
        if (!isKinematic) {
		    transform.parent = null;
        }
		if( childRigidBodies != null ){
			foreach(Rigidbody childRigidbody in childRigidBodies){
				if (childRigidbody.gameObject.name != "head") {
					childRigidbody.isKinematic = isKinematic;
				} else {
					childRigidbody.isKinematic = false;

				}
			}
		}
	}
	
	public void SetChildCollider( bool val){
		foreach(Collider child in childColliders){
			child.enabled = val;
		}
	}

	[SerializeField]private GameObject _Spine;
	public void FuerzaALaEspina(Vector3 _vel){
		// With the Animator off it no longer overwrites the bone poses, so the force can move the
		// body.
		_animador.enabled = false;
		_vel.Normalize();
		// Keeps the hit's sideways x, takes a random upward part of 0.12 to 0.7, forces z
		// positive, then scales by 15000 to 20000. A hit along (0,0,-3) normalizes to (0,0,-1) and
		// gives roughly (0, 0.4, 1) times 17500.
		Vector3 randomForce = new Vector3(_vel.x,Random.Range(0.12f,0.7f),Mathf.Abs(_vel.z)) * Random.Range(15000f,20000f);
		_Spine.rigidbody.AddForce(randomForce);
		_Spine.rigidbody.AddTorque(Vector3.left * 100);
		YaChoco = true;
	}

	public ePlayerConductorType getConductorType()
	{
		return _conductorType;
	}
	private bool YaChoco = false;
	public void ScanForTarget () 
	{
		target = GetNearestTaggedObject();
	}
	
	/// <summary>
	/// Returns the tagged object with the smallest squared distance, or null when none qualifies.
	/// The &lt;= test lets a later object win a tie.
	/// </summary>
	public Transform GetNearestTaggedObject () {
		// Calculate squared distance to detect the nearest to this transform
		float sqrClosest = Mathf.Infinity;
		GameObject[] taggedObjects = GameObject.FindGameObjectsWithTag (searchTag);
		Transform anObject = null;
		foreach(GameObject taggedObject in taggedObjects){
			Vector3 targetPosition = taggedObject.transform.position;
			
			if(DistanciaPOV == 0)
			{
				float sqrDist = (targetPosition - transform.position).sqrMagnitude;
				if( sqrDist <= sqrClosest){
					anObject = taggedObject.transform;
					sqrClosest = sqrDist;
				}
			}
			else
			{
				// In game mode only objects with a larger z than this body are considered.
				if(transform.position.z < targetPosition.z)
				{
					float sqrDist = (targetPosition - transform.position).sqrMagnitude;
					if( sqrDist <= sqrClosest){
						anObject = taggedObject.transform;
						sqrClosest = sqrDist;
					}
				}
			}
		}
		return anObject;
	}

	public void playScreamSound(){
		// The int overload of Random.Range excludes its upper bound, so every clip index can be
		// drawn; the array needs at least one clip.
		int sound = Random.Range (0,_screamSounds.Length);
		audio.PlayOneShot(_screamSounds[sound]);
	}
}
