/*
 * Builds the limit-break effect objects once, when the scene starts. Each of the six loadSpine
 * requests is keyed by a spineAnimeID value and hands the loaded object to a callback. The
 * callback clones it under AnimationRoot/Objects with NGUITools.AddChild, sets its local z and
 * gives it a fixed name. It then resets its SkeletonAnimation with looping off, deactivates the
 * clone and destroys the loaded source. LimitBreakAnimation later finds these clones by name and
 * turns them on, so the names assigned here must match the ones it looks up.
 */
using UnityEngine;
using Spine;
using System;

public class LimitBreakAnimeControl : MonoBehaviour
{
	GameObject _animRoot;
	GameObject _animObjects;

	/// <summary>
	/// 演出の種類
	/// </summary>
	enum spineAnimeID
	{
		/// <summary>
		/// The numeric values are the ids sent to ResourceManager.loadSpine, so each member selects
		/// which limit-break asset is loaded; changing a value loads a different asset.
		/// </summary>
		BREAK_2 = 1,
		BREAK_1 = 2,
		LIGHT_FRONT_2 = 3,
		LIGHT_FRONT_1 = 4,
		LIGHT_BG_2 = 5,
		LIGHT_BG_1 = 6,
	}

	void Start()
	{
		// ゲームオブジェクト
		_animRoot = GameObject.Find("AnimationRoot");
		// Objects may be inactive; Transform.FindChild still reaches it, as long as AnimationRoot
		// itself is active for GameObject.Find.
		_animObjects = _animRoot.transform.FindChild("Objects").gameObject;

		// 初期設定
		setUp();
	}

	void Update()
	{
		
	}

	/// <summary>
	/// 初期設定
	/// </summary>
	private void setUp()
	{
		// Captured by the callbacks below; read from LimitBreakControl.SelectCharaId once, when
		// setUp runs.
		int mstCharaId = UserData.trnUserCharacter[LimitBreakControl.SelectCharaId].mstId;

		// アニメ１
		Action<GameObject> func1 = _break2 => {
			// 子にしてデータを取得
			GameObject _break2Clone = NGUITools.AddChild(_animObjects, _break2);
			// Each clone gets its own local z (break2 -5, break -7, light_front2 -4, light_front
			// -9, light_bg2 -8, light_bg 0), which fixes their depth relative to one another.
			_break2Clone.transform.localPosition = new Vector3(0f, 0f, -5f);
			_break2Clone.name = "break2";
			SkeletonAnimation anime = _break2Clone.GetComponent<SkeletonAnimation>();
			anime.Reset();
			anime.loop = false;
			// Clones start inactive; LimitBreakAnimation.initSprite activates them and assigns
			// their clip names when the cut-in starts.
			_break2Clone.SetActive(false);
			// AddChild made a copy, so the loaded original is destroyed and only the named clone
			// remains under Objects.
			Destroy(_break2);
		};
		ResourceManager.loadSpine(this, ResourceManager.FileTypeSpine.LIMIT_BREAK, (int)spineAnimeID.BREAK_2, func1);
		
		Action<UnityEngine.GameObject> func2 = _break => {
			int rarity = MasterData.mstCharacter [mstCharaId].Rarity;
			GameObject _breakClone;

			_breakClone = NGUITools.AddChild(_animObjects, _break);
			_breakClone.transform.localPosition = new Vector3(0f, 0f, -7f);
			_breakClone.name = "break";
			SkeletonAnimation anime = _breakClone.GetComponent<SkeletonAnimation>();
			anime.Reset();
			anime.loop = false;
			_breakClone.SetActive(false);
			Destroy(_break);
		};
		ResourceManager.loadSpine(this, ResourceManager.FileTypeSpine.LIMIT_BREAK, (int)spineAnimeID.BREAK_1, func2);

		// エフェクト
		Action<UnityEngine.GameObject> func3 = _light_front2 => {
			GameObject _light_front2Clone = NGUITools.AddChild(_animObjects, _light_front2);
			_light_front2Clone.transform.localPosition = new Vector3(0f, 0f, -4f);
			_light_front2Clone.name = "light_front2";
			
			int skillLevel = MasterData.mstCharacter[mstCharaId].Word.Length;
			SkeletonAnimation anime = _light_front2Clone.GetComponent<SkeletonAnimation>();
			anime.Reset();
			anime.loop = false;
			_light_front2Clone.SetActive(false);
			Destroy(_light_front2);
		};
		ResourceManager.loadSpine(this, ResourceManager.FileTypeSpine.LIMIT_BREAK, (int)spineAnimeID.LIGHT_FRONT_2, func3);
		
		Action<UnityEngine.GameObject> func4 = _light_front1 => {
			GameObject _light_front1Clone = NGUITools.AddChild(_animObjects, _light_front1);
			_light_front1Clone.transform.localPosition = new Vector3(0f, 0f, -9f);
			_light_front1Clone.name = "light_front";
			
			SkeletonAnimation anime = _light_front1Clone.GetComponent<SkeletonAnimation>();
			anime.Reset();
			anime.loop = false;
			_light_front1Clone.SetActive(false);
			Destroy(_light_front1);
		};
		ResourceManager.loadSpine(this, ResourceManager.FileTypeSpine.LIMIT_BREAK, (int)spineAnimeID.LIGHT_FRONT_1, func4);
		
		Action<UnityEngine.GameObject> func5 = _LightBG2 => {
			GameObject _LightBG2Clone = NGUITools.AddChild(_animObjects, _LightBG2);
			_LightBG2Clone.transform.localPosition = new Vector3(0f, 0f, -8f);
			_LightBG2Clone.name = "light_bg2";
			
			SkeletonAnimation anime = _LightBG2Clone.GetComponent<SkeletonAnimation>();
			anime.Reset();
			anime.loop = false;
			_LightBG2Clone.SetActive(false);
			Destroy(_LightBG2);
		};
		ResourceManager.loadSpine(this, ResourceManager.FileTypeSpine.LIMIT_BREAK, (int)spineAnimeID.LIGHT_BG_2, func5);
		
		Action<UnityEngine.GameObject> func6 = _LightBg => {
			GameObject _LightBgClone = NGUITools.AddChild(_animObjects, _LightBg);
			_LightBgClone.transform.localPosition = new Vector3(0f, 0f, 0f);
			_LightBgClone.name = "light_bg";
			
			SkeletonAnimation anime = _LightBgClone.GetComponent<SkeletonAnimation>();
			anime.Reset();
			// light_bg is the only clone given an AnimationName at build time; the others get
			// theirs in LimitBreakAnimation.initSprite.
			anime.AnimationName = "default";
			anime.loop = false;
			_LightBgClone.SetActive(false);
			Destroy(_LightBg);
		};
		ResourceManager.loadSpine(this, ResourceManager.FileTypeSpine.LIMIT_BREAK, (int)spineAnimeID.LIGHT_BG_1, func6);
	}
}
