/*
 * Copies the player's own search ID (`UserData.trnUserBasic.searchId`) to the clipboard on a tap
 * release. `Start` chooses the route by platform. Outside the OSX and Windows editors, it takes
 * the Unity player's current Android activity and later sets the clipboard on that activity's UI
 * thread. In the editor, it looks up `GUIUtility`'s non-public static `systemCopyBuffer` property
 * by reflection and writes to it.
 */
using UnityEngine;
using System.Reflection;

/// <summary>
/// ゴールド：クリップボードコピー
/// </summary>
public class IDCopyButton : MonoBehaviour {

	private bool _onMouse;

	/* エディタのコピーバッファ操作用 */
	private PropertyInfo _copyBuffer;

	/* Android用 */
	private AndroidJavaClass _jc;
	/// <summary>
	/// Set only outside the editor; in the editor it stays null and the reflection path is used.
	/// </summary>
	private AndroidJavaObject _activity;

	private int _onPressCounter;

	// Use this for initialization
	void Start () {
		this._onMouse = false;
		Sprite spt = Resources.Load<Sprite>("Common/Button/btn_small_1");
		this.gameObject.GetComponent<UI2DSprite>().sprite2D = spt;

		// エディタ
		System.Type type = typeof(GUIUtility);
		// Android
		if( 	RuntimePlatform.OSXEditor != Application.platform
		    && RuntimePlatform.WindowsEditor != Application.platform
		    ){
			this._jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			this._activity = this._jc.GetStatic<AndroidJavaObject>("currentActivity");   
		}else{
			// If the lookup finds nothing, `_copyBuffer` stays null, the user is told now, and
			// each later tap takes the failure branch.
			this._copyBuffer = type.GetProperty("systemCopyBuffer",System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
			if(null == this._copyBuffer){
				CommonDialog.OpenFromText ("コピーバッファの生成に失敗しました", "OK");
			}
		}
	}

	// Update is called once per frame
	void Update () {
		if(0 < this._onPressCounter){
			this._onPressCounter --;
		}

	}

	void OnPress(bool isDown){
		if(0 < this._onPressCounter){
			return;
		}
		// 連打対策
		this._onPressCounter = GameSettings.TAP_COUNT;

		if(isDown){
			this._onMouse = true;
		}else{
			if(true == this._onMouse){

				this._onMouse = false;

				// コピー対象文字列
				string setId = UserData.trnUserBasic.searchId;

				if( 	
				    (RuntimePlatform.OSXEditor != Application.platform)
					&& (RuntimePlatform.WindowsEditor != Application.platform)
					){

					// SE
					SoundSwitchManager.playSE(SoundManager.SE.DONE);
					
					// UIスレッドで動かす
					_activity.Call("runOnUiThread", new AndroidJavaRunnable(() => {
					    // クリップボードサービスからAndroidJavaObjectを取得
					    AndroidJavaObject clipboardService = _activity.Call<AndroidJavaObject>("getSystemService", "clipboard");
					    AndroidJavaClass clipDataClass = new AndroidJavaClass("android.content.ClipData");
					    // `newPlainText` takes a label and then the text; only the second argument
					    // is the copied ID.
					    AndroidJavaObject clipData = clipDataClass.CallStatic<AndroidJavaObject>("newPlainText", "sipmle text", setId);
					    clipboardService.Call("setPrimaryClip", clipData);    
					}));
					// Opened right after the runnable is posted, without waiting for it to run.
					CommonDialog.OpenFromText ("コピーに成功しました。", "OK");
				}else{
					// エディタ用処理
					if( null != _copyBuffer ){
						// SE
						SoundSwitchManager.playSE(SoundManager.SE.DONE);

						// The target is null because the property is static; the trailing null
						// means no index arguments.
						_copyBuffer.SetValue(null, setId, null);
						CommonDialog.OpenFromText ("コピーに成功しました。", "OK");
					}else{
						// The close sound and failure dialog distinguish a missing copy buffer
						// from a successful copy.
						SoundSwitchManager.playSE(SoundManager.SE.CLOSE);
						CommonDialog.OpenFromText ("コピーに失敗しました", "OK");
					}
				}
			}
		}
	}
	
	void OnDragOut(){
		this._onMouse = false;
	}
}
