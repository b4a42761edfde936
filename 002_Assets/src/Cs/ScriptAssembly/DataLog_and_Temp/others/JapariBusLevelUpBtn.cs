/*
 * Runs a level-up button: on a clean tap release it checks the shown next level against the
 * player's level cap and the gold it would cost. It then either plays a close sound or raises the
 * popup's target level by one and moves the slide bar. The starting level is read from the
 * on-screen label each time the object is enabled.
 */
using UnityEngine;

public class JapariBusLevelUpBtn : MonoBehaviour
{

	int _beforeLevel;
	/// <summary>
	/// ドラッグアウトしているかの判定
	/// </summary>
	bool _isDragOut;
	/// <summary>
	/// 増加量
	/// </summary>
	public float _addLevel;

    /// <summary>
    /// ボタンを押してから、ボタンが押せるようになるまでのカウンター変数
    /// </summary>
    int _onPressCounter;

    void Start()
	{
		_isDragOut = false;
		_addLevel = 0;
	}

	void OnEnable()
	{
		// This is the baseline for gold costs in isNeedExp; the label must hold a plain integer or
		// int.Parse throws.
		_beforeLevel = int.Parse( GameObject.Find ( "NowLevel/Value/Label" ).GetComponent<UILabel>().text );
	}

    void Update()
    {
        //ボタンを押せないカウンター変数が0より大きい場合
        if (0 < _onPressCounter)
        {
            //ボタンを押せないカウンター変数を減らす。
            _onPressCounter--;
        }
    }
    
	void OnPress(bool isDown)
	{
        //ボタンを押せないカウンター変数が0より大きい場合
        if (0 < _onPressCounter)
        {
            //この先の処理を通さずにここで処理を返します
            return;
        }

        //ボタンを押せないカウンター変数をセット
        _onPressCounter = GameSettings.TAP_COUNT;

		if( isDown)
		{
			_isDragOut = false;
		}
		else	//指を離したとき
		{
			//ドラッグアウトしている場合
			if( _isDragOut)
			{
				return;
			}
			//ドラッグアウトしていない場合
			else
			{
				// Marks the tap as used, so another release without a fresh press does nothing.
				_isDragOut = true;

				int levelInt = int.Parse( GameObject.Find ( "BuildUpPopUp/PopUp/NextLevel/Value/Label" ).GetComponent<UILabel>().text );

				//レベルが上限を超えているか、EXPが足りない場合
				if( isTopLevel( levelInt) || isNeedExp( (levelInt+1)) )
				{
					SoundSwitchManager.playSE( SoundManager.SE.CLOSE);
                    Debug.Log ("上限！");
				}
				//レベルが上限を超えておらず、EXPが足りる場合
				else
				{
					SoundSwitchManager.playSE( SoundManager.SE.DONE);
					
					JapariBusBuildUpControl japariBusBuildUpControl = GameObject.Find ( "PopUp" ).GetComponent<JapariBusBuildUpControl>();
					japariBusBuildUpControl.updateAfterLevel( levelInt+1);

					//スライドバーを動かす
					GameObject.Find ( "LevelUpControl/SlideBtnParent/SlideBtn" ).GetComponent<JapariBusBuildUpSlideBar>().moveSlideBar( true);
				}
			}
		}
	}

	/// <summary>
	/// ドラッグアウトしているか。
	/// </summary>
	void OnDragOut()
	{
		_isDragOut = true;
	}

	bool isTopLevel( int level)
	{
		int topLevel = UserData.trnUserBasic.level;
		// For example, with player level 10 and a shown next level of 10, the level counts as
		// capped, so the target can never pass the player's own level.
		if( topLevel <= level)
		{
			return true;
		}

		return false;
	}

	bool isNeedExp( int level)
	{
		int sumNowExp = MasterData.mstBusLevel[JapariBusBuildUpControl.SelectPartsID].busLevelList[_beforeLevel].Gold;
		int sumNextExp = MasterData.mstBusLevel[JapariBusBuildUpControl.SelectPartsID].busLevelList[level].Gold;

		// The cost is the cumulative gold at the target level minus the gold at the starting
		// level, e.g. 400 - 100 = 300; both level values index busLevelList directly.
		int result = sumNextExp - sumNowExp;
        Debug.Log("必要なEXP:"+result);
		if( UserData.trnUserBasic.gold < result)
		{
			return true;
		}

		return false;
	}
}
