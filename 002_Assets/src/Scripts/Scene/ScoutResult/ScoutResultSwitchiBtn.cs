/*
 * Button that cycles the manager's panel through STATUS, then SKILL, then EQUIP, then back to
 * STATUS, and changes its own sprite to match. Start reads the current mode from
 * PartyData.PanelInfo and picks the sprite. Each armed release moves to the next mode, writes it
 * back to PartyData.PanelInfo and passes it to the manager.
 */
using UnityEngine;

/// <summary>
/// 表示切り替えボタンの処理
/// </summary>
public class ScoutResultSwitchiBtn : MonoBehaviour
{
	private bool _isDragOut	= false;
	private ScoutResultManager _manager;
	private PartyData.PanelInfoType type;
	private Sprite[]	_btnSprites;
	private UI2DSprite _renderer;
	private UIButton _uiButton;
	private int _onPressCounter;
	
	// ボタン（ボタンなら何でもいい）
	private const string BTN_STATUS	= "10";
	private const string BTN_SKILL	= "11";
	private const string BTN_EQUIP	= "12";

	/// <summary>
	/// 開始
	/// </summary>
	private void Start()
	{
		_btnSprites = Resources.LoadAll< Sprite >( "PartyCommon/party_obj" );
		_manager = GameObject.Find( "ScoutResultManager" ).GetComponent< ScoutResultManager >();

		_isDragOut	= false;//押下時にドラッグされている状態
		type = PartyData.PanelInfo;
		_renderer = gameObject.GetComponent< UI2DSprite >();
		_uiButton = gameObject.GetComponent< UIButton >();
		// A PanelInfo value that is none of the three modes leaves the sprite unchanged.
		if ( type == PartyData.PanelInfoType.SKILL )
		{
			changeButton( BTN_SKILL );
		}
		else if ( type == PartyData.PanelInfoType.STATUS )
		{
			changeButton( BTN_STATUS );
		}
		else if ( type == PartyData.PanelInfoType.EQUIP )
		{
			changeButton( BTN_EQUIP );
		}
	}

	/// <summary>
	/// 更新
	/// </summary>
	void Update ()
	{
		if( 0 < _onPressCounter )
		{
			--_onPressCounter;
		}
	}

	/// <summary>
	/// ボタンが押されたときのコールバック
	/// </summary>
	private void OnPress( bool isDown )
	{
		if( 0 < _onPressCounter )
		{
			return;
		}
		_onPressCounter = GameSettings.TAP_COUNT;
		
		// 押した時の処理
		if ( isDown )
		{
			_isDragOut = false;
		}
		// 離した時の処理
		else if ( ! _isDragOut )
		{
			SoundSwitchManager.playSE(SoundManager.SE.DONE);		// SE 再生

			// 切り替え
			if ( type == PartyData.PanelInfoType.SKILL )
			{
				type = PartyData.PanelInfoType.EQUIP;
				changeButton( BTN_EQUIP );

			}
			else if ( type == PartyData.PanelInfoType.STATUS )
			{
				type = PartyData.PanelInfoType.SKILL;
				changeButton( BTN_SKILL );

			}
			else if ( type == PartyData.PanelInfoType.EQUIP )
			{
				type = PartyData.PanelInfoType.STATUS;
				changeButton( BTN_STATUS );

			}
			// パーティデータにも登録する
			PartyData.PanelInfo = type;
			// 表示内容を切り替える
			_manager.changePanelInfo( type );

		}
	}
	
	private void changeButton( string path )
	{
		// If no sprite has the built name, Array.Find returns null, and both the shown sprite and
		// the button's normal sprite become null.
		Sprite btnSprite = System.Array.Find< Sprite >( _btnSprites, sprite => sprite.name.Equals( "party_status_button_" + path ) );
		_renderer.sprite2D = btnSprite;
		_uiButton.normalSprite2D = btnSprite;
	}
	/// <summary>
	/// ドラッグ範囲外なら押下フラグをつける
	/// </summary>
	private void OnDragOut()
	{
		_isDragOut = true;
	}
}
