/*
 * Keeps the player's settings and progress in one lazily created shared object. Input modes,
 * score, chosen bike and rider, and the sound and music flags are read from PlayerPrefs once, on
 * first access, into fields. Their setters write both the field and the PlayerPrefs key so the two
 * stay equal. Other values, such as selection indexes, colours, tournament level and tutorial
 * flags, are read and written straight to PlayerPrefs on every call. Game mode, race difficulty,
 * night mode and start time live only in memory for the session. The class also paces the
 * promotional screens using counters and server settings, and picks which scene to load.
 */
using System;
using UnityEngine;
using Market;
using BxLib.Ads;


public class Configuration
{
    /// <summary>
    /// Stays null until Instance is first read.
    /// </summary>
    private static Configuration g_instance;

    /// <summary>
    /// Filled by loadData from the "TurnMode" and "AccelerationMode" keys; setAccelerationMode and
    /// setTurnMode change it.
    /// </summary>
    sInputMode _inputMode;
    /// <summary>
    /// Loaded from the "Score" key, which is a different key from the one getHighScore and
    /// setHighScore use.
    /// </summary>
    float _score;
    ePlayerCarType _playerCarType;

    ePlayerConductorType _playerConductorType;

    eGameMode _gameMode;
    /// <summary>
    /// Session-only: it is never written to PlayerPrefs, so it starts at the enum's default value
    /// on each launch.
    /// </summary>
    eIALevel _RaceModeDifficult;                    //Dificultad del modo Race

    bool _loginLeaderboardShowed;

    bool _soundEnabled;
    bool _musicEnabled;
    bool _musicIngameEnabled;
    /// <summary>
    /// Session-only; Daylight sets it from the in-game hour, and ForceChangeDayNight forces it to
    /// false.
    /// </summary>
    bool _nightMode;

    /// <summary>
    /// Set from outside through InitGameTime; PlayedTime measures from this moment.
    /// </summary>
    DateTime _InitGameTime;

	public Configuration()
    {
	}
	
	public static Configuration Instance
    {
		get {
			// loadData runs before the instance is returned, so the first caller already sees the
			// persisted values.
			if(g_instance == null)
            {
				g_instance = new Configuration();
                g_instance.loadData();
			}
			return g_instance;
		}
	}

    public void resetGame()
    {
        //borrar la true save
        Debug.LogError("********************   RESET GAME   ********************");
        // This clears every key this class reads, but the cached fields keep their old values
        // until loadData runs again.
        PlayerPrefs.DeleteAll();

        Store.Instance.resetStore();
    }

    /// <summary>
    /// Returns a fixed upgrade coefficient for each bike type; any type not listed gets 0.05, the
    /// same value as MotoDucati900.
    /// </summary>
    public float getCoeficienteUpgrade(ePlayerCarType _carType)
    {
        switch (_carType)
        {
            case ePlayerCarType.MotoDucati900:
                
                return 0.05f;

            case ePlayerCarType.MotoHarley:

                return 0.04f;

            case ePlayerCarType.MotoDucati:

                return 0.08f;

            case ePlayerCarType.MotoBrough:

                return 0.062f;

            case ePlayerCarType.MotoChopper:

                return 0.066f;

            case ePlayerCarType.MotoDucati1199:

                return 0.07f;

            case ePlayerCarType.MotoLotus:
                
                return 0.07f;


            default: return 0.05f;
        }
    }

    //Carga desde la persistencia
    public void loadData()
    {
        // The second argument is the default used when the key is absent, for example on a first
        // run.
        _inputMode.turnMode = (eInputMode)PlayerPrefs.GetInt("TurnMode", (int)eInputMode.turnTouchButton);
        _inputMode.accelerateMode = (eInputMode)PlayerPrefs.GetInt("AccelerationMode", (int)eInputMode.accelerateTouchButton);

        _score = PlayerPrefs.GetFloat("Score", 0.0f);
        _playerCarType = (ePlayerCarType)PlayerPrefs.GetInt("PlayerCar", (int)ePlayerCarType.MotoBrough);   //Default moto Brough
        _playerConductorType = (ePlayerConductorType)PlayerPrefs.GetInt("PlayerConductor", (int)ePlayerConductorType.BikerMale);

        // Flags are stored as 1 or 0; any other stored number reads as false. Sound and music
        // default to on.
        _soundEnabled   = PlayerPrefs.GetInt("Sound", 1)    == 1 ? true : false;
        _musicEnabled   = PlayerPrefs.GetInt("Music", 1)    == 1 ? true : false;
        // Unlike music, in-game music defaults to off, because the "MusicInGame" key defaults to
        // 0.
        _musicIngameEnabled = getMusicInGame();
    }

