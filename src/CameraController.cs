/*
 * Places a racing camera each frame using one of several serializable view presets, picked by an
 * index kept in Configuration. Update either holds a fixed view centred on the road or, for follow
 * views, pulls the camera back and widens the field of view while setAcelerate's value is 1,
 * narrows it at -1, and eases both back otherwise, keeping timers and offsets in fields between
 * frames. setPlayerCar must run before Update, since every branch reads the car transform.
 * setCameraInCollision switches Update to a chase that closes in on the car. changeCamera cycles
 * the presets and may parent the camera to the car.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {

	[System.Serializable]
	public class Camara{
		/// <summary>
		/// Height used by fixed and follow views; follow views drop below it by a fraction of
		/// maxPosY.
		/// </summary>
		public float Altura;
		/// <summary>
		/// Pitch in degrees around X, set again every frame before any roll is added.
		/// </summary>
		public float Inclinacion;
		/// <summary>
		/// How far the view trails the car on Z before the acceleration offset is added.
		/// </summary>
		public float DesplazamientoZ;
		/// <summary>
		/// False keeps the camera centred on the road at a fixed height; true follows the car's X
		/// and roll and applies the acceleration effects.
		/// </summary>
		public bool  PlayerPos;

		/// <summary>
		/// When set, changeCamera parents the camera to the object tagged PlayerCar and turns this
		/// component off.
		/// </summary>
		public bool _ParentCar;
		/// <summary>
		/// Rate per second at which maxPosY grows during the acceleration ramp.
		/// </summary>
		[SerializeField] [Header("Movimiento en Y Config")]
		public float _velocidadMovimientoY;

		/// <summary>
		/// Changes at runtime: it grows during the ramp and shrinks on the return, and lowers
		/// follow views.
		/// </summary>
		public float maxPosY;
		/// <summary>
		/// Set to maxPosY / _TimeMovZFin during the ramp, so coasting removes the drop in
		/// _TimeMovZFin seconds.
		/// </summary>
		public float _velocidadMovimientoYFin;

		[SerializeField] [Header("Acelereacion")]
	 	public float _TimeMovZIni=1;
		[SerializeField] 
		public float _velocidadMovimientoIni=3;
		[SerializeField]
		public float _TimeMovZFin=5;
		[SerializeField] [Header("Field of View System")]
		public float _FOVMinVal=5;
		[SerializeField]
		public float _FOVNormalVal=20;
		[SerializeField]
		public float _FOVMaxVal=45;
		[SerializeField] [Header("Freno")]
		public float _FTimeMovZIni=1;
		[SerializeField]
		public float _FvelocidadMovimientoIni=-3;
		[SerializeField]
		public float _FTimeMovZFin=5;
	}
	

	public Camara[] Camaras;
	private const float cColisiontime=0.1f;
	private Transform _playerCar;
	private float _coeficienteCollision;

	private bool _firstTime = true;
	
	/// <summary>
	/// Half the road width, the X that fixed views use.
	/// </summary>
	private float _posX;
	
	/// <summary>
	/// Index into Camaras, loaded from Configuration and saved back by changeCamera.
	/// </summary>
	private eCamara _camaraActual;
	private bool _cameraInNitro;
	[SerializeField]
	private float _tiempoLerp;
	[SerializeField]
	private float _TiempoInclinacion;
	[SerializeField]
	private float _tiempoLerpChoque;
	public bool _cameraInCollision;

	/// <summary>
	/// 1 accelerates, -1 brakes, and any other value coasts.
	/// </summary>
	private int _inputAcelerate=0;
	[SerializeField]
	private float _velocidadMovimientoFin;
	[SerializeField]
	public float _FvelocidadMovimientoFin;

	[SerializeField]
	private float maxPosZ;
	[SerializeField]
	private float _TimerPosZ;
	[SerializeField]
	private float _TimerPosVuelta;
	/// <summary>
	/// Set once the ramp has run its full length, and keeps the return branches running until
	/// _TimerPosVuelta passes _TimeMovZFin.
	/// </summary>
	private bool _TiempoIdaOk;

	[SerializeField]
	private float _FTimerPosVuelta;
	private bool _FTiempoIdaOk;
	[SerializeField][Header("Rotacion en X Config")]
	private float _maximaRotPermitidaX;
	[SerializeField]
	private float _velocidadRotacion;
	[SerializeField]
	private float Vibracion;
	private PrefabsList _PrefabsList;
	[SerializeField]
	private GameObject _VelocityEffect;
	private ParticleEmitter _VelocityEffectParticle;
	
	private bool _inTunnel;
	private float timercamera;


	/// <summary>
	/// Sets the same state that init sets again. A Game object and an object tagged PrefabsList
	/// must exist.
	/// </summary>
	void Start () {
		_cameraInNitro=false;
		_cameraInCollision=false;
		_camaraActual=Configuration.Instance.getCamara();

		_posX=GameObject.Find("Game").GetComponent<Game>().AnchoRoad*0.5f;
		transform.rotation=Quaternion.Euler(Camaras[(int)_camaraActual].Inclinacion,0,0);
		init();
	}

	/// <summary>
	/// Each call instantiates another velocity effect and points _VelocityEffect at it.
	/// </summary>
	public void init(){
		_PrefabsList=(PrefabsList)GameObject.FindWithTag("PrefabsList").GetComponent("PrefabsList");

		_cameraInNitro=false;
		_cameraInCollision=false;
		_camaraActual=Configuration.Instance.getCamara();
		
		_posX=GameObject.Find("Game").GetComponent<Game>().AnchoRoad*0.5f;
		transform.rotation=Quaternion.Euler(Camaras[(int)_camaraActual].Inclinacion,0,0);

		_VelocityEffect = (GameObject)Instantiate(_PrefabsList.getVelocityEffect(),transform.position,new Quaternion(0,0,0,0));
		// Only the last emitter found stays referenced in _VelocityEffectParticle; every emitter
		// still gets the same starting emission values. With no floor, the emission follows
		// maxEmission down to none.
		foreach(ParticleEmitter _particle in _VelocityEffect.GetComponentsInChildren<ParticleEmitter>()){
			_VelocityEffectParticle=_particle;
			_VelocityEffectParticle.minEmission=0;
			_VelocityEffectParticle.maxEmission=0.1f;
		}
	}

	public void Update () {


		if(!_cameraInCollision){
			float posZ;
			Vector3 posCam=Vector3.zero;
			Vector3 rotCam=Vector3.zero;
			// Resetting the rotation every frame stops the roll added by Rotate from building up.
			transform.rotation=Quaternion.Euler(Camaras[(int)_camaraActual].Inclinacion,0,0);

			posZ = _playerCar.position.z-Camaras[(int)_camaraActual].DesplazamientoZ;
			if(!Camaras[(int)_camaraActual].PlayerPos){

				posCam = new Vector3(_posX,Camaras[(int)_camaraActual].Altura,posZ);
			
				rotCam =new Vector3(0,0,0);

			}else{

				switch(_inputAcelerate){
				case 1:
					_TimerPosVuelta=0;
					// Keeps the speed effect 10 units ahead of the camera on world Z.
					_VelocityEffect.transform.position=gameObject.transform.position+new Vector3(0,0,10);
					if(_VelocityEffectParticle!=null)
					{
						_VelocityEffectParticle.maxEmission+=Time.deltaTime*10;
						_VelocityEffectParticle.maxEmission=Mathf.Clamp(_VelocityEffectParticle.maxEmission,0,500);
					}
					// Accelerating while the view is still narrowed from a brake first widens it
					// back, before a new ramp starts.
					if(gameObject.GetComponent<Camera>().fieldOfView>=Camaras[(int)_camaraActual]._FOVMinVal && gameObject.GetComponent<Camera>().fieldOfView<Camaras[(int)_camaraActual]._FOVNormalVal || _FTiempoIdaOk){
						maxPosZ+=Time.deltaTime*_FvelocidadMovimientoFin*Camaras[(int)_camaraActual]._velocidadMovimientoIni;
						_TimerPosZ=Mathf.Abs(maxPosZ/Camaras[(int)_camaraActual]._FvelocidadMovimientoIni);
						// The view widens back toward normal, with defaults (20-5)/5*3 = 9 degrees per
						// second.
						float desacelerado=((Camaras[(int)_camaraActual]._FOVNormalVal-Camaras[(int)_camaraActual]._FOVMinVal)/Camaras[(int)_camaraActual]._FTimeMovZFin)*Camaras[(int)_camaraActual]._velocidadMovimientoIni;
						gameObject.GetComponent<Camera>().fieldOfView=Mathf.Clamp(gameObject.GetComponent<Camera>().fieldOfView+Time.deltaTime*desacelerado,Camaras[(int)_camaraActual]._FOVMinVal,Camaras[(int)_camaraActual]._FOVNormalVal);
						
						_FTimerPosVuelta+=Time.deltaTime*Camaras[(int)_camaraActual]._FvelocidadMovimientoIni;
						if(_FTimerPosVuelta>Camaras[(int)_camaraActual]._FTimeMovZFin){
							_FTiempoIdaOk=false;
						}
					}else if(_TimerPosZ<=Camaras[(int)_camaraActual]._TimeMovZIni){
						_TimerPosZ+=Time.deltaTime;
						_TimerPosVuelta-=Time.deltaTime;
						maxPosZ+=Time.deltaTime*Camaras[(int)_camaraActual]._velocidadMovimientoIni;
						
						float acelerado=(Camaras[(int)_camaraActual]._FOVMaxVal-Camaras[(int)_camaraActual]._FOVNormalVal)/Camaras[(int)_camaraActual]._TimeMovZIni;
						gameObject.GetComponent<Camera>().fieldOfView=Mathf.Clamp(gameObject.GetComponent<Camera>().fieldOfView+Time.deltaTime*acelerado,Camaras[(int)_camaraActual]._FOVNormalVal,Camaras[(int)_camaraActual]._FOVMaxVal);
						
						// The return speed comes from the current offset, so coasting removes it
						// in _TimeMovZFin seconds: 3 units over 5 seconds gives 0.6 per second.
						_velocidadMovimientoFin=maxPosZ/Camaras[(int)_camaraActual]._TimeMovZFin;
						
						Camaras[(int)_camaraActual].maxPosY+=Time.deltaTime*Camaras[(int)_camaraActual]._velocidadMovimientoY;
						Camaras[(int)_camaraActual]._velocidadMovimientoYFin=Camaras[(int)_camaraActual].maxPosY/Camaras[(int)_camaraActual]._TimeMovZFin;
					}else{
						// Holding the input after the ramp keeps the offset and marks the ramp as
						// done for the return branches.
						_TiempoIdaOk=true;
						
					}
					
					// Only X is smoothed across frames. Y and Z start from fixed values each
					// frame, so the camera sits at Altura - t*maxPosY and posZ - t*maxPosZ, where
					// t = Time.fixedDeltaTime*_tiempoLerp. With t = 0.1 and maxPosZ = 3, it sits
					// 0.3 units further back.
					posCam = Vector3.Lerp(new Vector3(transform.position.x,Camaras[(int)_camaraActual].Altura,posZ),new Vector3(_playerCar.position.x,Camaras[(int)_camaraActual].Altura-Camaras[(int)_camaraActual].maxPosY, posZ-maxPosZ),Time.fixedDeltaTime*_tiempoLerp);
					// The camera's Z angle is read just after the rotation reset, so it is
					// normally zero and Rotate adds about t times the car's roll. LerpAngle takes
					// the short way round, so a roll of 350 degrees counts as -10.
					rotCam= new Vector3(0,0,Mathf.LerpAngle(gameObject.transform.rotation.eulerAngles.z,_playerCar.rotation.eulerAngles.z,Time.fixedDeltaTime*_TiempoInclinacion)) ;
					break;
				case -1:
					_FTimerPosVuelta=0;
					if(_VelocityEffectParticle!=null)
					{
						_VelocityEffectParticle.maxEmission-=Time.deltaTime*50;
						_VelocityEffectParticle.maxEmission=Mathf.Clamp(_VelocityEffectParticle.maxEmission,0,500);
					}
					// Braking acts while the offset is partway through the ramp range, below 1*3 =
					// 3 units with the defaults, or while a finished ramp is still returning.
					if(maxPosZ>0 && maxPosZ <Camaras[(int)_camaraActual]._TimeMovZIni*Camaras[(int)_camaraActual]._velocidadMovimientoIni || _TiempoIdaOk){
						maxPosZ-=Time.deltaTime*_velocidadMovimientoFin*Camaras[(int)_camaraActual]._FvelocidadMovimientoIni;
						
						Camaras[(int)_camaraActual].maxPosY-=Time.deltaTime*Camaras[(int)_camaraActual]._velocidadMovimientoYFin*Camaras[(int)_camaraActual]._FvelocidadMovimientoIni;
						// The ramp clock is rebuilt from the offset, so 1.5 units at 3 per second
						// resumes a later ramp at 0.5 seconds.
						_TimerPosZ=Mathf.Abs(maxPosZ/Camaras[(int)_camaraActual]._velocidadMovimientoIni);
						
						// Multiplied by the negative brake speed, so adding it narrows the view
						// toward _FOVMinVal.
						float desacelerado=((Camaras[(int)_camaraActual]._FOVMaxVal-Camaras[(int)_camaraActual]._FOVNormalVal)/Camaras[(int)_camaraActual]._TimeMovZFin)*Camaras[(int)_camaraActual]._FvelocidadMovimientoIni;
						gameObject.GetComponent<Camera>().fieldOfView=Mathf.Clamp(gameObject.GetComponent<Camera>().fieldOfView+Time.deltaTime*desacelerado,Camaras[(int)_camaraActual]._FOVMinVal,Camaras[(int)_camaraActual]._FOVMaxVal);
						
						// The timer counts up at the brake's speed, so the brake ends the ramp's
						// hold after _TimeMovZFin / 3 seconds with the defaults.
						_TimerPosVuelta-=Time.deltaTime*Camaras[(int)_camaraActual]._FvelocidadMovimientoIni;
						if(_TimerPosVuelta>Camaras[(int)_camaraActual]._TimeMovZFin){
							_TiempoIdaOk=false;
						}
					}
					
					posCam = Vector3.Lerp(new Vector3(transform.position.x,Camaras[(int)_camaraActual].Altura,posZ),new Vector3(_playerCar.position.x,Camaras[(int)_camaraActual].Altura-Camaras[(int)_camaraActual].maxPosY, posZ-maxPosZ),Time.fixedDeltaTime*_tiempoLerp);
					rotCam= new Vector3(0,0,Mathf.LerpAngle(gameObject.transform.rotation.eulerAngles.z,_playerCar.rotation.eulerAngles.z,Time.fixedDeltaTime*_TiempoInclinacion)) ;
					break;
				default:
					
					if(_VelocityEffectParticle!=null)
					{
						_VelocityEffectParticle.maxEmission=Mathf.Clamp(_VelocityEffectParticle.maxEmission-Time.deltaTime*10,0,500);
					}
					// Coasting can run both return blocks in one frame: this one undoes
					// acceleration, and the next undoes a brake.
					if(gameObject.GetComponent<Camera>().fieldOfView>Camaras[(int)_camaraActual]._FOVNormalVal && gameObject.GetComponent<Camera>().fieldOfView<=Camaras[(int)_camaraActual]._FOVMaxVal  || _TiempoIdaOk){
						
						maxPosZ-=Time.deltaTime*_velocidadMovimientoFin;
						
						Camaras[(int)_camaraActual].maxPosY-=Time.deltaTime*Camaras[(int)_camaraActual]._velocidadMovimientoYFin;
						
						_TimerPosZ=Mathf.Abs(maxPosZ/Camaras[(int)_camaraActual]._velocidadMovimientoIni);
						
						// With the defaults this is (45-20)/5 = 5 degrees per second, so a full
						// widening closes over _TimeMovZFin seconds.
						float desacelerado=((Camaras[(int)_camaraActual]._FOVMaxVal-Camaras[(int)_camaraActual]._FOVNormalVal)/Camaras[(int)_camaraActual]._TimeMovZFin);
						gameObject.GetComponent<Camera>().fieldOfView=Mathf.Clamp(gameObject.GetComponent<Camera>().fieldOfView-Time.deltaTime*desacelerado,Camaras[(int)_camaraActual]._FOVNormalVal,Camaras[(int)_camaraActual]._FOVMaxVal);
						
						_TimerPosVuelta+=Time.deltaTime;
						if(_TimerPosVuelta>Camaras[(int)_camaraActual]._TimeMovZFin){
							_TiempoIdaOk=false;
						}
					}
					if(gameObject.GetComponent<Camera>().fieldOfView >=Camaras[(int)_camaraActual]._FOVMinVal && gameObject.GetComponent<Camera>().fieldOfView<Camaras[(int)_camaraActual]._FOVNormalVal || _FTiempoIdaOk){
						
						maxPosZ-=Time.deltaTime*_FvelocidadMovimientoFin;
						
						_TimerPosZ=Mathf.Abs(maxPosZ/Camaras[(int)_camaraActual]._FvelocidadMovimientoIni);
						
						// With the defaults, the view widens back after a brake at (20-5)/5 = 3
						// degrees per second.
						float acelerado=((Camaras[(int)_camaraActual]._FOVNormalVal-Camaras[(int)_camaraActual]._FOVMinVal)/Camaras[(int)_camaraActual]._FTimeMovZFin);
						gameObject.GetComponent<Camera>().fieldOfView=Mathf.Clamp(gameObject.GetComponent<Camera>().fieldOfView+Time.deltaTime*acelerado,Camaras[(int)_camaraActual]._FOVMinVal,Camaras[(int)_camaraActual]._FOVNormalVal);
						
						_FTimerPosVuelta+=Time.deltaTime;
						if(_FTimerPosVuelta>Camaras[(int)_camaraActual]._FTimeMovZFin){
							_FTiempoIdaOk=false;
						}
					}
					
					posCam = Vector3.Lerp(new Vector3(transform.position.x,Camaras[(int)_camaraActual].Altura,posZ),new Vector3(_playerCar.position.x,Camaras[(int)_camaraActual].Altura-Camaras[(int)_camaraActual].maxPosY, posZ-maxPosZ),Time.fixedDeltaTime*_tiempoLerp);
					rotCam= new Vector3(0,0,Mathf.LerpAngle(gameObject.transform.rotation.eulerAngles.z,_playerCar.rotation.eulerAngles.z,Time.fixedDeltaTime*_TiempoInclinacion)) ;
					break;
				}
			}
			gameObject.transform.position=posCam;
			gameObject.transform.Rotate(rotCam);


			// The shake runs after positioning in every frame without a collision, fixed views
			// included, with a doubled step while accelerating.
			switch(_inputAcelerate){
			case 1:
				CameraEffectNitro(0.01f);
				break;
			default:
				CameraEffectNitro(0.005f);
				break;
			}

		
		}else{

			// In a collision, the speed effect is removed and the camera chases the car with
			// MoveTowards, moving at a constant speed rather than by a fraction.
			if(Camaras[(int)_camaraActual].PlayerPos){


				Destroy(_VelocityEffect);
				if(_inTunnel){
					Vector3 posCam= Vector3.zero;

					// In a tunnel, the 5-unit lift is used only while it stays below 4.4;
					// otherwise the camera keeps its own height.
					if(_playerCar.transform.position.y+5<4.4f){
					 posCam = Vector3.MoveTowards(gameObject.transform.position,new Vector3(_playerCar.transform.position.x,_playerCar.transform.position.y+5,_playerCar.transform.position.z-10),Time.fixedDeltaTime*_tiempoLerpChoque);
					}else{
						posCam = Vector3.MoveTowards(gameObject.transform.position,new Vector3(_playerCar.transform.position.x,gameObject.transform.position.y,_playerCar.transform.position.z-10),Time.fixedDeltaTime*_tiempoLerpChoque);
					}

					// Outside X 0 to 10, the target is the camera's own position, so it stays put
					// this frame.
					if(gameObject.transform.position.x>10 || gameObject.transform.position.x<0){
						posCam = Vector3.MoveTowards(gameObject.transform.position,new Vector3(gameObject.transform.position.x,gameObject.transform.position.y,gameObject.transform.position.z),Time.fixedDeltaTime*_tiempoLerpChoque);
					}

					transform.position=posCam;

				}else{

					transform.position = Vector3.MoveTowards(gameObject.transform.position,new Vector3(_playerCar.transform.position.x,_playerCar.transform.position.y+5,_playerCar.transform.position.z-10),Time.fixedDeltaTime*_tiempoLerpChoque);
				}
			}else{
				// Fixed views first snap Y back to Altura and Z to the preset offset, then step
				// toward a point 10 above and 10 behind the car.
				float posZchoque;
				posZchoque = _playerCar.position.z-Camaras[(int)_camaraActual].DesplazamientoZ;
				transform.position = Vector3.MoveTowards(new Vector3(transform.position.x,Camaras[(int)_camaraActual].Altura,posZchoque),new Vector3(_playerCar.transform.position.x,_playerCar.transform.position.y+10,_playerCar.transform.position.z-10),Time.fixedDeltaTime*_tiempoLerpChoque);
			}
		}


	}

	/// <summary>
	/// A car tagged Conductor gets one MoveTowards step toward a point 10 above and 10 behind it;
	/// any other car snaps the camera to 3 above and 10 behind.
	/// </summary>
	public void setPlayerCar(Transform pCar){
		_playerCar = pCar;
		if(_playerCar.gameObject.tag=="Conductor"){
			transform.position = Vector3.MoveTowards(gameObject.transform.position,new Vector3(_playerCar.transform.position.x,_playerCar.transform.position.y+10,_playerCar.transform.position.z-10),Time.deltaTime*_tiempoLerp);			
		}else{
			transform.position = new Vector3(_playerCar.transform.position.x,_playerCar.transform.position.y+3,_playerCar.transform.position.z-10);
		}
	}
	
	private float desplazamientoX=0.2f;


	/// <summary>
	/// A force of 200 gives 0.2, the starting value.
	/// </summary>
	public void setCollision(float pFuerza){
		desplazamientoX = pFuerza*0.001f;
	}

	public void setCameraInCollision(bool val){
		this._cameraInCollision=val;
	}

	/// <summary>
	/// Cycles the presets in enum order and wraps from the last one back to Camara1.
	/// </summary>
	public void changeCamera(){
		_camaraActual= _camaraActual+1;
		if(_camaraActual==eCamara.MaxCamaras){
			_camaraActual=eCamara.Camara1;
		}
		Configuration.Instance.setCamara(_camaraActual);
		ParentControl();
	}

	/// <summary>
	/// Parented views run Update once to place the camera, then disable this component so the
	/// parent transform carries it; the other views turn it back on.
	/// </summary>
	private void ParentControl(){
		if(Camaras[(int)_camaraActual]._ParentCar){
			gameObject.transform.parent=GameObject.FindGameObjectWithTag("PlayerCar").transform;
			Update();
			enabled=false;

		}else{
			gameObject.transform.parent=null;
			enabled=true;
		}
	}

	/// <summary>
	/// Moves the camera by _val right, up, left and down in 0.01-second windows of timercamera,
	/// does nothing between 0.04 and 0.05, then restarts. Long frames skip steps: at a steady 60
	/// frames per second the timer reads about 0.017 and 0.033, so only the up and down steps fire.
	/// </summary>
	public void CameraEffectNitro(float _val){
		timercamera+=Time.deltaTime;
		if(timercamera<=0.01f){
			gameObject.transform.position= new Vector3(transform.position.x+_val,transform.position.y,transform.position.z);
		}else if(timercamera <=0.02f){
			gameObject.transform.position= new Vector3(transform.position.x,transform.position.y+_val,transform.position.z);
		}else if(timercamera <= 0.03f){
			gameObject.transform.position= new Vector3(transform.position.x-_val,transform.position.y,transform.position.z);
		}else if(timercamera <= 0.04f){
			gameObject.transform.position= new Vector3(transform.position.x,transform.position.y-_val,transform.position.z);
		}else if(timercamera >=0.05f){
			timercamera=0;
			
		}
	}

	/// <summary>
	/// Update reads this every frame, and the value holds until the next call.
	/// </summary>
	public void setAcelerate(int _val){
		_inputAcelerate=_val;
	}



	/// <summary>
	/// 180 or more becomes 360 minus the value (350 gives 10), a negative value becomes 360 plus
	/// the value (-10 gives 350), and anything else passes through.
	/// </summary>
	private float AngleToEuler(float _val){
		float _angulo=0;
		if(_val>=180){
			_angulo= 360-_val;
		}else if(_val <0){
			_angulo = 360 + _val;
		}else{
			_angulo = _val;
		}
		return _angulo;
	}

	/// <summary>
	/// Only the collision chase of follow views reads this flag.
	/// </summary>
	public void CamInTunnel(bool _val){
		_inTunnel=_val;
	}

	public bool getCamInTunnel(){
		return _inTunnel;
	}
	/// <summary>
	/// Deactivates the effect instead of destroying it, so _VelocityEffect still refers to it.
	/// </summary>
	public void DestroyEffect(){
		_VelocityEffect.SetActive(false);
	}
}
