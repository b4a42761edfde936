/*
 * Lays out the user info window (level, name, AP, currency, mission button, extra sprites) from a
 * text file with one line per item, read once in Awake. Each line index matches PARAM_TYPE, and
 * lines past PARAM_NUM add extra sprites. Every frame, Update blocks the AP button while any mask
 * or a web view is open, then calls updateAp. updateAp projects AP from the recovery timer and
 * redraws the numbers, the per-state label styles set up by setApLabel, and a two-part bar.
 * Tapping the window calls showApDialog, which shows a message or opens the recovery popup.
 */
using UnityEngine;

public class UserDataWindowControl : MonoBehaviour {


	/// <summary>
	/// Indexes the four AP labels in _apFontSizes/_apFontColors; NUM also sets the size of each
	/// label's per-state slots, which updateAp indexes by colorType 0–3.
	/// </summary>
	private enum AP_FONT_ID {
		AP,
		AP_NUM,
		AP_SLASH,
		AP_MAX,
		NUM
	}

	/// <summary>
	/// Each value is a line index in QuestUiWindowData.txt. PARAM_NUM is both the minimum line
	/// count and the first index of extra sprite lines.
	/// </summary>
	private enum PARAM_TYPE {
		OPEN_WAIT_TIME,
		BASE_SPRITE_PARAMS,
		AP_BUTTON_PARAMS,
		APFULL_TEXT,
		AP_BAR,
		LV_PARAMS,
		LV_NUM_PARAMS,
		USER_NAME_PARAMS,
		AP_PARAMS,
		AP_NUM_PARAMS,
		AP_SLASH_PARAMS,
		AP_MAX_PARAMS,
		KIRA_ICON_PARAMS,
		KIRA_NUM_PARAMS,
		MISSION_BUTTON_PARAMS,
		MISSION_LABEL_PARAMS,
		MISSION_COLLIDER_PARAMS,
		PARAM_NUM
	}

	/// <summary>
	/// Comma-separated fields of the APFULL_TEXT line; only FULL is required, and the rest fall
	/// back to the DEFAULT_ texts.
	/// </summary>
	private enum AP_FULL_TEXT_ID {
		FULL,
		MAX_NO_OVER,
		NO_OVER,
		FIXATION_OVER
	}

	private const string DEFAULT_maxNoOverText = "AP回復の上限を越えているため、これ以上回復できません";
	private const string DEFAULT_noOverText = "最大AP値までの回復となります（最大APの値を超えて回復しません）";
	private const string DEFAULT_fixationOverText = "APは[max2]までしか回復できません\nよろしいですか？";
	/// <summary>
	/// Shown by showApDialog when AP is already at least twice the max.
	/// </summary>
	private string _apFullText = string.Empty;

	// アタッチ
	[SerializeField] private UILabel _lvLabel;
	[SerializeField] private UILabel _lvNumLabel;
	[SerializeField] private UILabel _nameLabel;
	[SerializeField] private UI2DSprite _apButton;	// 回復ダイアログ呼び出しボタン
	[SerializeField] private UILabel _apLabel;
	[SerializeField] private UILabel _apNumLabel;
	[SerializeField] private UILabel _apSlashLabel;
	[SerializeField] private UILabel _apMaxLabel;
	[SerializeField] private UI2DSprite _kiraIconSprite;
	[SerializeField] private UILabel _kiraNumLabel;
	[SerializeField] private UI2DSprite _missionButtonSprite;	//ミッション画面遷移ボタン
	[SerializeField] private UI2DSprite _missionLabelSprite;	//ミッションの文字列画像
	[SerializeField] private UiControl _uiControl;
	[SerializeField] private GameObject[] _masks;

	[SerializeField] private UI2DSprite _popup;

	[SerializeField] private GameObject _apBar;
	//画像分割
	[SerializeField] private Transform _apBarMain;	//分割ベース
	[SerializeField] private Transform _apBarOver;	//分割ベース
	[SerializeField] private Transform _apBarMainL;	//分割ベース
	[SerializeField] private Transform _apBarMainC;	//分割ベース
	[SerializeField] private Transform _apBarMainR;	//分割ベース
	[SerializeField] private Transform _apBarOverL;	//分割ベース
	[SerializeField] private Transform _apBarOverC;	//分割ベース
	[SerializeField] private Transform _apBarOverR;	//分割ベース

