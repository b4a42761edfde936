/*
 * Queues asset-bundle load requests and works through them one at a time. addLoadTask appends a
 * request, and Update takes the head entry whenever no load is running and starts
 * DownloadAndCache. That coroutine fetches the bundle from the cache or the network, instantiates
 * its main asset and clears _isLoad so the next entry can start. A connecting overlay is found or
 * created when a load starts, and destroyed when the queue drains or a download fails. Start must
 * set the static _instance before addLoadTask or getLoadTaskNum do anything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//--- 概 要 ---
// AssetBundleを管理するクラス。
// AssetBundleのDLを行う。

public class AssetBundlesManager : MonoBehaviour
{
	private const string ASSET_BASE_URL = "http://assets.example/test/";

	/// <summary>
	/// One queued request, whose fields are copied into locals before the entry is removed from the
	/// queue.
	/// </summary>
	public class AssetBundlesLoadData
	{
		public string fileURL;
		public int version;
		public string objectName;
		public Transform objectParent;
		public Action callBack = null;
	}

	private const string ASSET_URL = "http://assets.example/test/Android/";
	#region externals
	protected static AssetBundlesManager _instance;
	#endregion
	#region variables
	private List<AssetBundlesLoadData> _loadTask = new List<AssetBundlesLoadData>();
	private GameObject _ConnectingView;
	/// <summary>
	/// True from the moment an entry leaves the queue until its download finishes or fails, so
	/// Update never starts a second download meanwhile.
	/// </summary>
	private bool _isLoad;
	#endregion
	#region MonoBehaviour methods
	private void Start()
	{
		// A later copy of the manager destroys itself, and the existing instance is kept across
		// scene loads.
		if (null != _instance)
		{
			Destroy(gameObject);
			return;
		}
		_instance = (AssetBundlesManager)FindObjectOfType(typeof(AssetBundlesManager));
		DontDestroyOnLoad(gameObject);
		_instance._isLoad = false;
	}

	private void Update()
	{

		if (true != _isLoad && 0 < _loadTask.Count)
		{

			// The overlay is looked up by name first, so a mask left from an earlier load is
			// reused rather than created again.
			_ConnectingView = GameObject.Find("ConnectingMaskInAssetBundle");

			if (null == _ConnectingView)
			{
				GameObject original = (GameObject)Resources.Load("Common/Prefabs/Connecting");
				
				_ConnectingView = Instantiate(original, new Vector3(0f, -5.0f, -5f), Quaternion.Euler(0f, 0f, 0f)) as GameObject;
				_ConnectingView.name = "ConnectingMaskInAssetBundle";
			}

			string fileURL = _loadTask[0].fileURL;
			int version = _loadTask[0].version;
			string objectName = _loadTask[0].objectName;
			Transform objectParent = _loadTask[0].objectParent;
			Action callBack = _loadTask[0].callBack;


			_instance._isLoad = true;
			// The entry leaves the queue before its download ends, which is why getLoadTaskNum
			// adds one while _isLoad is true.
			_loadTask.RemoveAt(0);
			StartCoroutine(DownloadAndCache(fileURL, version, objectName, objectParent, callBack));
		}
	}
	#endregion
	#region externally referenced methods
	public static int getLoadTaskNum()
	{
		if (null == _instance)
		{
			// -1 means no manager exists yet, which is distinct from an empty queue (0).
			return -1;
		}
		if (true == _instance._isLoad)
		{
			return _instance._loadTask.Count + 1;
		}
		
		return _instance._loadTask.Count;
	}

	public static void addLoadTask(string fileURL, int version, string objectName, Transform objectParent = null, Action callBack = null)
	{
		if (null == _instance)
		{
			// Requests made before Start has set _instance are dropped without notice.
			return;
		}

		AssetBundlesLoadData data = new AssetBundlesLoadData();
		data.fileURL = fileURL;
		data.version = version;
		data.objectName = objectName;
		data.objectParent = objectParent;
		data.callBack = callBack;
		
		// リストに登録する
		_instance._loadTask.Add(data);
	}
	#endregion
	#region private methods

	private IEnumerator DownloadAndCache(string fileURL, int version, string objectName, Transform objectParent, Action callBack)
	{
		// Waits for Unity's cache before LoadFromCacheOrDownload, where the version number decides
		// whether a cached copy is reused.
		while (!Caching.ready)
			yield return null;
		
		using (WWW w = WWW.LoadFromCacheOrDownload(ASSET_URL + fileURL, version))
		{
			yield return w;
			Debug.Log(w.error);
			if (w.error != null)
			{
				CommonDialog.OpenFromText("ダウンロードにエラーがありました", "OK", null);
				Destroy(_ConnectingView);
				// On failure every remaining queued request is discarded, and the failed request's
				// callback is not called.
				_loadTask.Clear();
				_isLoad = false;
			}
			else
			{
				AssetBundle assetBundle = w.assetBundle;
				
				GameObject obj = (GameObject)Instantiate(assetBundle.mainAsset);
				obj.name = objectName;

				if (null != objectParent)
				{
					obj.transform.parent = objectParent;
				}

				// Unload(false) releases the bundle but keeps the instantiated object.
				assetBundle.Unload(false);
			
				if (null != callBack)
				{
					callBack();
				}

				_isLoad = false;

				// The overlay stays while more entries are queued, so the next Update reuses it.
				if (0 == _loadTask.Count)
				{
					Destroy(_ConnectingView);
				}
			}
		}
	}
	#endregion
}
