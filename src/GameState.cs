/*
 * Holds the current game state and applies each state's side effects. Pause mutes audio, almost
 * freezes time and shows a banner ad. Begin restores the volume from the sound setting, keeps time
 * almost frozen and hides the banner. The other listed states run at normal speed. When asked, it
 * also updates the GUI.
 */
using UnityEngine;
using BxLib.Ads;


public class GameState
{
    eGameState _gameState;
   
    public void setGameState(eGameState pState, bool changeGui)
    {
        switch (pState)
        {
            case eGameState.pause:

                AudioListener.volume = 0.0f;
                // A tiny nonzero time scale instead of 0, which leaves time nearly stopped.
                Time.timeScale = 0.00001f;

                BxAds.instance.ShowBanner(opendBanner, errorBanner);
                break;

            case eGameState.begin :
                // Restores the volume muted by pause according to the sound setting; play does not
                // touch volume.
                if (Configuration.Instance.getSound())
                    AudioListener.volume = 1.0f;
                else
                    AudioListener.volume = 0.0f;
                Time.timeScale = 0.00001f;
                BxAds.instance.HideBanner(null);
                break;

            case eGameState.play:
                Time.timeScale = 1.0f;
                break;

            case eGameState.end:
                Time.timeScale = 1.0f;
                break;

            case eGameState.revive:
                Time.timeScale = 1.0f;
                break;
        }
        // The state is stored even when no case matched.
        _gameState = pState;
     
        // Looks up the "GUI Camera" object by name on each call that asks for a GUI change.
        if(changeGui)
        GameObject.Find("GUI Camera").GetComponent<GUIController>().changeGui(pState);
    }

    public void opendBanner(BxLib.Ads.AdProviders p)
    { }

    public void errorBanner(BxLib.Ads.AdProviders p, BxLib.Ads.BxAdsErrorCode error, string message)
    {
        Debug.Log("ShowBanner.Error " + p.ToString() + ", " + error.ToString() + ", " + message);
    }

    public eGameState getGameState()
    {
        return _gameState;
    }
}
