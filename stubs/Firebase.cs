// Stand-in for the Firebase SDK (Firebase, Firebase.Extensions, Firebase.Analytics): the dependency check
// comes back available at once, and each analytics event prints "analytics: EVENT [PARAMETER=VALUE]".
using System;
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus { Available, UnavailableDisabled, UnavailableInvalid, UnavailableMissing, UnavailablePermission, UnavailableUpdating, UnavailableUpdaterequired, UnavailableOther }

    public static class FirebaseApp
    {
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync() => Task.FromResult(DependencyStatus.Available);
    }
}

namespace Firebase.Extensions
{
    public static class TaskExtension
    {
        // the task is done at once, so the continuation runs at once, on the caller's (the engine's) thread
        public static void ContinueWithOnMainThread<T>(this Task<T> task, Action<Task<T>> continuation)
        {
            task.Wait();
            continuation(task);
        }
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
