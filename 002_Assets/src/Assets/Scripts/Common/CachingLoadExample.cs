/*
 * Downloads the asset bundle at BundleURL, or reuses the cached copy for that version. It then
 * instantiates the main asset when AssetName is empty, and otherwise the asset with that name.
 */
using UnityEngine;
using System.Collections;

public class CachingLoadExample : MonoBehaviour
{
	public string  BundleURL;
	public string  AssetName;
	public int version;


	void Start()
	{
		StartCoroutine(DownloadAndCache());
	}

	private IEnumerator DownloadAndCache()
	{
		// Loading must wait until Caching is ready.
		while (!Caching.ready)
			yield return null;

		using(WWW www = WWW.LoadFromCacheOrDownload(BundleURL, version)) {
			yield return www;
			Debug.Log(www.error);
			if (www.error != null)
				throw new System.Exception("WWWダウンロードにエラーがありました:" + www.error);

			//一度、ローカルにキャッシュして、AssetBundleを生成する。
			AssetBundle bundle = www.assetBundle;

			if(AssetName == string.Empty){
				Debug.Log ("bundle:" + bundle);
				Debug.Log ("AssetNameNone");
				Instantiate(bundle.mainAsset);
			}else{
				//ローカルから、Prefabを作成する。
				Debug.Log ("bundle:" + bundle);
				Debug.Log ("AssetName:" + AssetName);

				Instantiate(bundle.Load(AssetName));
			}

			// Unload(false) frees the bundle but keeps what was instantiated from it.
			bundle.Unload(false);

		} // memory is freed from the web stream (www.Dispose() gets called implicitly)
	}

}
