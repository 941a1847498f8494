// The workshop scenes (SceneWorkShop, SceneWorkShopHalloween): the garage camera with its Animator,
// the showcase bikes and riders, and the two flows of menus.
using System;
using System.Linq;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// The next free grid cell. Gui resets it to 0 for each scene, and every two-argument
        /// Button call takes one.
        /// </summary>
        static int s_cell;
        static Vector3 s_gridOrigin;

        /// <summary>A button in the next free cell of the GUI's grid, so that a tap reaches each one.</summary>
        public static GameObject Button(string name, Transform parent)
        {
            int cell = s_cell++;
            // Each row holds 24 cells, 0.7 apart, and rows run downward from y 4.6. Cell 25 is
            // column 1, row 1, which gives (992.3, 3.9, 0) with the Gui origin. The two flows take
            // 30 cells each, so Flow2 starts at column 6 of row 1 and the last cell sits on row 2
            // at y 3.2.
            Vector3 world = s_gridOrigin + new Vector3(-8.4f + (cell % 24) * 0.7f, 4.6f - (cell / 24) * 0.7f, 0);
            GameObject go = Button(name, parent, 0, 0, 0.5f);
            // The grid cell's world position replaces whatever position the overload gave.
            go.transform.position = world;
            return go;
        }

        /// <summary>The GUI camera and root, far from the 3D world so the menus' short rays meet only buttons.</summary>
        static GameObject Gui()
        {
            // The reset must come before any button so that cells count from 0 in each scene. The
            // origin matches the root at x 1000.
            s_cell = 0;
            s_gridOrigin = new Vector3(1000, 0, 0);
            GameObject root = GuiCamera();
            // This needs an object named "GUI Camera"; Find gives null otherwise and this line
            // throws. The camera sits five units in front of the root on z.
            GameObject.Find("GUI Camera").transform.position = new Vector3(1000, 0, -5);
            root.transform.position = new Vector3(1000, 0, 0);
            return root;
        }

        /// <summary>A bike as the prefabs and the garage hold it: CarController with its wheels,
        /// engine, brakes, handling, paints and lights, ConfigCar, a Rigidbody and an AudioListener.</summary>
        public static GameObject Bike(ePlayerCarType type, Transform parent = null)
        {
            GameObject go = Obj(type.ToString(), parent, typeof(Rigidbody), typeof(AudioSource), typeof(AudioListener), typeof(ConfigCar), typeof(CarController), typeof(ChoqueController));
            // The root and its child collider both carry "PlayerCar", so a hit on either reports
            // the tag.
            go.tag = "PlayerCar";
            // The layer must be defined, because NameToLayer gives -1 for an unknown name.
            go.layer = LayerMask.NameToLayer("Car");
            Rigidbody body = go.GetComponent<Rigidbody>();
            body.mass = 200;
            body.drag = 0.1f;
            GameObject collider = Obj("Collider", go.transform, typeof(BoxCollider));
            collider.tag = "PlayerCar";
            collider.GetComponent<BoxCollider>().size = new Vector3(0.8f, 1.2f, 2.2f);
            collider.GetComponent<BoxCollider>().center = new Vector3(0, 0.6f, 0);
            GameObject overtake = Obj("OvertakeCollider", go.transform, typeof(BoxCollider), typeof(OvertakeCollider));
            overtake.GetComponent<BoxCollider>().isTrigger = true;
            // The trigger is twice the road width across and 1 deep, so it spans the road beside
            // the bike.
            overtake.GetComponent<BoxCollider>().size = new Vector3(RoadWidth * 2, 2, 1);
            ChoqueController crash = go.GetComponent<ChoqueController>();
            // ChoqueController is added with the bike but starts disabled.
            crash.enabled = false;
            Set(crash, "_Overtake", overtake);
            CarController cc = go.GetComponent<CarController>();
            Set(cc, "_carType", type);
            Set(cc, "_collider", collider.GetComponent<BoxCollider>());
            Set(cc, "_configCar", go.GetComponent<ConfigCar>());
            GameObject paint = Obj("Body", go.transform, typeof(MeshRenderer));
            Set(cc, "_body", new[] { paint });
            Set(cc, "_playerCarBody", paint.transform);
            Set(cc, "_pinturas", Enumerable.Range(0, 4).Select(i => new Material { name = "Paint" + i }).ToArray());
            Set(cc, "_pinturaIACarRace", new Material { name = "PaintRival" });
            Set(cc, "_exhaust", new[] { Obj("Exhaust", go.transform).transform });
            Set(cc, "_velocityReductionDistance", 30f);
            Set(cc, "_velocityIncreaseDistance", 60f);
            Set(cc, "_velocityReductionFactor", 0.5f);
            Set(cc, "_velocityIncreaseFactor", 1f);
            cc.wheelF = Wheel(go.transform, "WheelFront", 0.9f, true);
            cc.wheelR = Wheel(go.transform, "WheelRear", -0.9f, false);
            // The engine's max RPM in top gear sets the top speed (about 55 m/s); the drag alone would allow far more, which the nitro uses.
            cc.engine = Set(Set(new CarController.Engine { gearRatios = new[] { 45f, 32f, 23f, 18f, 14f, 11.5f }, minRPM = 1000 }, "_force", 900f + 40 * (int)type), "_maxRPM", 9000f + 200 * (int)type);
            // 10 is the low end of the 10 to 17.5 range that Flow gives BarBrake and BarHandling.
            cc.breakSystem = Set(new CarController.BreakSystem(), "_breakForce", 10f);
            cc.handling = Set(new CarController.Handling(), "_handlingForce", 10f);
            cc.frontLights = new[] { Add<Light>("FrontLight", go.transform) };
            cc.rearLights = new[] { Add<Light>("RearLight", go.transform) };
            ConfigCar config = go.GetComponent<ConfigCar>();
            Set(config, "_MinVel", 10f);
            Set(config, "_breakForce", 3f);
            Set(config, "_volumeSound", 1f);
            // 180 to 240 is the same span that Flow gives BarSpeed.
            Set(config, "_velocitiesLevel", new[] { 180, 200, 220, 240 });
            Set(config, "_engineThrottle", new AudioClip());
            Set(config, "_engineNoThrottle", new AudioClip());
            return go;
        }

        static CarController.Wheel Wheel(Transform bike, string name, float z, bool front)
        {
            GameObject w = Obj(name, bike, typeof(WheelCollider));
            w.layer = LayerMask.NameToLayer("Wheel");
            // The wheel is raised by its radius, 0.33, so the tyre's bottom is level with the
            // bike's origin. A z of ±0.9 puts the axles 1.8 apart.
            w.transform.localPosition = new Vector3(0, 0.33f, z);
            w.GetComponent<WheelCollider>().radius = 0.33f;
            Transform visual = Obj("Tyre", w.transform).transform;
            return new CarController.Wheel { transform = visual, collider = w.GetComponent<WheelCollider>(), isFront = front, psSmoke = Add<ParticleSystem>("Smoke", w.transform) };
        }

        /// <summary>A rider: AnimatorToRagdoll with its Animator, the "hip", spine and head bodies.</summary>
        public static GameObject Rider(ePlayerConductorType type, Transform parent = null)
        {
            GameObject go = Obj("Rider" + type, parent, typeof(Animator), typeof(AudioSource), typeof(AudioListener), typeof(AnimatorToRagdoll));
            go.tag = "Conductor";
            go.layer = LayerMask.NameToLayer("Conductores");
            AnimatorToRagdoll rider = go.GetComponent<AnimatorToRagdoll>();
            Set(rider, "_conductorType", type);
            Set(rider, "_animador", go.GetComponent<Animator>());
            Set(rider, "scanFrequency", 0.5f);
            Set(rider, "_velMirada", 2f);
            GameObject hip = Obj("hip", go.transform, typeof(Rigidbody), typeof(BoxCollider));
            hip.transform.localPosition = new Vector3(0, 1, 0);
            GameObject spine = Obj("spine", hip.transform, typeof(Rigidbody), typeof(BoxCollider));
            Obj("head", spine.transform, typeof(Rigidbody), typeof(SphereCollider));
            // Passing true reaches inactive children too. Kinematic bodies follow their transforms
            // instead of falling. Hip, spine and head weigh 30 in all.
            foreach (Rigidbody rb in go.GetComponentsInChildren<Rigidbody>(true)) { rb.isKinematic = true; rb.mass = 10; }
            Set(rider, "_waist", hip);
            Set(rider, "_Spine", spine);
            Set(rider, "_POV", Obj("POV", go.transform));
            Set(rider, "_screamSounds", new[] { new AudioClip(), new AudioClip() });
            return go;
        }

        static void Workshop()
        {
            GameObject gui = Gui();
            Add<Light>("Directional Light");
            Obj("garage new");
            Light spot = Add<Light>("Spot Light");
            spot.type = LightType.Spot;

            // The garage camera: ScenesController moves its Animator's "X" and "Y".
            GameObject camera = Obj("Camera", null, typeof(Camera), typeof(Animator), typeof(AudioListener), typeof(ScenesController), typeof(DragMouseOrbit));
            // The mask keeps everything but UILayer, so the garage camera never draws the menus.
            camera.GetComponent<Camera>().cullingMask = ~(1 << UILayer);
            ScenesController scenes = camera.GetComponent<ScenesController>();
            Set(scenes, "_SpotLight", spot);
            ePlayerConductorType[] showcase = { ePlayerConductorType.Hogan, ePlayerConductorType.SexyGirl, ePlayerConductorType.BikerMale, ePlayerConductorType.GhostPumpkin };
            // Showcase riders stand at x 3, 2 apart on z: 0, 2, 4 and 6.
            Set(scenes, "_DriversMostrador", showcase.Select((t, i) => { GameObject r = Obj("Showcase" + t); r.transform.position = new Vector3(3, 0, i * 2); return r; }).ToArray());

            // The garage's bikes, in the order GuiWorkShop indexes them.
            ePlayerCarType[] order = { ePlayerCarType.MotoDucati, ePlayerCarType.MotoDucati1199, ePlayerCarType.MotoBrough, ePlayerCarType.MotoHarley,
                ePlayerCarType.MotoChopper, ePlayerCarType.MotoDucati900, ePlayerCarType.MotoLotus, ePlayerCarType.MotoHalloween2 };
            GameObject garage = Obj("Garage");
            GameObject[] bikes = order.Select((t, i) =>
            {
                GameObject b = Bike(t, garage.transform);
                // Bikes stand 3 apart on z, so the eighth is at z 21.
                b.transform.position = new Vector3(-4, 0, i * 3);
                // Kinematic so that physics leaves the displayed bikes where they are.
                b.GetComponent<Rigidbody>().isKinematic = true;
                return b;
            }).ToArray();

            GameObject selector = Obj("FlowSelector", null, typeof(FlowSelector));
            // Both flows share the one camera and the one bike array.
            GameObject flow1 = Flow("Flow1", gui.transform, typeof(GuiMainMenu), typeof(GuiWorkShop), camera, bikes);
            GameObject flow2 = Flow("Flow2", gui.transform, typeof(GuiMainMenu2), typeof(GuiWorkShop2), camera, bikes);
            FlowSelector flows = selector.GetComponent<FlowSelector>();
            Set(flows, "Flow1", flow1);
            Set(flows, "Flow2", flow2);
            Set(flows, "punkRenderer", new[] { Add<SkinnedMeshRenderer>("Punk", garage.transform), Add<SkinnedMeshRenderer>("Punk2", garage.transform) });
            Fill(flows);
        }

        /// <summary>One flow: the main menu with its buttons and panels, and the workshop with its
        /// three button panels and the buy popup prefab.</summary>
        static GameObject Flow(string name, Transform gui, Type menuType, Type workshopType, GameObject camera, GameObject[] bikes)
        {
            GameObject flow = Obj(name, gui);
            GameObject principal = Obj("BotoneraPrincipal", flow.transform);

            Component menu = Obj("GuiMainMenu", flow.transform).AddComponent(menuType);
            // Buttons and fields pair by index, so the two arrays must keep the same length and
            // order.
            string[] menuButtons = { "btn_leaderboard", "btn_share", "btn_rate", "btn_removeads", "btn_Option", "btn_play", "btn_Achivements", "btn_Tutorial", "btn_FreeCoins", "btn_Motorcycle" };
            string[] fields = { "_btn_LeaderBoard", "_btn_Share", "_btn_Rate", "_btn_removeads", "_btn_Option", "_btn_Play", "_btn_Achivements", "_btn_Tutorial", "_btn_FreeCoins", "_btn_Motorcycle" };
            for (int i = 0; i < menuButtons.Length; i++) Set(menu, fields[i], Button(menuButtons[i], principal.transform));
            // This reads back the button set in the loop above, so it must come after that loop.
            RemoveAdsBlink blink = Obj("Blink", ((GameObject)Get(menu, "_btn_removeads")).transform, typeof(SpriteRenderer), typeof(RemoveAdsBlink)).GetComponent<RemoveAdsBlink>();
            Set(blink, "_sprite", blink.GetComponent<SpriteRenderer>());
            Button("btn_Driver", principal.transform);
            Button("btn_store", principal.transform);
            Button("CameraDrag", principal.transform);
            GameObject tutorial = Button("Sprite_Tutorial", flow.transform);
            tutorial.AddComponent<TutorialController>();
            tutorial.transform.localScale = new Vector3(1, 1, 1);
            // The tutorial sprite is hidden until the menu shows it.
            tutorial.SetActive(false);
            Set(menu, "_tutorialSprite", tutorial);
            GameObject freeCoins = Obj("GUIFreeCoins", flow.transform, typeof(GUIFreeCoins));
            Set(freeCoins.GetComponent<GUIFreeCoins>(), "_textCoin", Label("FreeCoinsText", freeCoins.transform));
            Button("btn_Ok_FreeCoin", freeCoins.transform);
            Set(menu, "_GUIFreeCoins", freeCoins);
            GameObject sure = Obj("GUIAreYouSure", flow.transform);
            Button("btn_confirm_yes", sure.transform);
            Button("btn_confirm_no", sure.transform);
            Set(menu, "_GUIAreYouSure", sure);
            Set(menu, "GuiInGameOptionsType", Obj("GuiInGameOptionsType", flow.transform));

            Component shop = Obj("GuiWorkShop", flow.transform).AddComponent(workshopType);
            Set(shop, "_BotoneraPrincipal", principal);
            GameObject motos = Obj("BotoneraMotos", flow.transform);
            // These four buttons only take grid cells and are not handed to the workshop.
            foreach (string b in new[] { "btn_PrevCar", "btn_NextCar", "btn_NextColor", "btn_Back" }) Button(b, motos.transform);
            Set(shop, "_btn_Unlock", Button("Unlock", motos.transform));
            // The driver panel has its own btn_Next; this field holds the one on the bike panel.
            Set(shop, "_btn_Next", Button("btn_Next", motos.transform));
            Set(shop, "btn_UpgradeSpeed", Button("btn_UpgradeSpeed", motos.transform));
            Set(shop, "btn_UpgradeHandling", Button("btn_UpgradeHandling", motos.transform));
            Set(shop, "btn_UpgradeBrake", Button("btn_UpgradeBrake", motos.transform));
            // _btn_Unlock must be set first, because the price label rides on the Unlock button.
            Set(shop, "_Moto_Price", Label("MotoPrice", ((GameObject)Get(shop, "_btn_Unlock")).transform));
            Set(shop, "_TextCoin", Label("TextCoin", motos.transform));
            // Each bar spans its value from level 0 to level 3: the bike's speeds, and handling and brake (10 plus 2.5 a level).
            Set(shop, "_BarSpeed", Bar("BarSpeed", motos.transform, 180, 240));
            Set(shop, "_BarHandling", Bar("BarHandling", motos.transform, 10, 17.5f));
            Set(shop, "_BarBrake", Bar("BarBrake", motos.transform, 10, 17.5f));
            GameObject drivers = Obj("BotoneraDriver", flow.transform);
            foreach (string b in new[] { "btn_PrevDriver", "btn_NextDriver", "btn_Next", "btn_Back" }) Button(b, drivers.transform);
            Set(shop, "_BotoneraMotos", motos);
            Set(shop, "_BotoneraDriver", drivers);
            Set(shop, "_MotosEnScene", bikes);
            Set(shop, "_Camara", camera);
            Set(shop, "_GuiPopupBuy", PopupBuy());
            return flow;
        }

        static YellowBarUpgrade Bar(string name, Transform parent, float min, float max)
        {
            YellowBarUpgrade bar = Add<YellowBarUpgrade>(name, parent);
            Set(bar, "_PosLeftYellowBar", Obj("Left", parent));
            Set(bar, "_YellowBar", Obj("Yellow", bar.transform));
            Set(bar, "_GreyBar", Obj("Grey", bar.transform));
            Set(bar, "_minLevel", min);
            Set(bar, "_maxLevel", max);
            return bar;
        }

        /// <summary>The buy popup prefab: yes and no, the store pair, and the not-enough-coins button.</summary>
        static GameObject PopupBuy()
        {
            GameObject popup = Obj("GuiPopupBuy", null, typeof(GuiPopupBuy));
            popup.layer = UILayer;
            GuiPopupBuy gui = popup.GetComponent<GuiPopupBuy>();
            Set(gui, "popup", popup);
            string[] names = { "btn_YesPopup", "btn_NoPopup", "btn_StoreYes", "btn_StoreNo", "btn_NotEnoughCoins" };
            string[] fields = { "_buttonYes", "_buttonNo", "_buttonStoreYes", "_buttonStoreNo", "_buttonNoEnoughCoins" };
            for (int i = 0; i < names.Length; i++)
            {
                // Five buttons in a row at y -1, with x from -2.4 to 2.4 in steps of 1.2.
                GameObject b = Button(names[i], popup.transform, -2.4f + i * 1.2f, -1, 0.8f);
                Set(gui, fields[i], b);
            }
            Set(gui, "Label", Label("Label", popup.transform));
            Set(gui, "Label2", Label("Label2", popup.transform));
            Set(gui, "Label3", Label("Label3", popup.transform));
            Set(gui, "_Text_Coin", Label("PopupCoins", popup.transform));
            // The modal background covers the screen just behind the popup's buttons, so taps stop at it.
            GameObject background = Obj("BackGround", popup.transform, typeof(SpriteRenderer), typeof(BoxCollider));
            background.transform.localPosition = new Vector3(0, 0, 0.5f);
            background.GetComponent<BoxCollider>().size = new Vector3(40, 20, 0.1f);
            Set(gui, "_GameObject_BackGround", background);
            Fill(gui, 2);
            return Engine.MakePrefab(popup);
        }
    }
}
