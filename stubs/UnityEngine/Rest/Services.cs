// Stand-in for Unity's platform services: Social with UnityEngine.SocialPlatforms (and its
// GameCenter platform), UnityEngine.Analytics, and AndroidJavaObject / AndroidJavaClass.
// As DESIGN.md fixes: Game Center never signs in (this machine has no network), so there are no
// achievements and no progress is reported; analytics keeps and logs each event it is given
// (host-readable); there is no Java VM, so a Java static field reads the value the host set.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
        bool underage { get; }
    }

    public interface IAchievement
    {
    }

    public interface IAchievementDescription
    {
        string id { get; }
        string title { get; }
        string unachievedDescription { get; }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    public class GameCenterPlatform
    {
        public static void ShowDefaultAchievementCompletionBanner(bool value)
        {
            // No achievement is ever completed here, so no banner would show.
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private static readonly ILocalUser _localUser = new LocalUser();

        public static ILocalUser localUser
        {
            get
            {
                return _localUser;
            }
        }

        /// <summary>Not signed in: no descriptions.</summary>
        public static void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
        {
            callback(new IAchievementDescription[0]);
        }

        /// <summary>Not signed in: no achievements.</summary>
        public static void LoadAchievements(Action<IAchievement[]> callback)
        {
            callback(new IAchievement[0]);
        }

        /// <summary>Not signed in: the report fails.</summary>
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            callback(false);
        }

        /// <summary>A local user that never signs in: it has no name and no id.</summary>
        private sealed class LocalUser : ILocalUser
        {
            public void Authenticate(Action<bool> callback)
            {
                callback(false);
            }

            public bool authenticated
            {
                get
                {
                    return false;
                }
            }

            public bool underage
            {
                get
                {
                    return false;
                }
            }

            public string userName
            {
                get
                {
                    return "";
                }
            }

            public string id
            {
                get
                {
                    return "";
                }
            }
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        private static readonly Dictionary<string, object> _statics = new Dictionary<string, object>();

        private readonly string _className;

        internal AndroidJavaObject(string className)
        {
            _className = className;
        }

        /// <summary>Host-facing: the value a Java class's static field holds on the simulated device.</summary>
        public static void SetDeviceStatic(string className, string fieldName, object value)
        {
            _statics[className + "." + fieldName] = value;
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            object value;
            if (!_statics.TryGetValue(_className + "." + fieldName, out value))
            {
                throw new InvalidOperationException("No Java VM here: the host set no value for " + _className + "." + fieldName + ".");
            }
            return (FieldType)value;
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
            : base(className)
        {
        }
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }

    public static class Analytics
    {
        /// <summary>An event the game sent: its name and its data (null when it had none).</summary>
        public sealed class SentEvent
        {
            public string Name;
            public IDictionary<string, object> Data;
        }

        private static readonly List<SentEvent> _sentEvents = new List<SentEvent>();

        /// <summary>Host-facing: every event sent so far, oldest first.</summary>
        public static List<SentEvent> SentEvents
        {
            get
            {
                return _sentEvents;
            }
        }

        public static AnalyticsResult CustomEvent(string customEventName)
        {
            return CustomEvent(customEventName, null);
        }

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            SentEvent sent = new SentEvent();
            sent.Name = customEventName;
            sent.Data = eventData == null ? null : new Dictionary<string, object>(eventData);
            _sentEvents.Add(sent);
            string text = "Analytics event: " + customEventName;
            if (eventData != null)
            {
                List<string> parts = new List<string>();
                foreach (KeyValuePair<string, object> pair in eventData)
                {
                    parts.Add(pair.Key + "=" + pair.Value);
                }
                text += " {" + string.Join(", ", parts) + "}";
            }
            Debug.Log(text);
            return AnalyticsResult.Ok;
        }
    }
}
