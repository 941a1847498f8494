// The host's part of the Unity player: loads the first scene, runs frames at the fixed step and
// turns the commands of DESIGN.md into input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Example
{
    public static class Host
    {
        const float AfterInput = 0.5f;

        /// <summary>A new run of the player from the first scene, to the first screen that waits.</summary>
        public static void Boot()
        {
            Restart();
            Engine.LoadScene("PreLoading");
            WaitForScreen();
        }

        /// <summary>`scene NAME`: NAME opens in the running player, with the objects kept for the run.</summary>
        public static void Scene(string name)
        {
            Engine.LoadScene(name);
            WaitForScreen();
        }

        /// <summary>Runs until the screen waits for the player: no scene load for a second.</summary>
        static void WaitForScreen()
        {
            string scene = null;
            for (float still = 0, total = 0; still < 1 && total < 20 && !Quit; total += Engine.Step)
            {
                still = scene == Application.loadedLevelName ? still + Engine.Step : 0;
                scene = Application.loadedLevelName;
                Engine.Frame();
            }
        }

        /// <summary>What a scene showed last, printed as it is left.</summary>
        static void Leaving(string scene)
        {
            foreach (TextMesh t in UnityEngine.Object.FindObjectsOfType<TextMesh>())
                if (!string.IsNullOrEmpty(t.text)) Console.WriteLine("[" + scene + "] " + t.name + ": " + t.text.Replace("\n", " "));
        }

        static Dictionary<FieldInfo, object> s_statics;

        /// <summary>What a new process of the player starts from: an empty engine and the game's
        /// static fields as they first were.</summary>
        public static void Restart()
        {
            var fields = typeof(Main).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
                .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => !f.IsLiteral && !f.IsInitOnly);
            if (s_statics == null) s_statics = fields.ToDictionary(f => f, f => f.GetValue(null));
            else foreach (var kv in s_statics) kv.Key.SetValue(null, kv.Value);
            Engine.Reset();
            Engine.SceneLeaving = Leaving;
            AndroidJavaObject.Device["isAlertDialogDismissed"] = false;
            AndroidJavaObject.Device["getAlertDialogResult"] = 0;
            Scenes.Register();
        }

        public static bool Quit { get { return Engine.quitRequested; } }

        /// <summary>Runs frames for that many of the host's own (unscaled) seconds.</summary>
        public static void Wait(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / Engine.Step) && !Quit; i++) Engine.Frame();
        }

        static void Frame(params Touch[] touches)
        {
            Input.SetTouches(touches);
            Engine.Frame();
            Input.SetTouches();
        }

        /// <summary>The screen point of an active object as the camera that shows it sees it.</summary>
        public static Vector2? ScreenPoint(string name, out Camera camera)
        {
            camera = null;
            GameObject go = GameObject.Find(name);
            if (go == null) return null;
            Collider c = go.GetComponent<Collider>();
            Vector3 world = c != null ? c.bounds.center : go.transform.position;
            camera = Camera.allCameras.Reverse().FirstOrDefault(cam => (cam.cullingMask & (1 << go.layer)) != 0);
            if (camera == null) return null;
            Vector3 p = camera.WorldToScreenPoint(world);
            return new Vector2(p.x, p.y);
        }

        static Touch TouchAt(Vector2 p, TouchPhase phase) { return new Touch { position = p, phase = phase }; }

        public static bool Tap(string name) { return Hold(name, 0); }

        static Vector2? Touchable(string name)
        {
            Camera cam;
            Vector2? p = ScreenPoint(name, out cam);
            if (p == null) Console.WriteLine("[host] nothing to touch called " + name);
            return p;
        }

        public static bool Hold(string name, float seconds)
        {
            Vector2? p = Touchable(name);
            if (p == null) return false;
            Frame(TouchAt(p.Value, TouchPhase.Began));
            for (int i = 0; i < Math.Round(seconds / Engine.Step) && !Quit; i++) Frame(TouchAt(p.Value, TouchPhase.Stationary));
            Frame(TouchAt(p.Value, TouchPhase.Ended));
            Wait(AfterInput);
            return true;
        }

        /// <summary>`drag NAME DX SECONDS`: a touch that begins on NAME, moves DX pixels sideways over that time, and ends.</summary>
        public static bool Drag(string name, float dx, float seconds)
        {
            Vector2? p = Touchable(name);
            if (p == null) return false;
            int frames = Math.Max(1, (int)Math.Round(seconds / Engine.Step));
            Vector2 at = p.Value, step = new Vector2(dx / frames, 0);
            Frame(TouchAt(at, TouchPhase.Began));
            for (int i = 0; i < frames && !Quit; i++)
            {
                at += step;
                Frame(new Touch { position = at, deltaPosition = step, phase = TouchPhase.Moved });
            }
            Frame(TouchAt(at, TouchPhase.Ended));
            Wait(AfterInput);
            return true;
        }

        public static void Key(string name)
        {
            Input.SetKeys(name);
            Engine.Frame();
            Input.SetKeys();
            Wait(AfterInput);
        }

        public static void Dialog(bool yes)
        {
            AndroidJavaObject.Device["isAlertDialogDismissed"] = true;
            AndroidJavaObject.Device["getAlertDialogResult"] = yes ? 1 : 2;
            Wait(AfterInput);
        }

        /// <summary>The objects whose names src hands to the native side: the ads object and the cross-promotion manager.</summary>
        static readonly string[] NativeSide = { "BxAds", "CrossPromotionManager" };

        public static void Send(string obj, string method, string text)
        {
            GameObject go = GameObject.Find(obj);
            if (!NativeSide.Contains(obj)) Console.WriteLine("[host] send refused: the native side knows no object called " + obj);
            else if (go == null) Console.WriteLine("[host] no active object called " + obj);
            else go.SendMessage(method, text, SendMessageOptions.DontRequireReceiver);
            Wait(AfterInput);
        }

        /// <summary>The active objects a tap on the GUI can reach: the ray through their screen point hits them first.</summary>
        public static List<string> Tappable()
        {
            var names = new List<string>();
            foreach (Collider c in UnityEngine.Object.FindObjectsOfType<Collider>())
            {
                Camera cam;
                Vector2? p = ScreenPoint(c.name, out cam);
                RaycastHit hit;
                if (p != null && cam.name == "GUI Camera" && GameObject.Find(c.name) == c.gameObject && Physics.Raycast(cam.ScreenPointToRay(p.Value), out hit, 1000, cam.cullingMask) && hit.collider.gameObject == c.gameObject && !names.Any(n => n.Split(' ')[0] == c.name))
                    names.Add(c.name + SpriteName(c.gameObject));
            }
            return names;
        }

        /// <summary>The name of the sprite an object shows, where its art has one (an on/off state).</summary>
        static string SpriteName(GameObject go)
        {
            SpriteRenderer s = go.GetComponentsInChildren<SpriteRenderer>().FirstOrDefault(r => r.sprite != null && r.sprite.name != "");
            return s == null ? "" : " [" + s.sprite.name + "]";
        }

        public static string Show()
        {
            var lines = new List<string> { "[show] scene " + Application.loadedLevelName };
            foreach (TextMesh t in UnityEngine.Object.FindObjectsOfType<TextMesh>()) lines.Add("[show] " + t.name + ": " + (t.text ?? "").Replace("\n", " "));
            foreach (LevelBarNitro bar in UnityEngine.Object.FindObjectsOfType<LevelBarNitro>()) lines.Add("[show] " + bar.name + " fill: " + bar.level.ToString("0.00", CultureInfo.InvariantCulture));
            Game game = UnityEngine.Object.FindObjectOfType<Game>();
            if (game != null && game.getPlayerCar() != null)
            {
                // What the race shows ahead: the bike's place, the traffic within 100 m of it and the rival.
                Vector3 bike = game.getPlayerCar().transform.position;
                Func<Transform, string> place = t => "x " + t.position.x.ToString("0.0", CultureInfo.InvariantCulture) + ", " + (t.position.z - bike.z).ToString("0", CultureInfo.InvariantCulture) + " m ahead";
                lines.Add("[show] bike: x " + bike.x.ToString("0.0", CultureInfo.InvariantCulture) + ", z " + bike.z.ToString("0", CultureInfo.InvariantCulture));
                foreach (IACarController car in UnityEngine.Object.FindObjectsOfType<IACarController>().Where(c => c.transform.position.z > bike.z && c.transform.position.z < bike.z + 100))
                    lines.Add("[show] traffic: " + car.name + " " + place(car.transform));
                GameObject rival = GameObject.FindWithTag("IACarRace");
                if (rival != null) lines.Add("[show] rival: " + place(rival.transform));
            }
            lines.Add("[show] tappable: " + string.Join(", ", Tappable()));
            string text = string.Join(Environment.NewLine, lines);
            Console.WriteLine(text);
            return text;
        }

        /// <summary>Runs one command line; returns false once the run has ended.</summary>
        public static bool Command(string line)
        {
            string[] w = line.Trim().Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || w[0].StartsWith("#")) return !Quit;
            Console.WriteLine("> " + line.Trim());
            switch (w[0])
            {
                case "scene": Scene(w[1]); break;
                case "tap": Tap(w[1]); break;
                case "hold": Hold(w[1], Number(w[2])); break;
                case "drag": Drag(w[1], Number(w[2]), Number(w[3])); break;
                case "key": Key(w[1]); break;
                case "tilt": Input.acceleration = new Vector3(Number(w[1]), 0, 0); break;
                case "dialog": Dialog(w[1] == "yes"); break;
                case "send": Send(w[1], w[2], w.Length > 3 ? w[3] : ""); break;
                case "wait": Wait(Number(w[1])); break;
                case "show": Show(); break;
                default: Console.WriteLine("[host] unknown command " + w[0]); break;
            }
            return !Quit;
        }

        static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
    }
}
