/*
 * Builds a layered Spine animation from the kira_scout asset bundle in persistent storage. Nine
 * child objects under ScoutGet each get a SkeletonAnimation, and all their data assets share one
 * atlas. setSpine starts the loading coroutine, which waits for the bundle, loads the atlas,
 * materials and nine skeleton JSON files, then wires and resets the animations and sets start
 * animations and depths. One frame later it calls the callback from setCompleteCallBack. The
 * skeleton data assets are static, so the newest initSpine overwrites them for every instance;
 * AnimeDataRelease frees them, while OnDestroy removes only the child objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/////////////////////////
//キラスカウトスパイン管理用
//
/////////////////////////
public class SetKiraScout : MonoBehaviour {

	//プレハブ取得用
	private const string SAVE_PATH = "/kemofure/resources/";

	/// <summary>
	/// Root folder for downloaded files; SAVE_PATH is appended to it to reach the bundle.
	/// </summary>
	private static string SAVE_BASE_PATH() {
		return Application.persistentDataPath;
	}

	//オブジェクトのパース作成
	private GameObject scout1_1;
	private GameObject scout1_2;
	private GameObject scout2;
	private GameObject scout3_1;
	private GameObject scout3_2;
	private GameObject scout4_1;
	private GameObject scout4_2;
	private GameObject scout5_1;
	private GameObject scout5_2;

	/// <summary>
	/// Animation components cached from the objects above after AddComponent; they are used to
	/// clear mixes, reset and choose the first animation.
	/// </summary>
	private SkeletonAnimation scoutSk1_1;
	private SkeletonAnimation scoutSk1_2;
	private SkeletonAnimation scoutSk2;
	private SkeletonAnimation scoutSk3_1;
	private SkeletonAnimation scoutSk3_2;
	private SkeletonAnimation scoutSk4_1;
	private SkeletonAnimation scoutSk4_2;
	private SkeletonAnimation scoutSk5_1;
	private SkeletonAnimation scoutSk5_2;

	/// <summary>
	/// Static, so shared by every instance. Each initSpine replaces them, and AnimeDataRelease
	/// destroys whatever they last held.
	/// </summary>
	private static SkeletonDataAsset animeData1_1;
	private static SkeletonDataAsset animeData1_2;
	private static SkeletonDataAsset animeData2;
	private static SkeletonDataAsset animeData3_1;
	private static SkeletonDataAsset animeData3_2;
	private static SkeletonDataAsset animeData4_1;
	private static SkeletonDataAsset animeData4_2;
	private static SkeletonDataAsset animeData5_1;
	private static SkeletonDataAsset animeData5_2;

	/// <summary>
	/// Invoked once at the end of initSpine if set, so it must be registered before the coroutine
	/// reaches its end.
	/// </summary>
	private System.Action _kiraScoutInitComplete;

	void Start () {
	}

	public void setCompleteCallBack(System.Action callback) {
		_kiraScoutInitComplete = callback;
	}

	/// <summary>
	/// Returns at once and the work runs across frames, so completion is known only through the
	/// callback. MaterialNameList must not be null since its Count is read; an empty list selects
	/// the default texture.
	/// </summary>
	public void setSpine(string atlasName, List<string> MaterialNameList) {
		StartCoroutine(initSpine(atlasName, MaterialNameList));
	}

	/// <summary>
	/// Removes only the nine child objects; the static skeleton data stays until AnimeDataRelease
	/// is called.
	/// </summary>
	void OnDestroy() {
		Destroy(scout1_1);
		Destroy(scout1_2);
		Destroy(scout2);
		Destroy(scout3_1);
		Destroy(scout3_2);
		Destroy(scout4_1);
		Destroy(scout4_2);
		Destroy(scout5_1);
		Destroy(scout5_2);
	}

	/// <summary>
	/// Objects are created and parented before the bundle is read, so they exist while loading
	/// waits.
	/// </summary>
	private System.Collections.IEnumerator initSpine(string atlasName, List<string> MaterialNameList) {
		//ゲームオブジェクトにSpin用プレハブを入れる
		scout1_1 = new GameObject("scout1_1");
		scout1_2 = new GameObject("scout1_2");
		scout2   = new GameObject("scout2");
		scout3_1 = new GameObject("scout3_1");
		scout3_2 = new GameObject("scout3_2");
		scout4_1 = new GameObject("scout4_1");
		scout4_2 = new GameObject("scout4_2");
		scout5_1 = new GameObject("scout5_1");
		scout5_2 = new GameObject("scout5_2");

		// Layer 5 is Unity's built-in UI layer.
		scout1_1.layer = 5;
		scout1_2.layer = 5;
		scout2.layer = 5;
		scout3_1.layer = 5;
		scout3_2.layer = 5;
		scout4_1.layer = 5;
		scout4_2.layer = 5;
		scout5_1.layer = 5;
		scout5_2.layer = 5;

		// FindChild returns null when ScoutGet is missing, so the .transform access throws before
		// anything else is set up.
		Transform parent = transform.FindChild("ScoutGet").transform;

		scout1_1.transform.parent = parent;
		scout1_2.transform.parent = parent;
		scout2.transform.parent   = parent;
		scout3_1.transform.parent = parent;
		scout3_2.transform.parent = parent;
		scout4_1.transform.parent = parent;
		scout4_2.transform.parent = parent;
		scout5_1.transform.parent = parent;
		scout5_2.transform.parent = parent;

		// One AtlasAsset is filled once and shared by all nine data assets.
		AtlasAsset atlasData = new AtlasAsset();
		animeData1_1 = new SkeletonDataAsset();
		animeData1_2 = new SkeletonDataAsset();
		animeData2   = new SkeletonDataAsset();
		animeData3_1 = new SkeletonDataAsset();
		animeData3_2 = new SkeletonDataAsset();
		animeData4_1 = new SkeletonDataAsset();
		animeData4_2 = new SkeletonDataAsset();
		animeData5_1 = new SkeletonDataAsset();
		animeData5_2 = new SkeletonDataAsset();

		TextAsset atlas = null;

		//素材ファイルがなかったとき用
		int materialNum = Math.Max(1, MaterialNameList.Count);

		// Sized to at least one slot so the default texture has room: an empty list gives 1 slot,
		// and a list of three names gives 3.
		Material[] mat = new Material[materialNum];

		//file://ファイルパスに変換
		string filePath = string.Empty;

		filePath = "file://" + SAVE_BASE_PATH() + SAVE_PATH + "scout/kira_scout.unity3d";
		using (WWW www = new WWW(filePath)) {
             
			//ダウンロード待機
			while (!www.isDone) {
				// Yields one frame per check until the read finishes.
				yield return null;
			}
			//エラーなしの場合、アセットを取得する。
			if (www.error == null) {

				AssetBundle bundle = www.assetBundle;

				//テクスチャとマテリアル取得

				//直接指定があった場合はそっち優先ということでよろしくおねがいします
				if (atlasName == null || atlasName == string.Empty) {
					// A null or empty atlasName falls back to the default atlas entry.
					atlas = (TextAsset)bundle.Load("kirakirascout0306.atlas");
				} else {
					atlas = (TextAsset)bundle.Load((atlasName));
				}

				//素材名指定がなかった場合はデフォルトで回す
				if (MaterialNameList.Count == 0) {
					mat[0] = (Material)bundle.Load("kirakirascout0306.png");
				} else {
					int matIndex = 0;
					while (MaterialNameList.Count > matIndex) {
						// Names are loaded in list order into the matching slot, so mat[i] holds
						// MaterialNameList[i]. The cast throws InvalidCastException if an entry is
						// not a Material.
						mat[matIndex] = (Material)bundle.Load(MaterialNameList[matIndex]);
						matIndex++;
					}
				}

				// Each layer's skeleton JSON comes from a fixed entry name in the same bundle.
				animeData1_1.skeletonJSON = (TextAsset)bundle.Load("1_light_bg.json");
				animeData1_2.skeletonJSON = (TextAsset)bundle.Load("1_light_bg2.json");
				animeData2.skeletonJSON   = (TextAsset)bundle.Load("2_scout_bg.json");
				animeData3_1.skeletonJSON = (TextAsset)bundle.Load("3_light_front.json");
				animeData3_2.skeletonJSON = (TextAsset)bundle.Load("3_light_front2.json");
				animeData4_1.skeletonJSON = (TextAsset)bundle.Load("4_memo.json");
				animeData4_2.skeletonJSON = (TextAsset)bundle.Load("4_memo2.json");
				animeData5_1.skeletonJSON = (TextAsset)bundle.Load("5_InRibbon.json");
				animeData5_2.skeletonJSON = (TextAsset)bundle.Load("5_InRibbon2.json");

				// Unload(false) releases the bundle itself while keeping the objects already
				// loaded from it.
				bundle.Unload(false);
			} else {
				// On a read error it waits one frame and continues, so the setup below runs with
				// atlas null and every material slot null.
				yield return null;
			}
		}

		atlasData.atlasFile = atlas;
		// The materials are copied slot by slot into a new array of the same length.
		atlasData.materials = new Material[mat.Length];

		int atlasIndex = 0;
		while(mat.Length > atlasIndex) {
			atlasData.materials[atlasIndex] = mat[atlasIndex];
			atlasIndex++;
		}

		//マテリアル用配列を作る<-1個でクローンすればいい
		animeData1_1.atlasAssets = new AtlasAsset[1];
		animeData1_2.atlasAssets = new AtlasAsset[1];
		animeData2.atlasAssets   = new AtlasAsset[1];
		animeData3_1.atlasAssets = new AtlasAsset[1];
		animeData3_2.atlasAssets = new AtlasAsset[1];
		animeData4_1.atlasAssets = new AtlasAsset[1];
		animeData4_2.atlasAssets = new AtlasAsset[1];
		animeData5_1.atlasAssets = new AtlasAsset[1];
		animeData5_2.atlasAssets = new AtlasAsset[1];

		//配列に取得した画像を入れる
		animeData1_1.atlasAssets[0] = atlasData;
		animeData1_2.atlasAssets[0] = atlasData;
		animeData2.atlasAssets[0]   = atlasData;
		animeData3_1.atlasAssets[0] = atlasData;
		animeData3_2.atlasAssets[0] = atlasData;
		animeData4_1.atlasAssets[0] = atlasData;
		animeData4_2.atlasAssets[0] = atlasData;
		animeData5_1.atlasAssets[0] = atlasData;
		animeData5_2.atlasAssets[0] = atlasData;

		// AddComponent comes after each data asset is complete, so the component receives a fully
		// wired asset.
		scout1_1.AddComponent<SkeletonAnimation>().skeletonDataAsset = animeData1_1;
		scout1_2.AddComponent<SkeletonAnimation>().skeletonDataAsset = animeData1_2;
		scout2.AddComponent<SkeletonAnimation>().skeletonDataAsset   = animeData2;
		scout3_1.AddComponent<SkeletonAnimation>().skeletonDataAsset = animeData3_1;
		scout3_2.AddComponent<SkeletonAnimation>().skeletonDataAsset = animeData3_2;
		scout4_1.AddComponent<SkeletonAnimation>().skeletonDataAsset = animeData4_1;
		scout4_2.AddComponent<SkeletonAnimation>().skeletonDataAsset = animeData4_2;
		scout5_1.AddComponent<SkeletonAnimation>().skeletonDataAsset = animeData5_1;
		scout5_2.AddComponent<SkeletonAnimation>().skeletonDataAsset = animeData5_2;


		// GetComponent returns the SkeletonAnimation just added, giving cached references for the
		// reset and animation steps.
		scoutSk1_1 = scout1_1.GetComponent<SkeletonAnimation>();
		scoutSk1_2 = scout1_2.GetComponent<SkeletonAnimation>();
		scoutSk2   = scout2.GetComponent<SkeletonAnimation>();
		scoutSk3_1 = scout3_1.GetComponent<SkeletonAnimation>();
		scoutSk3_2 = scout3_2.GetComponent<SkeletonAnimation>();
		scoutSk4_1 = scout4_1.GetComponent<SkeletonAnimation>();
		scoutSk4_2 = scout4_2.GetComponent<SkeletonAnimation>();
		scoutSk5_1 = scout5_1.GetComponent<SkeletonAnimation>();
		scoutSk5_2 = scout5_2.GetComponent<SkeletonAnimation>();

		//ループ付き初期化
		scoutSk1_1.skeletonDataAsset.fromAnimation = new string[0];
		scoutSk1_1.skeletonDataAsset.toAnimation   = new string[0];
		scoutSk1_1.Reset ();

		scoutSk1_2.skeletonDataAsset.fromAnimation = new string[0];
		scoutSk1_2.skeletonDataAsset.toAnimation   = new string[0];
		scoutSk1_2.Reset ();

		scoutSk2.skeletonDataAsset.fromAnimation = new string[0];
		scoutSk2.skeletonDataAsset.toAnimation   = new string[0];
		scoutSk2.Reset ();

		scoutSk3_1.skeletonDataAsset.fromAnimation = new string[0];
		scoutSk3_1.skeletonDataAsset.toAnimation   = new string[0];
		scoutSk3_1.Reset ();

		scoutSk3_2.skeletonDataAsset.fromAnimation = new string[0];
		scoutSk3_2.skeletonDataAsset.toAnimation   = new string[0];
		scoutSk3_2.Reset ();

		scoutSk4_1.skeletonDataAsset.fromAnimation = new string[0];
		scoutSk4_1.skeletonDataAsset.toAnimation   = new string[0];
		scoutSk4_1.Reset ();

		scoutSk4_2.skeletonDataAsset.fromAnimation = new string[0];
		scoutSk4_2.skeletonDataAsset.toAnimation   = new string[0];
		scoutSk4_2.Reset ();

		scoutSk5_1.skeletonDataAsset.fromAnimation = new string[0];
		scoutSk5_1.skeletonDataAsset.toAnimation   = new string[0];
		scoutSk5_1.Reset ();

		scoutSk5_2.skeletonDataAsset.fromAnimation = new string[0];
		scoutSk5_2.skeletonDataAsset.toAnimation   = new string[0];
		scoutSk5_2.Reset ();
		//ループ付き初期化設定終了

		//変数へ最初に再生させるパスを代入
		scoutSk1_1.AnimationName = "default";
		scoutSk1_2.AnimationName = "default";
		scoutSk2.AnimationName   = "normal";
		scoutSk3_1.AnimationName = "SR";
		scoutSk3_2.AnimationName = "SR";
		scoutSk4_1.AnimationName = "default";
		scoutSk4_2.AnimationName = "default";
		scoutSk5_1.AnimationName = "N";
		scoutSk5_2.AnimationName = "N";

		//サイズを等倍に調整
		scout1_1.transform.localScale = new Vector3(1f, 1f, 1f);
		scout1_2.transform.localScale = new Vector3(1f, 1f, 1f);
		scout2.transform.localScale   = new Vector3(1f, 1f, 1f);
		scout3_1.transform.localScale = new Vector3(1f, 1f, 1f);
		scout3_2.transform.localScale = new Vector3(1f, 1f, 1f);
		scout4_1.transform.localScale = new Vector3(1f, 1f, 1f);
		scout4_2.transform.localScale = new Vector3(1f, 1f, 1f);
		scout5_1.transform.localScale = new Vector3(1f, 1f, 1f);
		scout5_2.transform.localScale = new Vector3(1f, 1f, 1f);

		//奥行きを調整
		scout1_1.transform.localPosition = new Vector3(0, 0, 101);
		scout1_2.transform.localPosition = new Vector3(0, 0, 101);
		scout2.transform.localPosition   = new Vector3(0, 0, 102);
		scout3_1.transform.localPosition = new Vector3(0, 0, 100);
		scout3_2.transform.localPosition = new Vector3(0, 0, 100);
		scout4_1.transform.localPosition = new Vector3(0, 0, 99);
		scout4_2.transform.localPosition = new Vector3(0, 0, 99);
		scout5_1.transform.localPosition = new Vector3(0, 0, 98);
		scout5_2.transform.localPosition = new Vector3(0, 0, 98);
		// One frame passes after setup before the completion callback runs.
		yield return null;

		if (_kiraScoutInitComplete != null) {
			Debug.Log("kira scout init complete");
			_kiraScoutInitComplete();
		}
	}


	/// <summary>
	/// SRキラキラスパイン用リソース破棄
	/// </summary>
	public static void AnimeDataRelease() {

		// Only animeData1_1 is tested because initSpine assigns all nine together. After release
		// all nine are null, so a second call does nothing.
		if (null != animeData1_1) {
			ResourceManager.animeDataDestroy(animeData1_1);
			ResourceManager.animeDataDestroy(animeData1_2);
			ResourceManager.animeDataDestroy(animeData2);
			ResourceManager.animeDataDestroy(animeData3_1);
			ResourceManager.animeDataDestroy(animeData3_2);
			ResourceManager.animeDataDestroy(animeData4_1);
			ResourceManager.animeDataDestroy(animeData4_2);
			ResourceManager.animeDataDestroy(animeData5_1);
			ResourceManager.animeDataDestroy(animeData5_2);

			animeData1_1 = null;
			animeData1_2 = null;
			animeData2   = null;
			animeData3_1 = null;
			animeData3_2 = null;
			animeData4_1 = null;
			animeData4_2 = null;
			animeData5_1 = null;
			animeData5_2 = null;
		}
	}
}
