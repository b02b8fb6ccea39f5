// Stand-in for the services that the Unity engine fronts: Social (a local platform keeping
// achievements and scores in memory), analytics events, the Android Java bridge, screen capture
// and immediate-mode GUI buttons. Each records what it was asked in the log; nothing leaves this
// machine.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active { get; set; } = new Local();

        public static ILocalUser localUser => Active.localUser;

        public static void LoadAchievements(Action<IAchievement[]> callback) => Active.LoadAchievements(callback);

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) =>
            Active.ReportProgress(achievementID, progress, callback);

        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);

        public static void ShowAchievementsUI() => Active.ShowAchievementsUI();

        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();

        internal static void Reset() => Active = new Local();
    }

    public static class ScreenCapture
    {
        /// <summary>
        /// This only logs the file name; Unity writes a PNG screenshot under that name.
        /// </summary>
        public static void CaptureScreenshot(string filename) => Debug.Log("ScreenCapture: " + filename);
    }

    // Java objects on the device: each call is recorded and logged; nothing runs.
    public class AndroidJavaObject
    {
        readonly string description;
        readonly List<string> calls = new List<string>();

        /// <summary>
        /// The constructor arguments are ignored and no Java object is created; in Unity they are
        /// passed to the Java constructor.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args) { description = className; }

        public T GetStatic<T>(string fieldName)
        {
            string path = description + "." + fieldName;
            // This returns the dotted path instead of the value of the static field, which Unity
            // reads from Java; any other T gets a new AndroidJavaObject named by that path.
            if (typeof(T) == typeof(string)) return (T)(object)path;
            return (T)(object)new AndroidJavaObject(path);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            // This always gives default(T), where Unity returns the value that the Java method
            // returned.
            return default(T);
        }

        public void Call(string methodName, params object[] args)
        {
            calls.Add(methodName + "(" + string.Join(", ", args.Select(a => a?.ToString())) + ")");
            Debug.Log("Android: " + description + "." + calls[calls.Count - 1]);
        }

        public override string ToString() => description + " {" + string.Join("; ", calls) + "}";
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    // Buttons answer true once for a label that the host pressed; text fields give what the host
    // typed after the label before them.
    public static class GUILayout
    {
        internal static readonly HashSet<string> pressed = new HashSet<string>();
        internal static readonly Dictionary<string, string> typed = new Dictionary<string, string>();
        static string lastLabel;

        public static bool Button(string text) => pressed.Remove(text);

        public static void Label(string text) => lastLabel = text;

        public static string TextField(string text)
        {
            if (lastLabel == null || !typed.TryGetValue(lastLabel, out string value)) return text;
            typed.Remove(lastLabel);
            return value;
        }

        /// <summary>
        /// This reserves no space, where Unity's GUILayout.Space adds a gap of that many pixels to
        /// the layout.
        /// </summary>
        public static void Space(float pixels) { }

        internal static void EndFrame()
        {
            pressed.Clear();
            lastLabel = null;
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IAchievement
    {
        string id { get; }
        bool completed { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void LoadAchievements(Action<IAchievement[]> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }

    // The platform on this machine: sign-in succeeds at once; achievements and scores are kept in
    // memory; a report made while signed out answers false; the screens are shown only to a
    // signed-in user, as the services show them.
    public class Local : ISocialPlatform, ILocalUser
    {
        sealed class Achievement : IAchievement
        {
            public string id { get; set; }
            internal double percentCompleted;
            public bool completed => percentCompleted >= 100.0;
        }

        readonly Dictionary<string, Achievement> achievements = new Dictionary<string, Achievement>();
        readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        protected bool signedIn;

        protected virtual string Title => "Social";

        public ILocalUser localUser => this;

        public bool authenticated => signedIn;

        public void Authenticate(Action<bool> callback)
        {
            signedIn = true;
            Debug.Log(Title + ": signed in");
            callback(true);
        }

        public void LoadAchievements(Action<IAchievement[]> callback) =>
            callback(signedIn ? achievements.Values.ToArray<IAchievement>() : new IAchievement[0]);

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (signedIn)
            {
                if (!achievements.TryGetValue(achievementID, out Achievement a))
                    achievements[achievementID] = a = new Achievement { id = achievementID };
                a.percentCompleted = Math.Max(a.percentCompleted, progress);
            }
            Debug.Log(Title + ": progress " + achievementID + " " + progress + (signedIn ? "" : " refused, signed out"));
            callback(signedIn);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (signedIn) scores[board] = Math.Max(score, scores.TryGetValue(board, out long best) ? best : 0);
            Debug.Log(Title + ": score " + score + " on " + board + (signedIn ? "" : " refused, signed out"));
            callback(signedIn);
        }

        public void ShowAchievementsUI() => Debug.Log(Title + ": achievements screen " + (signedIn ? "shown" : "refused, signed out"));

        public void ShowLeaderboardUI() => Debug.Log(Title + ": leaderboard screen " + (signedIn ? "shown" : "refused, signed out"));
    }
}

namespace UnityEngine.Analytics.Experimental
{
    public static class AnalyticsEvent
    {
        /// <summary>
        /// levelName and eventData are ignored and the event is only logged, where Unity's
        /// analytics sends it to its service.
        /// </summary>
        public static void LevelStart(int levelIndex, string levelName, IDictionary<string, object> eventData) =>
            Debug.Log("Analytics: level_start " + levelIndex);

        public static void LevelFail(int levelIndex, string levelName, IDictionary<string, object> eventData) =>
            Debug.Log("Analytics: level_fail " + levelIndex);

        public static void LevelComplete(int levelIndex, string levelName, IDictionary<string, object> eventData) =>
            Debug.Log("Analytics: level_complete " + levelIndex);
    }
}
