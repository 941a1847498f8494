/*
 * Swaps GUI prefabs as the game state changes. begin creates the in-game HUD and destroys the end,
 * options, revive and end-race GUIs, and pause creates the options GUI and mutes audio. end,
 * endRace and revive lower the volume and, four seconds later via Invoke, spawn the end or revive
 * screen; for end states a banner ad is requested 0.3 seconds after that. The private fields hold
 * the current instances so later states can destroy them.
 */
using UnityEngine;
using BxLib.Ads;

public class GUIController : MonoBehaviour {

	[SerializeField]
	private GameObject GuiEndGameType;
	[SerializeField]
	private GameObject GuiInGameType;
	
	
	[SerializeField]
	private GameObject GuiInGameOptionsType;
	
	[SerializeField]
	private GameObject GuiEndRace;
	
	
	[SerializeField]
	private GameObject GuiReviveType;

	private GameObject _guiEndGame;
	private GameObject _guiEndRace;
	private GameObject _guiInGame;
	private GameObject _guiInGameOptions;
	private GameObject _guiRevive;
	
	// Use this for initialization
	void Start () {
	
	}
	
	public void changeGui (eGameState pState) {
		switch (pState){
			case eGameState.end:
			// The if guards only the volume line; both Invoke calls run whatever the sound
			// setting.
			if (Configuration.Instance.getSound ())					// SONIDO //
				AudioListener.volume = 0.3f;
				// Invoke looks up the method by its name string, so renaming llamarEndConDelay or
				// llamarEndConDelayBanner would stop these calls without a compile error.
				Invoke ("llamarEndConDelay",4.0f);
				Invoke ("llamarEndConDelayBanner",4.3f);
			break;
			case eGameState.begin:
				_guiInGame = Instantiate (GuiInGameType,Vector3.zero, new Quaternion(0,0,0,0)) as GameObject;
				Destroy (_guiEndGame);
				Destroy (_guiInGameOptions);
				Destroy (_guiRevive);
				Destroy (_guiEndRace);
				if (Configuration.Instance.getSound ())					// SONIDO //
					AudioListener.volume = 1f;
				break;
			case eGameState.pause:
				_guiInGameOptions = Instantiate(GuiInGameOptionsType,new Vector3(0,10,0), new Quaternion(0,0,0,0)) as GameObject;
				// Pause mutes audio regardless of the sound setting, while begin restores full
				// volume only when sound is on.
				AudioListener.volume = 0f;
				Destroy (_guiInGame);
				Destroy (_guiRevive);
				break;
			case eGameState.revive:
				if (Configuration.Instance.getSound ())					// SONIDO //
						AudioListener.volume = 0.3f;
				Invoke ("llamarReviveConDelay",4.0f);
				break;
			case eGameState.endRace:
				if (Configuration.Instance.getSound ())					// SONIDO //
						AudioListener.volume = 0.3f;
				Invoke ("llamarEndConDelay",4.0f);
				Invoke ("llamarEndConDelayBanner",4.3f);
				break;
		}
	}
	
	/// <summary>
	/// Does the same as the delayed end path, but right away and with the banner requested in the
	/// same call.
	/// </summary>
	public void llamarEndSinDelay () {
		_guiEndGame = Instantiate (GuiEndGameType,Vector3.zero, new Quaternion(0,0,0,0)) as GameObject;
		Destroy (_guiInGame);
		Destroy (_guiRevive);
		
		BxAds.instance.ShowBanner ( opendBanner, errorBanner );
	}
	
	private void llamarEndConDelay () {
		_guiEndGame = Instantiate (GuiEndGameType,Vector3.zero, new Quaternion(0,0,0,0)) as GameObject;
		Destroy (_guiInGame);
		Destroy (_guiRevive);
	}
	
	private void llamarEndConDelayBanner () {
		BxAds.instance.ShowBanner ( opendBanner, errorBanner );
	}
	
	public void opendBanner (AdProviders p){
		
	}
	
	public void errorBanner (AdProviders p, BxAdsErrorCode error, string message){
		// Failure callback for ShowBanner; it only logs the provider, error code and message.
		Debug.Log("ShowBanner.Error " +p.ToString() +", " + error.ToString() + ", " + message);
	}
	
	
	private void llamarReviveConDelay () {
		Destroy (_guiInGame);
		// The revive GUI replaces the in-game HUD and is placed at a fixed offset in front of the
		// camera.
		_guiRevive = Instantiate (GuiReviveType,new Vector3(0,10,-9.2f), new Quaternion(0,0,0,0)) as GameObject;
	}
}
