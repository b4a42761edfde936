/*
 * Blinks a child object named image after setDraw(true): it is shown for 500 ms and hidden for 100
 * ms, three times over, and then left shown. Update counts elapsed milliseconds from zero and does
 * nothing while the draw flag is off.
 */
using UnityEngine;

public class SkillStartEffect : MonoBehaviour {
	private GameObject _image					= null;		// スキルネーム表示背景画像
	private float      _currentTime				= 0;		// 経過時間
	private bool       _drawFlg					= false;	// 描画のON/OFF

	void Start () {
		_drawFlg                            = false;
		_currentTime						= 0;
		_image        	                    = this.gameObject.transform.FindChild("image").gameObject;
	}

	void Update () {
		if(! _drawFlg) return;
		// Converts frame time to milliseconds. At 60 fps each frame adds about 16.7, so the first
		// 100 ms gap starts near frame 30.
		_currentTime        += Time.deltaTime * 1000;
		if(500 > _currentTime){
			if( ! _image.activeSelf){
				_image.SetActive(true);
			}
		} else if(600 > _currentTime){
			if( _image.activeSelf){
				_image.SetActive(false);
			}
		} else if(1100 > _currentTime) {
			if( ! _image.activeSelf){
				_image.SetActive(true);
			}
		} else if(1200 > _currentTime){
			if( _image.activeSelf){
				_image.SetActive(false);
			}
		} else if(1700 > _currentTime){
			if( ! _image.activeSelf){
				_image.SetActive(true);
			}
		} else if(1800 > _currentTime){
			if( _image.activeSelf){
				_image.SetActive(false);
			}
		} else {
			if( ! _image.activeSelf){
				_image.SetActive(true);
			}
		}
	}

	/// <summary>
	/// 起動処理
	/// </summary>
	/// <param name="draw">描画フラグ(true/false)</param>
	public void setDraw(bool draw) {
		// Restarts the blink sequence from zero and shows or hides the whole object together with
		// the flag.
		_drawFlg                            = draw;
		_currentTime						= 0;
		this.gameObject.SetActive(draw);
	}
} 
