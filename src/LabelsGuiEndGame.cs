/*
 * Fills the end-of-run results screen once, in Start, from the Game component on the object named
 * "Game" and from Configuration. Race modes show win or lose and a fixed difficulty prize. Other
 * modes show a checkpoint percentage bonus and multiply the score by it. The score times the money
 * coefficient becomes the coin reward, which updates the stored high score, unlocks tiered
 * achievements and adds to a capped running money total in PlayerPrefs. GetTotalCoins and
 * SetDoubleCoins only report the reward correctly after Start has run.
 */
using UnityEngine;
using SimpleGPGS;

public class LabelsGuiEndGame : MonoBehaviour
{
   
    [SerializeField] private TextMesh LabelMoney;
    [SerializeField] private TextMesh LabelScore;
    [SerializeField] private TextMesh LabelGameOver;
    [SerializeField] private TextMesh LabelCheckPoint;
    [SerializeField] private TextMesh InfoLabelDistance;
    [SerializeField] private TextMesh InfoLabelHighSpeedTime;
    [SerializeField] private TextMesh InfoLabelOverTakes;
    [SerializeField] private TextMesh InfoLabelOppositeDistance;
    [SerializeField] private TextMesh InfoLabelCheckpoints;    
    [SerializeField] private TextMesh MoneyLabelDistance;
    [SerializeField] private TextMesh MoneyLabelHighSpeedTime;
    [SerializeField] private TextMesh MoneyLabelOverTakes;
    [SerializeField] private TextMesh MoneyLabelOppositeDistance;
    [SerializeField] private TextMesh MoneyLabelCheckpoints;    
    [SerializeField] private TextMesh txtRecord;
   
    private eGameMode _gameMode;
    private float totalscore;
    /// <summary>
    /// Set only in Start, so GetTotalCoins returns 0 if it is called before then.
    /// </summary>
    private int _coinsReward;

