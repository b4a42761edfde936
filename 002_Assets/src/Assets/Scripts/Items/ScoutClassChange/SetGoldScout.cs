/*
 * Builds twelve Spine animation objects from an asset bundle stored under the app's persistent
 * data folder and places them under the child named ScoutGet. A caller can register a completion
 * callback with setCompleteCallBack and then call setSpine, which starts the initSpine coroutine.
 * The callback fires one frame after every object has its data, animation name, scale and depth.
 * The twelve objects form six numbered pairs, and each pair shares one depth. The skeleton data
 * assets are static, so all instances share them and they outlive the component: OnDestroy removes
 * only the GameObjects, and AnimeDataRelease frees the data.
 */
using UnityEngine;
using System;
using System.Collections;

public class SetGoldScout : MonoBehaviour {
	/// <summary>
	/// Joined directly to persistentDataPath, so it carries its own leading and trailing slashes.
	/// </summary>
	private const string SAVE_PATH = "/kemofure/resources/";
	/// <summary>
	/// Generated objects, named as pairs n_1 and n_2, that initSpine creates and OnDestroy
	/// destroys.
	/// </summary>
	GameObject scout1_1;
	GameObject scout1_2;
	GameObject scout2_1;
	GameObject scout2_2;
	GameObject scout3_1;
	GameObject scout3_2;
	GameObject scout4_1;
	GameObject scout4_2;
	GameObject scout5_1;
	GameObject scout5_2;
	GameObject scout6_1;
	GameObject scout6_2;
	/// <summary>
	/// Components added to the objects above, cached after AddComponent in initSpine.
	/// </summary>
	SkeletonAnimation scoutSk1_1;
	SkeletonAnimation scoutSk1_2;
	SkeletonAnimation scoutSk2_1;
	SkeletonAnimation scoutSk2_2;
	SkeletonAnimation scoutSk3_1;
	SkeletonAnimation scoutSk3_2;
	SkeletonAnimation scoutSk4_1;
	SkeletonAnimation scoutSk4_2;
	SkeletonAnimation scoutSk5_1;
	SkeletonAnimation scoutSk5_2;
	SkeletonAnimation scoutSk6_1;
	SkeletonAnimation scoutSk6_2;
	/// <summary>
	/// Static, so one set is shared by every instance of this class; each initSpine run replaces
	/// them, and AnimeDataRelease destroys and clears them.
	/// </summary>
	static SkeletonDataAsset animeData1_1;
	static SkeletonDataAsset animeData1_2;
	static SkeletonDataAsset animeData2_1;
	static SkeletonDataAsset animeData2_2;
	static SkeletonDataAsset animeData3_1;
	static SkeletonDataAsset animeData3_2;
	static SkeletonDataAsset animeData4_1;
	static SkeletonDataAsset animeData4_2;
	static SkeletonDataAsset animeData5_1;
	static SkeletonDataAsset animeData5_2;
	static SkeletonDataAsset animeData6_1;
	static SkeletonDataAsset animeData6_2;
	/// <summary>
	/// Read only at the very end of initSpine, so it can be assigned any time before the coroutine
	/// finishes; if it is null, nothing is notified.
	/// </summary>
	System.Action _goldScoutInitComplete;

	/// <summary>
	/// A method rather than a constant because persistentDataPath is only known at runtime.
	/// </summary>
	static string SAVE_BASE_PATH() {
		return Application.persistentDataPath;
	}

	public void setCompleteCallBack(System.Action callback)
	{
		_goldScoutInitComplete = callback;
	}

	/// <summary>
	/// Returns at once; the loading runs over later frames, and the callback is the only signal
	/// that it has finished.
	/// </summary>
	public void setSpine() {
		StartCoroutine(initSpine());
	}

	/// <summary>
	/// Only the generated objects are destroyed here; the static skeleton data stays alive until
	/// AnimeDataRelease is called.
	/// </summary>
	void OnDestroy() {
		Destroy(scout1_1);
		Destroy(scout1_2);
		Destroy(scout2_1);
		Destroy(scout2_2);
		Destroy(scout3_1);
		Destroy(scout3_2);
		Destroy(scout4_1);
		Destroy(scout4_2);
		Destroy(scout5_1);
		Destroy(scout5_2);
		Destroy(scout6_1);
		Destroy(scout6_2);
	}

