// Test helpers: each test runs the player in its own data folder and reads what it printed.
using System;
using System.IO;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public abstract class Run : IDisposable
    {
        readonly string m_dataDir = Path.Combine(Path.GetTempPath(), "mototraffic-test-" + Guid.NewGuid().ToString("N"));
        readonly StringWriter m_out = new StringWriter();
        readonly TextWriter m_console = Console.Out;

        protected Run()
        {
            Directory.CreateDirectory(m_dataDir);
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", m_dataDir);
            Environment.SetEnvironmentVariable("GAME_REMOTE_CONFIG", null);
            Console.SetOut(m_out);
        }

        protected string DataDir { get { return m_dataDir; } }
        protected string Output { get { return m_out.ToString(); } }

        /// <summary>Boots the player and runs these host commands.</summary>
        protected void Play(params string[] commands)
        {
            Host.Boot();
            Commands(commands);
        }

        /// <summary>A touch that begins on one object and ends on another the next frame; null is a
        /// corner of the screen with nothing to touch.</summary>
        protected static void PressAndRelease(string from, string to)
        {
            foreach (var step in new[] { (from, TouchPhase.Began), (to, TouchPhase.Ended) })
            {
                Camera cam;
                Input.SetTouches(new Touch { position = step.Item1 == null ? new Vector2(2, 2) : Host.ScreenPoint(step.Item1, out cam).Value, phase = step.Item2 });
                Engine.Frame();
            }
            Input.SetTouches();
            Host.Wait(0.5f);
        }

        /// <summary>Runs these host commands in the running player.</summary>
        protected static void Commands(params string[] commands)
        {
            foreach (string c in commands) Host.Command(c);
        }

        public void Dispose()
        {
            Console.SetOut(m_console);
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", null);
            try { Directory.Delete(m_dataDir, true); } catch (IOException) { }
        }
    }
}