	/// <summary>
	/// The outer index is the label (AP_FONT_ID) and the inner index is the AP state (colorType).
	/// Entries stay null for labels that setApLabel did not configure.
	/// </summary>
	private int[][] _apFontSizes = new int[(int)AP_FONT_ID.NUM][];
	private Color[][] _apFontColors = new Color[(int)AP_FONT_ID.NUM][];

	// private変数
	private bool _onMouse;
	/// <summary>
	/// Debounce countdown in frames: each accepted press sets it to TAP_COUNT, and events are
	/// ignored while it is positive.
	/// </summary>
	private int _onPressCounter;


	void Awake () {
		_onMouse = false;

		string scriptText = ResourceManager.loadSenarioScript("quest/ui/QuestUiWindowData.txt");
		// An empty or short file only sets default texts and returns, leaving widgets as placed in
		// the scene and the AP style arrays null; Update still runs updateAp.
		if(scriptText.Length == 0) {
			ApRecoveryButton.maxNoOverText = DEFAULT_maxNoOverText;
			ApRecoveryButton.noOverText = DEFAULT_noOverText;
			ApRecoveryButton.fixationOverText = DEFAULT_fixationOverText;
			return;
		}
		string[] params_ = scriptText.Split('\n');

		if((int)PARAM_TYPE.PARAM_NUM > params_.Length) {
			ApRecoveryButton.maxNoOverText = DEFAULT_maxNoOverText;
			ApRecoveryButton.noOverText = DEFAULT_noOverText;
			ApRecoveryButton.fixationOverText = DEFAULT_fixationOverText;
			return;
		}

		//windowを開くまでのWaitTime
		int openWaitTime = int.Parse(params_[(int)PARAM_TYPE.OPEN_WAIT_TIME]);
		_uiControl._uiOutWaitTime = openWaitTime;

		// BaseSprite
		setSprite(params_[(int)PARAM_TYPE.BASE_SPRITE_PARAMS], GetComponent<UI2DSprite>(), true);

		// ApButton
		string[] apBtnInfo = params_[(int)PARAM_TYPE.AP_BUTTON_PARAMS].Split(' ');
		string[] apBtnPos = apBtnInfo[1].Split(',');
		string[] apBtnVal = apBtnInfo[2].Split(',');
		// スプライトがビルトインされたらスプライトがはめられたボタンに切り替える
		if(setSprite(params_[(int)PARAM_TYPE.AP_BUTTON_PARAMS], _apButton, false)) {
			GetComponent<BoxCollider>().enabled = false;
			_apButton.GetComponent<BoxCollider>().size = new Vector3(int.Parse(apBtnVal[0]), int.Parse(apBtnVal[1]), 0);
		}
		// ボタンにスプライトがない場合はスプライトを消してBaseSpriteのボタンを使う
		else {
			_apButton.gameObject.SetActive(false);
			GetComponent<BoxCollider>().center = new Vector3(int.Parse(apBtnPos[0]), int.Parse(apBtnPos[1]), 0);
			GetComponent<BoxCollider>().size = new Vector3(int.Parse(apBtnVal[0]), int.Parse(apBtnVal[1]), 0);
		}

		// AP満タン時文言
		string[] apFullText = params_[(int)PARAM_TYPE.APFULL_TEXT].Split(',');
		_apFullText = apFullText[(int)AP_FULL_TEXT_ID.FULL];
		if(apFullText.Length > (int)AP_FULL_TEXT_ID.MAX_NO_OVER) {
			ApRecoveryButton.maxNoOverText = apFullText[(int)AP_FULL_TEXT_ID.MAX_NO_OVER].Replace("\\n", "\n");
		}
		else {
			ApRecoveryButton.maxNoOverText = DEFAULT_maxNoOverText;
		}

		if(apFullText.Length > (int)AP_FULL_TEXT_ID.NO_OVER) {
			ApRecoveryButton.noOverText = apFullText[(int)AP_FULL_TEXT_ID.NO_OVER].Replace("\\n", "\n");
		}
		else {
			ApRecoveryButton.noOverText = DEFAULT_noOverText;
		}

		if(apFullText.Length > (int)AP_FULL_TEXT_ID.FIXATION_OVER) {
			ApRecoveryButton.fixationOverText = apFullText[(int)AP_FULL_TEXT_ID.FIXATION_OVER].Replace("\\n", "\n");
		}
		else {
			ApRecoveryButton.fixationOverText = DEFAULT_fixationOverText;
		}



		// AP_BAR
		string[] apBarInfo = params_[(int)PARAM_TYPE.AP_BAR].Split(' ');
		// Needs exactly "<L|N> x,y"; only "L" shows the bar, and the position is still applied
		// when it is hidden.
		if (apBarInfo.Length != 2) {
			_apBar.SetActive(false);
		} else {
			string apBarVisible = apBarInfo[0];
			switch (apBarVisible) {
			case "N":
				_apBar.SetActive(false);
				break;
			case "L":
				_apBar.SetActive(true);
				break;
			default:
				_apBar.SetActive(false);
				break;
			}
			string[] apBarVal = apBarInfo[1].Split(',');
			int apBarPosX = int.Parse(apBarVal[0]);
			int apBarPosY = int.Parse(apBarVal[1]);

			_apBar.transform.localPosition = new Vector3(apBarPosX,apBarPosY,0);
		}



		// lvLabel
		setLabel(params_[(int)PARAM_TYPE.LV_PARAMS], _lvLabel);

		// lvNumLabel
		if(setLabel(params_[(int)PARAM_TYPE.LV_NUM_PARAMS], _lvNumLabel)) {
			_lvNumLabel.text = UserData.trnUserBasic.level.ToString();
		}

		// userNameLabel
		if(setLabel(params_[(int)PARAM_TYPE.USER_NAME_PARAMS], _nameLabel)) {
			_nameLabel.text = UserData.trnUserBasic.name;
		}

		// apLabel
		setApLabel(params_[(int)PARAM_TYPE.AP_PARAMS], _apLabel, (int)AP_FONT_ID.AP);

		// apNumLabel
		setApLabel(params_[(int)PARAM_TYPE.AP_NUM_PARAMS], _apNumLabel, (int)AP_FONT_ID.AP_NUM);

		// apSlashLabel
		setApLabel(params_[(int)PARAM_TYPE.AP_SLASH_PARAMS], _apSlashLabel, (int)AP_FONT_ID.AP_SLASH);

		// apMaxLabel
		setApLabel(params_[(int)PARAM_TYPE.AP_MAX_PARAMS], _apMaxLabel, (int)AP_FONT_ID.AP_MAX);

		// kiraIconSprite
		setSprite(params_[(int)PARAM_TYPE.KIRA_ICON_PARAMS], _kiraIconSprite, false);

		// kiraNumLabel
		if(setLabel(params_[(int)PARAM_TYPE.KIRA_NUM_PARAMS], _kiraNumLabel)) {
			// The displayed count is free plus paid money.
			int payMoney = UserData.trnUserBasic.freeMoney + UserData.trnUserBasic.payMoney;
			_kiraNumLabel.text = payMoney.ToString();
		}

		// missionButtonSprite
		if(setSprite(params_[(int)PARAM_TYPE.MISSION_BUTTON_PARAMS], _missionButtonSprite, false)) {
			_missionButtonSprite.gameObject.SetActive(true);
			setSprite(params_[(int)PARAM_TYPE.MISSION_LABEL_PARAMS], _missionLabelSprite, false);
			//座標の設定やコライダーのサイズを変更したい
			string[] mbtnInfo = params_[(int)PARAM_TYPE.MISSION_COLLIDER_PARAMS].Split(' ');
			string[] mbtnPos = mbtnInfo[0].Split(',');
			string[] mbtnVal = mbtnInfo[1].Split(',');
			_missionButtonSprite.GetComponent<BoxCollider>().center = new Vector3(int.Parse(mbtnPos[0]), int.Parse(mbtnPos[1]), 0);
			_missionButtonSprite.GetComponent<BoxCollider>().size = new Vector3(int.Parse(mbtnVal[0]), int.Parse(mbtnVal[1]), 0);
		} else {
			_missionButtonSprite.gameObject.SetActive(false);
		}

		// その他のスプライト
		for(int i = (int)PARAM_TYPE.PARAM_NUM; params_.Length > i; i++) {
			GameObject obj = new GameObject("add");
			obj.transform.SetParent(this.transform);
			UI2DSprite sprite2d = obj.AddComponent<UI2DSprite>();
			sprite2d.depth = 17;
			setSprite(params_[i], sprite2d, false);
		}

		// Apチェック
		updateAp();
	}


