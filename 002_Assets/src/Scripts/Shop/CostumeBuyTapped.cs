/*
 * Plays the button sound on a tap released without dragging out. Each accepted press event refills
 * _onPressCounter to GameSettings.TAP_COUNT, and Update counts it down once per frame, so events
 * arriving before it reaches 0 are ignored.
 */
using UnityEngine;

public class CostumeBuyTapped : MonoBehaviour 
{
		private bool _isDragOut;
		private int _costumeMstId;
		private string _costumeColor;
		private int _onPressCounter;

	    void Start () 
		{
		    _isDragOut = false;
		}

		public void initParam(int cosMstId, string cosColor)
		{
				_costumeMstId = cosMstId;
				_costumeColor = cosColor;
		}


		private void Update()
		{
				if(_onPressCounter > 0)
						{
								_onPressCounter -- ;
						}
		}

		private void OnPress(bool isDown)
		{
				if(_onPressCounter > 0)
						{
								return;
						}
				_onPressCounter = GameSettings.TAP_COUNT;

				if(isDown)
				{
						_isDragOut = false;
						return;
				}

				if(_isDragOut)
				{
						return;
				}
				_isDragOut = true;
				// SE:ボタンSE
				SoundSwitchManager.playSE(SoundManager.SE.DONE);
	
		}
		
		private void OnDragOut()
		{
				_isDragOut = true;
		}
}
