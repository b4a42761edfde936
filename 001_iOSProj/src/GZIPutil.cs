/*
 * Passes byte arrays through Unity's Android bridge to a Java class's static compress and
 * decompress methods and returns their string results, sharing one Java object created on first
 * use.
 */
using UnityEngine;


public class GZIPutil: MonoBehaviour{
  private static AndroidJavaObject m_GZIPplugin;

  private static string _packageName = "com.jaltavo.gziplib.GZIPLib";

  public static string compress(byte[] data){
	  // The first call from either method creates the object, and later calls reuse it.
	  if (m_GZIPplugin == null) {
		m_GZIPplugin = new AndroidJavaObject(_packageName);
	  }
	  return m_GZIPplugin.CallStatic<string> ("compress", data);
  }

  public static string decompress(byte[] data){
    Debug.Log("decompress start");
    if (m_GZIPplugin == null) {
      Debug.Log("decompress m_GZIPplugin生成");
      m_GZIPplugin = new AndroidJavaObject(_packageName);
    }
    Debug.Log("decompress 1");
    return m_GZIPplugin.CallStatic<string> ("decompress", data);
  }
}
