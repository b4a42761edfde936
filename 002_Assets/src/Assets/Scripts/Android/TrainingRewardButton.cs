/*
 * On release, opens the training reward web view and places a TrainingRewardWindow prefab instance
 * under UI Root/WebviewPanel.
 */
using UnityEngine;

public class TrainingRewardButton : MonoBehaviour
{
	public static int selectMapId = 1;
	public static int selectAreaId = 1;
	public static int selectQuestId = 1;
	private bool _isDragOut = false;

    private int _onPressCounter = 0;

    void Start ()
	{
		_isDragOut = false;
	}
	
	void Update ()
	{
        if (0 < _onPressCounter) { _onPressCounter--; }
    }

    void OnPress(bool isDown)
    {
        if (0 < _onPressCounter) { return; }
        _onPressCounter = GameSettings.TAP_COUNT;

        if (isDown)
		{
			_isDragOut = false;
		}
		else if (!_isDragOut)
		{
			_isDragOut = true;
			SoundSwitchManager.playSE(SoundManager.SE.DONE);
			WebViewManager webView = WebVieData.webViewManager;
			webView.openWebView(WebViewManager.WebViewApiType.TRAINING_REWARD, 114, 50, 48, 49);
			GameObject obj = (GameObject)Resources.Load("WebView/Prefab/TrainingRewardWindow");
			GameObject clone = (GameObject)Instantiate(obj, Vector3.zero, this.transform.localRotation);
			// Instantiate appends "(Clone)" to the name, so it is set back to the prefab name.
			clone.name = "TrainingRewardWindow";
    		clone.transform.parent = GameObject.Find("UI Root/WebviewPanel").transform;
			// Assigning transform.parent keeps the world position and scale, so local position and
			// scale are reset afterwards to sit at the panel's origin at unit size.
			clone.transform.localPosition = new Vector3(0, 0, 0);
			clone.transform.localScale = new Vector3(1, 1, 1);
		}
	}

    void OnDragOut()
    {
        _isDragOut = true;
    }
}
