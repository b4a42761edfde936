/*
 * Sends a friend request for _userId when the button is released without the pointer having
 * dragged off it. Every press or release event that gets through restarts a cooldown of
 * GameSettings.TAP_COUNT frames, which Update counts down once per frame, and events during the
 * cooldown are ignored. Both the success and the error dialog close the AreaMapPopupControl three
 * parents up when OK is pressed.
 */
using System;
using WWWKit;
using UnityEngine;

public class QuestFriendConnectButton : MonoBehaviour
{
	public int _userId;
	bool _isDragOut;
	
	int _onPressCounter;
	void Update()
	{
		// 2度押し対策中のカウンタ処理
		if (0 < this._onPressCounter)
		{
			this._onPressCounter--;
		}
	}
	
	void OnPress(bool isDown)
	{
		// 2度押し対策中はなにもしない
		if (0 < this._onPressCounter)
		{
			return;
		}
		// 2度押し対策中カウンタ
		this._onPressCounter = GameSettings.TAP_COUNT;
		
		if (isDown)
		{
			// Clearing the flag on press lets an OnDragOut between press and release cancel the
			// request.
			this._isDragOut = false;
		}
		else
		{
			if (this._isDragOut == false)
			{
				// 決定音を再生
				SoundSwitchManager.playSE(SoundManager.SE.DONE);
				
				Action callBackClose = () => {
					// ポップアップを閉じる
					this.transform.parent.parent.parent.GetComponent<AreaMapPopupControl>().close();
				};
				
				WWWClient client = new WWWClient(this);	
				client.OnSuccess += () =>
				{
					CommonDialog.OpenFromText("フレンド申請を行いました！", "OK", callBackClose);
				};
				client.OnNormalError += (NormalError normalError) =>
				{
					CommonDialog.OpenFromText(normalError.ErrorMessage, "OK", callBackClose);
				};
	
				client.AddData("user_id", this._userId.ToString());
				// The only request field is user_id.
				client.postConnect(GameSettings.ApiType.FriendApply, true);
			}
		}
	}
	
	void OnDragOut()
	{
		this._isDragOut = true;
	}
}