    public sInputMode getInputMode()
    {
        return _inputMode;
    }

    public void setAccelerationMode(eInputMode pMode)
    {
        _inputMode.accelerateMode = pMode;
        PlayerPrefs.SetInt("AccelerationMode", (int)pMode);
    }

    public void setTurnMode(eInputMode pMode)
    {
        _inputMode.turnMode = pMode;
        PlayerPrefs.SetInt("TurnMode", (int)pMode);
    }

    public void setHighScore(float pScore)
    {
        // Overwrites the stored value unconditionally, so callers must check that pScore actually
        // beats getHighScore.
        PlayerPrefs.SetFloat("HighScore", pScore);
    }

    public float getHighScore()
    {
        return PlayerPrefs.GetFloat("HighScore", 0.0f);
    }

    public eGameMode getGameMode()
    {
        return _gameMode;
    }

    public void setGameMode(eGameMode pMode)
    {
        _gameMode = pMode;
    }

    public eIALevel getRaceModeDifficult()
    {
        return _RaceModeDifficult;
    }

    public void setRaceModeDifficult(eIALevel pDifficult)
    {
        _RaceModeDifficult = pDifficult;
    }

    //Tipo de coche
    public ePlayerCarType getPlayerCarType()
    {
        return _playerCarType;
    }

    public void setPlayerCarType(ePlayerCarType pType)
    {
        _playerCarType = pType;
        PlayerPrefs.SetInt("PlayerCar", (int)pType);
    }

    public void setIndexCarSelected(int pIndex)
    {
        // Selection indexes are kept only in PlayerPrefs, with no cached field.
        PlayerPrefs.SetInt("IndexCarSelection", pIndex);
    }

    public int getIndexCarSelect()
    {
        return PlayerPrefs.GetInt("IndexCarSelection", 0);
    }

    public int getIndexPlayerSelect()
    {
        return PlayerPrefs.GetInt("IndexPlayerSelection", 0);
    }

    //Color ID de coche
    public int getPlayerCarColor(ePlayerCarType pType)
    {
        // One key per bike type; for example, type value 3 gives "PlayerCarColor_3". The colour
        // defaults to 0.
        return PlayerPrefs.GetInt("PlayerCarColor_" + (int)pType, 0);
    }

    public void setPlayerCarColor(ePlayerCarType pType, int IdColor)
    {
        PlayerPrefs.SetInt("PlayerCarColor_" + ((int)pType), IdColor);
    }

    //Tipo de motorista
    public ePlayerConductorType getPlayerConductorType()
    {
        return _playerConductorType;
    }

    public void setPlayerConductorType(ePlayerConductorType pType)
    {
        _playerConductorType = pType;
        PlayerPrefs.SetInt("PlayerConductor", (int)pType);
    }

    public void setIndexConductorSelected(int pIndex)
    {
        PlayerPrefs.SetInt("IndexConductorSelection", pIndex);
    }

    public int getIndexConductorSelect()
    {
        return PlayerPrefs.GetInt("IndexConductorSelection", 0);
    }

    //Color de motorista
    public int getPlayerConductorColor(ePlayerConductorType pType)
    {
        return PlayerPrefs.GetInt("PlayerConductorColor_" + (int)pType, 0);
    }

    public void setPlayerConductorColor(ePlayerConductorType pType, int IdColor)
    {
        PlayerPrefs.SetInt("PlayerConductorColor_" + ((int)pType), IdColor);
    }






    public int getLevelTournament()
    {
        return PlayerPrefs.GetInt("LevelTournament", 1);
    }