	void Update () {
		if(0 < _onPressCounter) {
			_onPressCounter--;
		}
	
		// 子の制御情報(Mask)からタッチ操作が可能かを判定する
		bool isChildPop = false;
		// Null mask entries are skipped; any active mask blocks the AP button.
		for(int i = 0; _masks.Length > i; i++) {
			if((null != _masks[i]) && (_masks[i].activeSelf)) {
				isChildPop = true;
				break;
			}
		}
		// WebViewが開いている時は出来なくする
		if (WebVieData.webViewManager.isWebView ()) {
			isChildPop = true;
		}

		// オンオフが切り替わった時だけボタン制御する
		if(_apButton.GetComponent<UIButton>().enabled == isChildPop) {
			GetComponent<BoxCollider>().enabled = true;
			// ブロックすべき場合はタップ処理をしない
			if(isChildPop || WebVieData.webViewManager.isWebView ()) {
				_apButton.GetComponent<UIButton>().enabled = false;
				// ボタンが押せないことを視覚表示する
				_apButton.GetComponent<UIButton>().defaultColor = _apButton.GetComponent<UIButton>().disabledColor;
			}
			else {
				_apButton.GetComponent<UIButton>().enabled = true;
				_apButton.GetComponent<UIButton>().defaultColor = new Color(255/255f, 255/255f, 255/255f);
			}
			// 色を切り替えるだけだと点滅が効かなくなるのでゲームオブジェクトごとオンオフして反映させる
			_apButton.gameObject.SetActive(false);
			_apButton.gameObject.SetActive(true);
		}

		// Apチェック
		updateAp();
	}


