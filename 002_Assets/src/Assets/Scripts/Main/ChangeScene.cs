/*
 * Crossfades between scene backgrounds. moveScene stores the current and next scene in static
 * fields and loads the "ChangeScene" scene. That scene's object shows the old background over the
 * new one, fades it out, then loads the target. Scenes missing from the table, or sharing a
 * background, are loaded directly.
 */
using UnityEngine;
using System.Collections.Generic;
using WWWKit;

public class ChangeScene : MonoBehaviour {
	const float FADE_SPEED = 0.04f;
	private static string _beforeScene = string.Empty;
	private static string _afterScene = string.Empty;
	private SpriteRenderer _spriteRenderer;
	private float _spriteAlpha;

	/// <remarks>大文字の識別名</remarks>
	private static Dictionary<string, string> mstTreasureEffect = new Dictionary<string,string>(){
		// 飛ぶ先が一つのScene
		{"TitleScene","RegisterScene/regist_base"},
		{"HomeScene",	"HomeScene/home_bg"},
		{"PartyScene",	"HomeScene/home_bg"},
		{"PartyOrganizaationScene","PartyCommon/party_bg"},
	};

	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake(){
		_spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
		// The keys come from moveScene's static fields, which outlive the scene load. Both must be
		// table keys, or the lookup throws.
		_spriteRenderer.sprite = Resources.Load<Sprite>(mstTreasureEffect[_beforeScene]);
		gameObject.transform.FindChild("AfterBg").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(mstTreasureEffect[_afterScene]);

		_spriteAlpha = 1f;
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update () {
		// 終わったら終了させる
		if(_spriteAlpha <= 0.0f){
			SceneTransitionManager.LoadLevel(_afterScene, true, true);
		}
		
		// Alpha falls 0.04 per frame and is clamped at 0, so the fade lasts about 25 frames. The
		// check above runs first, so the load happens on the frame after alpha reaches 0.
		_spriteAlpha	= System.Math.Max(_spriteAlpha - FADE_SPEED, 0f);
		_spriteRenderer.color	= new Color(1f,1f,1f,_spriteAlpha);
	}

	/// <summary>
	/// SceneChangeEffect付きの遷移
	/// </summary>
	public static void moveScene(string nextScene){
		_beforeScene	= Application.loadedLevelName;

		// mst情報が範囲外だったら、勝手にEffectの無い遷移にしてあげる
		if(!mstTreasureEffect.ContainsKey(_beforeScene) || !mstTreasureEffect.ContainsKey(nextScene))
		{
			SceneTransitionManager.LoadLevel(nextScene, true, true);
			return;
		}
		
		// 同一Sceneだった場合は効果無し
		if(mstTreasureEffect[_beforeScene] == mstTreasureEffect[nextScene]){
			SceneTransitionManager.LoadLevel(nextScene, true, true);
			return;
		}

		_afterScene = nextScene;
		SceneTransitionManager.LoadLevel("ChangeScene", true, true);
	}
}