    public void setNextLevelTournament()
    {
        // Caps the level at 28: level 27 becomes 28, and a level of 28 stays unchanged.
        if (PlayerPrefs.GetInt("LevelTournament", 1) < 28)
            PlayerPrefs.SetInt("LevelTournament", PlayerPrefs.GetInt("LevelTournament", 1) + 1);
    }

    public eCamara getCamara()
    {
        return (eCamara)PlayerPrefs.GetInt("Camara", (int)eCamara.Camara1);
    }

    public void setCamara(eCamara pType)
    {
        PlayerPrefs.SetInt("Camara", (int)pType);
    }

    public void setCameraHandShowed()
    {
        // The meaning is inverted here: a stored 0 marks the hint as done. Because the default is
        // 1, getCameraHandShowed returns true until this method runs.
        PlayerPrefs.SetInt("CameraHand", 0);
    }

    public bool getCameraHandShowed()
    {
        return PlayerPrefs.GetInt("CameraHand", 1) == 1 ? true : false;
    }

    public void setInputSelectionShowed()
    {
        PlayerPrefs.SetInt("InputSelection", 1);
    }

    public bool getInputSelectionShowed()
    {
        return PlayerPrefs.GetInt("InputSelection", 0) == 1 ? true : false;
    }

    public void setTutorialShowed()
    {
        PlayerPrefs.SetInt("TutorialShow", 1);
    }

    public bool getTutorialShowed()
    {
        return PlayerPrefs.GetInt("TutorialShow", 0) == 1 ? true : false;
    }

    public void changeMusic()
    {
        // Each toggle flips its cached flag and saves the new value at once.
        _musicEnabled = !_musicEnabled;
        PlayerPrefs.SetInt("Music", _musicEnabled ? 1 : 0);
    }

    public void changeMusicInGame()
    {
        _musicIngameEnabled = !_musicIngameEnabled;
        PlayerPrefs.SetInt("MusicInGame", _musicIngameEnabled ? 1 : 0);
    }

    public void changeSound()
    {
        _soundEnabled = !_soundEnabled;
        PlayerPrefs.SetInt("Sound", _soundEnabled ? 1 : 0);
    }

    public bool getMusic()
    {
        // Returns the in-game music flag read from PlayerPrefs, not _musicEnabled.
        return getMusicInGame();
    }

    public bool getMusicInGame()
    {
        bool result = false;
        // Reads PlayerPrefs on every call instead of using _musicIngameEnabled.
        if (PlayerPrefs.GetInt("MusicInGame", 0) == 1)
        {
            result = true;
        }
        return result;

    }

    public bool getSound()
    {
        return _soundEnabled;
    }

    public bool getNightMode()
    {
        return _nightMode;
    }

    public void setNightMode(bool pMode)
    {
        // Memory only; Daylight rewrites it every frame while it is active.
        _nightMode = pMode;
    }

    public float getScaleXFactor()
    {
        float w = Screen.width;
        float h = Screen.height;

        float targetRatio = 0.6f;
        // Example: a 1920x1080 landscape screen gives h/w 0.5625, so the factor is 0.6/0.5625 ≈
        // 1.067. A 1080x1920 portrait screen gives 0.3375, which is clamped up to 0.5. The factor
        // is 1 exactly when h/w is 0.6.
        float wantedRatio = (h/w);
        float resizeFactor = targetRatio / wantedRatio;
        // Keeps the factor within the range 0.5 to 2.
        if (resizeFactor > 2.0f) resizeFactor = 2.0f;
        if (resizeFactor < 0.5f) resizeFactor = 0.5f;
        return resizeFactor;
    }

    public float getScaleYFactor()
    {
        return 1;
    }

    //¿Se ha mostrado el Login? Se usa esto en el caso de que se de al boton de atras en el aviso al registrarse
    public bool getLoginLeaderboardShowed()
    {
        return PlayerPrefs.GetInt("LoginLeaderboardShowed", 0) == 1 ? true : false;
    }

    //Indica que se ha mostrado el Login
    public void setLoginLeaderboardShowed()
    {
        PlayerPrefs.SetInt("LoginLeaderboardShowed", 1);
    }


