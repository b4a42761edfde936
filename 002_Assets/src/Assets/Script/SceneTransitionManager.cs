/*
 * Runs scene changes behind a mask and a Spine cut-in, keeps the current and previous scene names,
 * and queues callbacks for the end of a transition, all through one persistent instance. LoadLevel
 * plays the out animation and starts LoadStart, which loads the scene asynchronously, activates it
 * once loading is ready and out has finished, then plays in if isOut is set. The animation's
 * Complete handler releases textures, clears the animating flag and runs queued callbacks once
 * _isOut is true, while Update hides the mask and cut-in when idle. Without a Pro license,
 * LoadLevel and setTransitionComplete act immediately.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;


public class SceneTransitionManager : MonoBehaviour
{
	/// <summary>コールバック</summary>
	private List<System.Action> _callBackList;

	/// <summary>アウトかどうか</summary>
	private bool _isOut;

	/// <summary>シーン名</summary>
	public string _sceneName { get; private set; }

	/// <summary>前のシーン名</summary>
	public string _lastSceneName { get; private set; }

	/// <summary>マスク</summary>
	private GameObject _mask;

	/// <summary>カットイン</summary>
	private GameObject _cut;

	/// <summary>カットイン</summary>
	private SkeletonAnimation _cutAnimation;

	/// <summary>アニメーション中かどうか</summary>
	private bool _isAnimation;

	/// <summary>フェードアウト開始するかどうか</summary>
	public static bool isFadeOut { get; private set; }

	/// <summary>allreleaseするかどうか</summary>
	bool _isTextureAllRelease;
	/// <summary>前の画面名</summary>
	static string preSceneName = null;

	/// <summary>読み込んだシーン名</summary>
	static public string _loadedSceneName { get; private set; }

	void Start()
	{
		/// 初期化
		if (null == _instance )
		{
			// The first instance becomes the singleton and survives scene loads, and later copies
			// destroy themselves.
			_instance = this;
			DontDestroyOnLoad(gameObject);

			_instance._callBackList = new List<System.Action>();
			_instance._isOut = true;
			_instance._isAnimation = false;
			_instance._mask = gameObject.transform.FindChild("Transition UI Root/Mask").gameObject;
			_instance._cut = gameObject.transform.FindChild("Transition UI Root/Cut").gameObject;
			_instance._cutAnimation = _instance._cut.GetComponent<SkeletonAnimation>();
			_instance._cutAnimation.state.Complete += (Spine.AnimationState state, int trackIndex, int loopCount) =>
			{
    //前の画面でロードした画像などのアセットをはき出し
    Debug.Log("_instance._isTextureAllRelease:" + _instance._isTextureAllRelease);
				// With all-release off, textures are released only once the active scene differs
				// from the one left. That is not yet true when out finishes, because activation
				// waits for _isAnimation to clear below. With all-release on, release happens on
				// every completion.
				if (!_instance._isTextureAllRelease)
				{
					//resourceManagerを参照しているものは削除するようにする
					if (preSceneName != Application.loadedLevelName)
					{
						ResourceManager.textureAllRelease(preSceneName);
					}
				}
				else
				{
					ResourceManager.textureAllRelease(preSceneName);
				}

				// Leaving BattleResultScene also frees BattleScene's textures.
				if ("BattleResultScene".Equals(preSceneName))
				{
					ResourceManager.textureAllRelease("BattleScene");
				}

				_instance._isAnimation = false;

				// LoadLevel clears _isOut, so finishing out only clears the animating flag, which
				// lets LoadStart activate the scene. Queued callbacks run when in completes, after
				// LoadStart or startFadeOut has set _isOut.
				if (_isOut)
				{
					for (int i = 0; _callBackList.Count > i; i++)
					{
						_callBackList[i].Invoke();
					}
					_callBackList.Clear();
				}
			};
			_cut.SetActive(false);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	void Update()
	{
		if (_isOut)
		{
			// Between LoadLevel and the end of in, either _isOut or _isAnimation keeps the mask
			// and cut-in visible.
			if (!_isAnimation)
			{
				_mask.SetActive(false);
				_cut.SetActive(false);
			}

			return;
		}
	}

	/// <summary>
	/// シーン移動
	/// </summary>
	/// <param name="sceneName">シーン名</param>
	/// <param name="isAnim">アニメーションするか</param>
	/// <param name="isOut">outアニメーションをしてからシーンに移動するか</param>
	/// <param name="isTextureAllRelease">テクスチャーをallreleaseするかどうか</param>
	static public void LoadLevel(string sceneName, bool isAnim = true, bool isOut = true,bool  isTextureAllRelease = true)
	{
		// Stays empty until initCompleted records the new scene.
		_loadedSceneName = string.Empty;

		isFadeOut = false;

		preSceneName = Application.loadedLevelName;
		_instance._isTextureAllRelease = isTextureAllRelease;//前の画面テクスチャをキャラ以外全部削除するかどうか
        
        //DirectorをProLicenseのvertion対応しました。
        if (! Application.HasProLicense())
        {
            _instance._lastSceneName = _instance._sceneName;
            _instance._sceneName = sceneName;
            Application.LoadLevel(sceneName);
            return;
        }

		// A request made while a transition is still running (_isOut false) is ignored.
		if (null == _instance ||
			!_instance._isOut)
		{
			return;
		}

		// Callbacks queued for an earlier transition are dropped.
		_instance._callBackList.Clear();

		if (isAnim)
		{
			_instance._lastSceneName = _instance._sceneName;
			_instance._sceneName = sceneName;
			_instance._isOut = false;
			_instance._isAnimation = true;

			_instance._mask.SetActive(true);
			_instance._cut.SetActive(true);
			_instance._cutAnimation.AnimationName = "out";
			_instance.StartCoroutine(_instance.LoadStart(sceneName, isOut));//isOut追加

			string[] lists = new string[] {
				"ConnectingMaskInWWWClient/UI Root/Mask",
				"ConnectingMaskInWWWClient/UI Root/Camera",
				"ConnectingMaskInWWWClient/UI Root/ConnectingChara",
				"ConnectingMaskInWWWClient/UI Root/ConnectingText"
			};

			for (int i = 0; lists.Length > i; i++)
			{
				GameObject obj = GameObject.Find(lists[i]);
				if (obj)
				{
					obj.SetActive(false);
				}
			}
		}
		else
		{
			_instance._lastSceneName = _instance._sceneName;
			_instance._sceneName = sceneName;
			Application.LoadLevel(sceneName);
		}       
	}

	/// <summary>
	/// 外から引っ張って画面移動するように変更
	/// </summary>
	static public void startFadeOut()
	{
		// Used after LoadLevel with isOut false: it plays in and sets _isOut, so queued callbacks
		// run when in completes, and isFadeOut becomes true.
		isFadeOut = true;
		_instance._isOut = true;
		_instance._isAnimation = true;
		_instance._cutAnimation.AnimationName = "in";
	}


	/// <summary>非同期読み込み</summary>
	AsyncOperation _async;

	/// <summary>
	/// シーン移動開始
	/// </summary>
	/// <param name="sceneName">シーン名</param>
	/// <param name="isOut">outアニメーションする</param>
	/// <returns>IEnumerator</returns>
	IEnumerator LoadStart(string sceneName,bool isOut)
	{
		//読んでいる画面を非同期で
		_async = Application.LoadLevelAsync(sceneName);

		Debug.Log("Def Prio = " + _async.priority);
		
		_async.priority = 0;

		_async.allowSceneActivation = false;

		while (!_async.isDone)
		{
			// Unity holds progress at 0.9 while activation is blocked, so this marks a finished
			// load. Activation also waits for out's Complete to clear _isAnimation.
			if (0.9f <= _async.progress && !_isAnimation)
			{
				_async.allowSceneActivation = true;
			}
			yield return new WaitForSeconds(0.0f);
		}

		// With isOut false, the cut-in stays up until startFadeOut is called.
		if (isOut)
		{
		_isAnimation = true;
		_isOut = true;
		_cutAnimation.AnimationName = "in";
		}

		yield return _async;
	}

	///	<summary>SceneTransitionManager</summary>
	private static SceneTransitionManager _instance;

	/// <summary>
	/// SceneTransitionManagerを返す
	/// </summary>
	/// <returns>SceneTransitionManager</returns>
	static public SceneTransitionManager getSceneTransitionManager()
	{
		return _instance;
	}

	/// <summary>
	/// 遷移完了時のコールバックを登録する.
	/// </summary>
	/// <param name="complete">完了時に呼び出す処理.</param>
	static public void setTransitionComplete(System.Action complete)
	{
        // Runs the callback at once when no transition is pending; otherwise it is queued for the
        // in animation's completion.
        if (!Application.HasProLicense() || 
            (!_instance._isAnimation && _instance._isOut))
        {
            // コールバックを呼び出す.
            complete.Invoke();
            return;
        }

		_instance._callBackList.Add(complete);
	}

	static public void initCompleted()
	{
		_loadedSceneName = Application.loadedLevelName;
	}
}
