/*
 * Plays menu music or cycles through in-game tracks on a persistent AudioSource, which is muted
 * from the start when music is off in Configuration.
 */
using UnityEngine;

public class MusicController : MonoBehaviour {

	[SerializeField]
	private AudioClip MenuMusic;

	[SerializeField]
	private AudioClip[] IngameMusic;

	private int indiceIngameMusic;

	void Start () {
		DontDestroyOnLoad(gameObject);
		audio.ignoreListenerVolume = true;
		indiceIngameMusic = 0;
		if (!Configuration.Instance.getMusic()) 
		{
			audio.volume = 0;
		}
	}
	
	void Update () {
	
	}
	
	/// <summary>
	/// Round-robin: with three clips, successive calls play 0, 1, 2, then 0 again.
	/// </summary>
	public void setInGameMusic()
	{
		audio.clip = IngameMusic [indiceIngameMusic];
		audio.Play ();
		indiceIngameMusic++;

		if (indiceIngameMusic == IngameMusic.Length) 
		{
			indiceIngameMusic = 0;
		}
	}

	public void setMenuMusic()
	{
		audio.clip = MenuMusic;
		audio.Play ();
	}
}