	// スプライトを切り替える
	// 出力用のスプライトのピボットやサイズを切り替える（最初から組み込まれていたのだから組み込みで切り替える）
	private bool setSprite(string lineData, UI2DSprite target, bool moveBase) {
		string[] dataInfo = lineData.Split(' ');
		string visible = dataInfo[0];
		if ("N" == visible) {
			target.sprite2D = null;
			return false;
		}
		string[] dataPos = dataInfo[1].Split(',');
		string[] dataVal = dataInfo[2].Split(',');

		target.sprite2D = ResourceManager.loadSprite(visible);

		int posScale = (moveBase)?(2):(1);
		target.transform.localPosition = new Vector3(int.Parse(dataPos[0]) * posScale,
		                                             int.Parse(dataPos[1]) * posScale, 0);
		target.width = int.Parse(dataVal[0]);
		target.height = int.Parse(dataVal[1]);

		return true;
	}

	// ラベルの設定
	private bool setLabel(string lineData, UILabel target) {
		string[] dataInfo = lineData.Split(' ');
		if (dataInfo.Length != 6) {
			target.gameObject.SetActive(false);
			return false;
		}
		string visible = dataInfo[0];
		switch (visible) {
		case "N":
			target.gameObject.SetActive(false);
			return false;
		case "L":
			target.gameObject.SetActive(true);
			target.GetComponent<UIWidget>().pivot = UIWidget.Pivot.Left;
			break;
		case "C":
			target.gameObject.SetActive(true);
			target.GetComponent<UIWidget>().pivot = UIWidget.Pivot.Center;
			break;
		case "R":
			target.gameObject.SetActive(true);
			target.GetComponent<UIWidget>().pivot = UIWidget.Pivot.Right;
			break;
		default:
			target.gameObject.SetActive(false);
			return false;
		}
		string[] dataPos = dataInfo[1].Split(',');

		int posX = int.Parse(dataPos[0]);
		int posY = int.Parse(dataPos[1]);
		target.transform.localPosition = new Vector3(posX, posY, 0);
		int size = int.Parse(dataInfo[2]);
		target.width = size;
		int fontSize = int.Parse(dataInfo[3]);
		target.fontSize = fontSize;
		target.height = fontSize;
		target.color = TextUtil.getColorFromText(dataInfo[4]);

		string fontName = dataInfo[5];
		GameObject masterFont = Resources.Load<GameObject>("Fonts/BMFonts/" + fontName);
		target.bitmapFont = masterFont.GetComponent<UIFont>();

		return true;
	}

