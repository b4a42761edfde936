/*
 * Keeps a log of adventure lines in the first child TextView, shown over a full-screen colored
 * background with a back button. Awake configures the view, builds the background and instantiates
 * the button as a child, and Start hides the button. Each add method wraps the name and text in
 * markup tags and passes them to addText. addText prints the name only when it differs from the
 * previous entry's name. show and hide toggle all three objects together, and isActive reads the
 * text view.
 */
using UnityEngine;

public class AdvLogWindow : MonoBehaviour {

	private const int padding_left = 10;
	private const int padding_right = 10;
	private const int padding_top = 10;
	private const int padding_bottom = 10;
	private const int padding_button = 20;
	
	
	private const int logview_text_font_size = 36;
	
	private const float logview_opacity = 178.5f; // 0.7 * 255
	private const float logview_right_margin = 40f;
	
	private const string logview_choice_font_color = "#ffff00";
	
	// ログテキストビュー
	
	private TextView logTextView;
	
	public string    narrationName = "ナレーション";
	public string    choiceName    = "選択";
	public Color     logview_background_color = new Color32(0, 0, 0, 204);
	public Color     logview_text_font_color = new Color32(255, 255, 255, 255);


	// 前の発言者
	private string currentUser;
	
	private SpriteRenderer logview_background;
	
	public ButtonController backButton_pre;
	public ButtonController backButton { get; set; }
	
	void Awake () {
		// TextViewコンポーネントを取得
		TextView[] tvs = GetComponentsInChildren<TextView>(true);
		// First TextView under this object, inactive ones included.
		logTextView = tvs[0];
		logTextView.showLengthEnabled = false;
		logTextView.fontColor = logview_text_font_color;
		logTextView.textAlign = TextView.TextAlign.TextAlignLeft;
		logTextView.isLog = true;
		
		// 背景を設定
		initLogwindowBackground();
		
		// 戻るボタン
		backButton = Instantiate(backButton_pre) as ButtonController;
		backButton.transform.parent = transform;
		backButton.transform.localPosition = new Vector3(0, -4, -1);
	}

	void Start(){
		backButton.gameObject.SetActive(false);
	}
	
	private void pack() {
		logTextView.pack();
	}

	// Update is called once per frame
	void Update () {
	}
	
	// インスペクター値が変更された際の処理(背景色を変更)
	void OnValidate() {
		if (logview_background != null) {
			// Runs when inspector values change: it repaints pixel (0,0) of the background texture
			// and uploads the change with Apply.
			logview_background.sprite.texture.SetPixel(0, 0, logview_background_color);
			logview_background.sprite.texture.Apply();
		}
	}
	
	// 表示するテキストを追加
	private void addText(string text, string name) {
		// 発言者が違った場合は名前引きつぎオフ
		string uText = string.Empty;
		// Names are compared with their markup, so two addAdventureText calls for the same speaker
		// give one name line followed by both texts.
		if(currentUser != name) {
			uText += name;
			uText += "\n";	
		} 
		uText += text;
		// The two newlines leave a blank line between entries.
		uText += "\n\n";
		logTextView.addText(uText);
		currentUser = name;
	}

	private void initLogwindowBackground() {
		logview_background = GUIUtils.createColorSprite(logview_background_color, GUIUtils.getMainCameraViewSize());
		logview_background.transform.parent = transform;
		Camera main = Camera.main;
		logview_background.transform.position = new Vector3(main.transform.position.x, main.transform.position.y, 0);
	}
	
	void OnGUI() {
	}
		// ログビューを表示
	public void show() {
		logview_background.gameObject.SetActive(true);
		logTextView.gameObject.SetActive(true);
		backButton.gameObject.SetActive(true);
		
		
		logTextView.pack();
	}
	
	// ログビューを非表示
	public void hide() {
		logview_background.gameObject.SetActive(false);
		logTextView.gameObject.SetActive(false);
		backButton.gameObject.SetActive(false);
	}

	// ログビューを表示中か？
	public bool isActive() {
		return logTextView.gameObject.activeSelf;
	}

	// テキストビューを取得
	private TextView getLogTextView() {
		return logTextView;
	}

	// ログに名前付きのテキストを追加
	public void addAdventureText(string text, string name) {
		string aname = "[a=left]【" + name + "】[/a]";
		string atext = "[a=left]" + text + "[/a]";
		addText(atext, aname);
	}

	// ログにナレーションを追加
	public void addNarration(string text) {
		// The narration name gets no alignment tag, while its text is centered.
		string aname = "【" + narrationName +"】";
		string atext = "[a=center]" + text + "[/a]";
		
		addText(atext, aname);
	}

	// ログに選択肢を追加
	public void addChoice(string text) {
		// The same color tag wraps both the choice label and its text.
		string cOpen = "[c=" + logview_choice_font_color + "]";
		string cClose = "[/c]";
		string aname = cOpen + "【" + choiceName + "】" + cClose;
		
		string atext = cOpen + text + cClose;
		
		addText(atext, aname);
	}
}