	// Use this for initialization
	void Start () 
    {
        // Needs a GameObject named "Game" that carries a Game component; every later read in Start
        // goes through this reference.
        Game game = GameObject.Find("Game").GetComponent("Game") as Game;
        _gameMode = Configuration.Instance.getGameMode();
        if (_gameMode == eGameMode.Race || _gameMode == eGameMode.RaceT)
        {
            InfoLabelCheckpoints.text = string.Empty;
            LabelCheckPoint.text = "Win Race";
            if (game.getPlayerWinRace())
            {
                LabelGameOver.text = "You Win";
                // Only plain Race mode pays a difficulty prize; a RaceT win leaves the checkpoint
                // money label as it was in the scene.
                if (_gameMode == eGameMode.Race)
                {
                    switch (Configuration.Instance.getRaceModeDifficult())
                    {
                        case eIALevel.Basic:
                            MoneyLabelCheckpoints.text = 1000.ToString("n0");
                            break;
                        case eIALevel.Medium:
                            MoneyLabelCheckpoints.text = 2000.ToString("n0");
                            break;
                        case eIALevel.Hard:
                            MoneyLabelCheckpoints.text = 5000.ToString("n0");
                            break;
                        case eIALevel.Extreme:
                            MoneyLabelCheckpoints.text = 10000.ToString("n0");
                            break;
                    }
                }
            }
            else
            {
                LabelGameOver.text = "You Lose";
                MoneyLabelCheckpoints.text = "0";
            }
            // Race modes use the raw score with no checkpoint multiplier.
            totalscore = game.getScore();

        }
        else
        {
            LabelCheckPoint.text = "CheckPoints";
            LabelGameOver.text = "Game Over";
            // Shows the multiplier as a percentage gain: a multiplier of 1.5 gives 150 - 100,
            // displayed as "+50%".
            MoneyLabelCheckpoints.text = "+" + ((game.CheckpointInitialMultiplicator * 100) - 100).ToString() + "%";
            InfoLabelCheckpoints.text = game.getCheckPointCount().ToString("n0");
            totalscore = game.getScore() * game.CheckpointInitialMultiplicator;
        }
        
        
        // The cast truncates toward zero: a score of 1235 with a coefficient of 0.5 gives 617.
        _coinsReward = (int)(totalscore * game.getCoeficienteMoney());

        LabelScore.text = totalscore.ToString("n0");
        LabelMoney.text = _coinsReward.ToString("n0");

        // The comparison happens before the write, so the New Record label shows the score that
        // was just saved.
        if (totalscore > Configuration.Instance.getHighScore())
        {
            Configuration.Instance.setHighScore(totalscore);
            txtRecord.text = "New Record " + totalscore.ToString("n0");
        }
        else
        {
            txtRecord.text = "High Score " + Configuration.Instance.getHighScore().ToString("n0");
        }

        ////////////////////////////////// Acheivements /////////////////////////////////////////////
        if (totalscore * game.getCoeficienteMoney() >= 15000)
        {
            // Each tier unlocks itself and every lower tier, so 12000 earned in one run unlocks
            // the 10000, 5000 and 2000 achievements. The thresholds use the untruncated product,
            // not _coinsReward.
            SimpleGooglePlayGames.instance.UnlockAchievement("ACHIEVEMENT_ID_15000");
            SimpleGooglePlayGames.instance.UnlockAchievement("ACHIEVEMENT_ID_10000");
            SimpleGooglePlayGames.instance.UnlockAchievement("ACHIEVEMENT_ID_5000");
            SimpleGooglePlayGames.instance.UnlockAchievement("ACHIEVEMENT_ID_2000");
        }
        else if (totalscore * game.getCoeficienteMoney() >= 10000)
        {
            SimpleGooglePlayGames.instance.UnlockAchievement("ACHIEVEMENT_ID_10000");
            SimpleGooglePlayGames.instance.UnlockAchievement("ACHIEVEMENT_ID_5000");
            SimpleGooglePlayGames.instance.UnlockAchievement("ACHIEVEMENT_ID_2000");
        }
        else if (totalscore * game.getCoeficienteMoney() >= 5000)
        {
            SimpleGooglePlayGames.instance.UnlockAchievement("ACHIEVEMENT_ID_5000");
            SimpleGooglePlayGames.instance.UnlockAchievement("ACHIEVEMENT_ID_2000");
        }
        else if (totalscore * game.getCoeficienteMoney() >= 2000)
        {
            SimpleGooglePlayGames.instance.UnlockAchievement("ACHIEVEMENT_ID_2000");
        }
        

        // A missing key reads as 0. Money is added only while the stored total is at most 500000.
        // For example, 499000 plus 2000 makes 501000, which crosses the limit and unlocks the
        // total-money achievement; after that, later runs add nothing.
        if (PlayerPrefs.GetFloat("TotalMoney") <= 500000)
        {
            PlayerPrefs.SetFloat("TotalMoney", PlayerPrefs.GetFloat("TotalMoney") + (totalscore * game.getCoeficienteMoney()));
            if (PlayerPrefs.GetFloat("TotalMoney") > 500000)
            {
                SimpleGooglePlayGames.instance.UnlockAchievement("ACHIEVEMENT_ID_TOTAL_MONEY");
            }
        }
            

        // Divides by 1000 and keeps one decimal, so 12345 becomes "12.3 Km".
        InfoLabelDistance.text = (game.getDistance() / 1000).ToString("n1") + " Km";
        InfoLabelOppositeDistance.text = (game.getOppositeDistance() / 1000).ToString("n1") + " Km";
        InfoLabelHighSpeedTime.text = game.getTotalHighSpeedTime().ToString("n1") + "s";
        InfoLabelOverTakes.text = game.getOverTakes().ToString("n0");

        // Each row's money is the stat times its score weight times the money coefficient, rounded
        // only by the "n0" format.
        MoneyLabelDistance.text = (game.getDistance() * game.ScoreDistance * game.getCoeficienteMoney()).ToString("n0");
        MoneyLabelOppositeDistance.text = (game.getOppositeDistance() * game.ScoreOppositeDistance * game.getCoeficienteMoney()).ToString("n0");
        MoneyLabelHighSpeedTime.text = (game.getTotalHighSpeedTime() * game.ScoreHighSpeedTime * game.getCoeficienteMoney()).ToString("n0");
        MoneyLabelOverTakes.text = (game.getOverTakes() * game.ScoreOverTake * game.getCoeficienteMoney()).ToString("n0");

	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    public int GetTotalCoins()
    {
        return _coinsReward;
    }

    /// <summary>
    /// Can be called repeatedly, but each call shows twice the original reward, never four times.
    /// </summary>
    public void SetDoubleCoins()
    {
        // Only the label shows the doubled amount; _coinsReward itself is unchanged.
        LabelMoney.text = (_coinsReward*2).ToString("n0");         
    }
}