	/// <summary>
	/// Same format as setLabel, but fields 3 and 4 are comma lists of per-state sizes and colors in
	/// colorType order; missing entries copy the first. E.g. "20,24" gives [20,24,20,20]. The
	/// initial style uses slot 1, the state for AP between zero and max. When this returns early,
	/// the label's arrays stay null.
	/// </summary>
	private bool setApLabel(string lineData, UILabel target, int targetFont) {
		string[] dataInfo = lineData.Split(' ');
		if (dataInfo.Length != 6) {
			target.gameObject.SetActive(false);
			return false;
		}
		string visible = dataInfo[0];
		switch (visible) {
		case "N":
			target.gameObject.SetActive(false);
			return false;
		case "L":
			target.gameObject.SetActive(true);
			target.GetComponent<UIWidget>().pivot = UIWidget.Pivot.Left;
			break;
		case "C":
			target.gameObject.SetActive(true);
			target.GetComponent<UIWidget>().pivot = UIWidget.Pivot.Center;
			break;
		case "R":
			target.gameObject.SetActive(true);
			target.GetComponent<UIWidget>().pivot = UIWidget.Pivot.Right;
			break;
		default:
			target.gameObject.SetActive(false);
			return false;
		}

		string[] dataPos = dataInfo[1].Split(',');

		int posX = int.Parse(dataPos[0]);
		int posY = int.Parse(dataPos[1]);
		target.transform.localPosition = new Vector3(posX, posY, 0);
		int size = int.Parse(dataInfo[2]);
		target.width = size;

		_apFontSizes[targetFont] = new int[(int)AP_FONT_ID.NUM];
		string[] apFontSizes = dataInfo[3].Split(',');
		for(int i=0; _apFontSizes[targetFont].Length>i; i++) {
			if(apFontSizes.Length > i) {
				_apFontSizes[targetFont][i] = int.Parse(apFontSizes[i]);
			} else {
				_apFontSizes[targetFont][i] = _apFontSizes[targetFont][0];
			}
		}
		target.fontSize = _apFontSizes[targetFont][(int)AP_FONT_ID.AP_NUM];
		target.height = _apFontSizes[targetFont][(int)AP_FONT_ID.AP_NUM];

		_apFontColors[targetFont] = new Color[(int)AP_FONT_ID.NUM];
		string[] apFontColor = dataInfo[4].Split(',');
		for(int i=0; _apFontColors[targetFont].Length>i; i++) {
			if(apFontColor.Length > i) {
				_apFontColors[targetFont][i] = TextUtil.getColorFromText(apFontColor[i]);
			} else {
				_apFontColors[targetFont][i] = _apFontColors[targetFont][0];
			}
		}
		target.color = _apFontColors[targetFont][(int)AP_FONT_ID.AP_NUM];

		string fontName = dataInfo[5];
		GameObject masterFont = Resources.Load<GameObject>("Fonts/BMFonts/" + fontName);
		target.bitmapFont = masterFont.GetComponent<UIFont>();

		return true;
	}

