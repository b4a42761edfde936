/*
 * Drives the adventure text window: a name label, a TextView that reveals text character by
 * character, and an emotion object shown when a page is fully displayed. Callers set the name and
 * text, then poll getTextOpenedFlg and getCurrentPage. When the TextView finishes revealing, the
 * completion callback marks the text shown, advances the page and shows the emotion object.
 * Setting new text hides it again.
 */
using UnityEngine;

/// <summary>
/// Layout settings for one window style: sprite, flip flag, name and text offsets, width, line
/// spacing and font size.
/// </summary>
public struct WindowType{
	public WindowType(Sprite image,
	                  bool flipMode,
	                  int charaNameLeft,
	                  int charaNameTop,
	                  int advTextLeft,
	                  int advTextTop,
	                  int textWidth,
	                  int lineSpace,
	                  int fontSize){
		this.image = image;
		this.flipMode = flipMode;
		characterNameLeft = charaNameLeft;
		characterNameTop = charaNameTop;
		adventureTextLeft = advTextLeft;
		adventureTextTop = advTextTop;
		adventureTextWidth = textWidth;
		adventureTextLineSpace = lineSpace;
		_adventureTextFontSize = fontSize;
	}
	
	public Sprite image;
	public bool flipMode;
	public int characterNameLeft;
	public int characterNameTop;
	public int adventureTextLeft;
	public int adventureTextTop;
	public int adventureTextWidth;
	public int adventureTextLineSpace;
	public int _adventureTextFontSize;
}

/// <summary>
/// Colour channels kept as plain ints, not Unity colour values.
/// </summary>
public struct TextWindowColor{
	public TextWindowColor(int r,
	                       int g,
	                       int b,
	                       int a){
		this.r = r;
		this.g = g;
		this.b = b;
		this.a = a;
    }
    public int r;
    public int g;
    public int b;
    public int a;
}

public class AdvTextWindow : MonoBehaviour {
	//ウィンドウの表示・消去にかかる時間
	private const float WINDOW_ANEME_DURATION = 0.2f;
	
	/// <summary>
	/// TYPE_NUM is last, so its value, 6, equals the number of members before it.
	/// </summary>
	public enum TalkWindowType {
		TYPE_NONE,
		TYPE_NORMAL_LEFT,	
		TYPE_NORMAL_RIGHT,
		TYPE_FOCUS_LEFT,
		TYPE_FOCUS_RIGHT,
		TYPE_NARRATION,
		
		TYPE_NUM,	
	};

	private WindowType[] _windowType;

	private GameObject _characterName;
	private TextView _adventureText;
	private Color32 NARRATION_FONT_COLOR = new Color32(255, 255, 255, 255);
	private Color NARRATION_BG_COLOR = new Color(0, 0, 0, 204);
	public Color ADVENTURE_TEXT_COLOR = new Color(102, 51, 0, 255);
	public UILabel _nameText;
	private int _currentPage;	
	private bool _isShowText;
	private bool _windowAnimating;

	public Sprite normalWindow;
	public Sprite strengthWindow;

	private Color _adventureTextFontColor;
	
	private SpriteRenderer narrationBackground;

	private bool _statusIconFlg;
	private bool _windowOpenFlg;
	private bool _windowCloseFlg;
	private bool _isFlipMode;

	private GameObject _statusIcon;

	private int _currentWindowType;
	
	private float _alpha = 1.0f;
	public float _fadeSpeed = 3.0f;
	private int _fadeDir = -1;

	private float _winCloseLocalSize = 1.0f;

	//ウィンドウを開いたとき縮める倍率
	private float _winOpenLocalSize;
	//ウィンドウを開いてウィンドウを移動させた後の倍率
	private float _winOpenLocalEnd = 1.0f;

	//ウィンドウを閉じて移動させた後の倍率
	private float _winCloseLocalEnd;

	private Vector3 _cameraCornerPoint;
	private Vector3 _cameraSize;
	private Camera _mainCamera;
	private Rect viewPort;
	private Vector3 textWindowScale;

	void Awake(){

		_currentPage = 0;
		_isShowText = false;
		// Found in Awake so the reference exists before Start configures it. It is the first
		// TextView on this object or its children.
		_adventureText = GetComponentInChildren<TextView>();

	}

	private GameObject _emotion;
	
	void Start(){
		setGameObjects();
		_adventureText.transform.parent = transform;
		
		_adventureText.lineSpace = 3;
		_adventureText.fontColor = new Color32(255,255,255,255);
		_adventureText.showLengthEnabled = true;
		// Runs when the TextView reaches the end of its text. The page count only advances here or
		// in openString.
		_adventureText.showTextComplete = () => {//textが最後まで表示された時
			this._isShowText = true;
			
			this._currentPage++;
			//SpineCharacterの場合
			statusIconBlinkStart();
		};
		_isFlipMode = true;
	}
	
	//Start内に記載していたものをメソッド化
	void setGameObjects(){
		// Requires a child named NameText with a UILabel and a scene object at Spine Root/emotion.
		// The emotion object starts hidden.
		_nameText = transform.FindChild("NameText").GetComponent<UILabel>();
        _emotion = GameObject.Find("Spine Root/emotion").gameObject;
		_emotion.SetActive (false);
	}

	public void setWindowType(int type){
		_adventureText.pack();
	}

	public void setNameText(string text){
		_nameText.text = text;
	}

	/// <summary>
	/// New text hides the emotion object and clears the shown flag until the completion callback
	/// runs again.
	/// </summary>
	public void setAdventureText(string text){
		_adventureText.setText(text);
		statusIconBlinkStop();
		_isShowText = false;
	}
	


	public TextView getAdventureTextView(){
		return _adventureText;
	}
	public void setLineSpace(int lineSpace){
		_adventureText.lineSpace = lineSpace;
	}


	public void setCharaPerFrame(int charaPerFrame){
		_adventureText.showSpeed = charaPerFrame;

	}

	public void skipField_Tapped(){

		_adventureText.showAllCharacter();
		
	}
	
	private void resetAdventureText(){
		_adventureText.clearText();
	}
	
	public int getCurrentPage(){
		
		return this._currentPage;
		
	}
	
	public bool getTextOpenedFlg(){
		return this._isShowText;
	}
	
	public int getDrawingLength(){
		return this._adventureText.showLength;
	}
	
	public void setCurrentpage(int currentPage){
		_currentPage = currentPage;
	}
	
	/// <summary>
	/// Both end methods only clear _windowAnimating, so isAnimating reports false afterwards.
	/// </summary>
	public void endOpenAnimation(){
		if(_windowAnimating){
			_windowAnimating = false;
		}
	}
	
	public void endCloseAnimation(){
		if(_windowAnimating){
			_windowAnimating = false;
		}
	}
	
	public bool isAnimating(){
		return _windowAnimating;
	}
	
	
	
	/// <summary>
	/// Reveals one more character per call. Once the whole content is showing, it marks the text
	/// shown and advances the page instead.
	/// </summary>
	private void openString(){
		int drawingLength = _adventureText.showLength;
		
		if(drawingLength < _adventureText.getContentLength()){
			drawingLength += 1;
			_adventureText.showLength = drawingLength;
		}else{
			_isShowText = true;
			_currentPage += 1;
		}
	}

	/// <summary>
	/// _emotion is set in setGameObjects, so Start must run before this.
	/// </summary>
	private void statusIconBlinkStart(){
		//spine character
		_emotion.SetActive (true);

		_statusIconFlg = true;
	}
	
	private void statusIconBlinkStop(){
		//spine character
		_emotion.SetActive (false);
		
		_statusIconFlg = false;
	}


}
