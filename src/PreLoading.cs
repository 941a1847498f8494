/*
 * Sets first-run audio defaults, resets the time scale, writes the "returning" flag and loads
 * SceneLoading.
 */
using UnityEngine;

public class PreLoading : MonoBehaviour 
{
	void Start () 
    {
        // The default of 2 means the key was never saved.
        if (PlayerPrefs.GetInt("MusicInGame", 2) == 2)
        {
            PlayerPrefs.SetInt("MusicInGame", 1);
            PlayerPrefs.SetInt("Sound", 1);
        }

        Time.timeScale = 1; 

        PlayerPrefs.SetString("returning", "netReturning");

        Application.LoadLevel("SceneLoading");
	}
	
}