	/// <summary>
	/// Runs across several frames: it creates and parents the objects, waits for the bundle load,
	/// wires the data into components, then waits one more frame before invoking the callback.
	/// </summary>
	private IEnumerator initSpine()
	{
		scout1_1 = new GameObject ("Gscout1_1");
		scout1_2 = new GameObject ("Gscout1_2");
		scout2_1 = new GameObject ("Gscout2_1");
		scout2_2 = new GameObject ("Gscout2_2");
		scout3_1 = new GameObject ("Gscout3_1");
		scout3_2 = new GameObject ("Gscout3_2");
		scout4_1 = new GameObject ("Gscout4_1");
		scout4_2 = new GameObject ("Gscout4_2");
		scout5_1 = new GameObject ("Gscout5_1");
		scout5_2 = new GameObject ("Gscout5_2");
		scout6_1 = new GameObject ("Gscout6_1");
		scout6_2 = new GameObject ("Gscout6_2");

		scout1_1.layer = 5;
		scout1_2.layer = 5;
		scout2_1.layer = 5;
		scout2_2.layer = 5;
		scout3_1.layer = 5;
		scout3_2.layer = 5;
		scout4_1.layer = 5;
		scout4_2.layer = 5;
		scout5_1.layer = 5;
		scout5_2.layer = 5;
		scout6_1.layer = 5;
		scout6_2.layer = 5;

		// Needs a direct child named ScoutGet; if there is none, FindChild returns null and the
		// .transform access throws, which stops the coroutine before anything is loaded.
		Transform parent = transform.FindChild ("ScoutGet").transform;
		scout1_1.transform.parent = parent;
		scout1_2.transform.parent = parent;
		scout2_1.transform.parent = parent;
		scout2_2.transform.parent = parent;
		scout3_1.transform.parent = parent;
		scout3_2.transform.parent = parent;
		scout4_1.transform.parent = parent;
		scout4_2.transform.parent = parent;
		scout5_1.transform.parent = parent;
		scout5_2.transform.parent = parent;
		scout6_1.transform.parent = parent;
		scout6_2.transform.parent = parent;

		// A single atlas asset that all twelve skeletons share, so they all draw from the same
		// three materials.
		AtlasAsset atlasData = new AtlasAsset();
		animeData1_1 = new SkeletonDataAsset();
		animeData1_2 = new SkeletonDataAsset();
		animeData2_1 = new SkeletonDataAsset();
		animeData2_2 = new SkeletonDataAsset();
		animeData3_1 = new SkeletonDataAsset();
		animeData3_2 = new SkeletonDataAsset();
		animeData4_1 = new SkeletonDataAsset();
		animeData4_2 = new SkeletonDataAsset();
		animeData5_1 = new SkeletonDataAsset();
		animeData5_2 = new SkeletonDataAsset();
		animeData6_1 = new SkeletonDataAsset();
		animeData6_2 = new SkeletonDataAsset();
		TextAsset atlas = null;
		Material mat = null;
		Material mat2 = null;
		Material mat3 = null;

		string filePath = string.Empty;
		filePath = "file://" + SAVE_BASE_PATH() + SAVE_PATH + "scout/gold_scout.unity3d";
		using(WWW www = new WWW(filePath)){
			// Polls once per frame until the load completes.
			while(!www.isDone){
				yield return null;
			}
			// On error, every asset reference keeps its null value, and the steps below still run
			// and still invoke the callback.
			if(www.error == null){
				AssetBundle bundle = www.assetBundle;
				// Each load is cast with "as", so an asset that is missing or of another type
				// yields null instead of throwing.
				atlas = bundle.Load("goldscout.atlas") as TextAsset;
				mat = bundle.Load("goldscout.png") as Material;
				mat2 = bundle.Load("goldscout2.png") as Material;
				mat3 = bundle.Load("goldscout3.png") as Material;
				animeData1_1.skeletonJSON = bundle.Load("light_bg.json") as TextAsset;
				animeData1_2.skeletonJSON = bundle.Load("light_bg2.json") as TextAsset;
				animeData2_1.skeletonJSON = bundle.Load("grass1.json") as TextAsset;
				animeData2_2.skeletonJSON = bundle.Load("grass1_2.json") as TextAsset;
				animeData3_1.skeletonJSON = bundle.Load("grass2.json") as TextAsset;
				animeData3_2.skeletonJSON = bundle.Load("grass2_2.json") as TextAsset;
				animeData4_1.skeletonJSON = bundle.Load("light_front.json") as TextAsset;
				animeData4_2.skeletonJSON = bundle.Load("light_front2.json") as TextAsset;
				animeData5_1.skeletonJSON = bundle.Load("memo.json") as TextAsset;
				animeData5_2.skeletonJSON = bundle.Load("memo2.json") as TextAsset;
				animeData6_1.skeletonJSON = bundle.Load("InRibbon.json") as TextAsset;
				animeData6_2.skeletonJSON = bundle.Load("InRibbon2.json") as TextAsset;
				// Unload(false) frees the bundle but keeps the assets already loaded from it,
				// which the skeletons go on using.
				bundle.Unload(false);
			}else{
				yield return null;
			}
		}
		atlasData.atlasFile = atlas;
		// Material slots 0, 1 and 2 hold goldscout, goldscout2 and goldscout3, in the order they
		// were loaded above.
		atlasData.materials = new Material[3];
		atlasData.materials [0] = mat;
		atlasData.materials [1] = mat2;
		atlasData.materials [2] = mat3;

		// Each data asset gets a one-element atlas array, and every element points to the shared
		// atlasData.
		animeData1_1.atlasAssets = new AtlasAsset[1];
		animeData1_2.atlasAssets = new AtlasAsset[1];
		animeData2_1.atlasAssets = new AtlasAsset[1];
		animeData2_2.atlasAssets = new AtlasAsset[1];
		animeData3_1.atlasAssets = new AtlasAsset[1];
		animeData3_2.atlasAssets = new AtlasAsset[1];
		animeData4_1.atlasAssets = new AtlasAsset[1];
		animeData4_2.atlasAssets = new AtlasAsset[1];
		animeData5_1.atlasAssets = new AtlasAsset[1];
		animeData5_2.atlasAssets = new AtlasAsset[1];
		animeData6_1.atlasAssets = new AtlasAsset[1];
		animeData6_2.atlasAssets = new AtlasAsset[1];

		animeData1_1.atlasAssets [0] = atlasData;
		animeData1_2.atlasAssets [0] = atlasData;
		animeData2_1.atlasAssets [0] = atlasData;
		animeData2_2.atlasAssets [0] = atlasData;
		animeData3_1.atlasAssets [0] = atlasData;
		animeData3_2.atlasAssets [0] = atlasData;
		animeData4_1.atlasAssets [0] = atlasData;
		animeData4_2.atlasAssets [0] = atlasData;
		animeData5_1.atlasAssets [0] = atlasData;
		animeData5_2.atlasAssets [0] = atlasData;
		animeData6_1.atlasAssets [0] = atlasData;
		animeData6_2.atlasAssets [0] = atlasData;

		
		// Each component receives its own data asset in the same statement that adds it.
		scout1_1.AddComponent<SkeletonAnimation>().skeletonDataAsset = animeData1_1;
		scout1_2.AddComponent<SkeletonAnimation>().skeletonDataAsset = animeData1_2;
		scout2_1.AddComponent<SkeletonAnimation>().skeletonDataAsset = animeData2_1;
		scout2_2.AddComponent<SkeletonAnimation>().skeletonDataAsset = animeData2_2;
		scout3_1.AddComponent<SkeletonAnimation>().skeletonDataAsset = animeData3_1;
		scout3_2.AddComponent<SkeletonAnimation>().skeletonDataAsset = animeData3_2;
		scout4_1.AddComponent<SkeletonAnimation>().skeletonDataAsset = animeData4_1;
		scout4_2.AddComponent<SkeletonAnimation>().skeletonDataAsset = animeData4_2;
		scout5_1.AddComponent<SkeletonAnimation>().skeletonDataAsset = animeData5_1;
		scout5_2.AddComponent<SkeletonAnimation>().skeletonDataAsset = animeData5_2;
		scout6_1.AddComponent<SkeletonAnimation>().skeletonDataAsset = animeData6_1;
		scout6_2.AddComponent<SkeletonAnimation>().skeletonDataAsset = animeData6_2;
		Debug.Log ("Add SkeletonAnimation is complete");
		// Picks up the components that were just added, for the configuration steps below.
		scoutSk1_1 = scout1_1.GetComponent<SkeletonAnimation> ();
		scoutSk1_2 = scout1_2.GetComponent<SkeletonAnimation> ();
		scoutSk2_1 = scout2_1.GetComponent<SkeletonAnimation> ();
		scoutSk2_2 = scout2_2.GetComponent<SkeletonAnimation> ();
		scoutSk3_1 = scout3_1.GetComponent<SkeletonAnimation> ();
		scoutSk3_2 = scout3_2.GetComponent<SkeletonAnimation> ();
		scoutSk4_1 = scout4_1.GetComponent<SkeletonAnimation> ();
		scoutSk4_2 = scout4_2.GetComponent<SkeletonAnimation> ();
		scoutSk5_1 = scout5_1.GetComponent<SkeletonAnimation> ();
		scoutSk5_2 = scout5_2.GetComponent<SkeletonAnimation> ();
		scoutSk6_1 = scout6_1.GetComponent<SkeletonAnimation> ();
		scoutSk6_2 = scout6_2.GetComponent<SkeletonAnimation> ();
		// Empties the mix lists and rebuilds each skeleton from its data asset. This must come
		// after the data assignment above and before AnimationName is set below.
		scoutSk1_1.skeletonDataAsset.fromAnimation = new string[0];
		scoutSk1_1.skeletonDataAsset.toAnimation = new string[0];
		scoutSk1_1.Reset ();
		scoutSk1_2.skeletonDataAsset.fromAnimation = new string[0];
		scoutSk1_2.skeletonDataAsset.toAnimation = new string[0];
		scoutSk1_2.Reset ();
		scoutSk2_1.skeletonDataAsset.fromAnimation = new string[0];
		scoutSk2_1.skeletonDataAsset.toAnimation = new string[0];
		scoutSk2_1.Reset ();
		scoutSk2_2.skeletonDataAsset.fromAnimation = new string[0];
		scoutSk2_2.skeletonDataAsset.toAnimation = new string[0];
		scoutSk2_2.Reset ();
		scoutSk3_1.skeletonDataAsset.fromAnimation = new string[0];
		scoutSk3_1.skeletonDataAsset.toAnimation = new string[0];
		scoutSk3_1.Reset ();
		scoutSk3_2.skeletonDataAsset.fromAnimation = new string[0];
		scoutSk3_2.skeletonDataAsset.toAnimation = new string[0];
		scoutSk3_2.Reset ();
		scoutSk4_1.skeletonDataAsset.fromAnimation = new string[0];
		scoutSk4_1.skeletonDataAsset.toAnimation = new string[0];
		scoutSk4_1.Reset ();
		scoutSk4_2.skeletonDataAsset.fromAnimation = new string[0];
		scoutSk4_2.skeletonDataAsset.toAnimation = new string[0];
		scoutSk4_2.Reset ();
		scoutSk5_1.skeletonDataAsset.fromAnimation = new string[0];
		scoutSk5_1.skeletonDataAsset.toAnimation = new string[0];
		scoutSk5_1.Reset ();
		scoutSk5_2.skeletonDataAsset.fromAnimation = new string[0];
		scoutSk5_2.skeletonDataAsset.toAnimation = new string[0];
		scoutSk5_2.Reset ();
		scoutSk6_1.skeletonDataAsset.fromAnimation = new string[0];
		scoutSk6_1.skeletonDataAsset.toAnimation = new string[0];
		scoutSk6_1.Reset ();
		scoutSk6_2.skeletonDataAsset.fromAnimation = new string[0];
		scoutSk6_2.skeletonDataAsset.toAnimation = new string[0];
		scoutSk6_2.Reset ();

		// Each name refers to an animation in that object's own JSON. Pairs 2 and 3 use evo for _1
		// and evo2 for _2, and every other pair uses one name for both members.
		scoutSk1_1.AnimationName = "default";
		scoutSk1_2.AnimationName = "default";
		scoutSk2_1.AnimationName = "evo";
		scoutSk2_2.AnimationName = "evo2";
		scoutSk3_1.AnimationName = "evo";
		scoutSk3_2.AnimationName = "evo2";
		scoutSk4_1.AnimationName = "SR";
		scoutSk4_2.AnimationName = "SR";
		scoutSk5_1.AnimationName = "default";
		scoutSk5_2.AnimationName = "default";
		scoutSk6_1.AnimationName = "N";
		scoutSk6_2.AnimationName = "N";
		// Resets the scale to 1 after parenting, so each object ends at unit scale relative to
		// ScoutGet.
		scout1_1.transform.localScale = new Vector3 (1f, 1f, 1f);
		scout1_2.transform.localScale = new Vector3 (1f, 1f, 1f);
		scout2_1.transform.localScale = new Vector3 (1f, 1f, 1f);
		scout2_2.transform.localScale = new Vector3 (1f, 1f, 1f);
		scout3_1.transform.localScale = new Vector3 (1f, 1f, 1f);
		scout3_2.transform.localScale = new Vector3 (1f, 1f, 1f);
		scout4_1.transform.localScale = new Vector3 (1f, 1f, 1f);
		scout4_2.transform.localScale = new Vector3 (1f, 1f, 1f);
		scout5_1.transform.localScale = new Vector3 (1f, 1f, 1f);
		scout5_2.transform.localScale = new Vector3 (1f, 1f, 1f);
		scout6_1.transform.localScale = new Vector3 (1f, 1f, 1f);
		scout6_2.transform.localScale = new Vector3 (1f, 1f, 1f);
		// Local z runs 104, 102, 101, 100, 99 and 98 for pairs 1 to 6, so both members of a pair
		// share a depth and each later pair sits at a smaller z.
		scout1_1.transform.localPosition = new Vector3 (0, 0, 104);
		scout1_2.transform.localPosition = new Vector3 (0, 0, 104);
		scout2_1.transform.localPosition = new Vector3 (0, 0, 102);
		scout2_2.transform.localPosition = new Vector3 (0, 0, 102);
		scout3_1.transform.localPosition = new Vector3 (0, 0, 101);
		scout3_2.transform.localPosition = new Vector3 (0, 0, 101);
		scout4_1.transform.localPosition = new Vector3 (0, 0, 100);
		scout4_2.transform.localPosition = new Vector3 (0, 0, 100);
		scout5_1.transform.localPosition = new Vector3 (0, 0, 99);
		scout5_2.transform.localPosition = new Vector3 (0, 0, 99);
		scout6_1.transform.localPosition = new Vector3 (0, 0, 98);
		scout6_2.transform.localPosition = new Vector3 (0, 0, 98);
		// Waits one frame, so the callback runs on the frame after every object has been
		// positioned.
		yield return null;
		if (_goldScoutInitComplete != null) {
			Debug.Log ("gold scout init complete");
			_goldScoutInitComplete ();
		}
	}
	
