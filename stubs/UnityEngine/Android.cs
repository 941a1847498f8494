// Stand-in for the Android side of a Unity player (AndroidJavaClass, AndroidJavaObject): the
// device. Each call prints one line "[android] class.method(args)"; a call that returns an
// AndroidJavaObject returns a new stand-in object; other answers come from the device table below.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>The stand-in device's answers by method name; the host sets the alert dialog's.</summary>
        public static readonly Dictionary<string, object> Device = new Dictionary<string, object>
        {
            { "getDefaultLanguage", "en" }, { "getDefaultCountry", "US" }, { "isNetworkAvailable", true },
            { "isAlertDialogDismissed", false }, { "getAlertDialogResult", 0 },
        };

        readonly string m_class;
        public AndroidJavaObject(string className, params object[] args) { m_class = className; }

        object Answer(Type type, string method, object[] args)
        {
            Console.WriteLine("[android] " + m_class + "." + method + "(" + string.Join(", ", args.Select(a => a is AndroidJavaObject ? ((AndroidJavaObject)a).m_class : Convert.ToString(a, System.Globalization.CultureInfo.InvariantCulture))) + ")");
            if (method == "showAlertDialog") { Device["isAlertDialogDismissed"] = false; Device["getAlertDialogResult"] = 0; }
            if (type == typeof(AndroidJavaObject)) return new AndroidJavaObject(m_class + "." + method);
            object v;
            if (type == null) return null;
            if (Device.TryGetValue(method, out v)) return Convert.ChangeType(v, type);
            return type == typeof(string) ? "" : type.IsValueType ? Activator.CreateInstance(type) : null;
        }

        public void Call(string method, params object[] args) { Answer(null, method, args); }
        public T Call<T>(string method, params object[] args) { return (T)Answer(typeof(T), method, args); }
        public void CallStatic(string method, params object[] args) { Answer(null, method, args); }
        public T CallStatic<T>(string method, params object[] args) { return (T)Answer(typeof(T), method, args); }
        public T GetStatic<T>(string field) { return (T)Answer(typeof(T), field, new object[0]); }
        /// <summary>Releases the Java reference; the stand-in holds none.</summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