	private void updateAp() {
		//Apの表示情報を更新する
		System.DateTime dtNow = System.DateTime.Now;
		dtNow = dtNow.ToUniversalTime();
		System.DateTime dt1970 = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
		System.TimeSpan span = dtNow - dt1970;
		long timeNow = (long)span.TotalSeconds;

		int updateTime = UserData.trnUserBasic.staminaUpdateTime;
		int recoveryTime = UserData.trnUserBasic.staminaRecoveryTime;
		int level = UserData.trnUserBasic.level;
		int apNow = UserData.trnUserBasic.stamina;
		int apMax = MasterData.mstLevel[level].MaxStamina;

		// 更新するタイミングになっているか
		if(updateTime < timeNow && apNow < apMax) {
			int addAp = (int)((timeNow - updateTime) / recoveryTime);
			if(apNow + addAp < apMax) {
				apNow += addAp;
			} else {
				apNow = apMax;
			}
		}
		_apNumLabel.text = apNow.ToString();
		_apMaxLabel.text = apMax.ToString();

		// apがMaxを超えていたら色を変える
		int colorType = 1;
		if(apNow == 0) {
			colorType = 0;
		} else if( apMax == apNow) {
			colorType = 2;
		} else if( apMax < apNow) {
			colorType = 3;
		}

		if(_apLabel.gameObject.activeSelf && null != _apFontColors[(int)AP_FONT_ID.AP]) {
			_apLabel.color = _apFontColors[(int)AP_FONT_ID.AP][colorType];
			_apLabel.fontSize = _apFontSizes[(int)AP_FONT_ID.AP][colorType];
			_apLabel.height = _apFontSizes[(int)AP_FONT_ID.AP][colorType];
		}
		if(_apNumLabel.gameObject.activeSelf && null != _apFontColors[(int)AP_FONT_ID.AP_NUM]) {
			_apNumLabel.color = _apFontColors[(int)AP_FONT_ID.AP_NUM][colorType];
			_apNumLabel.fontSize = _apFontSizes[(int)AP_FONT_ID.AP_NUM][colorType];
			_apNumLabel.height = _apFontSizes[(int)AP_FONT_ID.AP_NUM][colorType];
		}
		if(_apSlashLabel.gameObject.activeSelf && null != _apFontColors[(int)AP_FONT_ID.AP_SLASH]) {
			_apSlashLabel.color = _apFontColors[(int)AP_FONT_ID.AP_SLASH][colorType];
			_apSlashLabel.fontSize = _apFontSizes[(int)AP_FONT_ID.AP_SLASH][colorType];
			_apSlashLabel.height = _apFontSizes[(int)AP_FONT_ID.AP_SLASH][colorType];
		}
		if(_apMaxLabel.gameObject.activeSelf && null != _apFontColors[(int)AP_FONT_ID.AP_MAX]) {
			_apMaxLabel.color = _apFontColors[(int)AP_FONT_ID.AP_MAX][colorType];
			_apMaxLabel.fontSize = _apFontSizes[(int)AP_FONT_ID.AP_MAX][colorType];
			_apMaxLabel.height = _apFontSizes[(int)AP_FONT_ID.AP_MAX][colorType];
		}

		//APを0~2APMaxで表示する
		if(0 == apNow) {
			_apBarMain.gameObject.SetActive(false);
			_apBarOver.gameObject.SetActive(false);
		} else {
			_apBarMain.gameObject.SetActive(true);
			_apBarMain.localScale = new Vector3(1f,1f,1f);
			// E.g. apNow 30, apMax 50 gives a rate of 0.6 and 105.6 px.
			float mainRate =  Mathf.Min(1.0f, (float)apNow / (float)apMax);
			float mainVal = 176f * mainRate;
			// Under 12 px the center is hidden, the right cap sits at 11, and the whole segment is
			// scaled by mainVal/12.
			if (12f>mainVal){
				_apBarMainC.gameObject.SetActive(false);
				_apBarMainR.localPosition = new Vector3(11f, 0f, 0f);
				//2ピクセル以下ならくり抜けないのでスケールを弄る
				float valRate = mainVal / 12f;
				_apBarMain.localScale = new Vector3(valRate, 1f, 1f);
			} else {
				//LR間の数値は3ピクセルスライスなので余りを丸める
				if ((int)mainVal % 2 == 1){
					mainVal = mainVal + 1;
				}
				int centerVal = (int)mainVal - 12;
				int rightTravel = 6 + centerVal;
				_apBarMainC.gameObject.SetActive(true);
				//ちょっとでも縦に残ってるとダメか
				_apBarMainC.GetComponent<UI2DSprite>().width = centerVal + 1;
				Vector3 leftPos = _apBarMainL.localPosition;
				_apBarMainC.localPosition = new Vector3(leftPos.x + 5.5f, leftPos.y, leftPos.z);
				_apBarMainR.localPosition = new Vector3(leftPos.x + rightTravel, leftPos.y, leftPos.z);
			}

			// E.g. apNow 75, apMax 50 gives a rate of 0.5 and 88 px. At or below max, overVal is 0
			// or less, so the segment is hidden, though the branch below still adjusts its
			// children.
			float overRate = Mathf.Min(2.0f, (float)apNow / (float)apMax)-1f;
			float overVal = 176f * overRate;
			_apBarOver.gameObject.SetActive(true);
			_apBarOver.localScale = new Vector3(1f,1f,1f);
			if (0f>= overVal){
				_apBarOver.gameObject.SetActive(false);
			}
			if (12f>overVal){
				_apBarOverC.gameObject.SetActive(false);
				_apBarOverR.localPosition = new Vector3(11f, 0f, 0f);
				//2ピクセル以下ならくり抜けないのでスケールを弄る
				float valRate = overVal / 12f;
				_apBarOver.localScale = new Vector3(valRate, 1f, 1f);
			} else {
				//LR間の数値は3ピクセルスライスなので余りを丸める
				if ((int)overVal % 2 == 1){
					overVal = overVal + 1;
				}
				int centerVal = (int)overVal - 12;
				int rightTravel = 6 + centerVal;
				_apBarOverC.gameObject.SetActive(true);
				//ちょっとでも縦に残ってるとダメか
				_apBarOverC.GetComponent<UI2DSprite>().width = centerVal + 1;
				Vector3 leftPos = _apBarOverL.localPosition;
				_apBarOverC.localPosition = new Vector3(leftPos.x + 5.5f, leftPos.y, leftPos.z);
				_apBarOverR.localPosition = new Vector3(leftPos.x + rightTravel, leftPos.y, leftPos.z);
			}
		}

	}
		