	/// <summary>
	/// Only animeData1_1 is checked, which relies on initSpine setting all twelve fields together.
	/// A call before any load, or a second call, does nothing.
	/// </summary>
	public static void AnimeDataRelease()
	{
		if(null != animeData1_1){
			ResourceManager.animeDataDestroy(animeData1_1);
			ResourceManager.animeDataDestroy(animeData1_2);
			ResourceManager.animeDataDestroy(animeData2_1);
			ResourceManager.animeDataDestroy(animeData2_2);
			ResourceManager.animeDataDestroy(animeData3_1);
			ResourceManager.animeDataDestroy(animeData3_2);
			ResourceManager.animeDataDestroy(animeData4_1);
			ResourceManager.animeDataDestroy(animeData4_2);
			ResourceManager.animeDataDestroy(animeData5_1);
			ResourceManager.animeDataDestroy(animeData5_2);
			ResourceManager.animeDataDestroy(animeData6_1);
			ResourceManager.animeDataDestroy(animeData6_2);
			// Clearing the fields turns a later call into a no-op instead of destroying the same
			// assets twice.
			animeData1_1 = null;
			animeData1_2 = null;
			animeData2_1 = null;
			animeData2_2 = null;
			animeData3_1 = null;
			animeData3_2 = null;
			animeData4_1 = null;
			animeData4_2 = null;
			animeData5_1 = null;
			animeData5_2 = null;
			animeData6_1 = null;
			animeData6_2 = null;
		}
	}
}
