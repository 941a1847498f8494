// The race scenes (SceneInGame, SceneInGameNight): the Game with its inspector values, the GUI
// camera with GUIController and its screen prefabs, the main camera, the traffic spawner, the
// checkpoint, and in PrefabsList the road pieces, the traffic and the effects.
using System;
using System.Linq;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// The tutorial sprite is put on this layer, and the GUI camera's culling mask includes it
        /// along with UILayer.
        /// </summary>
        public const int OverlayLayer = 1;
        /// <summary>
        /// RoadWidth sizes the checkpoint gate (10 wide), the spawner trigger (20), the despawn
        /// trigger (30) and Game.AnchoRoad.
        /// </summary>
        const float RoadLength = 200, RoadWidth = 10;

        /// <summary>Buttons of a GUI prefab are laid out from its own origin.</summary>
        static GameObject GuiPrefab(string name, params Type[] components)
        {
            // s_cell and s_gridOrigin are layout state shared with the helpers that place buttons
            // and labels. Resetting them here, before any child is made, starts each prefab's
            // layout from zero.
            s_cell = 0;
            s_gridOrigin = Vector3.zero;
            GameObject go = Obj(name, null, components);
            go.layer = UILayer;
            return go;
        }

        static void SceneInGame() { Race(false); }
        static void SceneInGameNight() { Race(true); }

        /// <summary>The race; the night scene's clock starts at night, so Daylight sets night mode.</summary>
        static void Race(bool night)
        {
            // The GUI camera: GUIController's screens place themselves in front of it.
            Camera gui = Add<Camera>("GUI Camera");
            // Orthographic size 5 gives a view 10 units high, centred on the camera at y 10.
            gui.orthographic = true;
            gui.orthographicSize = 5;
            // The mask has two bits, UILayer and OverlayLayer. Host.ScreenPoint takes the last
            // camera in allCameras whose mask covers an object's layer, and Host.Tappable lists
            // only objects seen by a camera named "GUI Camera".
            gui.cullingMask = 1 << UILayer | 1 << OverlayLayer;
            gui.depth = 1;
            gui.transform.position = new Vector3(0, 10, -10);
            // GUIController is given five screen prefabs; each is built first and then turned into
            // a prefab with MakePrefab.
            GUIController screens = gui.gameObject.AddComponent<GUIController>();
            Set(screens, "GuiInGameType", Hud());
            GameObject options = GuiPrefab("Options");
            // Because a parent is given, Options takes its child branch and builds the pause
            // screen inside the prefab root.
            Options(options.transform);
            Set(screens, "GuiInGameOptionsType", Engine.MakePrefab(options));
            Set(screens, "GuiReviveType", Revive());
            Set(screens, "GuiEndGameType", EndGame());
            // The end-race screen is only an empty object turned into a prefab.
            Set(screens, "GuiEndRace", Engine.MakePrefab(Obj("GuiEndRace")));

            Camera main = MainCamera();
            CameraController follow = main.gameObject.AddComponent<CameraController>();
            // The listener exists but starts disabled.
            main.gameObject.AddComponent<AudioListener>().enabled = false;
            // Two follow views, each with its own height, tilt and z offset.
            follow.Camaras = new[]
            {
                new CameraController.Camara { Altura = 2.5f, Inclinacion = 10, DesplazamientoZ = 6, PlayerPos = true },
                new CameraController.Camara { Altura = 1.2f, Inclinacion = 5, DesplazamientoZ = 0.5f, PlayerPos = true },
            };
            Set(follow, "_tiempoLerp", 5f);
            Set(follow, "_TiempoInclinacion", 5f);
            Set(follow, "_tiempoLerpChoque", 10f);
            // Fill runs after the lerp times are set.
            Fill(follow);

            // The tutorial sits at z -9.5, 0.5 in front of the GUI camera at z -10. Its 18 by 10
            // collider covers the whole 10-high view at aspects up to 1.8, so a tap anywhere on it
            // hits it.
            GameObject tutorial = Button("Sprite_Tutorial", null, 0, 10, 10);
            tutorial.transform.position = new Vector3(0, 10, -9.5f);
            tutorial.GetComponent<BoxCollider>().size = new Vector3(18, 10, 0.1f);
            // OverlayLayer is in the GUI camera's mask, so the sprite is seen and tappable while
            // active. It starts inactive and is handed to Game as _tutorialSprite.
            tutorial.layer = OverlayLayer;
            tutorial.AddComponent<TutorialController>();
            tutorial.SetActive(false);

            // The gate is a trigger 10 wide, 4 high and 4 deep, centred at y 2, so it spans from y
            // 0 to y 4.
            Checkpoint checkpoint = Add<Checkpoint>("Checkpoint");
            BoxCollider gate = checkpoint.gameObject.AddComponent<BoxCollider>();
            gate.isTrigger = true;
            gate.size = new Vector3(RoadWidth, 4, 4);
            gate.center = new Vector3(0, 2, 0);
            Set(checkpoint, "_texto", Label("CheckpointText", checkpoint.transform));
            Fill(checkpoint);

            // The Game object carries its AudioSource, Game and DeterminateWinner components.
            // Public values are assigned directly below and the rest go through Set by name.
            GameObject gameObject = Obj("Game", null, typeof(AudioSource), typeof(Game), typeof(DeterminateWinner));
            Game game = gameObject.GetComponent<Game>();
            game.AnchoRoad = RoadWidth;
            game.CantidadCarriles = 4;
            game.ScoreOverTake = 100;
            game.ScoreHighSpeedTime = 50;
            game.ScoreDistance = 1;
            game.ScoreOppositeDistance = 2;
            game.ScoreCheckpoint = 1000;
            game.CheckpointInitialMultiplicator = 1;
            game.CheckpointStepMultiplicator = 0.25f;
            game.ScoreWinRace = 10000;
            Set(game, "MaxHealth", 100f);
            Set(game, "MinVelocityOverTake", 60);
            Set(game, "MinVelocityHighSpeed", 100);
            Set(game, "MinVelocityOppositeDistance", 60);
            Set(game, "MaxIACarPool", 24);
            Set(game, "InitialTime", 45f);
            Set(game, "CheckpointTime", 20f);
            Set(game, "RaceDistance", 3000f);
            Set(game, "CoeficienteMoneyDay", 0.1f);
            Set(game, "CoeficienteMoneyNight", 0.15f);
            Set(game, "_checkpoint", checkpoint);
            Set(game, "_tutorialSprite", tutorial);
            // NitroSound is a child of the Game object with its own AudioSource.
            game.AudioSourceNitro = Obj("NitroSound", gameObject.transform, typeof(AudioSource));
            Fill(game, 3);

            // The countdown's sprites, labelled so a console shows them.
            CountDown count = Add<CountDown>("CountDown");
            // The countdown sits at y 12, z -9, above the centre of the GUI camera's view.
            count.transform.position = new Vector3(0, 12, -9);
            // Each label's text is its key upper-cased, so "go" shows as "GO". The label's
            // GameObject goes into the field "_count_1", "_count_2", "_count_3" or "_count_go".
            foreach (string n in new[] { "1", "2", "3", "go" })
            {
                TextMesh t = Label("Count_" + n, count.transform);
                t.text = n.ToUpper();
                Set(count, "_count_" + n, t.gameObject);
            }
            // Unity's serializer gives the public engine field a default instance.
            Fill(Add<SoundController>("SoundController"), 2)._engine = new CarController.Engine();

            // The spawner's trigger is twice the road width, 20 wide.
            GameObject spawner = Obj("IACarSpawner", null, typeof(BoxCollider), typeof(IACarSpawner));
            spawner.GetComponent<BoxCollider>().isTrigger = true;
            spawner.GetComponent<BoxCollider>().size = new Vector3(RoadWidth * 2, 4, 4);
            IACarSpawner traffic = spawner.GetComponent<IACarSpawner>();
            Set(traffic, "m_mask", (LayerMask)(1 << LayerMask.NameToLayer("Car")));
            // The curve rises from 1 at time 0 to 3 at time 1.
            Set(traffic, "_CurveSpawner", new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 3)));
            // Race mode asks for 2 cars and time mode for 3; both share the same road length and
            // spawn-block distances.
            traffic.RaceModeOptions = new IACarSpawner.IACarSpawnerOptions { CantidadAutos = 2, LargoRoad = 300, DistanceSpawnBlockMin = 1500, DistanceSpawnBlockMax = 3000 };
            traffic.TimeModeOptions = new IACarSpawner.IACarSpawnerOptions { CantidadAutos = 3, LargoRoad = 300, DistanceSpawnBlockMin = 1500, DistanceSpawnBlockMax = 3000 };

            // Traffic goes back to the pool as it passes a trigger that rides under the camera, behind the bike.
            GameObject delete = Obj("IACarDelete", main.transform, typeof(BoxCollider), typeof(Rigidbody), typeof(IACarDelete));
            // The trigger hangs from the main camera at local z -10, so it follows the camera. A
            // kinematic Rigidbody lets Unity report trigger contacts with it while physics does
            // not move it.
            delete.transform.localPosition = new Vector3(0, 0, -10);
            delete.GetComponent<BoxCollider>().isTrigger = true;
            // At 30 wide, the trigger spans three road widths.
            delete.GetComponent<BoxCollider>().size = new Vector3(RoadWidth * 3, 12, 4);
            delete.GetComponent<Rigidbody>().isKinematic = true;

            GameObject daylight = Obj("Daylight", null, typeof(LightTunnel), typeof(Daylight));
            // Intensity is 0.2 at hours 0 and 24 and peaks at 1 at hour 12. A start at hour 23
            // lies near the low end, while hour 12 starts at the peak.
            Set(daylight.GetComponent<Daylight>(), "m_lightIntensity", new AnimationCurve(new Keyframe(0, 0.2f), new Keyframe(12, 1), new Keyframe(24, 0.2f)));
            Set(daylight.GetComponent<Daylight>(), "m_hour", night ? 23f : 12f);
            // The hour is advanced at speed 0.01 by the Daylight component.
            Set(daylight.GetComponent<Daylight>(), "m_speed", 0.01f);
            Fill(daylight.GetComponent<LightTunnel>(), 2);
            Fill(daylight.GetComponent<Daylight>());
            Fill(Add<WeatherController>("Weather"));
            PerformanceScript fps = Add<PerformanceScript>("FPS");
            // The three frame-rate levels, 20, 30 and 40, are refreshed every 2 seconds.
            Set(fps, "m_lodFPS", new[] { 20, 30, 40 });
            Set(fps, "m_refreshRate", 2f);
            Fill(fps);
            DistanceBar bar = Add<DistanceBar>("DistanceToCheckBar");
            // The bar's body scales up to 1.
            Set(bar, "maxScaleBodyBar", 1f);
            Fill(bar);
        }

        /// <summary>The in-game HUD: the three control layouts, the top buttons and the labels.</summary>
        static GameObject Hud()
        {
            // The HUD prefab is tagged "HUD".
            GameObject hud = GuiPrefab("HUD", typeof(HUD));
            hud.tag = "HUD";
            HUD controls = hud.GetComponent<HUD>();
            Set(controls, "Layer", (LayerMask)(1 << UILayer));
            GameObject top = Obj("BotonesSuperiores", hud.transform);
            foreach (string b in new[] { "btn_pause", "btn_camara", "btn_horn", "btn_nitro", "btn_Snow", "btn_Rain", "btn_Sand" }) Button(b, top.transform);
            // The three control layouts are: two touch areas; four buttons; two turn areas plus
            // brake. btn_brake is made twice, once under Input2 and once under Input3.
            string[][] layouts = { new[] { "area_accelerate", "area_brake" }, new[] { "btn_accelerate", "btn_brake", "btn_left", "btn_right" }, new[] { "area_turn_left", "area_turn_right", "btn_brake" } };
            for (int i = 0; i < 3; i++)
            {
                // Layout i becomes "Input1", "Input2" or "Input3" and is stored in the field of
                // the same name.
                GameObject layout = Obj("Input" + (i + 1), hud.transform);
                foreach (string b in layouts[i]) Button(b, layout.transform);
                Set(controls, "Input" + (i + 1), layout);
            }
            Fill(controls);

            LabelsHud labels = Add<LabelsHud>("Labels", hud.transform);
            string[] texts = { "LabelSpeed", "LabelScore", "LabelOverTakes", "LabelDistance", "LabelOppositeDistance", "LabelHighSpeedTime", "valorCheckpoint", "LabelDistancia" };
            // The eight labels are spaced 1.5 apart at x -6, -4.5 … 4.5, all at -3, and each is
            // stored under its own name.
            for (int i = 0; i < texts.Length; i++) Set(labels, texts[i], Label(texts[i], labels.transform, -6 + i * 1.5f, -3));
            GameObject timer = Obj("Timer", labels.transform);
            Set(labels, "LabelTimer", Label("LabelTimer", timer.transform));
            Set(labels, "TituloLabelTimer", Label("TituloLabelTimer", timer.transform));
            Set(labels, "UnidadLabelTimer", Label("UnidadLabelTimer", timer.transform));
            GameObject notice = Obj("CheckPointNotice", labels.transform, typeof(CheckPointNotice));
            Set(notice.GetComponent<CheckPointNotice>(), "_textMultiplicator", Label("CheckPointNoticeText", notice.transform));
            Fill(notice.GetComponent<CheckPointNotice>());
            // The notice is filled first and then hidden until needed.
            notice.SetActive(false);
            Set(labels, "checkPointNotice", notice);
            GameObject timeUp = Obj("TimeUp");
            Label("TimeUpText", timeUp.transform).text = "TIME UP";
            // The "TIME UP" object becomes a prefab that is handed to the labels.
            Set(labels, "timeupNoticePRFB", Engine.MakePrefab(timeUp));
            // Fill has to run first: HighScoreNotice, which the next line reads and hides, is set
            // by nothing above.
            Fill(labels);
            ((GameObject)Get(labels, "HighScoreNotice")).SetActive(false);
            return Engine.MakePrefab(hud);
        }

        /// <summary>The revive offer: coins or a rewarded video, or no.</summary>
        static GameObject Revive()
        {
            GameObject revive = GuiPrefab("GuiRevive", typeof(GuiRevive));
            GuiRevive offer = revive.GetComponent<GuiRevive>();
            Set(offer, "Layer", (LayerMask)(1 << UILayer));
            Set(offer, "_btn_Yes_Coins", Button("btn_reviveCoins_yes", revive.transform));
            Set(offer, "_btn_Yes_Video", Button("btn_reviveVideo_yes", revive.transform));
            Button("btn_revive_no", revive.transform);
            // Only the two yes buttons get an EffectButton; btn_revive_no has none and is stored
            // in no field.
            foreach (string b in new[] { "_btn_Yes_Coins", "_btn_Yes_Video" }) Fill(((GameObject)Get(offer, b)).AddComponent<EffectButton>(), 3);
            // A revive costs 10000 coins.
            Set(offer, "valorReviveCoins", 10000f);
            Fill(offer);
            return Engine.MakePrefab(revive);
        }

        /// <summary>The end screen with its labels and buttons.</summary>
        static GameObject EndGame()
        {
            GameObject end = GuiPrefab("GuiEndGame", typeof(GuiEndGame));
            GuiEndGame screen = end.GetComponent<GuiEndGame>();
            Set(screen, "Layer", (LayerMask)(1 << UILayer));
            // The four buttons hang under "Botonera", which is also stored as _Botonera.
            GameObject buttons = Obj("Botonera", end.transform);
            Set(screen, "_Botonera", buttons);
            Set(screen, "_btn_Restart", Button("btn_restart", buttons.transform));
            Set(screen, "_btn_Menu", Button("btn_mainmenu", buttons.transform));
            Set(screen, "_btn_removeads", Button("btn_removeads", buttons.transform));
            Set(screen, "_btn_adsReward", Button("btn_AdsReward", buttons.transform));
            GameObject labels = Obj("LabelsGuiEndGame", end.transform, typeof(LabelsGuiEndGame));
            Set(screen, "_Labels", labels);
            // The labels component is filled before the screen that refers to it.
            Fill(labels.GetComponent<LabelsGuiEndGame>());
            Fill(screen);
            return Engine.MakePrefab(end);
        }
    }
}
