/*
 * Plays an eight-second strong-enemy intro. setEffectParam registers background and text sprite
 * paths per end-content type from script lines. setCharacter then loads the character face,
 * resolves those paths and the eye height, and starts loading a voice. updateEffect is called each
 * frame, advances its own timer, and returns false once the sequence has finished and everything
 * is hidden. setEffectParam must run before setCharacter for its paths to apply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

//
//強敵登場の演出
//
public class FormidableEnemyLocalEffect : MonoBehaviour {

	[SerializeField]
	GameObject _camera;

	[SerializeField]
	UITexture _maskTop;
	[SerializeField]
	UITexture _maskBottom;
	[SerializeField]
	UI2DSprite _line;
	[SerializeField]
	UI2DSprite _character;
	[SerializeField]
	UI2DSprite _base;
	[SerializeField]
	UI2DSprite _text;

	//目の位置
	int _eyePosY = -96;
	/// <summary>
	/// Seconds since the first updateEffect call. It is never reset in this class, so after one
	/// full run every further call takes the end branch.
	/// </summary>
	float _localEffectTime = 0.0f;

	bool isInit;
	int seStep;

	//ボイス
	AudioClip _voice;

	//effectの背景を保持
	Dictionary<int,string> _effectBgList = new Dictionary<int, string>();	//演出種類登録バッファ

	//effectのテキスト
	Dictionary<int, string> _effectTextList = new Dictionary<int, string>();		//演出説明テキスト登録バッファ

	/// <summary>
	/// エフェクトのパラメータを保存する
	/// </summary>
	/// <param name="paramText"></param>
	public void setEffectParam(string paramText)
	{
		if (string.Empty == paramText)
		{
			return;
		}

		//スペースごとに分割
		string[] paramDataList = paramText.Split(' ');

		// Expected format is kind, numeric id, then the path words. For example, "EFFECT_BG 3 a b"
		// stores "a b " (with a trailing space) under id 3. A later line with the same kind and id
		// replaces it, and other kinds are ignored.
		string paramKind = paramDataList[0];
		int paramGenericType = int.Parse(paramDataList[1]);

		string buf = string.Empty;
		for (int i = 2; paramDataList.Length > i; i++)
		{
			//演出登録
			buf += paramDataList[i] + " ";
		}

		switch (paramKind)
		{
			case "EFFECT_BG":      //背景
				_effectBgList[paramGenericType] = buf;
				break;
			case "EFFECT_TEXT":   //演出テキスト
				_effectTextList[paramGenericType] = buf;
				break;
		}
	}

	public void setCharacter(int charaId , MstQuest.EndContentType type , MonoBehaviour monoBehaviour)
	{
		//顔データセット
		_character.sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_PRF, charaId, true);
		_character.MakePixelPerfect();

		//EndEffectデータから演出データを取得
		int effectKindId = (int)type;

		//演出データセット･･･ ビックリマークのみであれば演出データ上はﾅｼ、とする
		if (_effectBgList.ContainsKey(effectKindId))
		{
			// [cid] becomes the character id padded to five digits, so 42 gives 00042.
			string loadBg = _effectBgList[effectKindId].Replace("[cid]", string.Format("{0:00000}", charaId));
			LayoutUtil.setupSprite(_base , loadBg);
		}
		else
		{
			_base.sprite2D = null;
		}

		//演出テキスト
		if (_effectTextList.ContainsKey(effectKindId))
		{
			string loadText = _effectTextList[effectKindId].Replace("[cid]", string.Format("{0:00000}", charaId));
			LayoutUtil.setupSprite(_text , loadText);
		}
		else
		{
			_text.sprite2D = null;	//テキストはﾅｼでも大丈夫
		}

		//目の位置ﾃﾞｰﾀ取込
		string eyeDataBuffer = ResourceManager.loadSenarioScript("quest/endcontent/EffectEyesPositionData.txt");
		// Each line of the eye table holds a character id and a y value, and the first matching
		// line wins. Without a match, _eyePosY keeps its previous value, which is -96 by default.
		if (string.Empty != eyeDataBuffer)
		{
			string[] eyeDataList = eyeDataBuffer.Split('\n');
			for (int i = 0; eyeDataList.Length > i; i++)
			{
				if (string.Empty == eyeDataList[i].Trim())
				{
					continue;
				}
				string[] eyeData = eyeDataList[i].Split(' ');
				int eyeCharaId = int.Parse(eyeData[0]);
				if (charaId == eyeCharaId)
				{
					_eyePosY = int.Parse(eyeData[1]);
					break;
				}
			}
		}

		//ボイス
		System.Action<AudioClip> loadedAction = (voice) =>
		{
			_voice = voice;
		};

		// The voice loads asynchronously, and updateEffect plays it only once _voice has been set.
		ResourceManager.loadVoice(monoBehaviour, ResourceManager.FileTypeVoice.CHARA_VOICE, charaId, 100, loadedAction);		//サウンドデータは先読みロード
	}

	//演出を更新
	public bool updateEffect()
	{
		bool isEnd = true;
		if (!isInit)
		{
			_maskTop.gameObject.SetActive(true);
			_maskBottom.gameObject.SetActive(true);
			_character.gameObject.SetActive(true);
			_line.gameObject.SetActive(true);
			_base.gameObject.SetActive(false);
			_text.gameObject.SetActive(false);
			_camera.SetActive(true);
			gameObject.SetActive(true);
			seStep = 0;
			isInit = true;
		}
		_localEffectTime += Time.deltaTime;

		Debug.Log("_localEffectTime:" + _localEffectTime);
		if (8.0f < _localEffectTime)
		{
			_line.gameObject.SetActive(false);
			_character.gameObject.SetActive(false);
			_base.gameObject.SetActive(false);
			_maskTop.gameObject.SetActive(false);
			_maskBottom.gameObject.SetActive(false);
			_text.gameObject.SetActive(false);
			_camera.SetActive(false);
			gameObject.SetActive(false);
			isEnd = false;
		}
		else
		{
			if (3.0f < _localEffectTime)
			{
				_maskTop.gameObject.SetActive(false);
				_maskBottom.gameObject.SetActive(false);
				_line.gameObject.SetActive(true);
				// From 3 s the masks are gone, the character sits at x 240, and the line fades
				// from alpha 1 to 0 over the next second. The voice plays at most once, whenever
				// it has loaded before the 8 s end.
				float a = 1.0f - (_localEffectTime - 3.0f);
				_line.color = new Color(1.0f, 1.0f, 1.0f, a);
				_line.depth = 6;

				_character.gameObject.SetActive(true);
				_character.transform.localPosition = new Vector3(0 + 240.0f, 0.0f, 0.5f);
				_character.transform.localScale = new Vector3(1, 1, 1);

				_base.gameObject.SetActive(true);
				_text.gameObject.SetActive(true);
				_camera.SetActive(true);
				if (2 > seStep && null != _voice)
				{
					GameObject.Find("SoundManager").GetComponent<SoundManager>().playVoice(_voice);
					seStep = 2;
				}
			}
			else if (2.0f < _localEffectTime)
			{
				// Between 2 and 3 s the masks close as 280 minus (30·(t−2))². They drop below 1
				// around 2.56 s and are hidden there, while the line brightens from black to
				// white.
				float wt = (_localEffectTime - 2.0f) * 30.0f;
				float sa = 0 + 280 - wt * wt;
				float a = _localEffectTime - 2.0f;
				_line.color = new Color(a, a, a);

				if (1 > sa)
				{
					_maskTop.gameObject.SetActive(false);
					_maskBottom.gameObject.SetActive(false);
				}
				else
				{		
					_maskTop.height = (int)sa;
					_maskBottom.height = (int)sa;
				}
			}
			else
			{
				// Up to 2 s the mask height falls from 320 to 280 by 0.5 s and then holds. The
				// character slides with shift = −(t−1)|t−1|·840, going from +840 at 0 s through 0
				// at 1 s to −840 at 2 s, at the eye height.
				float wt = Math.Max(0 + 280, 320 - _localEffectTime * 80);
				float sa = _localEffectTime - 1.0f;
				float shift = -1 * (sa * Mathf.Abs(sa) * 840.0f);

				if (1 > wt)
				{
					_maskTop.gameObject.SetActive(false);
					_maskBottom.gameObject.SetActive(false);
				}
				else
				{
					_maskTop.height = (int)wt;
					_maskBottom.height = (int)wt;
				}

				_character.transform.localPosition = new Vector3(0 + shift, _eyePosY, 0.5f);

				if (1 > seStep)
				{
					// seStep 1 marks the sound effect as played and 2 marks the voice, so each
					// plays only once.
					SoundSwitchManager.playSE(SoundManager.SE.BATTLE_SKILL);
					seStep = 1;
				}
			}
		}
		return isEnd;
	}

}
