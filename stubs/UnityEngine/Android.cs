// Stand-in for the Android device behind Unity's Java bridge. Each call is printed with its class,
// method and arguments; nothing runs on a device. A call that returns an object returns the callee,
// so builders chain; runOnUiThread runs the runnable at once; a dialog's show keeps it on screen
// until the host taps one of its buttons (Engine.Tap).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject
    {
        internal readonly string className;
        internal readonly Dictionary<string, object[]> calls = new Dictionary<string, object[]>();

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public T GetStatic<T>(string fieldName) =>
            (T)(typeof(T) == typeof(string) ? fieldName : (object)new AndroidJavaObject(fieldName));

        public void Call(string methodName, params object[] args) => Call<object>(methodName, args);

        public T Call<T>(string methodName, params object[] args)
        {
            Debug.Log($"{className}.{methodName}({string.Join(", ", args.Select(Show))})");
            calls[methodName] = args;
            if (methodName == "runOnUiThread") ((AndroidJavaRunnable)args[0])();
            if (methodName == "show")
            {
                Engine.dialog = this;
                Debug.Log("dialog: " + ToString());
            }
            return this is T self ? self : default;
        }

        public T CallStatic<T>(string methodName, params object[] args) => Call<T>(methodName, args);

        /// <summary>A dialog's title, message and buttons.</summary>
        public override string ToString() =>
            string.Join(" ", new[] { "Title", "Message", "PositiveButton", "NegativeButton", "NeutralButton" }
                .Where(c => calls.ContainsKey("set" + c)).Select(c => $"[{c}: {calls["set" + c][0]}]"));

        private static string Show(object arg) => arg switch
        {
            null => "null",
            AndroidJavaObject javaObject => javaObject.className,
            AndroidJavaProxy proxy => proxy.javaInterface,
            AndroidJavaRunnable => "runnable",
            _ => arg.ToString(),
        };
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }

    public class AndroidJavaProxy
    {
        public readonly string javaInterface;

        public AndroidJavaProxy(string javaInterface)
        {
            this.javaInterface = javaInterface;
        }

        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            GetType().GetMethod(methodName).Invoke(this, args);
            return null;
        }
    }
}
