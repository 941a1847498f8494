/*
 * Exercises a running race through the RaceRun base. StartRace takes an input-mode button and the
 * taps that lead to the race, Accelerate presses the throttle or a named button for some seconds,
 * and Game is the race's controller. Tests set scenes up by hand, placing the bike, the rival or
 * pooled cars and reading private fields with Scenes.Get. They then let frames pass with Host.Wait
 * before checking health, score, game state, camera, sound and nitro.
 */
using Example;
using Market;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class RaceEventsTests : RaceRun
    {
        GameObject Bike { get { return Game.getPlayerCar(); } }

        /// <summary>A road-works block whose front stands this far behind the bike's origin (its box spans 58 to 62 m ahead of its own origin).</summary>
        GameObject BlockBehind(float back)
        {
            // The origin goes to bike z - 62 - back. For example, back 2 puts the box 6 to 2 m
            // behind the bike, and back -2.5 puts it from 1.5 m behind to 2.5 m ahead.
            return (GameObject)Object.Instantiate(GameObject.FindWithTag("PrefabsList").GetComponent<PrefabsList>().getBlockIACars(), new Vector3(0, 0, Bike.transform.position.z - 62 - back), Quaternion.identity);
        }

        /// <summary>A traffic car from the pool, active and still, this far ahead of the bike and this far to its side.</summary>
        IACarController CarAhead(float ahead, float side = 0)
        {
            GameObject car = Game.getIACar();
            car.transform.position = Bike.transform.position + new Vector3(side, 0.2f, ahead);
            IACarController ia = car.GetComponent<IACarController>();
            // setIsActive switches the pooled car on, so it takes part in the race at the position
            // just set.
            ia.setIsActive(true);
            return ia;
        }

        [Fact]
        public void TwoWayScoresRidingInTheOncomingLanesOnly()
        {
            StartRace("btn_inputmode3", "tap btn_twoway");
            Host.Wait(3);
            // Three seconds on the right side score no opposite distance.
            Assert.Equal(0, Game.getOppositeDistance());
            Host.Command("hold area_turn_left 0.5");
            Host.Wait(1);
            // Half a second on the left turn area takes the bike below 40% of the road width, into
            // the oncoming lanes, where distance starts to count.
            Assert.True(Bike.transform.position.x < Game.AnchoRoad * 0.4f);
            Assert.True(Game.getOppositeDistance() > 0);
        }

        [Fact]
        public void TheRivalsPaceFollowsTheGapToThePlayer()
        {
            StartRace("btn_inputmode2", "tap btn_race", "tap btn_easy");
            CarController rival = GameObject.Find("IACarRace").GetComponent<CarController>();
            // pace puts the rival gap metres ahead of the bike (a negative gap means behind) in
            // the lane at x 3.75, waits 0.2 s and reads its engine RPM factor.
            System.Func<float, float> pace = gap =>
            {
                rival.transform.position = new Vector3(3.75f, 0, Bike.transform.position.z + gap);
                Host.Wait(0.2f);
                return (float)Scenes.Get(rival, "m_engineRPMFactor");
            };
            // 200 m ahead, the rival almost stops pushing, with a factor under 0.1.
            Assert.True(pace(200) < 0.1f);
            // Behind, the catch-up grows with the gap over the increase distance (60 m here).
            Assert.InRange(pace(-100), 1.5f, 1.8f);
        }

        [Fact]
        public void TheRivalPastTheCheckpointFirstWinsAndEndsTheRace()
        {
            StartRace("btn_inputmode2", "tap btn_race", "tap btn_easy");
            // Placing the rival at z 3005 lets it reach the checkpoint before the bike.
            GameObject.Find("IACarRace").transform.position = new Vector3(3.75f, 0, 3005);
            Host.Wait(6);
            Assert.Equal(eGameState.endRace, Game.getGameState());
            Assert.Equal("You Lose", GameObject.Find("LabelGameOver").GetComponent<TextMesh>().text);
        }

        [Fact]
        public void ThePlayerPastTheCheckpointFirstWinsTheBonus()
        {
            StartRace("btn_inputmode2", "tap btn_race", "tap btn_easy");
            Bike.transform.position = new Vector3(5, 0, 2990);
            Bike.rigidbody.velocity = new Vector3(0, 0, 40);
            Host.Wait(1);
            Assert.True(Game.getPlayerWinRace());
            // The winner's score must reach at least 13,000, which is 10,000 times 1.3.
            Assert.True(Game.getScore() >= 10000 * 1.3f);
            // Five more seconds take the state from the win to end, with exactly one end panel
            // shown.
            Host.Wait(5);
            Assert.Equal(eGameState.end, Game.getGameState());
            Assert.Equal("You Win", GameObject.Find("LabelGameOver").GetComponent<TextMesh>().text);
            Assert.Single(Object.FindObjectsOfType<GuiEndGame>());
        }

        [Fact]
        public void ACrashThrowsTheRiderAndARevivalWithCoinsGoesOnPayingItsPrice()
        {
            StartRace();
            Store.Instance.FindCoin().Stock = 20000;
            Accelerate(3);
            // A still car 20 m ahead of a bike that has had three seconds of throttle causes the
            // crash.
            IACarController car = CarAhead(20);
            Host.Wait(1);
            Assert.Equal(0, Game.getHealth());
            // The crashed car keeps running: its brake lights stay on and it moves again once the pool hands it out.
            Assert.True(car.getCollision() && car.enabled && car._lights.BrakeLeft.activeSelf);
            GameObject hip = GameObject.Find("hip");
            // The thrown rider's hip is detached from every parent.
            Assert.Null(hip.transform.parent);
            Host.Wait(5);
            // Five seconds bring up the revival offer, taken here with coins.
            Host.Command("tap btn_reviveCoins_yes");
            Assert.Equal(eGameState.begin, Game.getGameState());
            Assert.Equal(100, Game.getHealth());
            // The relaunch shows 10000 coins, so the revival's 10000 was taken from the 20000 and
            // the lower stock was kept.
            Play();
            Assert.Equal(10000, Store.Instance.FindCoin().Stock);
        }

        [Fact]
        public void NoRevivalEndsTheRun()
        {
            StartRace();
            Store.Instance.FindCoin().Stock = 20000;
            // With _timer at 0.1, time runs out within the wait, which brings up the revival
            // question answered by btn_revive_no.
            Scenes.Set(Game, "_timer", 0.1f);
            Host.Wait(5);
            Host.Command("tap btn_revive_no");
            Assert.Equal(eGameState.end, Game.getGameState());
            Assert.NotNull(GameObject.Find("GuiEndGame(Clone)"));
        }

        [Fact]
        public void ASlowSideSwipeIsNoCrashButAStandingBlockIs()
        {
            StartRace();
            Accelerate(1);
            // A still car half a metre ahead and 1.1 m to the side, after one second of throttle,
            // only grazes the bike, so health stays 100.
            CarAhead(0.5f, 1.1f);
            Host.Wait(0.5f);
            Assert.Equal(100, Game.getHealth());
            BlockBehind(-2.5f);
            // The bike moves to x 2 with the block from 1.5 m behind to 2.5 m ahead of it.
            Bike.transform.position = new Vector3(2, 0, Bike.transform.position.z);
            Host.Wait(0.5f);
            Assert.Equal(0, Game.getHealth());
        }

        [Fact]
        public void AMovingBlockThatRunsIntoTheStandingBikeIsNoCrash()
        {
            StartRace();
            // The block spans 6 to 2 m behind the bike, and a velocity of 5 drives it into the
            // bike, which is stopped at x 2.
            BlockBehind(2).GetComponent<IaCarBlockController>().setVelocity(5);
            Bike.transform.position = new Vector3(2, 0, Bike.transform.position.z);
            Bike.rigidbody.velocity = Vector3.zero;
            Host.Wait(1);
            Assert.DoesNotContain("[exception]", Output);
            Assert.Equal(100, Game.getHealth());
        }

        [Fact]
        public void TheEndScreenRestartsGoesBackOrAsksForRemoveAds()
        {
            StartRace();
            Scenes.Set(Game, "_timer", 0.1f);
            Host.Wait(5);
            // No rewarded ad is offered on this end screen.
            Assert.False(GameObject.Find("btn_AdsReward") != null);
            // The press on restart is released on main menu, so neither acts and the state stays
            // end.
            PressAndRelease("btn_restart", "btn_mainmenu");
            Assert.Equal(eGameState.end, Game.getGameState());
            Host.Command("tap btn_removeads");
            Assert.Contains("[billing] purchase of removeads refused", Output);
            Host.Command("tap btn_restart");
            Assert.Equal(eGameState.begin, Game.getGameState());
            Assert.Equal(0, Game.getScore());
            // The restarted run is run out the same way, and this time it is left by the main
            // menu.
            Scenes.Set(Game, "_timer", 0.1f);
            Host.Wait(7);
            Host.Command("tap btn_mainmenu");
            Assert.Equal("SceneWorkShop", Application.loadedLevelName);
        }

        [Fact]
        public void TheCameraChoiceIsKeptAndTheWeatherToggles()
        {
            StartRace();
            Accelerate(2);
            Host.Command("hold btn_left 0.3");
            Host.Wait(1);
            Transform camera = GameObject.Find("Main Camera").transform;
            // After a short left turn the camera stays within 0.3 m of the bike sideways.
            Assert.True(Bike.transform.position.x < 4.5f && Mathf.Abs(camera.position.x - Bike.transform.position.x) < 0.3f);
            CameraController follow = camera.GetComponent<CameraController>();
            // Marking the second view as parented makes the next camera tap attach the camera to
            // the bike and disable the follow script.
            follow.Camaras[1]._ParentCar = true;
            Host.Command("tap btn_camara");
            // The camera choice is stored as the eCamara int.
            Assert.Equal((int)eCamara.Camara2, PlayerPrefs.GetInt("Camara"));
            Assert.True(camera.parent == Bike.transform && !follow.enabled);
            // Back on a view of its own, the camera follows the bike again.
            Host.Command("tap btn_camara");
            Assert.True(camera.parent == null && follow.enabled);
            Host.Command("tap btn_Snow");
            Assert.NotNull(GameObject.Find("_Snow"));
            Host.Command("tap btn_Snow");
            Assert.Null(GameObject.Find("_Snow"));
        }

        [Fact]
        public void BrakingNarrowsTheViewEndsTheRampsHoldAndStopsTheSpeedParticles()
        {
            StartRace();
            Accelerate(3);
            Camera camera = GameObject.Find("Main Camera").GetComponent<Camera>();
            float wide = camera.fieldOfView;
            // Three seconds of braking after the throttle must leave the view narrower than at
            // full speed.
            Accelerate(3, null, "btn_brake");
            Assert.True(camera.fieldOfView < wide);
            CameraController follow = camera.GetComponent<CameraController>();
            // Scenes.Get reads the follow script's private ramp flag and its speed particle
            // emitter.
            Assert.False((bool)Scenes.Get(follow, "_TiempoIdaOk"));
            ParticleEmitter particles = (ParticleEmitter)Scenes.Get(follow, "_VelocityEffectParticle");
            Assert.True(particles.maxEmission == 0 && particles.minEmission == 0);
            // A brake early in the ramp narrows below normal; the throttle then widens it back to normal.
            Accelerate(0.5f);
            Accelerate(2, null, "btn_brake");
            Assert.True(camera.fieldOfView < 20);
            Accelerate(3);
            Assert.Equal(20, camera.fieldOfView);
        }

        [Fact]
        public void TheEngineLayersTakeTheirOwnPitchAndAResumePlaysNoCrashClip()
        {
            StartRace();
            SoundController sound = Object.FindObjectOfType<SoundController>();
            // With the throttle pitch factor at 0.5, the throttle layer's pitch must be half the
            // idle layer's, to three decimals.
            sound.engineThrottlePitchFactor = 0.5f;
            Accelerate(2);
            AudioSource throttle = (AudioSource)Scenes.Get(sound, "engineThrottleSource"), idle = (AudioSource)Scenes.Get(sound, "engineNoThrottleSource");
            Assert.True(idle.pitch > 0);
            Assert.Equal(idle.pitch / 2, throttle.pitch, 3);
            Commands("tap btn_pause", "tap btn_resume");
            // A pause and resume must not replay the crash or gear-shift sounds.
            Assert.False(((AudioSource)Scenes.Get(sound, "crashHiSpeedSource")).isPlaying);
            Assert.False(((AudioSource)Scenes.Get(sound, "shiftTriggerSource")).isPlaying);
        }

        [Fact]
        public void TheHornMovesTheCarAheadToTheOtherLaneOfItsPair()
        {
            StartRace();
            Bike.transform.position = new Vector3(6.25f, 0, Bike.transform.position.z);
            IACarController car = CarAhead(15);
            // With the car in lane 3 ahead of a bike at x 6.25, the horn moves it to lane 4, its
            // pair, beyond x 7.5.
            car.setNumeroCarril(3);
            Host.Command("tap btn_horn");
            Host.Wait(1.5f);
            Assert.Equal(4, Scenes.Get(car, "_numeroCarril"));
            Assert.True(car.transform.position.x > 7.5f);
        }

        [Fact]
        public void NitroRunsFurtherThanTheAcceleratorUntilTheBarIsEmptyOrLetGo()
        {
            StartRace();
            Accelerate(10);
            CarController.Engine engine = Bike.GetComponent<CarController>().getEngine();
            // topRPM is read after ten seconds of throttle, and later equalities show maxRPM is
            // back at this value after nitro use.
            float topRPM = engine.maxRPM, z = Bike.transform.position.z;
            Host.Command("hold btn_accelerate 2");
            // plain is the distance covered in two seconds of throttle alone.
            float plain = Bike.transform.position.z - z;
            Game.setNitro(100);
            z = Bike.transform.position.z;
            Host.Command("hold btn_nitro 2");
            // Two seconds of nitro from a full bar must cover at least 10 m more than the throttle
            // did.
            Assert.True(Bike.transform.position.z - z > plain + 10);
            // Part of the bar is used, leaving between 1 and 70.
            Assert.InRange(Game.getNitro(), 1, 70);
            // The nitro bar's level is the nitro amount over 100, to three decimals.
            Assert.Equal(Game.getNitro() / 100, Object.FindObjectOfType<LevelBarNitro>().level, 3);
            Assert.Equal(topRPM, engine.maxRPM);
            // Nitro is held with a condition that the bar is empty and maxRPM is back at topRPM.
            Accelerate(10, () => Game.getNitro() == 0 && engine.maxRPM == topRPM, "btn_nitro");
            Assert.Equal(0, Game.getNitro());
            Assert.Equal(topRPM, engine.maxRPM);
            // The keyboard's N key is the nitro button too.
            Game.setNitro(100);
            // SetKeys names the keys held from the next frame, and the empty call after the wait
            // releases N.
            Input.SetKeys("n");
            Host.Wait(1);
            Input.SetKeys();
            Assert.True(Game.getNitro() < 100);
        }
    }
}
