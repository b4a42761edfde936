/*
 * Draws a special login-bonus panel. Awake finds the Window, Title and Done children, and
 * setDrawInfo stores the title, the content and the close-app flag. The next Update after either
 * of them calls initDraw. initDraw loads the background and a layout file and places the title and
 * button. It then opens the content as a web page when it is a URL, or else lays out its
 * '|'-separated parts from top to bottom as images and labels. With the close-app flag set, labels
 * turn black and the button shows one replacement sprite in every state.
 */
using UnityEngine;
using System;

/// <summary>
/// 特別ログインボーナスウィンドウ
/// </summary>
public class SpecialLoginBonusDialog : MonoBehaviour {

	/* タイトル */
	public string _title;

	/* 内容 */
	public string _content;

    /* 背景画像 */
    private GameObject _bgObject;

    /* タイトル */
    private GameObject _titleObject;

	/* ボタン */
	private GameObject _buttonObject;

	/* 一度だけ初期化するための */
	private bool _init;

	/* ゲームを終了する */
	private bool _closeApp;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake() {
		// Each lookup expects a direct child with that exact name; if one is missing, FindChild
		// yields null and reading gameObject throws here.
		_bgObject = gameObject.transform.FindChild ("Window").gameObject;
		_titleObject = gameObject.transform.FindChild ("Title").gameObject;
		_buttonObject = gameObject.transform.FindChild ("Done").gameObject;
		// The button stays hidden until initDraw has positioned it, and initDraw only activates it
		// after setting its position.
		_buttonObject.SetActive (false);
		_init = false;
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () {

		// Drawing waits for Update so that a setDrawInfo call made after Awake but before the
		// first frame is included; the flag then stops a redraw on every frame.
		if(_init == false) {
			initDraw();
			_init = true;
		}
	}

	/// <summary>
	/// Sets the draw info.
	/// </summary>
	/// <param name="title">Title.</param>
	/// <param name="content">Content.</param>
	public void setDrawInfo(string title, string content, bool closeApp = false) {
		_title = title;
		_content = content;
		// Clearing _init makes the next Update run initDraw again with the new values.
		_init = false;
		_closeApp = closeApp;
	}

	/// <summary>
	/// Inits the draw.
	/// </summary>
	public void initDraw() {
        
		// 背景
        _bgObject.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite("home/SpecialLoginBonus/home_topics_base.png");
        _bgObject.GetComponent<UI2DSprite>().MakePixelPerfect();

        // The layout file is optional: when its text is empty, the defaults below are used
        // unchanged.
        string startUpInfo = ResourceManager.loadSenarioScript("home/SpecialLoginBonus/SpecialLoginBonus.txt");
        
        // 初期値
        Vector3 defTitlePos = new Vector3(0, 200, 0);
        Vector3 defDonePos = new Vector3(0, -200, 0);
        
        // textLeftPos.x is the left edge for left-aligned labels and its y is the running top of
        // the next part; textCenterRightPos.x is the right edge for right-aligned labels.
        Vector2 textLeftPos = new Vector2(-200, 100);
        Vector2 textCenterRightPos = new Vector2(400, 300);
        
        int lineSpace = 5;
        
        int titleFontSize = 44;
        int textFontSize = 41;

		// Stays zero unless the layout file supplies the label character and line spacing.
		Vector2 colorSpacing = new Vector2 (0, 0);

        // 区分け
        if (0 < startUpInfo.Length) {
            string[] fileArray = startUpInfo.Split('\n');
            // 区分け
            string[] pointArray = fileArray[0].Split(',');
            defTitlePos.x = int.Parse(pointArray[0]);
            defTitlePos.y = int.Parse(pointArray[1]);
            titleFontSize = int.Parse(pointArray[2]);
            
            pointArray = fileArray[1].Split(',');
            defDonePos.x = int.Parse(pointArray[0]);
            defDonePos.y = int.Parse(pointArray[1]);
            
            pointArray = fileArray[2].Split(',');
            textLeftPos.x = int.Parse(pointArray[0]);
            textLeftPos.y = int.Parse(pointArray[1]);
            textCenterRightPos.x = int.Parse(pointArray[2]);
            textCenterRightPos.y = int.Parse(pointArray[3]);
            lineSpace=int.Parse(pointArray[4]);
            textFontSize = int.Parse(pointArray[5]);
			colorSpacing.x = int.Parse(pointArray[6]);
			colorSpacing.y = int.Parse(pointArray[7]);
        }
        // ----------------
        // タイトル
        _titleObject.transform.localPosition = defTitlePos;
        _titleObject.GetComponent<UILabel>().fontSize = titleFontSize;
        
        // ボタンの位置 static
        _buttonObject.transform.localPosition = defDonePos;
        _buttonObject.SetActive(true);

        _titleObject.GetComponent<UILabel>().text = _title;

		GameObject numPrefab = Resources.Load<GameObject>("Fonts/BMFonts/Humming_B");

		// Content beginning with "http" is not drawn as parts: the stored uuid and appUuid are
		// appended as query parameters and the page opens in a web view, returning before the part
		// layout and before the close-app button styling.
		if( _content.IndexOf("http") == 0){
			string uuid = PlayerPrefs.GetString("uuid");
			string appUuid = PlayerPrefs.GetString("appUuid");
			string url = _content;
			url = url +"?uuid=" + uuid;
			url = url +"&appUuid=" + appUuid;
			WebVieData.webViewManager.openWebView(url, 150, 170, 120, 120, false);
			return;
		}
        // Content format: parts separated by '|', each "img=file" for an image under
        // home/SpecialLoginBonus, "left=text", "center=text" or "right=text" for an aligned label,
        // or bare text for a left-aligned label; "key=text" with any other key keeps the label's
        // default pivot and position but still shows the text.
        string[] commandList = _content.Split('|');
        int i = 0;
        foreach (string command in commandList) {
            string[] info = command.Split('=');
            GameObject textObj = new GameObject();
            // Parts are named part0, part1 and so on in content order.
            textObj.name = "part" + i;
            textObj.transform.parent = gameObject.transform;
            textObj.transform.localScale = new Vector3(1f, 1f, 1f);
            // 画像
            if ("img" == info[0]) {
                // An image is centred horizontally with its top edge at the running y, and the
                // cursor then moves down by the image's pixel-perfect height.
                UI2DSprite texSpr = textObj.AddComponent<UI2DSprite>();
                texSpr.sprite2D = ResourceManager.loadSprite("home/SpecialLoginBonus/" + info[1]);
                texSpr.MakePixelPerfect();
                texSpr.pivot = UIWidget.Pivot.Top;
                texSpr.depth = 30;
                textObj.transform.localPosition = new Vector3(0, textLeftPos.y, 0);
                textLeftPos.y -= texSpr.height;
                
            } else {
                // ----------------
                // テキストも同じフォント
				UILabel texLbl = textObj.AddComponent<UILabel>();
				texLbl.bitmapFont = numPrefab.GetComponent<UIFont>();
				texLbl.fontSize = textFontSize;
				texLbl.depth = 30;

                // The label spans from the left edge to the right edge; with the defaults -200 and
                // 400 that is 200 + 400 = 600 pixels.
                texLbl.width = (int)Mathf.Abs(textLeftPos.x) + (int)textCenterRightPos.x;
                // 枠から伸びないように
                texLbl.height = textFontSize + 1;
                // Width stays fixed while height starts at one line and, with ResizeHeight, grows
                // to fit wrapped text.
                texLbl.overflowMethod = UILabel.Overflow.ResizeHeight;
				texLbl.spacingX = (int)colorSpacing.x;
				texLbl.spacingY = (int)colorSpacing.y;
				if( _closeApp ){
					texLbl.color = Color.black;
				}
                if (1 < info.Length) {
                    if ("left" == info[0]) {
                        texLbl.pivot = UIWidget.Pivot.TopLeft;
                        texLbl.transform.localPosition = new Vector3(textLeftPos.x, textLeftPos.y, 0);
                    } else if ("center" == info[0]) {
                        texLbl.pivot = UIWidget.Pivot.Top;
                        texLbl.transform.localPosition = new Vector3(0, textLeftPos.y, 0);
                    } else if ("right" == info[0]) {
                        texLbl.pivot = UIWidget.Pivot.TopRight;
                        texLbl.transform.localPosition = new Vector3(textCenterRightPos.x, textLeftPos.y, 0);
                    }
                    // text
                    texLbl.text = info[1];
                } else {
                    // text
                    texLbl.pivot = UIWidget.Pivot.TopLeft;
                    texLbl.transform.localPosition = new Vector3(textLeftPos.x, textLeftPos.y, 0);
                    // text
                    texLbl.text = info[0];
                }
                // Moves the running y below this label; for example, a top of 100 and a label
                // height of 42 give 58, and the line gap of 5 below brings it to 53.
                textLeftPos.y -= texLbl.height;
            }
            // separate
            textLeftPos.y -= lineSpace;
            i++;
        }

		// 終了ボタンだったら
		if( _closeApp ){
			// ボタン
			UI2DSprite spriteControl = _buttonObject.GetComponent<UI2DSprite>();
			// In close-app mode the Done button shows one loaded sprite in all four states at a
			// fixed 184 by 52, and its text label is hidden.
			UIButton uibutton = _buttonObject.GetComponent<UIButton>();
			
			Sprite OKImage = Resources.Load<Sprite>("RegisterScene/regist_btn_6");
			
			uibutton.disabledSprite2D = OKImage;
			uibutton.hoverSprite2D = OKImage;
			uibutton.normalSprite2D = OKImage;
			uibutton.pressedSprite2D = OKImage;
			
			spriteControl.sprite2D = OKImage;
			spriteControl.width = 184;
			spriteControl.height = 52;

			// Label
			_buttonObject.transform.FindChild("Label").gameObject.SetActive(false);
		}
	}
}
