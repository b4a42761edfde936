/*
 * A button that, on a completed tap, opens a fixed scout page in a web view inside a dialog built
 * from the CommercialDialog prefab. The static helpers create that dialog, show its large window,
 * and wire its single button to hide the web view before running the caller's callback.
 */
using UnityEngine;


public class ScoutGachaButton : MonoBehaviour
{
	const SoundManager.SE DEFAULT_OK_SE		= SoundManager.SE.CLOSE;
	bool _isDragOut;
	int _onPressCounter;
	string _url;


    void Start()
    {
		_url = ConnectData.urlWebView+"scout/E-2_3_2.htm";
		// Starting true means a release with no prior press on this button is ignored.
		_isDragOut = true;
	}

	void	Update()
	{
		if( 0 < _onPressCounter ) {
			_onPressCounter--;
		}
	}	

	/// <summary>
	/// Events arriving while _onPressCounter is positive are dropped; a release opens the page only
	/// if the press began here with no drag-out.
	/// </summary>
	void	OnPress( bool isDown )
	{
		if( 0 < _onPressCounter ) {
			return;
		}
		_onPressCounter = GameSettings.TAP_COUNT;
		if( isDown == true ) {
			_isDragOut = false;
		}else {
			if( false == _isDragOut) {
				_isDragOut = true;
				SoundSwitchManager.playSE( SoundManager.SE.DONE );
				OpenFromWebView( _url, string.Empty, null );
			}
		}
	}
	
	void	OnDragOut()
	{
		_isDragOut = true;
	}
    #region WebView

    public static void OpenFromWebView( string url, string buttonText, System.Action callBack = null )
    {
        OpenFromWebViewSE(url, buttonText, DEFAULT_OK_SE, callBack);
    }

    public static void OpenFromWebViewSE(string url, string buttonText, SoundManager.SE se, System.Action callBack = null)
    {
        // Does nothing while a WebViewManager object is active, so repeated taps cannot stack
        // dialogs.
        if(GameObject.Find("WebViewManager"))
            return;

        GameObject dialog = getDialog();

        dialog.transform.Find("UI Popup Root/WindowL").gameObject.SetActive(true);
        GameObject window = dialog.transform.Find("UI Popup Root/WindowL").gameObject;

        WebVieData.webViewManager.openWebView(url, 130, 100, 100, 100, false);

        System.Action callBackBln = ()=>{//ボタンを押した時　ブアックの時は呼ばれない
            WebVieData.webViewManager.hideWebView();
            if(null != callBack)
                callBack();
        };

        setButton(window, "SingleButton", buttonText, se, callBackBln);
    }

    #endregion

    #region Dialog_Private_Method

    static GameObject getDialog()
    {
        GameObject obj = ( GameObject ) Resources.Load( "ShopScene/Prefabs/CommercialDialog" );


        // Instantiated at z -200 with no rotation.
        GameObject dialog = Instantiate( obj,
                                        new Vector3( 0.0f, 0.0f, -200.0f ),
                                        Quaternion.Euler( 0.0f, 0.0f, 0.0f ) ) as GameObject;


        return dialog;
    }
	
	
    static void setButton( GameObject dialog, string buttonName, string buttonText, SoundManager.SE se, System.Action callBack )
    {
        // Activates the named child, gives its CommonDialogUIButton the callback and sound, and
        // sets its label text.
        GameObject b = dialog.transform.Find( buttonName ).gameObject;
        b.SetActive( true );
        CommonDialogUIButton script = b.GetComponent<CommonDialogUIButton>();
        script.setCallBack( callBack );
        script.setSE( se );
        UILabel label = b.transform.Find( "Label" ).GetComponent<UILabel>();
        label.text = buttonText;
    }
    #endregion
}