    /*-------------LOAD INGAME-------------------*/
    public void loadIngame()
    {
        // The input selection scene comes first until setInputSelectionShowed has been called;
        // after that, night mode picks the night variant of the scene.
        if (getInputSelectionShowed())
        {
            if (getNightMode())
                Application.LoadLevel("SceneInGameNight");
            else
                Application.LoadLevel("SceneInGame");
        }
        else
        {
            Application.LoadLevel("SceneInputSelection");
        }
    }

    //Indica si se muestra el UNLOCKALL según la configuración del servidor
    public bool getShowUnlockGui()
    {
        bool result = false;

        // The screen is only offered while neither the "unlockall" nor the "removeads" ticket has
        // been bought (both quantities are 0). Otherwise the counter is not touched.
        if (Store.Instance.FindTicket("unlockall").Quantity == 0.0f && Store.Instance.FindTicket("removeads").Quantity == 0.0f)
        {
            // Counts the calls to this method and starts at 1.
            int actualUnlockGuiCount = PlayerPrefs.GetInt("UnlockGuiCount", 1);

            if (PlayerPrefs.GetInt("UnlockGuiInitialShowed", 0) == 0)
            {
                // First phase, with a server default of 2: the first call stores 2, and the second
                // call matches, shows the screen and switches to the repeat phase.
                if (actualUnlockGuiCount == BxAppConfig.BxAppConfigServer.instance.GetInt("unlock_all_initial_show", 2))
                {
                    result = true;
                    actualUnlockGuiCount = 0;
                    PlayerPrefs.SetInt("UnlockGuiInitialShowed", 1);
                }
            }
            else
            {
                // Repeat phase, with a default of 5: the counter restarts at 1 after each show, so
                // the screen shows on every fifth call.
                if (actualUnlockGuiCount % BxAppConfig.BxAppConfigServer.instance.GetInt("unlock_all_repeat_show", 5) == 0)
                {
                    result = true;
                    actualUnlockGuiCount = 0;
                }
            }

            // Resetting to 0 before this +1 means the call after a show counts as 1.
            PlayerPrefs.SetInt("UnlockGuiCount", actualUnlockGuiCount + 1);
        }

        return result;
    }

    //Indica si se muestra el FULLVERSION según la configuración del servidor
    public bool getShowFullVersion()
    {
        bool result = false;

        // Uses the same two-phase scheme with defaults of 1 and 8, so with the default settings it
        // shows on the very first call, then on every eighth call.
        if (Store.Instance.FindTicket("unlockall").Quantity == 0.0f && Store.Instance.FindTicket("removeads").Quantity == 0.0f)
        {
            int actualFullVersionGuiCount = PlayerPrefs.GetInt("FullVersionGuiCount", 1);

            if (PlayerPrefs.GetInt("FullVersionGuiInitialShowed", 0) == 0)
            {
                if (actualFullVersionGuiCount == BxAppConfig.BxAppConfigServer.instance.GetInt("full_version_initial_show", 1))
                {
                    result = true;
                    actualFullVersionGuiCount = 0;
                    PlayerPrefs.SetInt("FullVersionGuiInitialShowed", 1);
                }
            }
            else
            {
                if (actualFullVersionGuiCount%BxAppConfig.BxAppConfigServer.instance.GetInt("full_version_repeat_show", 8) == 0)
                {
                    result = true;
                    actualFullVersionGuiCount = 0;
                }
            }

            PlayerPrefs.SetInt("FullVersionGuiCount", actualFullVersionGuiCount + 1);
        }
        return result;
    }


    //Dependiendo de si halloween está activado devuelve una u otra escena del taller
    public string GetSceneWorkShopString()
    {
        // A server flag of 1 switches to the Halloween workshop scene; an absent or other value
        // keeps the normal one.
        if (BxAppConfig.BxAppConfigServer.instance.GetInt("HalloweenEnabled", 0) == 1)
            return eScenes.SceneWorkShopHalloween.ToString();

        return eScenes.SceneWorkShop.ToString();
    }

    //Tiempo jugado
    public DateTime InitGameTime
    {
        get { return this._InitGameTime; }
        set { _InitGameTime = value; }
    }

    public TimeSpan PlayedTime()
    {
        // Uses Instance rather than this; Main sets InitGameTime when the game starts.
        TimeSpan tp = DateTime.Now - Instance.InitGameTime;
        return tp;
    }
}
