// Stand-in for the Google Play Games wrapper (sign-in, leaderboards, achievements): it prints each
// call.
using System;
using System.Collections.Generic;

namespace SimpleGPGS
{
    public class SimpleGooglePlayGames
    {
        static SimpleGooglePlayGames s_instance;
        public static SimpleGooglePlayGames instance { get { return s_instance ?? (s_instance = new SimpleGooglePlayGames()); } }

        static void Print(string call) { Console.WriteLine("[gpgs] " + call); }

        public void Init(bool debug) { Print("Init(" + debug + ")"); }
        public void Login(Action<bool> callback = null)
        {
            Print("Login");
            // Sign-in is never attempted here: the callback always gets false, whereas a Google
            // Play Games sign-in reports whether it succeeded.
            if (callback != null) callback(false);
        }
        public void SubmitLeaderboardScore(string id, int score) { Print("SubmitLeaderboardScore(" + id + ", " + score + ")"); }
        public void ShowLeaderboardDefaultUI() { Print("ShowLeaderboardDefaultUI"); }
        public void ShowAchievementDefaultUI() { Print("ShowAchievementDefaultUI"); }
        public void UnlockAchievement(string id) { Print("UnlockAchievement(" + id + ")"); }
        public void IncrementAchievement(string id, int steps)
        {
            Print("IncrementAchievement(" + id + ", " + steps + ")");
        }
    }
}
