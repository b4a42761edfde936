// Stand-in for Unity's UnityEngine.AndroidJavaObject, AndroidJavaClass and AndroidJavaRunnable (engine not rebuilt): the native
// Android classes are not there, calls answer default values; the real work the game asks of them is done with .NET: the GZIP
// plugin (com.jaltavo.gziplib.GZIPLib, see GZIPutil.cs) and the clipboard (the activity's "clipboard" service keeps a ClipData's
// text in Unity's copy buffer, GUIUtility.systemCopyBuffer; runOnUiThread runs at once) and the local notifications of the
// LocalPush plugin (com.jaltavo.lib.localpush.LocalPushLib, see LocalPush.cs), kept as the device would schedule them.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject
    {
        readonly string className;
        object text;    // a ClipData's text
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public void Call(string methodName, params object[] args)
        {
            if (methodName == "runOnUiThread") ((AndroidJavaRunnable)args[0])();
            if (methodName == "setPrimaryClip") GUIUtility.systemCopyBuffer = (string)((AndroidJavaObject)args[0]).text;
        }
        public T Call<T>(string methodName, params object[] args) =>
            methodName == "getSystemService" ? (T)(object)new AndroidJavaObject((string)args[0]) : default;
        // LocalPushLib's scheduled notifications: setAlarm's arguments, joined by ','
        public static readonly List<string> localPushAlarms = new List<string>();
        public void CallStatic(string methodName, params object[] args)
        {
            if (className != "com.jaltavo.lib.localpush.LocalPushLib") return;
            if (methodName == "setAlarm") localPushAlarms.Add(string.Join(",", args));
            if (methodName == "cancelAlarm") localPushAlarms.Clear();
        }
        public T CallStatic<T>(string methodName, params object[] args)
        {
            if (className == "com.jaltavo.gziplib.GZIPLib" && methodName == "decompress")
                using (var gz = new GZipStream(new MemoryStream((byte[])args[0]), CompressionMode.Decompress))
                using (var text = new StreamReader(gz, Encoding.UTF8))
                    return (T)(object)text.ReadToEnd();
            if (className == "android.content.ClipData" && methodName == "newPlainText") return (T)(object)new AndroidJavaObject(className) { text = args[1] };
            return default;
        }
        public T GetStatic<T>(string fieldName) => fieldName == "currentActivity" ? (T)(object)new AndroidJavaObject(fieldName) : default;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
