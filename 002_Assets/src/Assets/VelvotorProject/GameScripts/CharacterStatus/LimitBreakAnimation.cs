/*
 * Plays the limit-break cut-in for the currently selected character. It sits on the
 * AnimationRoot/Objects object, so enabling that object triggers OnEnable; LimitBreakBtn does this
 * after a successful limit-break request. OnEnable hides the UI Root, puts the character portrait
 * and the attribute/rarity background on the animation sprites, and restarts the six Spine clips
 * that LimitBreakAnimeControl created and named. When the break2 clip completes, the character's
 * voice is loaded and played. When the break clip completes, isAnimEnd is raised, and
 * LimitBreakTouchControl waits for it before accepting a tap to leave.
 */
using System;
using UnityEngine;
using Spine;
using AnimationState = Spine.AnimationState;

public class LimitBreakAnimation : MonoBehaviour {

	/// <summary>
	/// Filled in by initGameObject; LimitBreakTouchControl reads _defaultRoot and _animObjects to
	/// swap the views back after the cut-in.
	/// </summary>
	public GameObject _defaultRoot;
	public GameObject _animRoot;
	public GameObject _animObjects;
	
	/// <summary>
	/// Cleared on each enable and set by animEnd; LimitBreakTouchControl clears it again when it
	/// consumes the tap.
	/// </summary>
	public bool isAnimEnd;
	public int mstCharaId;


	void OnEnable()
	{
		isAnimEnd = false;
		mstCharaId = UserData.trnUserCharacter[LimitBreakControl.SelectCharaId].mstId;
		
		initGameObject();
	}

	private void initGameObject()
	{
		Debug.Log("initGameObject");

		// アニメーション
		_defaultRoot = GameObject.Find("UI Root");
		// GameObject.Find only returns active objects, so the UI Root must still be active at this
		// point; it stays hidden until LimitBreakTouchControl reactivates it.
		_defaultRoot.SetActive(false);
		
		_animRoot = GameObject.Find("AnimationRoot");
		_animObjects = _animRoot.transform.FindChild("Objects").gameObject;
		_animObjects.SetActive(true);

		initSprite();
	}

	/// <summary>
	///  初期化
	/// </summary>
	private void initSprite()
	{
		// キャラクタ画像設定
		SpriteRenderer characterSprite = _animObjects.transform.FindChild("CharacterRoot/CharacterL").GetComponent<SpriteRenderer>();
		characterSprite.sprite = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_PRF, mstCharaId, new UnityEngine.Vector2(0.5f, 0.5f), true);

		SpriteRenderer characterSprite2 = _animObjects.transform.FindChild("CharacterRoot/CharacterR").GetComponent<SpriteRenderer>();
		characterSprite2.sprite = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_PRF, mstCharaId, new UnityEngine.Vector2(0.5f, 0.5f), true);

		// レア度取得
		int rarity = MasterData.mstCharacter[mstCharaId].Rarity;
		int attribute = MasterData.mstCharacter [mstCharaId].Attribute;
		
		// 演出（break2）
		_animObjects.transform.FindChild("break2").gameObject.SetActive(true);
		// The children looked up by name must already exist: LimitBreakAnimeControl adds them
		// under Objects with these exact names from its load callbacks, and FindChild returns null
		// if a name is absent.
		SkeletonAnimation anim2 = _animObjects.transform.FindChild("break2").GetComponent<SkeletonAnimation>();
		anim2.Reset();
		anim2.AnimationName = "break2";
		// Only break2 and break get completion handlers: break2 starts the voice and break marks
		// the end; the light clips simply play.
		anim2.state.Complete += AnimationCompleted;
		
		// 演出（break1）
		_animObjects.transform.FindChild("break").gameObject.SetActive(true);
		SkeletonAnimation anim1 = _animObjects.transform.FindChild("break").GetComponent<SkeletonAnimation>();
		anim1.Reset();
		anim1.AnimationName = "break";
		anim1.state.Complete += animEnd;

		// エフェクト
		_animObjects.transform.FindChild("light_front2").gameObject.SetActive(true);
		SkeletonAnimation anim = _animObjects.transform.FindChild("light_front2").GetComponent<SkeletonAnimation>();
		anim.Reset();
		anim.AnimationName = "SR";
		
		_animObjects.transform.FindChild("light_front").gameObject.SetActive(true);
		SkeletonAnimation anim3 = _animObjects.transform.FindChild("light_front").GetComponent<SkeletonAnimation>();
		anim3.Reset();
		anim3.AnimationName = "SR";
		
		_animObjects.transform.FindChild("light_bg2").gameObject.SetActive(true);
		SkeletonAnimation anim5 = _animObjects.transform.FindChild("light_bg2").GetComponent<SkeletonAnimation>();
		anim5.Reset();
		anim5.AnimationName = "default";
		
		_animObjects.transform.FindChild("light_bg").gameObject.SetActive(true);
		SkeletonAnimation anim6 = _animObjects.transform.FindChild("light_bg").GetComponent<SkeletonAnimation>();
		anim6.Reset();
		anim6.AnimationName = "default";

		SpriteRenderer bg = _animObjects.transform.FindChild("BG").GetComponent<SpriteRenderer>();
		bg.sprite = ResourceManager.loadSprite(ResourceManager.FileType.STATUS_BG, attribute, rarity, true);
	}

	private void animEnd(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		Debug.Log("アニメーション終了");
		
		isAnimEnd = true;
	}

	private void AnimationCompleted(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		Debug.Log("このタイミングでボイス再生");
		
		Action<UnityEngine.AudioClip> onLoad = (UnityEngine.AudioClip _voice) => {
			GameObject.Find("SoundManager").GetComponent<SoundManager>().playVoiceSingle(_voice);
		};
		
		// The clip arrives through onLoad, which plays it on the scene's SoundManager object.
		ResourceManager.loadVoice(this, ResourceManager.FileTypeVoice.CHARA_VOICE, mstCharaId, 140, onLoad); // mstCharacterID
	}
}
