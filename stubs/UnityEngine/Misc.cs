// Stand-in for the Unity engine (UnityEngine, UnityEngine.SocialPlatforms, UnityEngine.iOS): Debug (logs
// print to standard output), Gizmos and immediate-mode GUI (nothing drawn), Screen, SystemInfo,
// QualitySettings, Social (achievements, leaderboards and the local user, recorded and printed) and
// iOS-style local notifications (recorded and printed).
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Debug
    {
        private static void Print(object message)
        {
            System.Console.Out.WriteLine(message == null ? "Null" : message.ToString());
        }

        public static void Log(object message) { Print(message); }
        /// <summary>
        /// Prints exactly like Log, with no warning or error level, whereas Unity files these under
        /// their own levels in its console.
        /// </summary>
        public static void LogWarning(object message) { Print(message); }
        public static void LogError(object message) { Print(message); }

        /// <summary>
        /// Has no effect here, like every Gizmos, GUI and GUILayout call below, whereas Unity draws
        /// them.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f, bool depthTest = true) { }
    }

    public static class Gizmos
    {
        public static Color color = new Color(1f, 1f, 1f, 1f);
        public static Matrix4x4 matrix = Matrix4x4.identity;

        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    public enum ScaleMode { StretchToFill }

    public class GUIStyle
    {
        public string name = string.Empty;

        /// <summary>
        /// Unity looks the name up in the current GUI skin, but this stub only makes a new style
        /// holding the name.
        /// </summary>
        public static implicit operator GUIStyle(string name)
        {
            return new GUIStyle { name = name };
        }
    }

    public static class GUI
    {
        public static void DrawTexture(Rect position, Texture image) { }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
    }

    public static class GUILayout
    {
        public static void BeginArea(Rect screenRect, string text, GUIStyle style) { }
        public static void EndArea() { }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed here, whereas Unity reports the real screen size and density.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static float dpi { get { return 160f; } }
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "PC"; } }
    }

    public static class QualitySettings
    {
        private static int _level;

        public static float shadowDistance = 150f;

        public static int GetQualityLevel() { return _level; }

        /// <summary>
        /// Only stores the index, whereas Unity also applies that level's settings, such as
        /// shadowDistance.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { _level = index; }
    }

    // The social platform (Game Center / Google Play Games) of this device: authentication always
    // succeeds; every call is printed as one line "Social: ...".
    public static class Social
    {
        private static readonly LocalUser _localUser = new LocalUser();

        public static ILocalUser localUser { get { return _localUser; } }

        internal static void Record(string line)
        {
            System.Console.Out.WriteLine("Social: " + line);
        }

        // As on the devices, a report needs an authenticated user; the callback says whether it went through.
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            bool ok = _localUser.authenticated;
            Record("ReportProgress " + achievementID + " " + progress + (ok ? "" : " failed: not authenticated"));
            if (callback != null)
                callback(ok);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = _localUser.authenticated;
            Record("ReportScore " + board + " " + score + (ok ? "" : " failed: not authenticated"));
            if (callback != null)
                callback(ok);
        }

        public static void ShowAchievementsUI() { Record("ShowAchievementsUI"); }

        public static void ShowLeaderboardUI() { Record("ShowLeaderboardUI"); }

        private class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Record("Authenticate Player");
                if (callback != null)
                    callback(true);
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }
}

namespace UnityEngine.iOS
{
    public sealed class LocalNotification
    {
        public DateTime fireDate { get; set; }
        public string alertTitle { get; set; }
        public string alertBody { get; set; }
    }

    // Scheduled notifications are kept until cancelled. Each call prints one line "Notification: ...".
    public static class NotificationServices
    {
        private static readonly List<LocalNotification> _scheduled = new List<LocalNotification>();

        private static void Print(string line)
        {
            System.Console.Out.WriteLine("Notification: " + line);
        }

        public static void ScheduleLocalNotification(LocalNotification notification)
        {
            _scheduled.Add(notification);
            Print("scheduled " + notification.fireDate.ToString("yyyy-MM-dd HH:mm:ss") + " "
                + (string.IsNullOrEmpty(notification.alertTitle) ? "" : notification.alertTitle + ": ") + notification.alertBody);
        }

        public static void CancelAllLocalNotifications()
        {
            Print("cancelled all (" + _scheduled.Count + ")");
            _scheduled.Clear();
        }
    }
}
