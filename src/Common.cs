/*
 * Holds game-wide constants: an upgrade cap, a speed coefficient, identifier strings for
 * achievements and leaderboards, two store links, and coin amounts for gifts, a win reward and
 * prices. Only the public members are reachable from other classes.
 */
using UnityEngine;

public class Common  {
	public const int cMaxUpgrade = 3;
	private float cCoeficienteUpgrade=0.05f;
	public const float cCoeficienteVelocidad=2;

	/// <summary>
	/// Achievement identifiers; because they are const, their values are copied into each use at
	/// compile time, so changing one means rebuilding the code that uses it.
	/// </summary>
	public const string IDAchievementCheck1			      = "YOUR_ACHIEVEMENT_ID_CHECK1";
	public const string IDAchievementCheck2			      = "YOUR_ACHIEVEMENT_ID_CHECK2";
	public const string IDAchievementCheck3			      = "YOUR_ACHIEVEMENT_ID_CHECK3";
	public const string IDAchievementCheck4			      = "YOUR_ACHIEVEMENT_ID_CHECK4";
	public const string IDAchievementCheck5			      = "YOUR_ACHIEVEMENT_ID_CHECK5";
	public const string IDAchievementMotoEnthusiastCollector       = "YOUR_ACHIEVEMENT_ID_MOTO_ENTHUSIAST_COLLECTOR";
	public const string IDAchievementMotoGrandCollector	   = "YOUR_ACHIEVEMENT_ID_MOTO_GRAND_COLLECTOR";
	public const string IDAchievementCrashDummy	               = "YOUR_ACHIEVEMENT_ID_CRASH_DUMMY";
	public const string IDAchievementProStreetRacer		       = "YOUR_ACHIEVEMENT_ID_PRO_STREET_RACER";
	public const string IDAchievementCoinMaster  			   = "YOUR_ACHIEVEMENT_ID_COIN_MASTER";
	public const string IDAchievementFirstReward  			   = "YOUR_ACHIEVEMENT_ID_FIRST_REWARD";
	public const string IDAchievementCoinHunter  			   = "YOUR_ACHIEVEMENT_ID_COIN_HUNTER";
	public const string IDAchievementBigPotRacing  		       = "YOUR_ACHIEVEMENT_ID_BIG_POT_RACING";
	public const string IDAchievementMrBigShot  			   = "YOUR_ACHIEVEMENT_ID_MR_BIG_SHOT";

	/// <summary>
	/// Leaderboard identifiers, one for each tracked statistic.
	/// </summary>
	public const string IDLeaderBoardDistance  				   = "YOUR_LEADERBOARD_ID_DISTANCE";
	public const string IDLeaderBoardScore  				   = "YOUR_LEADERBOARD_ID_SCORE";
	public const string IDLeaderBoardMaxHighSpeedTime          = "YOUR_LEADERBOARD_ID_MAX_HIGH_SPEED_TIME";
	public const string IDLeaderBoardOppositeDistance  		   = "YOUR_LEADERBOARD_ID_OPPOSITE_DISTANCE";

	/// <summary>
	/// Both links hold the same value.
	/// </summary>
	public const string urlRate="https://play.google.com/store/apps/details?id=com.example.mototrafficrace";
	public const string urlFullVersion="https://play.google.com/store/apps/details?id=com.example.mototrafficrace";

	public const int GiftIABasic	  = 1000;
	public const int GiftIAMedium	  = 1000;

	/// <summary>
	/// Gift amounts rise tenfold from hard to extreme, from 10000 to 100000.
	/// </summary>
	public const int GiftIAHard		  = 10000;
	public const int GiftIAExtreme    = 100000;

	public const int WinReward		  = 1000;	

	/// <summary>
	/// Prices double at each step: 200, 400 and 800.
	/// </summary>
	public const int PriceIAMedium	  = 200;
	public const int PriceIAHard	  = 400;
	public const int PriceIAExtreme   = 800;


}
