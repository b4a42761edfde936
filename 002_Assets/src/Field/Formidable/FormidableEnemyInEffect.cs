/*
 * Plays a one-shot effect for one character. effectStart stores the character id and content type
 * and arms the START state. The next Update hands these values to the local effect. Later Updates
 * call updateEffect until it returns false, then hide the object and reset the state to NON.
 */
using UnityEngine;

public class FormidableEnemyInEffect : MonoBehaviour {
	private int _charaId;
	private MstQuest.EndContentType _contentType;
	public EFFECT_STATE _effectState{private set; get;}

	#region エフェクトパラメータ
	[SerializeField]
	private BoxCollider _mask;
	private string _effectTapState;
	[SerializeField]
	private FormidableEnemyLocalEffect _localEffect;
	#endregion

	void Awake()
	{
		_effectTapState = "MASK";
		_effectState = EFFECT_STATE.NON;
	}

	public void setEffect(string paramText)
	{
		_localEffect.setEffectParam( paramText );
	}

	public void setMask(string paramText)
	{
		if( "" == paramText )
		{
			return;
		}
		var splits = paramText.Split( ' ' );
		
		// The tap mode is the second space-separated token. NO_MASK turns the mask collider off,
		// and any other value turns it on; SKIP also lets a tap release hide the effect.
		_effectTapState = splits[1];

		if( "NO_MASK" == _effectTapState ){
			_mask.enabled = false;
		}else{
			_mask.enabled = true;
		}
	}

	void Update()
	{
		switch( _effectState )
		{
		case EFFECT_STATE.START :
			//	描画情報をセット
			_localEffect.setCharacter(_charaId , _contentType , this);
			_effectState = EFFECT_STATE.PLAY;
			break;
		case EFFECT_STATE.PLAY :
			//	終了したらしまう感じ
			if(!_localEffect.updateEffect()){
				//	終了した
				gameObject.SetActive(false);
				_effectState = EFFECT_STATE.NON;
			}
			break;
		}
	}

	public void effectStart(int charaId , MstQuest.EndContentType type) {
		_charaId = charaId;
		_contentType = type;
		_effectState = EFFECT_STATE.START;
	}

	private void OnPress( bool isDown )
	{
		if ( ! isDown )
		{
			//	クリック終了をとる
			if( "SKIP" == _effectTapState ){
				gameObject.SetActive(false);
			}
		}
	}

	public enum EFFECT_STATE
	{
		NON  = 0,
		START  = 1,
		PLAY   = 2,
	}
}