	/// <summary>
	/// A release opens the dialog only if the down event was accepted first; both go through the
	/// debounce.
	/// </summary>
	private void OnPress(bool isDown) {
		if(0 < _onPressCounter) {
			return;
		}
		_onPressCounter = GameSettings.TAP_COUNT;
		
		if(isDown) {
			_onMouse = true;
			
		} else if(_onMouse) {
			_onMouse = false;
			showApDialog();
		}
	}

	/// <summary>
	/// Uses the same AP projection as updateAp. At 2×apMax or more, e.g. 100 with max 50, it shows
	/// _apFullText. Otherwise it opens the non-raid recovery popup and swaps the popup's sprite.
	/// </summary>
	public void showApDialog() {
		SoundSwitchManager.playSE(SoundManager.SE.DONE);

		System.DateTime dtNow = System.DateTime.Now;
		dtNow = dtNow.ToUniversalTime();
		System.DateTime dt1970 = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
		System.TimeSpan span = dtNow - dt1970;
		long timeNow = (long)span.TotalSeconds;

		int updateTime = UserData.trnUserBasic.staminaUpdateTime;
		int recoveryTime = UserData.trnUserBasic.staminaRecoveryTime;
		int level = UserData.trnUserBasic.level;
		int apNow = UserData.trnUserBasic.stamina;
		int apMax = MasterData.mstLevel[level].MaxStamina;

		// 更新するタイミングになっているか
		if(updateTime < timeNow && apNow < apMax) {
			int addAp = (int)((timeNow - updateTime) / recoveryTime);
			if(apNow + addAp < apMax) {
				apNow += addAp;
			} else if(apNow < apMax) {
				apNow = apMax;
			}
		}

		if(apMax * 2 <= apNow) {
			CommonDialog.OpenFromText(_apFullText, "OK", null);
		} else {
			AreaMapPopupControl popupControl = GameObject.Find("UI Root/Popup").GetComponent<AreaMapPopupControl>();
			popupControl.showApHeal(false);
			_popup.sprite2D = Resources.Load<Sprite>("Common/popup/popup_obj_2");
		}
	}
}
