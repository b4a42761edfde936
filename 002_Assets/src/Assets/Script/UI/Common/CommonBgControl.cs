/*
 * Slides the object diagonally from (0,0) toward (100,-120) and wraps back to the start, so the
 * movement loops.
 */
using UnityEngine;

public class CommonBgControl : MonoBehaviour {

	//1セットの移動に6秒掛かるようにした。fps30。
	private const int ROOP_X = 100;
	private const int ROOP_Y = -120;
	private const float MOVE_TIME = 6.0f;


	/// <summary>
	/// Static, so every instance and every scene shares the same phase and the scroll carries on
	/// where it left off.
	/// </summary>
	static float _moveRate = 0;

	// Use this for initialization
	void Start () {
	}


	void Update(){
		_moveRate += Time.fixedDeltaTime / MOVE_TIME;

		if(_moveRate > 1.0f){
			_moveRate -= 1;
		}

		transform.localPosition = new Vector3(ROOP_X * _moveRate , ROOP_Y * _moveRate , 0);


	}
		
	/// <summary>
	/// Does the same step as Update, so calling it as well advances the scroll twice in that frame.
	/// </summary>
	public void AsyncUpdate(){
        _moveRate += Time.fixedDeltaTime / MOVE_TIME;

		if(_moveRate > 1.0f){
			_moveRate -= 1;
		}
		
		transform.localPosition = new Vector3(ROOP_X * _moveRate , ROOP_Y * _moveRate , 0);
		
		
	}

}
