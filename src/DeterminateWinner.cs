/*
 * In race mode, decides whether the player or the rival crossed the checkpoint first, then brakes
 * the player and ends the race. OnGameInitialized has to run before Update, which reads _game. The
 * two cars and the checkpoint position are fetched by a coroutine that asks Game once per frame
 * until both cars exist. Update does nothing until then.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Game))]
public class DeterminateWinner : MonoBehaviour {

	CarController _player;
	CarController _ia;
	CarController _winner;
	float _checkpointPosition;
	bool _finalizedRace;
    Game _game;

    /// <summary>
    /// Resets the race state and starts polling for the cars; in other modes the cars stay null.
    /// </summary>
    private void OnGameInitialized(Game game)
    {
        _game = game;

        if (_game.GameMode == eGameMode.Race)
        {
            _winner = null;
            _finalizedRace = false;
            _player = null;
            _ia = null;
            StartCoroutine(SetSyncedGameProperties());
        }
    }

    IEnumerator SetSyncedGameProperties()
    {
        while (_ia == null || _player == null)
        {
            // Waits one frame before each query, so the cars may appear some frames after
            // initialization.
            yield return null;
            _player = _game.getPlayerWinner();
            _ia = _game.getIAWinner();
            _checkpointPosition = _game.getCheckPointPosition();
        }
    }

    IEnumerator SetBrakeVariable()
    {
        while (_ia == null || _player == null)
        {
            yield return null;
            _player = _game.getPlayerWinner();
            _ia = _game.getIAWinner();
            _checkpointPosition = _game.getCheckPointPosition();
        }
    }

    IEnumerator Frenar()
    {
        while (_finalizedRace)
        {
            _player.setBrakePlayer(true);
            yield return null;
        }
    }

	//------------------------------------------
	//----------- Private methods --------------
	//------------------------------------------
	void LlamarEndRace()
	{
		// A player who won has already ended the run at the checkpoint; a rival's win ends it here.
		if (_game.getGameState() == eGameState.play)
		{
			_game.setGameState(eGameState.endRace);
		}
	}

	//------------------------------------------
	//------- Monobehaviour methods ------------
	//------------------------------------------
	
	void Update () 
	{
        if (_game.GameMode == eGameMode.Race)
        {
            if (_ia != null && _player != null)
            {
                if (_winner == null)
                {
                    float posPlayer = _player.transform.position.z;
                    float posIA = _ia.transform.position.z;

                    // Rounding adds a margin of about half a unit: with a checkpoint at 100, z
                    // 100.4 rounds to 0 and does not count, while z 100.6 rounds to -1 and counts.
                    // The player is tested first, so if both cross in the same frame, the player
                    // wins.
                    if (Mathf.Round(_checkpointPosition - posPlayer) < 0.0f)
                    {
                        _winner = _player;
                    }
                    else if (Mathf.Round(_checkpointPosition - posIA) < 0.0f)
                    {
                        _winner = _ia;
                    }
                }
                else if (!_finalizedRace)
                {
                    // The flag is set before the coroutine starts, so this branch runs only once;
                    // Frenar keeps braking for as long as the flag stays true.
                    _finalizedRace = true;
                    StartCoroutine(Frenar());
                    // Called by name with a half-second delay.
                    Invoke("LlamarEndRace", 0.50f);
                }
            }
        }
	}
}
