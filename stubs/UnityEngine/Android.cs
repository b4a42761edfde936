// Stand-in for Unity's UnityEngine.AndroidJavaObject, AndroidJavaClass and AndroidJavaRunnable (engine not rebuilt): the native
// Android classes are not there, calls answer default values; the one plugin doing real work, the GZIP plugin
// (com.jaltavo.gziplib.GZIPLib, see GZIPutil.cs), is done with .NET.
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject
    {
        readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) => default;
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args)
        {
            if (className == "com.jaltavo.gziplib.GZIPLib" && methodName == "decompress")
                using (var gz = new GZipStream(new MemoryStream((byte[])args[0]), CompressionMode.Decompress))
                using (var text = new StreamReader(gz, Encoding.UTF8))
                    return (T)(object)text.ReadToEnd();
            return default;
        }
        public T GetStatic<T>(string fieldName) => default;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
