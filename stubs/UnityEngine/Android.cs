// Stand-in for the phone (UnityEngine's Android bridge): only the calls NetworkManager makes.
// runOnUiThread runs the runnable at once, and a toast's show prints "toast: TEXT".
using System;
using System.Linq;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject
    {
        readonly string className;
        readonly object[] args;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            this.args = args;
        }

        public void Call(string methodName, params object[] args)
        {
            if (methodName == "runOnUiThread") ((AndroidJavaRunnable)args[0])();
            else if (methodName == "show" && className == "android.widget.Toast") Console.WriteLine("toast: " + ((AndroidJavaObject)this.args[1]).args[0]);
        }

        public T Call<T>(string methodName, params object[] args) => (T)(object)new AndroidJavaObject("android.content.Context");

        public T GetStatic<T>(string fieldName) =>
            typeof(T) == typeof(int) ? default : (T)(object)new AndroidJavaObject("android.app.Activity");

        public T CallStatic<T>(string methodName, params object[] args) => (T)(object)new AndroidJavaObject(className, args.ToArray());
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
