/*
 * RaceRun extends Run so a test can drive the player from the workshop into a live race and then
 * hold a touch on a button one engine frame at a time. RaceTests uses these helpers to check a
 * race from several sides: score, checkpoints, traffic, time-up, pausing, and coins that outlast a
 * reboot of the player. Every test reads the live Game object, the Store's coin stock and the text
 * Run captured from the console, where leaderboard and achievement calls show up. Some tests write
 * private Game fields through Scenes.Set to reach time-up or long distances quickly.
 */
using System;
using System.Linq;
using Example;
using Market;
using UnityEngine;
using Xunit;

namespace Tests
{
    public abstract class RaceRun : Run
    {
        /// <summary>
        /// Each access looks the object up again, so the property keeps working after Play reboots
        /// the player or a restart replaces the scene.
        /// </summary>
        protected Game Game { get { return GameObject.Find("Game").GetComponent<Game>(); } }

        /// <summary>From the workshop into a race of the mode the taps choose, with the controls
        /// given, past the tutorial and the countdown.</summary>
        protected void StartRace(string controls = "btn_inputmode2", params string[] mode)
        {
            if (mode.Length == 0) mode = new[] { "tap btn_oneway" };
            // With the defaults the commands are: tap btn_play, tap btn_oneway, tap
            // btn_inputmode2, tap btn_play, tap Sprite_Tutorial, wait 4.
            Play(new[] { "tap btn_play" }.Concat(mode).Concat(new[] { "tap " + controls, "tap btn_play", "tap Sprite_Tutorial", "wait 4" }).ToArray());
            Assert.Equal(eGameState.play, Game.getGameState());
        }

        /// <summary>Holds the accelerator (or the button given) until the condition holds or the seconds run out.</summary>
        protected void Accelerate(float seconds, Func<bool> until = null, string button = "btn_accelerate")
        {
            Camera cam;
            // The screen point is found once, before the loop, so every frame touches the same
            // spot.
            Vector2 p = Host.ScreenPoint(button, out cam).Value;
            // The loop runs at most seconds / Engine.Step frames. For example, a step of 0.02
            // turns Accelerate(60) into up to 3000 frames. The condition is checked before each
            // frame, so if it already holds, nothing is pressed.
            for (int i = 0; i < seconds / Engine.Step && (until == null || !until()); i++)
            {
                // Only the first frame is Began and the rest are Stationary, so the game sees one
                // long hold rather than a series of taps.
                Input.SetTouches(new Touch { position = p, phase = i == 0 ? TouchPhase.Began : TouchPhase.Stationary });
                Engine.Frame();
            }
            // Setting no touches lifts the finger. Without this, the accelerator would stay held
            // into the next command.
            Input.SetTouches();
        }
    }

    public class RaceTests : RaceRun
    {
        [Fact]
        public void AOneWayRunEndsWithItsCoinsSavedInTheStore()
        {
            StartRace();
            // The stock is read after the race starts, so the comparison below counts only what
            // this race earned.
            float before = Store.Instance.FindCoin().Stock;
            Accelerate(60);
            Assert.True(Game.getScore() > 0);
            Assert.Equal(1, Game.getCheckPointCount());
            Host.Wait(10);
            Assert.Equal(eGameState.end, Game.getGameState());
            Assert.NotNull(GameObject.Find("GuiEndGame(Clone)"));
            float after = Store.Instance.FindCoin().Stock;
            Assert.True(after > before);
            Assert.Contains("SubmitLeaderboardScore(LEADERBOARD_TOTAL_SCORE_ID", Output);
            // Play with no commands reboots the player in the same data folder. The stock can only
            // match if the race's coins were written to the save.
            Play();
            Assert.Equal(after, Store.Instance.FindCoin().Stock);
        }

        [Fact]
        public void TrafficKeepsSpawningAheadPastThreeKilometres()
        {
            StartRace();
            // A large timer keeps the race from timing out before the bike covers 4000 units.
            Scenes.Set(Game, "_timer", 1000f);
            Transform bike = Game.getPlayerCar().transform;
            Accelerate(120, () => bike.position.z > 4000);
            Assert.True(bike.position.z > 4000);
            // At least one active traffic car must be farther along z than the bike.
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<IACarController>(), car => car.getIsActive() && car.transform.position.z > bike.position.z);
        }

        [Fact]
        public void TheScoreAddsDistanceOvertakesAndHighSpeed()
        {
            StartRace();
            Accelerate(25);
            Game game = Game;
            // Both terms must be non-zero, or the formula below would go unchecked for them.
            Assert.True(game.getOverTakes() > 0 && game.getTotalHighSpeedTime() > 0);
            float expected = game.getDistance() * game.ScoreDistance + game.getOverTakes() * game.ScoreOverTake + game.getTotalHighSpeedTime() * game.ScoreHighSpeedTime;
            // The precision of 1 compares the two values rounded to one decimal. For example,
            // distance 500 × 1 plus 3 overtakes × 10 plus 2 s × 5 must give 540.
            Assert.Equal(expected, game.getScore(), 1);
        }

        [Fact]
        public void TheCheckpointAddsTimeAndRaisesTheMultiplier()
        {
            StartRace();
            Accelerate(60, () => Game.getCheckPointCount() > 0);
            Assert.Equal(1.25f, Game.CheckpointInitialMultiplicator);
            Assert.True(Game.getTimer() > 20);
            Assert.True(GameObject.Find("CheckPointNotice") != null);
            // Restarting from the pause menu runs a second race in the same output. The 4-second
            // wait covers its countdown.
            Host.Command("tap btn_pause");
            Host.Command("tap btn_restart");
            Host.Wait(4);
            Accelerate(60, () => Game.getCheckPointCount() > 0);
            // Split yields one piece more than there are matches. Three pieces here would mean the
            // X1 achievement was reported on each race's first checkpoint.
            Assert.Equal(2, Output.Split("UnlockAchievement(ACHIEVEMENT_ID_CHECKPOINT_X1)").Length - 1);
            Assert.DoesNotContain("ACHIEVEMENT_ID_CHECKPOINT_X2", Output);
        }

        [Theory]
        [InlineData(5000, eGameState.end)]
        [InlineData(20000, eGameState.revive)]
        public void TimeUpOffersARevivalOnlyToWhoeverHasTheCoins(float coins, eGameState next)
        {
            StartRace();
            Store.Instance.FindCoin().Stock = coins;
            // A timer of 0.1 makes time run out almost at once. The coins set just before decide
            // what comes next.
            Scenes.Set(Game, "_timer", 0.1f);
            Host.Wait(5);
            Assert.Equal(next, Game.getGameState());
            // The revive screen must exist exactly when the state is revive, and not at all on the
            // end path.
            Assert.Equal(next == eGameState.revive, GameObject.Find("GuiRevive(Clone)") != null);
        }

        [Fact]
        public void PauseStopsTimeAndResumeRestartsItAfterTheCountdown()
        {
            StartRace();
            Host.Command("tap btn_pause");
            Assert.Equal(eGameState.pause, Game.getGameState());
            Assert.True(Time.timeScale < 0.001f);
            Host.Command("tap btn_resume");
            // Resuming goes back to begin, the countdown, rather than straight to play. Time only
            // returns to full speed after the 3-second wait.
            Assert.Equal(eGameState.begin, Game.getGameState());
            Host.Wait(3);
            Assert.Equal(1f, Time.timeScale);
            Host.Command("key Escape");
            Host.Command("tap btn_mainmenu");
            Assert.Equal("SceneWorkShop", Application.loadedLevelName);
        }
    }
}
