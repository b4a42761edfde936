/*
 * Animates a "NowLoading..." label as a single character that hops across the screen. About every
 * 0.1 s it moves to the next of 13 letters and x positions and the next of six colours. It writes
 * these to the UILabel, including the effect colour. Update drives the animation normally, and
 * AsyncUpdate performs the same step for callers who run it by hand.
 */
using UnityEngine;
using System.Collections.Generic;

public class NowLoadingControl : MonoBehaviour {
	private const int FONT_NUM	 = 13;
	private const int COLOR_NUM	 = 6;
	private const float MOVE_TIME	 = 0.1f;
	
	private int _fontTarget;
	private int _colorTarget;
	private float _deltaTime;
	/// <summary>
	/// FONT_POSITIONS[i] is the x offset of FONTS[i]. Both must keep 13 entries to match FONT_NUM.
	/// </summary>
	private readonly System.Collections.ObjectModel.ReadOnlyCollection<float> FONT_POSITIONS	 = System.Array.AsReadOnly((float[])new float[13]{0,41,74,136,171,204,234,268,282,315,346,360,374});
	private readonly System.Collections.ObjectModel.ReadOnlyCollection<string> FONTS				 = System.Array.AsReadOnly((string[])new string[13]{"N","o","w","L","o","a","d","i","n","g",".",".","."});
	private readonly System.Collections.ObjectModel.ReadOnlyCollection<Color> COLORS				 = System.Array.AsReadOnly((Color[])new Color[6]{new Color(1f,0.65f,0.65f),new Color(1f,0.930f,0.65f),new Color(0.65f,1f,0.65f),new Color(0.65f,1f,1f),new Color(0.65f,0.65f,1f),new Color(1f,0.65f,1f)});
	
	// Use this for initialization
	void Start () {
		_fontTarget		= 0;
		_colorTarget	= 0;
		_deltaTime		= 0.0f;
	}

	// Update is called once per frame
	void Update () {
		// 時間を進める
		_deltaTime += Time.deltaTime;
		
		// 進める時間を超えていなかったら終了
		if(MOVE_TIME > _deltaTime){ return; }
		// Resetting to 0 rather than subtracting drops any leftover time, so steps come a little
		// slower than every 0.1 s.
		_deltaTime = 0f;
		
		// フォントと色を進める
		_fontTarget++;
		if (FONT_NUM <= _fontTarget){
			_fontTarget = 0;
		}
		_colorTarget++;
		if (COLOR_NUM <= _colorTarget){
			_colorTarget = 0;
		}
		
		// 変更
		transform.localPosition = new Vector3 (FONT_POSITIONS [_fontTarget], -269.0f, 0.0f);
		gameObject.GetComponent<UILabel> ().text = FONTS [_fontTarget];
		gameObject.GetComponent<UILabel> ().color = COLORS [_colorTarget];
		gameObject.GetComponent<UILabel> ().effectColor = COLORS [_colorTarget];
	}
	
	/// <summary>
	/// 非同期の終わったSceneで使う関数
	/// </summary>
	public void AsyncUpdate(){
		// 時間を進める
		_deltaTime += Time.deltaTime;
		
		// 進める時間を超えていなかったら終了
		if(MOVE_TIME > _deltaTime){ return; }
		_deltaTime = 0f;
		
		// フォントと色を進める
		_fontTarget++;
		if (FONT_NUM <= _fontTarget){
			_fontTarget = 0;
		}
		_colorTarget++;
		if (COLOR_NUM <= _colorTarget){
			_colorTarget = 0;
		}
		
		// 変更
		transform.localPosition = new Vector3 (FONT_POSITIONS [_fontTarget], -269.0f, 0.0f);
		gameObject.GetComponent<UILabel> ().text = FONTS [_fontTarget];
		gameObject.GetComponent<UILabel> ().color = COLORS [_colorTarget];
		gameObject.GetComponent<UILabel> ().effectColor = COLORS [_colorTarget];
	}
}
