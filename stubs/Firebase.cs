// Stand-in for the Firebase SDK (Firebase, Firebase.Analytics): the dependency check comes back
// available at once, and each analytics event prints "analytics: EVENT [PARAMETER=VALUE]".
using System;

namespace Firebase
{
    public enum DependencyStatus { Available, UnavailableDisabled, UnavailableInvalid, UnavailableMissing, UnavailablePermission, UnavailableUpdating, UnavailableUpdaterequired, UnavailableOther }

    public class DependencyTask
    {
        public DependencyStatus Result { get; } = DependencyStatus.Available;
        public void ContinueWith(Action<DependencyTask> continuation) => continuation(this);
    }

    public static class FirebaseApp
    {
        public static DependencyTask CheckAndFixDependenciesAsync() => new DependencyTask();
    }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public const string UserPropertySignUpMethod = "sign_up_method";
        static bool collectionEnabled = true;

        public static void SetAnalyticsCollectionEnabled(bool enabled) => collectionEnabled = enabled;
        public static void SetUserProperty(string name, string property) { }
        public static void SetUserId(string userId) { }
        public static void LogEvent(string name) => Print(name);
        public static void LogEvent(string name, string parameterName, double parameterValue) => Print(name + " " + parameterName + "=" + parameterValue);
        public static void LogEvent(string name, string parameterName, long parameterValue) => Print(name + " " + parameterName + "=" + parameterValue);

        static void Print(string line)
        {
            if (collectionEnabled) Console.WriteLine("analytics: " + line);
        }
    }
}
