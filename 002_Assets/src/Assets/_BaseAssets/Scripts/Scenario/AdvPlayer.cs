/*
 * Plays a paged scenario from an AdvData source by running a per-frame page state machine in
 * Update. Each page goes through load, fade-in, talk, talk-end and fade-out, then loops back to
 * load. loadCurrentPageData applies one page's background, music, title, text, characters, shakes,
 * choices, items, effects and sound, and sets frame counters that drawFadeIn and drawFadeOut count
 * down. In normal mode, taps and choice selections move the story forward; auto, temporary-auto
 * and skip modes move it through frame counters in isAutoNext. setNextPage picks the next page,
 * and once the page index reaches getMaxPage the registered ended handlers run. Start must find
 * the named scene objects before Update does any work.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

public class AdvPlayer : MonoBehaviour
{
	/// <summary>
	/// Prefix for the character slot children under Characters; the slot index is appended, giving
	/// chara0, chara1 and so on.
	/// </summary>
	private const string CHARA_OBJ_NAME = "chara";
	/// <summary>
	/// Index of the page being shown. Only setNextPage and movie_Finished move it forward.
	/// </summary>
	public int currentPage { get; private set; }
	public AdvConsole advConsole_pre;
	private AdvConsole console;
	private SpriteRenderer backGroundColor;
	private GameObject _charaParent;
	public GameObject advChoice_pre;
	private GameObject advChoice;
	public AdvEffect advEffect_pre;
	private AdvEffect advEffect;
	public AdvTextWindow advTextWindow_pre;
	private AdvTextWindow advText;
    public AdvLogWindow logWindow_pre;
    private AdvLogWindow logWindow;
    private string logTalkerName;
	/// <summary>
	/// Current step of the page state machine driven by Update; taps and choiceTapped also move it.
	/// </summary>
	private PAGE_PHASE pagePhase;
	private float textWindowZ = -2f;
	private float choiceZ = -3f;
	/// <summary>
	/// Depth given to the title object that setTitleImage creates.
	/// </summary>
	private float titleZ = -4f;
	private float logZ = -6f;
	private float characterZ;
	/// <summary>
	/// Id of the background sprite now loaded. It starts at -1 so the first page with a background
	/// always loads it.
	/// </summary>
	private int _nowBgID;
	private GameObject _spineAni;
	private List<SpriteRenderer> itemImage = new List<SpriteRenderer>();
	/// <summary>
	/// Number of character slots Start looks up. Characters must have children chara0 to
	/// chara(n-1), or FindChild returns null and Start throws.
	/// </summary>
	public int characterSize = 3;	//デフォルトキャラクタ数
	private bool initCompleteFlg;
    private bool choiceFlg;
	private bool sePlayFlg;
	/// <summary>
	/// Position in the current page's SE list. setNextPage resets it to 0 and playSE advances it.
	/// </summary>
	private int _playSeIndex;
	private bool voicePlayFlg;
	private uint playSoundId;
	private uint playVoiceId;
	private bool movieFlg;
	private bool titleFlg;
	public GameObject title_pre;
	private GameObject scenarioTitle;
	private List<faceDatas> faceData = new List<faceDatas>();			//キャラクタ表示位置のリスト
	public int ItemHeight = 200;
	private List<UILabel> choiceText = new List<UILabel>();				//選択肢１～選択肢X
	private string logChoiceText = string.Empty;						//選択肢で選んだ結果のTEXT
	/// <summary>
	/// Number of TALK_END frames that skip mode waits before moving on. Because isAutoNext compares
	/// before incrementing, a value of 3 advances on the fourth frame.
	/// </summary>
	public int skipFrame = 3; // 3フレーム
	/// <summary>
	/// Frames auto mode waits at TALK_END. The post-increment compare makes 120 advance on the
	/// 121st frame.
	/// </summary>
	public int autoNextPageFrame = 120; // 2秒経ったら次へ
	//--------------------
	private PROGRESS_TYPE progressType = PROGRESS_TYPE.PROGRESS_TYPE_NORMAL;
	/// <summary>
	/// Frame counter shared by every mode in isAutoNext; it is reset to 0 each time a page is
	/// advanced.
	/// </summary>
	private int nextPageProgress = 0;
	/// <summary>
	/// Frame count that temporary auto waits after effects end; it is copied from the page in
	/// loadCurrentPageData.
	/// </summary>
	private int tmpAutoTime = 0;
	/// <summary>
	/// Frames of character fade-out left per slot. Each entry is indexed like _charaImages and
	/// counted down by drawFadeOut.
	/// </summary>
	private List<int> currentFadeOutFrame = new List<int>(); // fade out 管理。値は残フレーム
	private AdvData _advData = null; // ADVデータ
	/// <summary>
	/// Frames left in the text fade-out; drawFadeOut divides this by the total frame count of the
	/// previous page.
	/// </summary>
	private int currentFrameFadeOut = 0; // fade out 管理。値は残フレーム
	/// <summary>
	/// Frames of character fade-in left per slot, counted down by drawFadeIn.
	/// </summary>
	private List<int> currentFadeInFrame = new List<int>(); // fade in 管理。値は残フレーム
	private int currentFrameFadeIn = 0; // fade in 管理。値は残フレーム
	/// <summary>
	/// The one object whose shake Animation deleteAnimation removes. A newer shake overwrites it.
	/// </summary>
	private GameObject _destroyTarget;
	/// <summary>
	/// Remembers whether the last shake was on the background, so deleteAnimation knows to snap it
	/// back to the origin.
	/// </summary>
	private bool _isBG;
	/// <summary>
	/// Handlers called in order by onAdventureEnded.
	/// </summary>
	private List<Action> ended = new List<Action>();
	//--------------------
	private Dictionary<String, AdvElement> elements = new Dictionary<String, AdvElement>();
	/// <summary>
	/// Keeps Update idle until Start has finished finding objects and handed this player to
	/// SceneStart.
	/// </summary>
	private bool _advDataLoadComplete = false;
	private GameObject touchArea;
	private Transform _imageParent;
	private UI2DSprite _backGroundImage;
	private List<UI2DSprite> _charaImages = new List<UI2DSprite>();
	private List<UI2DSprite> _faceImages = new List<UI2DSprite>();
	/// <summary>
	/// Setting new data moves the phase back to LOAD, so the next Update loads currentPage from the
	/// new data. currentPage itself is not reset, and a null value is logged but still stored.
	/// </summary>
	public AdvData advData {
		private get { return _advData; }
		set {
			if (value == null)
			{
				Debug.Log("is null");
			}
			_advData = value;
			pagePhase = PAGE_PHASE.PAGE_PHASE_LOAD;
		}
	}
	/// <summary>
	/// Resource path prefixes. OnValidate gives six of them a trailing slash: root, item, bg, bgm,
	/// se and voice. advCharacterRoot, servalSePath, advSSPath and advSpinePath stay as entered.
	/// </summary>
	public string advRootPath = "adv/";
	public string advCharacterRoot = "adv/";
	public string advItemPath = "adv/items/";
	public string advBgPath = "adv/bg/";
	public string advBgmPath = "adv/bgm/";
	public string advSePath = "adv/se/";
	public string servalSePath = "Audio/SE/";
	public string advVoicePath = "adv/voice/";
	public string advSSPath = "SpriteStudio/";
	public string advSpinePath = "Spine/";
	/// <summary>
	/// Update handles the phases in the cycle LOAD, START, TALK_START, TALKING, TALK_END, END and
	/// back to LOAD.
	/// </summary>
	private enum PAGE_PHASE
	{
		PAGE_PHASE_END,               //ページ終了
		PAGE_PHASE_LOAD,              //ページ読み込み
		PAGE_PHASE_START,             //ページ読み込み完了
		PAGE_PHASE_TALK_START,        //会話開始
		PAGE_PHASE_TALKING,           //会話中
		PAGE_PHASE_TALK_END,          //会話終了
	}
	/// <summary>
	/// NORMAL waits for taps. AUTO and SKIP advance after autoNextPageFrame or skipFrame frames.
	/// TMP_AUTO is set by a page and reverts to NORMAL after one advance.
	/// </summary>
	private enum PROGRESS_TYPE
	{
		PROGRESS_TYPE_NORMAL,   // 進行タイプ通常
		PROGRESS_TYPE_AUTO,     // 進行タイプオート
		PROGRESS_TYPE_TMP_AUTO, // 進行タイプ通常から一時的にオートに変更
		PROGRESS_TYPE_SKIP,     // 進行タイプスキップ
	}

	/*
	 * このシーン開始時に実行
	 */
	private void Awake()
	{
		// Puts every flag and counter back to its starting value. The phase starts at LOAD so the
		// first loaded Update reads page 0.
		_nowBgID = -1;
		_advDataLoadComplete = false;
		initCompleteFlg = false;
		titleFlg = false;
		_playSeIndex = 0;
		currentPage = 0;
		nextPageProgress = 0;
		choiceFlg = false;
		tmpAutoTime = 0;
		progressType = PROGRESS_TYPE.PROGRESS_TYPE_NORMAL;
		movieFlg = false;
		currentFrameFadeOut = 0;
		currentFrameFadeIn = 0;
		pagePhase = PAGE_PHASE.PAGE_PHASE_LOAD;
	}

	/*
	 * Use this for initialization
	 */
	private void Start()
	{
		// Must run first, because the lines below read _backGroundImage and _charaParent, which
		// this call sets.
		setGameObject();
		backGroundColor = GUIUtils.createColorSprite(Color.white, GUIUtils.getMainCameraViewSize());
		backGroundColor.name = "bgColor";
		// Placed 0.0001 apart from the background image on z, so the two sprites never share a
		// depth.
		backGroundColor.transform.position = new Vector3(0f, 0f, _backGroundImage.transform.position.z - 0.0001f);
		// Hidden until a page gives an RGBA background color with no image.
		backGroundColor.gameObject.SetActive(false);
		// Starting tint for every slot: mid grey at half alpha. loadCurrentPageData replaces it
		// once a page highlights speakers.
		Color faceFadeColor = new Color32(127, 127, 127, 127);
		// Builds four lists in parallel. Index i means the same slot in _charaImages, _faceImages,
		// currentFadeOutFrame and currentFadeInFrame.
		for (int i = 0; i < characterSize; i++) {
			currentFadeOutFrame.Add(0);
			currentFadeInFrame.Add(0);
			UI2DSprite ob = _charaParent.transform.FindChild(CHARA_OBJ_NAME + i).gameObject.GetComponent<UI2DSprite>();
			_charaImages.Add(ob);
			_charaImages[i].color = faceFadeColor;
			_charaImages[i].gameObject.SetActive(false);
			UI2DSprite spr = _charaImages[i].transform.FindChild("FaceImage").gameObject.GetComponent<UI2DSprite>();
			_faceImages.Add(spr);
			_faceImages[i].color = faceFadeColor;
			_faceImages[i].gameObject.SetActive(false);
		}
		// Creates the effect controller only if none exists; stopEffects repeats the same check.
		if (!advEffect) {
			advEffect = Instantiate(advEffect_pre) as AdvEffect;
			advEffect.name = "AdvEffect";
			advEffect.transform.parent = transform;
		}
		gameObject.SetActive(true);
		_backGroundImage.gameObject.SetActive(true);
		//忘れないように！
		GameObject.Find("UI Root").GetComponent<SceneStart>().startAdv(this);
		_advDataLoadComplete = true;
	}

	/*
	 * advで必要なオブジェクトをセットする
	 */
	private void setGameObject() {
		// Every object here is found by name. If any is missing, the chained calls throw.
		_imageParent = GameObject.Find("AdvView").transform;
		_backGroundImage = _imageParent.FindChild("BackgroundImage").GetComponent<UI2DSprite>();
		_charaParent = _imageParent.FindChild("Characters").gameObject;
		advText = GameObject.Find("AdvTextWindow").GetComponent<AdvTextWindow>();
		touchArea = GameObject.Find("AdvTouchArea");
		console = GameObject.Find("AdvConsole").GetComponent<AdvConsole>();
		ButtonController touchButton = touchArea.gameObject.GetComponent<ButtonController>();
		// Taps on the touch area go to this_Tapped, which moves the story forward depending on the
		// mode and phase.
		touchButton.tappedButton = delegate(ButtonController button, int identifier) {
			this_Tapped(button, identifier);
		};
		GameObject skipButton = GameObject.Find("Skip");
		ButtonController button1 = skipButton.GetComponent<ButtonController>();
		// The Skip button fires the ended handlers straight away, without walking the remaining
		// pages.
		button1.setDelegate(delegate(ButtonController buttonController, int identifier) {
			onAdventureEnded();
		});
	}

	/*
	 * Update is called once per frame
	 */
	private void Update()
	{
		// Nothing runs until Start has finished.
		if(!_advDataLoadComplete) {
			return;
		}
		switch (pagePhase)
		{
		case PAGE_PHASE.PAGE_PHASE_LOAD:
			// The phase changes before loading. If loading finds the last page and fires the ended
			// handlers, the phase is still left at START.
			pagePhase = PAGE_PHASE.PAGE_PHASE_START;
			loadCurrentPageData();
			initCompleteFlg = true;
			gameObject.SetActive(true);
			break;
		case PAGE_PHASE.PAGE_PHASE_START:
			// Frame type 0 pages have no talk step, so they go straight to TALK_END. Title pages,
			// which return early from loading, also land here.
			if (advData.getFrameType(currentPage) == 0)
			{
				pagePhase = PAGE_PHASE.PAGE_PHASE_TALK_END;
			}
			else
			{
				// Skip mode cuts the fade-in and the window opening short, so drawFadeIn finishes
				// at once.
				if (progressType == PROGRESS_TYPE.PROGRESS_TYPE_SKIP) {
					resetFadeIn();
					advText.endOpenAnimation();
				}
				// drawFadeIn returns true only after every character and text fade counter has
				// reached zero.
				if (drawFadeIn()) {
					pagePhase = PAGE_PHASE.PAGE_PHASE_TALK_START;
				}
			}
			break;
		case PAGE_PHASE.PAGE_PHASE_TALK_START:
			// Waits for the window animation to end, then starts the page voice once and moves on.
			if (!advText.isAnimating()) {
				if (advData.getVoiceFileName(currentPage) != string.Empty) {
					string voicePath = advVoicePath + advData.getVoiceFileName(currentPage);
					GameObject.Find("SoundManager").GetComponent<SoundManager>().playVoicePut(voicePath);
					Debug.Log("getVoiceFileName:" + voicePath);
				}
				pagePhase = PAGE_PHASE.PAGE_PHASE_TALKING;
			}
			break;
		case PAGE_PHASE.PAGE_PHASE_TALKING:
			// In skip mode the text is forced open every frame instead of typing out.
			if (progressType == PROGRESS_TYPE.PROGRESS_TYPE_SKIP) { // スキップ
				Debug.Log("advText.skipField_Tapped();");
				advText.skipField_Tapped();
			}
			// Once the text window reports all text shown, the page waits at TALK_END.
			if (advText.getTextOpenedFlg()) {// 表示終わった
				Debug.Log("PAGE_PHASE_TALK_END_1");
				pagePhase = PAGE_PHASE.PAGE_PHASE_TALK_END;
			}
			break;
		case PAGE_PHASE.PAGE_PHASE_TALK_END:
			// A pending choice shows the choice object and hides the console and touch area, so
			// only choiceTapped can move the page forward.
			if (choiceFlg)
			{
				//選択肢を表示させて、タップを待ち状態を作っています。
				if (!advChoice.activeSelf)
				{
                    advChoice.SetActive(true);
					console.gameObject.SetActive(false);
					touchArea.gameObject.SetActive(false);
				}
			}
			else if (!movieFlg && isAutoNext())
			{
				nextPageProgress = 0;
				setNextPage();
				pagePhase = PAGE_PHASE.PAGE_PHASE_END;
			}
			break;
		// Fade-out runs after setNextPage has already changed currentPage. The loop goes back to
		// LOAD only when both the fades and the window close animation have finished.
		case PAGE_PHASE.PAGE_PHASE_END:
			if (progressType == PROGRESS_TYPE.PROGRESS_TYPE_SKIP) {
				resetFadeOut();
				advText.endCloseAnimation();
			}
			if (drawFadeOut() && !advText.isAnimating())
			{
				pagePhase = PAGE_PHASE.PAGE_PHASE_LOAD;
			}
			break;
		}
		// The text-position triggers run only after the first page has loaded, and they run every
		// frame whatever the phase.
		if (!initCompleteFlg)
		{
			return;
		}
		//フレームが経ってSE、テキストタグなどの処理イベントを行う
		processingSeTextTag();
		//---------------
		// フレームが経ってSE、テキストタグなどの処理イベントを行う
		processingSpriteStudioTextTag();
		//-------------------------
		// フレームが経ってSE、テキストタグなどの処理イベントを行う
		processingSpineAnimationTextTag();
	}

	/*
	 * Inspectorでの値の変化を常に監視する
	 */
	private void OnValidate()
	{
		// Each path is first checked for empty or "/" and replaced with a default, so the index of
		// the last character below never sees an empty string.
		if (advRootPath.Length == 0 || advRootPath == "/")
		{
			advRootPath = "adv/";
		}
		if (advRootPath[advRootPath.Length - 1] != '/')
		{
			advRootPath = advRootPath + "/";
		}
		if (advItemPath.Length == 0 || advItemPath == "/")
		{
			advItemPath = "adv/items/";
		}
		if (advItemPath[advItemPath.Length - 1] != '/')
		{
			advItemPath = advItemPath + "/";
		}
		if (advBgPath.Length == 0 || advBgPath == "/")
		{
			advBgPath = "bg/";
		}
		if (advBgPath[advBgPath.Length - 1] != '/')
		{
			advBgPath = advBgPath + "/";
		}
		if (advBgmPath.Length == 0 || advBgmPath == "/")
		{
			advBgmPath = "adv/bgm/";
		}
		if (advBgmPath[advBgmPath.Length - 1] != '/')
		{
			advBgmPath = advBgmPath + "/";
		}
		if (advSePath.Length == 0 || advSePath == "/")
		{
			advSePath = "adv/se/";
		}
		if (advSePath[advSePath.Length - 1] != '/')
		{
			advSePath = advSePath + "/";
		}
		if (advVoicePath.Length == 0 || advVoicePath == "/")
		{
			advVoicePath = "adv/voice/";
		}
		if (advVoicePath[advVoicePath.Length - 1] != '/')
		{
			advVoicePath = advVoicePath + "/";
		}
	}
	
	/*
	 * 自動的にページを進めていくか
	 */
	private bool isAutoNext()
	{
		// Called once per TALK_END frame. Each counting mode compares before it increments, so a
		// limit of N returns true on call N+1.
		switch (progressType)
		{
		case PROGRESS_TYPE.PROGRESS_TYPE_NORMAL:
			break;
		case PROGRESS_TYPE.PROGRESS_TYPE_AUTO:
			// While a title is animating, auto mode holds the page until onEndTitleAction clears
			// titleFlg.
			if (titleFlg)
			{
				return false;
			}
			else
			{
				if (advData.getVoiceFileName(currentPage) != string.Empty)
				{
				}
				return nextPageProgress++ >= autoNextPageFrame;
			}
		case PROGRESS_TYPE.PROGRESS_TYPE_TMP_AUTO:
			// Temporary auto starts counting only after the running effect has finished. For
			// example, with tmpAutoTime 60 it advances on the 61st frame after the effect ends,
			// and it switches back to normal mode at the same time.
			if (!advEffect.effectRunFlg) {
				Debug.Log("effectRunFlg is false!!" + advEffect.effectRunFlg);
				if (nextPageProgress++ >= tmpAutoTime) {
					//一時的に使っていたオートページを通常に戻す
					Debug.Log("PROGRESS_TYPE_TMP_AUTO 進行タイプを通常に戻す");
					Debug.Log("nextPageProgress:" + nextPageProgress);
					Debug.Log("tmpAutoTime:" + tmpAutoTime);
					progressType = PROGRESS_TYPE.PROGRESS_TYPE_NORMAL;

					return true;
				}
			}
			break;
		case PROGRESS_TYPE.PROGRESS_TYPE_SKIP:
			return nextPageProgress++ >= skipFrame;
		}

		// Normal mode never advances by itself; it needs a tap.
		return false;
	}

	/** 秘書操作を有効にできるメソッドを呼び出す。*/
	public void validAdventurePlayerControl()
	{
		// Turns taps back on once the touch area has been turned off.
		touchArea.gameObject.SetActive(true);
	}
	/*
	 * エフェクト時に必要なコピーオブジェクトを生成する
	 */
	private void createCopyObejct() {
		// Clones the background, characters, items, message box, and the log and skip buttons
		// under a hidden CopyParent. CopyParent is placed under the main camera with panel depth
		// -1. The buttons are found by their "(Clone)" names under AdvConsole, so those must
		// already have been created.
		GameObject parent = new GameObject("CopyParent");
		parent.AddComponent<UIPanel>().depth = -1;
		GameObject camera = GameObject.FindWithTag("MainCamera");
		parent.transform.parent = camera.transform;
		GameObject bg = Instantiate(GameObject.Find("BackgroundImage")) as GameObject;
		bg.transform.parent = parent.transform;
		GameObject chara = Instantiate(GameObject.Find("Characters")) as GameObject;
		chara.transform.parent = parent.transform;
		GameObject item = Instantiate(GameObject.Find("Items")) as GameObject;
		item.transform.parent = parent.transform;
		GameObject window = Instantiate(GameObject.Find("AdvTextWindow/_messageBoxOBJ")) as GameObject;
		window.transform.parent = parent.transform;
		GameObject log = Instantiate(GameObject.Find("AdvConsole/log_button(Clone)")) as GameObject;
		log.transform.parent = parent.transform;
		GameObject skipB = Instantiate(GameObject.Find("AdvConsole/skip_button(Clone)")) as GameObject;
		skipB.transform.parent = parent.transform;
		parent.SetActive(false);
	}
	/**
	 * ADVの次ページに進む
	 * @param identifier {int} = 0 選択肢に飛ばす場合に使う
	 * */
	private void setNextPage(int identifier = 0) {
		Debug.Log("set next page!!");
		// Looks one page ahead: if the next page uses effect code 17, copies are made now.
		// Otherwise any earlier CopyParent is destroyed.
		if (advData.getEffect(currentPage + 1) == 17) {
			createCopyObejct();
		} else {
			if (GameObject.Find("CopyParent")) {
				Destroy(GameObject.Find("CopyParent"));
			}
		}
		// The next page's SE list starts from its first entry.
		_playSeIndex = 0;
		if (GameObject.Find("AdvTitle")) {
			GameObject.Find("AdvTitle").SetActive(false);
		}
		if (isCloseWindow()) {
		}
		// Stops the voice of the page being left, before currentPage changes.
		if (advData.getVoiceFileName(currentPage) != string.Empty) {
			GameObject.Find("SoundManager").GetComponent<SoundManager>().stopVoice();
		}
		// Picks the next page in order of priority. First, a jump key for this page and identifier
		// that resolves to a page number greater than 0. Next, the page reported by the text
		// window once its text is fully shown. Otherwise, simply the next index.
		if (advData.getMovePositionKey(currentPage, identifier).Length > 0 &&
			advData.getExistMovePositionKey(advData.getMovePositionKey(currentPage, identifier)) > 0) {
			currentPage = advData.getExistMovePositionKey(advData.getMovePositionKey(currentPage, identifier));
		}
		else if (advText.getTextOpenedFlg()) {
			currentPage = advText.getCurrentPage();
		}
		else {
			currentPage++;
		}
	}
	// --------------------
	// ADV表示無し、処理なし
	private void setMessageActive(bool active) {
		// Does nothing before the first page has loaded.
		if (!initCompleteFlg) {
			return;
		}
		advText.gameObject.SetActive(active);
	}
	// --------------------
	//ADVシーン終了を通知する
	private void onAdventureEnded() {
		// Calls each non-null handler in the order it was added. A handler that adds or removes
		// handlers during this loop makes the foreach throw.
		foreach (var a in ended) {
			if (a != null) {
				a();
			}
		}
	}
	/**
	 * ADVが終わったときに通知を受け取るようにする
	 * @param handler {Action} 終了後に処理したいメソッドを指定
	 */
	public void addEnded(Action handler) {
		// Duplicates are kept, so a handler added twice runs twice. removeEnded takes away only
		// the first copy it finds.
		ended.Add(handler);
	}
	/**
	 * ADVが終わったときに通知を受け取らないようにする
	 * @param handler {Action} 取り消したい処理のメソッドを指定
	 */
	public void removeEnded(Action handler) {
		ended.Remove(handler);
	}
	// --------------------
	// ADVの行送り数を設定
	private void setLineSpace(int lineSpace) {
		// Does nothing before the first page has loaded.
		if (!initCompleteFlg) {
			return;
		}
		advText.setLineSpace(lineSpace);
	}
	/**
	 * Touch Area Method
	 * @param sender
	 * @param touchPosition
	 * */
	private void this_Tapped(ButtonController button, int identifier) {
		Debug.Log("thi_tapped!!" + pagePhase);
		// Taps before the first page load are ignored.
		if (!initCompleteFlg) {
			return;
		}
		switch (progressType) {
			case PROGRESS_TYPE.PROGRESS_TYPE_NORMAL:
				//エフェクトが入っていて、かつ、終了前ならエフェクトを終了まで強制的に実行する
				if (advEffect.effectRunFlg) {
					stopEffects();
				}
				switch (pagePhase) {
				// During the fade-in or typing phases, a tap finishes the fade-in and window
				// animation and shows the whole text.
				case PAGE_PHASE.PAGE_PHASE_START:
				case PAGE_PHASE.PAGE_PHASE_TALK_START:
				case PAGE_PHASE.PAGE_PHASE_TALKING:
					resetFadeIn();
					advText.endOpenAnimation();
					if (!advText.getTextOpenedFlg()) {
						advText.skipField_Tapped();
					}
					break;
				// At talk end, a tap moves to the next page unless a choice is waiting; choices
				// are handled only by choiceTapped.
				case PAGE_PHASE.PAGE_PHASE_TALK_END:
					if (!choiceFlg) {
						nextPageProgress = 0;
						setNextPage();
						pagePhase = PAGE_PHASE.PAGE_PHASE_END;
					}
					break;
				// During fade-out, a tap jumps to the faded-out state.
				case PAGE_PHASE.PAGE_PHASE_END:
					resetFadeOut();
					advText.endCloseAnimation();
					break;
				}
				break;
			case PROGRESS_TYPE.PROGRESS_TYPE_TMP_AUTO:
				// 一時的なオートの場合は何もしない
				break;
			case PROGRESS_TYPE.PROGRESS_TYPE_SKIP:
			case PROGRESS_TYPE.PROGRESS_TYPE_AUTO: // オートモードタップでノーマルモードへ
				// Tapping in auto or skip mode switches back to normal. If the text was already
				// fully shown, the phase is set to TALK_END and the tap is handled again. The
				// repeat call now runs in normal mode and advances the page, so it goes only one
				// level deep.
				progressType = PROGRESS_TYPE.PROGRESS_TYPE_NORMAL;
				resetFadeIn();
				advText.endOpenAnimation();
				if (!advText.getTextOpenedFlg()) {
					advText.skipField_Tapped();
				} else {
					Debug.Log("PAGE_PHASE_TALK_END_2");
					pagePhase = PAGE_PHASE.PAGE_PHASE_TALK_END;
					this_Tapped(button, identifier);
				}
				break;
		}
	}
	// -----------------
	// ページデータ読み込み
	private void loadCurrentPageData()
	{
		Debug.Log("指定したページの読み込み処理");
		// 全部読んだ
		if (advData.getMaxPage() <= currentPage)
		{
			onAdventureEnded();
			return;
		}
		//エフェクト停止処理
		stopEffects();
		sePlayFlg = false;
		//背景処理
		if (advData.getBgFileName(currentPage).Length > 0)/*BG*/
		{
			//背景画像
			string backImgName = advData.getBgFileName(currentPage);
			// The background id is the text after the last underscore. For example, a name ending
			// in "_0012" gives 12. A part that is not a number makes int.Parse throw.
			string[] textArray = backImgName.Split('_');
			int bgId = int.Parse(textArray[textArray.Length - 1]);
			// The image reloads only when the id changes; the previous texture is released first.
			if (bgId != _nowBgID) {
				_nowBgID = bgId;
				if (null != _backGroundImage.sprite2D) {
					ResourceManager.textureOneRelease(Application.loadedLevelName, _backGroundImage.sprite2D);
				}
				Sprite sp = ResourceManager.loadSprite(ResourceManager.FileType.ADV_BG, bgId, new Vector2(0.5f, 0.5f), true);
				_backGroundImage.sprite2D = sp;
				_backGroundImage.gameObject.SetActive(true);
                _backGroundImage.color = new Color(_backGroundImage.color.r, _backGroundImage.color.g, _backGroundImage.color.b, 1f);
				Vector3 im = _backGroundImage.gameObject.transform.position;
				// Resets the background to z 1; deleteAnimation uses the same depth.
				_backGroundImage.gameObject.transform.position = new Vector3(im.x, im.y ,1f);
			}
			if (this.elements.ContainsKey("BG")) {
				this.elements.Remove("BG");
			}
			if (backGroundColor.gameObject.activeSelf) {
				backGroundColor.gameObject.SetActive(false);
			}
		}
		else if (advData.getBgAlphaColor(currentPage) >= 0 && advData.getBgRedColor(currentPage) >= 0 &&
		advData.getBgGreenColor(currentPage) >= 0 && advData.getBgBlueColor(currentPage) >= 0)
		{
			backGroundColor.color = new Color32((byte)advData.getBgRedColor(currentPage), (byte)advData.getBgGreenColor(currentPage), (byte)advData.getBgBlueColor(currentPage), (byte)(backGroundColor.color.a * 255));
			backGroundColor.gameObject.SetActive(true);
			if (_backGroundImage.gameObject.activeSelf)
			{
				_backGroundImage.gameObject.SetActive(false);
			}
		}
		if (advData.getMusicFileName(currentPage).Length > 0)/*MusicBGM*/
		{
			// A single space means stop the BGM. Character positions and items use the same " "
			// rule to mean hide.
			if (advData.getMusicFileName(currentPage) == " ")
			{
				if(GameObject.Find("SoundManager")) {
					GameObject.Find("SoundManager").GetComponent<SoundManager>().stopBgm();
				}
			}
			else
			{
				string musicPath = advBgmPath + advData.getMusicFileName(currentPage);
				SoundSwitchManager.playBGM(musicPath, this, true);
			}
		}
		// A title page returns here, so it gets no text, characters, effects, choices, items or
		// SE.
		if (advData.getTitle(currentPage).Length > 0)/*Title*/
		{
			setTitleImage(advData.getTitle(currentPage));
			return;
		}
		if (advData.getVoiceFileName(currentPage) != string.Empty) {
		}
		//テキスト設定
		setAdvText();
		//ログ設定
		setPageLog();
		//-------キャラ関係 -------
		for (int i = 0; i < _charaImages.Count; i++) {
			if (advData.getPosition(currentPage, i).Length > 0) {
				if (advData.getPosition(currentPage, i) == " ") {
					_charaImages[i].gameObject.SetActive(false);
					_faceImages[i].gameObject.SetActive(false);
				} else {
					int charId = -1, poseId = -1, faceId = -1;
					getCharPoseImage(advData.getPosition(currentPage, i), ref charId, ref poseId, ref faceId);
					Sprite fSp = null;
					Sprite sp = null;
					float scale = 1.0f;
					// If a face id is given, a body and face pair is loaded. Character ids above
					// 10000 use the ADV_GUEST resources and a different face offset.
					if (faceId != -1) {
						if (10000 < charId) {
							fSp = ResourceManager.loadSpriteFace(ResourceManager.FileTypeSlice.ADV_GUEST, charId, poseId, faceId, Vector2.zero);
							sp = ResourceManager.loadSprite(ResourceManager.FileType.ADV_GUEST, charId, poseId, true);
							_faceImages[i].transform.localPosition = new Vector3(96, 438, -1);
						}
						else 
						{
							fSp = ResourceManager.loadSpriteFace(ResourceManager.FileTypeSlice.CHARA_ADV, charId, poseId, faceId, Vector2.zero);
							sp = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_ADV, charId, poseId, true);
							_faceImages[i].transform.localPosition = new Vector3(100, 334, -1);
						}
						scale = 1.0f;
					} else {
						fSp = null;
						if (10000 < charId) {
							sp = ResourceManager.loadSprite(ResourceManager.FileType.ADV_GUEST, charId, poseId, true);
							scale = 1.0f;
						} else {
							// With no face id, a single character image is loaded. Non-guest
							// images use CHARA_ADV_PRF and are scaled by 0.864.
							sp = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_ADV_PRF, charId, true);
							scale = 0.864f;
						}
						_faceImages[i].gameObject.SetActive(false);
					}
					if (sp != null) {
						_charaImages[i].sprite2D = sp;
						Vector2 pre = sp.bounds.size;
						// The widget is sized to the sprite bounds times the scale. For example,
						// 500 by 800 at 0.864 gives 432 by 691, with 691.2 truncated.
						_charaImages[i].GetComponent<UIWidget>().SetDimensions((int)(pre.x * scale), (int)(pre.y * scale));
					}
					if (fSp != null) {
						_faceImages[i].gameObject.SetActive(true);
						_faceImages[i].sprite2D = fSp;
						Debug.Log("charaid:" + charId + ":poseId:" + poseId + ":faceId:" + faceId);
						Vector2 fpre = fSp.bounds.size;
						_faceImages[i].GetComponent<UIWidget>().SetDimensions((int)(fpre.x * scale), (int)(fpre.y * scale));
					}
					// フェードアウトの処理
					currentFadeOutFrame[i] = advData.getFadeOutFrame(currentPage, i);
					if (currentFadeOutFrame[i] > 0) {
						_charaImages[i].color = new Color(_charaImages[i].color.r,_charaImages[i].color.g, _charaImages[i].color.b, 1f);
					}
					currentFadeInFrame[i] = advData.getFadeInFrame(currentPage, i);
					if (currentFadeInFrame[i] > 0) {
						_charaImages[i].color = new Color(_charaImages[i].color.r,_charaImages[i].color.g, _charaImages[i].color.b, 0f);
					}
					// The vertical position comes from the character's Size in the master data. 0,
					// 1 and 2 give -432, -402 and -372. Any other size, or a character not in the
					// master data, keeps -402.
					float posY = -402f;
					Vector3 v =_charaImages[i].transform.localPosition;
					if (MasterData.mstCharacter.ContainsKey(charId))
					{
						int size = MasterData.mstCharacter[charId].Size;
						switch (size) {
						case 0:
							posY = -432f;
							break;
						case 1:
							posY = -402f;
							break;
						case 2: 
							posY = -372f;
							break;
						}
						_charaImages[i].transform.localPosition = new Vector3(v.x, posY, v.z);
					}
					else
					{
						_charaImages[i].transform.localPosition = new Vector3(v.x, posY, v.z);
					}
					_charaImages[i].gameObject.SetActive(true);
				}
			}
			// If the page lists highlight flags, every active slot is recolored. Flagged slots get
			// full color and the rest get 50 percent grey. Alpha becomes 0 while fading in and 1
			// otherwise, replacing the alpha set above.
			if (advData.getActivePictureFlg(currentPage) != null
			&& advData.getActivePictureFlg(currentPage).Count > 0) {
				if (_charaImages[i].gameObject.activeSelf) {
					float cAlpha = 1f;
					if (currentFadeOutFrame[i] > 0) {
						cAlpha = 1f;
					}
					if (currentFadeInFrame[i] > 0) {
						cAlpha = 0f;
					}
					if (advData.getActivePictureFlg(currentPage).ContainsKey(i) &&
					advData.getActivePictureFlg(currentPage)[i]) {
						// ボイスのキャラクタ
						_charaImages[i].color = new Color(1f, 1f, 1f, cAlpha);
						_faceImages[i].color = new Color(1f, 1f, 1f, cAlpha);
					} else {
						// ボイスのないキャラクタ
						_charaImages[i].color = new Color(0.5f, 0.5f, 0.5f, cAlpha);
						_faceImages[i].color = new Color(0.5f, 0.5f, 0.5f, cAlpha);
					}
				}
			}		
		}
		//-------話者名 -------
		if(advData.getTalkerNameWithPosition(currentPage) != null) {
			Dictionary<int, string> dic = advData.getTalkerNameWithPosition(currentPage);
			if(dic.ContainsKey(0)) {
				advText.setNameText(dic[0]);
			}
			else {
				advText.setNameText(string.Empty);
			}
		}
		//-------エフェクトオブジェクト (フェード ～ エフェクト) -------
		currentFrameFadeOut = advData.getFrameFadeOut(currentPage);
		currentFrameFadeIn = advData.getFrameFadeIn(currentPage);
		List<ObjectEffect> effs = advData.getObjectEffects(currentPage);
		if (effs != null) {
			for (int i = 0; i < effs.Count; i++) {
				string backTag = "BG";
				// "BG" shakes the background. Any other name has its first character dropped and
				// the rest parsed as a slot index, so a slot outside _charaImages throws.
				if (backTag == effs[i].objectName) {
					//背景用の処理
					addShakeAction(_backGroundImage, effs[i], true);
				} else {
					//キャラクタ用の処理
					int charaIndex = int.Parse(effs[i].objectName.Substring(1));
					if (null != _charaImages[charaIndex])
						addShakeAction(_charaImages[charaIndex], effs[i], false,
							charaIndex);
				}
			}
		}
		//-------選択肢 -------
		if (advData.getChoise(currentPage, 0).Length > 0)
		{
			for (int i = 0; i < choiceText.Count; i++)
			{
				choiceText[i].text = advData.getChoise(currentPage, i);
			}
			advChoice.SetActive(false);
			choiceFlg = true;
		}
		//-------アイテム -------
		if (advData.getItemData(currentPage) != null)
		{
			List<AdvData.ItemParams> items = advData.getItemData(currentPage);
			for (int i = 0; i < items.Count; i++)
			{
				int position = items[i].position;
				string name = items[i].fileName;
				string path_name = advItemPath + name;
				if (name.Length > 0)
				{
					if (name == " ")
					{
						itemImage[position].gameObject.SetActive(false);
					}
					else
					{
						Sprite sprite = Resources.Load<Sprite>(path_name);
						itemImage[position].sprite = sprite;
						itemImage[position].gameObject.SetActive(true);
					}
				}
			}
		}
		// Skip mode stops here. The background becomes fully opaque, and effects, temporary auto,
		// SE and the text fade-in setup are not run.
		if (progressType == PROGRESS_TYPE.PROGRESS_TYPE_SKIP) { // スキップ
			_backGroundImage.color = new Color(_backGroundImage.color.r,_backGroundImage.color.g, _backGroundImage.color.b, 1f);
			return;
		}
		if (advData.getEffect(currentPage) > 0) {
			/**
			 * BGの設定がエフェクトの前に行われているので、二回行っているみたいになっています。
			 * */
			if (advData.getEffect(currentPage) == (int)EFFECT_TYPE.EFFECT_TYPE_CROSSFADE) {
				Debug.Log("this is crossfade");
				//initTargetsのメソッドブロック
				advEffect.initCrossTargets();
				
				GameObject crossOutTarget = Instantiate(_backGroundImage.gameObject) as GameObject;
				crossOutTarget.name = "COPY";
				advEffect.setCrossOutTarget(crossOutTarget);
				for (int i = 0; i < _charaImages.Count; i++) {
					advEffect.setCrossInTarget(_charaImages[i].gameObject);
				}
				for (int i = 0; i < _faceImages.Count; i ++) {
					advEffect.setCrossInTarget(_faceImages[i].gameObject);
				}
				for (int i = 0; i < itemImage.Count; i++) {
					advEffect.setCrossInTarget(itemImage[i].gameObject);
				}
				advEffect.setEffect((EFFECT_TYPE)advData.getEffect(currentPage), _backGroundImage.gameObject);
				string fadeBgName = advData.getCrossFadeImage(currentPage);
				Debug.Log("cross fade image name :" + fadeBgName);
				string[] bgStrArray = fadeBgName.Split('_');
				int bgId = int.Parse(bgStrArray[bgStrArray.Length - 1]);
				Debug.Log("bgID :" + bgId);
				Sprite sp = ResourceManager.loadSprite(ResourceManager.FileType.ADV_BG, bgId, new Vector2(0.5f, 0.5f), true);
				_backGroundImage.sprite2D = sp;
			} 
			else if (advData.getEffect(currentPage) == (int)EFFECT_TYPE.EFFECT_TYPE_SCREEN_FADE_OUT ||
			advData.getEffect(currentPage) == (int)EFFECT_TYPE.EFFECT_TYPE_SCREEN_FADE_IN) {
				List<GameObject> targets = new List<GameObject>();
				targets.Add(_backGroundImage.gameObject);
				if (_charaImages.Count != 0) {
					for (int i = 0; i < _charaImages.Count; i ++) {
						targets.Add(_charaImages[i].gameObject);
					}
				}
				if (itemImage.Count != 0) {
					for (int i = 0; i < itemImage.Count; i ++) {
						targets.Add(itemImage[i].gameObject);
					}
				}
				if (_faceImages.Count != 0) {
					for (int i = 0; i < _faceImages.Count; i ++) {
						targets.Add(_faceImages[i].gameObject);
					}
				}
				advEffect.setEffect((EFFECT_TYPE)advData.getEffect(currentPage), targets);
			}
			else {
				GameObject effectTarget = null;
				// Codes 19, 20 and 21 target chara0, chara1 and chara2, 18 targets the background,
				// and a flash targets the main camera. Any other code is passed on with a null
				// target.
				if (advData.getEffect(currentPage) == 19) {
					if (GameObject.Find("Characters/chara0")) {
						effectTarget = GameObject.Find("Characters/chara0");
					}
				}
				else if (advData.getEffect(currentPage) == 20) {
					if (GameObject.Find("Characters/chara1")) {
						effectTarget = GameObject.Find("Characters/chara1");
					}
				}
				else if (advData.getEffect(currentPage) == 21) {
					if (GameObject.Find("Characters/chara2")) {
						effectTarget = GameObject.Find("Characters/chara2");
					}
				}
				else if (advData.getEffect(currentPage) == 18) {
					if (GameObject.Find("BackgroundImage")) {
						effectTarget = GameObject.Find("BackgroundImage");
					}
				}
				else if (advData.getEffect(currentPage) == (int)EFFECT_TYPE.EFFECT_TYPE_FLASH &&
				GameObject.Find("Main Camera")) {
					effectTarget = GameObject.Find("Main Camera");
				}
				advEffect.setEffect((EFFECT_TYPE)advData.getEffect(currentPage), effectTarget);
			}
		}
		// A page can ask to advance on its own. This only switches on temporary auto when the
		// player is not already in auto or skip mode.
		if (progressType != PROGRESS_TYPE.PROGRESS_TYPE_AUTO && 
		progressType != PROGRESS_TYPE.PROGRESS_TYPE_SKIP && 
		advData.getAutoNextFlg(currentPage)) {
			//一時的なオート処理
			Debug.Log("SET PROGRESS_TYPE_TMP_AUTO");
			progressType = PROGRESS_TYPE.PROGRESS_TYPE_TMP_AUTO;
			// 移動するフレームを記録
			tmpAutoTime = advData.getAutoNextFrame(currentPage);
		}
		// A page's SE plays at load only if the page has no trigger points. Otherwise
		// processingSeTextTag plays it when the text reaches the right length.
		if (advData.getSeFileName(currentPage) != null) {
			string seName = advData.getSeFileName(currentPage)[_playSeIndex];
			if (seName.Length > 0 && advData.getSeOccurrencePoint(currentPage) == null) {
				playSE();
			}
		}
		// The text starts transparent so drawFadeIn can raise its opacity.
		if (currentFrameFadeIn > 0) {
			advText.getAdventureTextView().setTextOpacity(0f);
		}
	}
	// -----------------
	// ログウインドウ設定
	private void setPageLog() {
		// A choice made on the previous page is used up here, and setChoiseLog clears it.
		if (logChoiceText.Length > 0) {
			setChoiseLog();
		}

		if (advData.getFrameType(currentPage) != 0) {
			var text = logTalkerName;
			var mainText = advText.getAdventureTextView().plainText;
			if (advData.getFrameType(currentPage) == 5) {
			} else {
			}
		}
	}
	private void setChoiseLog() {
		logChoiceText = string.Empty;
	}
	//フェードアウトリセット
	private void resetFadeOut() {
		// Ends any fade-out at once: fading slots jump to alpha 0 and fading text to opacity 0.
		for (int i = 0; i < _charaImages.Count; i++) {
			if (currentFadeOutFrame[i] > 0) {
				currentFadeOutFrame[i] = 0;
				Color c = _charaImages[i].color;
				c.a = 0f;
				_charaImages[i].color = c;
			}
		}
		if (currentFrameFadeOut > 0) {
			currentFrameFadeOut = 0;
			advText.getAdventureTextView().setTextOpacity(0f);
		}
	}
	//フェードインリセット
	private void resetFadeIn() {
		// Ends any fade-in at once: fading slots jump to alpha 1 and text to opacity 1.
		for (int i = 0; i < _charaImages.Count; i++) {
			if (currentFadeInFrame[i] > 0) {
				currentFadeInFrame[i] = 0;
				Color c = _charaImages[i].color;
				c.a = 1f;
				_charaImages[i].color = c;
			}
		}
		if (currentFrameFadeIn > 0) {
			currentFrameFadeIn = 0;
			advText.getAdventureTextView().setTextOpacity(1f);
		}
	}
	// フェードアウト
	private bool drawFadeOut() {
		bool isEnd = true;
		// Uses the previous page's totals because setNextPage has already changed currentPage when
		// this runs. For example, with 30 frames the alpha goes 30/30, 29/30 and so on down to
		// 1/30.
		int backPage = currentPage - 1;
		for (int i = 0; i < _charaImages.Count; i++) {
			if (currentFadeOutFrame[i] > 0) {
				float al = ((float)currentFadeOutFrame[i]/(float)advData.getFadeOutFrame(backPage, i));
				Color c = _charaImages[i].color;
				c.a = al;
				_charaImages[i].color = c;
				// FaceImageの方も変更してやる
				Transform trans = _charaImages[i].gameObject.transform;
				//別タイプのSprite
				if (trans.FindChild("FaceImage").gameObject.activeSelf) {
					SpriteRenderer sr = trans.FindChild("FaceImage").gameObject.GetComponent<SpriteRenderer>();
					sr.color = c;
				}
				currentFadeOutFrame[i]--;
				isEnd = false;
			}
		}
		if (currentFrameFadeOut > 0) {
			float value = ((float)currentFrameFadeOut/(float)advData.getFrameFadeOut(backPage));
			advText.getAdventureTextView().setTextOpacity(value);
			currentFrameFadeOut--;
			isEnd = false;
		}
		// True only on a frame where no counter was above zero, so the phase changes one frame
		// after the last step.
		return isEnd; // フェードアウト終わったかどうか
	}
	// フェードイン
	private bool drawFadeIn() {
		bool isEnd = true;
		for (int i = 0; i < _charaImages.Count; i++) {
			if (currentFadeInFrame[i] > 0) {
				// Alpha rises as one minus the share of frames left. With 20 frames, the first
				// call writes 0 and the next writes 0.05.
				float al = (1 - (float)currentFadeInFrame[i]/(float)advData.getFadeInFrame(currentPage, i));
				Color c = _charaImages[i].color;
				c.a = al;
				_charaImages[i].color = c;
				currentFadeInFrame[i]--;
				// FaceImageの方も変更してやる
				Transform trans = _charaImages[i].gameObject.transform;
				if (trans.FindChild("FaceImage").gameObject.activeSelf) {
					SpriteRenderer sr = trans.FindChild("FaceImage").gameObject.GetComponent<SpriteRenderer>();
					sr.color = c;
				}
				isEnd = false;
			}
		}
		if (currentFrameFadeIn > 0) {
			float value = (1 - (float)currentFrameFadeIn/(float)advData.getFrameFadeIn(currentPage));
			advText.getAdventureTextView().setTextOpacity(value);
			currentFrameFadeIn--;
			isEnd = false;
		}
		return isEnd; // フェードイン終わったかどうか
	}
	// ----------------Se, Text Tag Processing----------------
	//SE呼び出し
	private void processingSeTextTag() {
		// Plays at most one SE per frame: the next one, when the number of drawn characters
		// exactly matches its trigger point.
		if (advData.getSeOccurrencePoint(currentPage) == null) {
			return;
		}
		List<int> seOccurrencePoints_ = advData.getSeOccurrencePoint(currentPage);
		if (_playSeIndex < seOccurrencePoints_.Count && advText.getDrawingLength() == seOccurrencePoints_[_playSeIndex]) {
			playSE();
		}
	}
	//SpriteStudio呼び出し
	private void processingSpriteStudioTextTag() {

	}
	//Spineを呼び出す
	private void processingSpineAnimationTextTag() {
		// Creates this page's Spine object once, while none exists. stopEffects destroys it on the
		// next page load.
		if (string.Empty != advData.getSpineFileName(currentPage) && null == _spineAni) {
			GameObject spineObject = GameObject.Find("Emotions");
			_spineAni = Instantiate(Resources.Load(advSpinePath + advData.getSpineFileName(currentPage))) as GameObject;
			_spineAni.transform.parent = spineObject.transform;
			Debug.Log("play spine!!" + _spineAni);
			_spineAni.transform.position = advData.getSpineAnimationCoordinate(currentPage);
			SkeletonAnimation sa = _spineAni.GetComponent<SkeletonAnimation>();
			sa.timeScale = 1f;
			sa.loop = advData.getSpineLoop(currentPage);
			sa.AnimationName = advData.getSpineAnimationName(currentPage);
			//reverseProcess
			if (advData.getSpineFileName(currentPage) == "emo_2" || advData.getSpineFileName(currentPage) == "emo_4") {
				Vector3 k = _spineAni.transform.localScale;
				_spineAni.transform.localScale = new Vector3(k.x * -1, k.y, k.z);
			}
		}
	}
	// 現在のテキストの設定
	private void setAdvText() {
		// Empty main text leaves the window's previous text in place; an empty name is not cleared
		// here either.
		advText.gameObject.SetActive(true);
		advText.setCurrentpage(currentPage);
		if (advData.getMainText(currentPage).Length > 0) {
			advText.setAdventureText(advData.getMainText(currentPage));
		}
		if (advData.getTalkerNameWithPosition(currentPage) != null) {
			Dictionary<int, string> dic = advData.getTalkerNameWithPosition(currentPage);
			if (dic.ContainsKey(0)) {
				advText.setNameText(dic[0]);
			}
		}
		advText.setWindowType(advData.getFrameType(currentPage));
		if (isOpenWindow()) {
		}
	}
	//会話ウインドウを開くか
	private bool isOpenWindow() {
		// True when this page shows a talk window and the previous page did not, meaning its type
		// was none, narration or negative. The first page also returns true.
		AdvTextWindow.TalkWindowType windowType = (AdvTextWindow.TalkWindowType )advData.getFrameType(currentPage);
		switch (windowType) {
			case AdvTextWindow.TalkWindowType.TYPE_NONE:
			case AdvTextWindow.TalkWindowType.TYPE_NARRATION:
				return false;
		}
		if (currentPage == 0) {
			return true;
		}
		windowType = (AdvTextWindow.TalkWindowType)advData.getFrameType(currentPage - 1);
		if ((int)windowType < 0) {
			return true;
		}
		switch (windowType) {
			case AdvTextWindow.TalkWindowType.TYPE_NONE:
			case AdvTextWindow.TalkWindowType.TYPE_NARRATION:
				return true;
		}
		return false;
	}
	//会話ウインドウを閉じるか
	private bool isCloseWindow() {
		// Mirrors isOpenWindow by looking at the next page; the last page always returns true.
		AdvTextWindow.TalkWindowType windowType = (AdvTextWindow.TalkWindowType)advData.getFrameType(currentPage);
		switch (windowType) {
			case AdvTextWindow.TalkWindowType.TYPE_NONE:
			case AdvTextWindow.TalkWindowType.TYPE_NARRATION:
				return false;
		}
		if (currentPage + 1 >= advData.getMaxPage())
		{
			return true;
		}
		windowType = (AdvTextWindow.TalkWindowType)advData.getFrameType(currentPage + 1);
		if ((int)windowType < 0)
		{
			return true;
		}
		switch (windowType)
		{
			case AdvTextWindow.TalkWindowType.TYPE_NONE:
			case AdvTextWindow.TalkWindowType.TYPE_NARRATION:
				return true;
		}
		return false;
	}
	//キャラクタ表示位置の呼び出し
	private faceDatas getFaceData(int charId, int poseId) {
		// The lookup key is a five-digit character id and a two-digit pose id. For example, 12 and
		// 3 give "00012_03". If nothing matches, positions of -100 are returned.
		string fKey = charId.ToString("D5") + "_" + poseId.ToString("D2");
		if (faceData.Count == 0) {
			getCharacterFacePosition();
		}
		for (int i = 0; i < faceData.Count; i++) {
			if (faceData[i].fileName == fKey) {
				return faceData[i];
			}
		}
		return new faceDatas(string.Empty, -100, -100);
	}
	//キャラクタ表示位置データ読み込み
	private void getCharacterFacePosition() {
		// Reads comma- and newline-separated triples of name, x and y, parsed with the invariant
		// culture. A count of values that is not a multiple of three makes the loop read past the
		// end of the array.
		TextAsset ta = Resources.Load(advRootPath + "characterFacePosition") as TextAsset;
		char[] separator = { ',', '\n' };
		string[] stringArray = ta.text.Split(separator);
		for (int i = 0; i < stringArray.Length; i += 3) {
			faceData.Add(new faceDatas(stringArray[i], float.Parse(stringArray[i + 1], CultureInfo.InvariantCulture), float.Parse(stringArray[i + 2], CultureInfo.InvariantCulture)));
		}
	}

	//フェイスファイル名からキャラID、ポーズID、表情IDの取得
	private void getCharPoseImage(string faceFileName, ref int charId, ref int poseId, ref int faceId) {
		Debug.Log("charaFileName:" + faceFileName);
		char[] separator = { '_' };
		string[] imageArray = faceFileName.Split(separator);
		int faceIdPoint = imageArray.Length - 1;
		int poseIdPoint = imageArray.Length - 2;
		int charIdPoint = imageArray.Length - 3;
		// Five parts put the character, pose and face in the last three. For example,
		// "a_b_00012_03_05" gives 12, 3 and 5. Any other count takes the character and pose from
		// the last two, as "x_00012_03" gives 12 and 3, with face -1.
		if (imageArray.Length == 5) {
			faceIdPoint =imageArray.Length - 1;
			poseIdPoint = imageArray.Length - 2;
			charIdPoint = imageArray.Length - 3;
		} else {
			faceIdPoint =1;
			poseIdPoint = imageArray.Length - 1;
			charIdPoint = imageArray.Length - 2;
		}
		poseId = -1;
		faceId = -1;
		charId = int.Parse(imageArray[charIdPoint]);
		// Character ids outside 1 to 100000 become -1, and pose and face stay -1.
		if (charId <= 0 || charId > 100000) {
			charId = -1;
		} else {
			if (imageArray.Length != 1) {
				poseId = int.Parse(imageArray[poseIdPoint]);
			}
			if (imageArray.Length == 5) {
				faceId = int.Parse(imageArray[faceIdPoint]);
			}
			Debug.Log("return character id:" + charId.ToString("D5"));
			Debug.Log("return pose      id:" + poseId.ToString("D2"));
			Debug.Log("return face      id:" + faceId.ToString("D2"));
		}
	}

	/**
	 * タイトルを設定して、そのタイトルを表示する。
	 * caption, subtitle の順に , で区切って設定される。
	 * @param loadText 0: caption, 1: subtitle
	 * */
	private void setTitleImage(string loadText) {
		// Replaces any previous title and fills the first two labels from the comma-split text.
		// titleFlg holds auto mode until the animation end callback clears it.
		if (loadText == string.Empty) {
			return;
		}
		if (GameObject.Find("AdvTitle")) {
			Destroy(GameObject.Find("AdvTitle"));
		}
		string[] array = loadText.Split(',');
		GameObject ob = (GameObject)Instantiate(title_pre);
		ob.name = "AdvTitle";
		ob.transform.parent = transform;
		Vector3 position = ob.transform.position;
		position.z = titleZ;
		ob.transform.position = position;
		UILabel[] labels = ob.GetComponentsInChildren<UILabel>();
		if (array.Length >= 1) {
			labels[0].text = array[0];
			labels[0].gameObject.SetActive(true);
		}
		if (array.Length >= 2) {
			labels[1].text = array[1];
			labels[1].gameObject.SetActive(true);
		}
		titleFlg = true;
		AdvTitleAnim anim = ob.GetComponent<AdvTitleAnim>();
		anim.endAnimation = delegate() {
			onEndTitleAction();
		};
	}
	/*
	 * ログボタンをタップした
	 */
	void logButton_Tapped (ButtonController sender) {
		//メッセージ
		touchArea.gameObject.SetActive(false);
		advText.getAdventureTextView().gameObject.SetActive(false);
		advText._nameText.gameObject.SetActive(false);
		//操作ボタン
		console.gameObject.SetActive(false);
		stopEffects();
	}
	/*
	 * ログ閉じるボタンをタップした後の処理
	 */
	void logBackButton_Tapped (ButtonController sender) {
		//メッセージ
		advText.getAdventureTextView().gameObject.SetActive(true);
		advText._nameText.gameObject.SetActive(true);
		touchArea.gameObject.SetActive(true);
		//操作ボタン
		console.gameObject.SetActive(true);
	}

	void choiceTapped (object sender, int identifier) {
	
		// The chosen text is kept for the log, and the identifier picks that choice's jump key in
		// setNextPage.
		logChoiceText = advData.getChoise(currentPage, identifier);
	
		setNextPage(identifier);
		pagePhase = PAGE_PHASE.PAGE_PHASE_END;
		advChoice.SetActive(false);
		console.gameObject.SetActive(true);
		touchArea.gameObject.SetActive(true);
		choiceFlg = false;
	}
	//----------
	//揺れるやつActionつくった
	private void addShakeAction(UI2DSprite actor,  ObjectEffect effect, bool isBG, int index = -1) {
		_isBG = isBG;
		// Zero duration stops the effect controller instead of shaking.
		if (effect.duration == 0) {
			advEffect.effectStop();
		} else {
			float randomX = 0f;
			float randomY = 0f;
			int repeatCount = effect.repeatCount;
			// -1 means repeat without end and is counted as 10.
			if (effect.repeatCount == -1) {
				//無限の時は一回17フレームだから*10
				repeatCount = 10;
			}
			// Only the last pass matters. Each axis with a non-zero amount gets a 0.15 offset and
			// a zero axis gets 0. A repeat count of 0 skips the loop, so there is no offset.
			for (int i = 0; i < repeatCount; i++) {
				randomX = -effect.x * 2;
				randomY = -effect.y * 2;
				if (effect.x != 0f) {
					randomX = 0.15f;
				}
				if (effect.y != 0f) {
					randomY = 0.15f;
				}
			}
			// A shake that repeats without end keeps going until stopEffects; a counted shake is
			// removed by deleteAnimation after 0.5 seconds.
			if (effect.repeatCount == -1) {
				if (isBG) {
					GameObject bg = _backGroundImage.gameObject;
					setShakeAnimation(bg, randomX, randomY);
					_destroyTarget = bg;
				} else {
					if (index != -1) {
						GameObject chara = _charaParent.transform.FindChild(CHARA_OBJ_NAME + index).gameObject;
						setShakeAnimation(chara, randomX, randomY);
						_destroyTarget = chara;
					}
				}
			} else {
				if (isBG) {
					GameObject bg = _backGroundImage.gameObject;
					setShakeAnimation(bg, randomX, randomY);
					_destroyTarget = bg;
					Invoke("deleteAnimation", 0.5f);
				} else {
					if (index != -1) {
						GameObject chara = _charaParent.transform.FindChild(CHARA_OBJ_NAME + index).gameObject;
						setShakeAnimation(chara, randomX, randomY);
						_destroyTarget = chara;
						Invoke("deleteAnimation", 0.5f);
					}
				}
			}
		}
	}
	private void setShakeAnimation(GameObject obj, float randomX, float randomY) {
		//キーフレームの作成
		Transform trans = obj.GetComponent<Transform>();
		// A 0.1 second linear move from the current local position to position plus offset. The
		// PingPong wrap mode makes it swing back and forth.
		AnimationCurve curveX = AnimationCurve.Linear(0, trans.localPosition.x, 0.1f, trans.localPosition.x + randomX);
		AnimationCurve curveY = AnimationCurve.Linear(0, trans.localPosition.y, 0.1f, trans.localPosition.y + randomY);
		AnimationCurve curveZ = AnimationCurve.Linear(0, trans.localPosition.z, 0.1f, trans.localPosition.z);
		AnimationClip clip = new AnimationClip();
		clip.wrapMode=WrapMode.PingPong;
		clip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", curveX);
		clip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", curveY);
		clip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", curveZ);
		clip.name = "shakeAni";
		Animation anim = obj.AddComponent<Animation>();
		anim.AddClip(clip, "shakeAni");
		obj.GetComponent<Animation>().Play("shakeAni");//インスペクタで見得る名前
	}
	private void deleteAnimation() {
		// The background is snapped back to world position (0, 0, 1); a character keeps the
		// position the shake left it at.
		if (_isBG && null != _destroyTarget) {
			_destroyTarget.transform.position = new Vector3(0f, 0f, 1f);
		}
		if (null != _destroyTarget) {
			Destroy(_destroyTarget.GetComponent<Animation>());
		}
		_destroyTarget = null;
	}
	//エフェクトを止める
	private void stopEffects() {
		// Creates the effect controller if it is missing, so effectStop always has a target.
		if (!advEffect) {
			advEffect = Instantiate(advEffect_pre) as AdvEffect;
			advEffect.name = "AdvEffect";
			advEffect.transform.parent = transform;
		}
		if (_destroyTarget) {
			deleteAnimation();
			_destroyTarget = null;
		}
		advEffect.effectStop();
		if (_spineAni) {
			Destroy(_spineAni);
		}
	}
	//文字送り速度の設定
	private void setTextSpeedType(int textSpeedType) {
		advText.setCharaPerFrame(textSpeedType);
	}

	/**
	 * SEを再生する
	 * */
	private void playSE() {
		// Builds the path from servalSePath. The SE type at the same index decides whether to play
		// once, loop or stop. The index advances even for an unknown type.
		string filePath = servalSePath + advData.getSeFileName(currentPage)[_playSeIndex];
		List<SE_TYPE> seTypes = advData.getSeType(currentPage);
		switch (seTypes[_playSeIndex]) {
		case SE_TYPE.SE_NORMAL:
			Debug.Log("--- se normal play!!!");
			GameObject.Find("SoundManager").GetComponent<SoundManager>().playSE(filePath);
			break;
		case SE_TYPE.SE_LOOP:
			Debug.Log("--- se loop play!!!");
			GameObject.Find("SoundManager").GetComponent<SoundManager>().playSePutLoop(filePath);
			break;
		case SE_TYPE.SE_STOP:
			Debug.Log("--- se stop!!!");
			GameObject.Find("SoundManager").GetComponent<SoundManager>().stopSE();
			break;
		default:
			break;
		}
		_playSeIndex++;
	}
	/**
	 * Movieが終了した時に呼び出される
	 * */
	private void movie_Finished() {
		// Moves past the movie page and reloads on the next Update.
		gameObject.SetActive(true);
		movieFlg = false;
		currentPage++;
		pagePhase = PAGE_PHASE.PAGE_PHASE_LOAD;
	}
	/**
	 * タイトル表示が終了したときに呼び出される
	 * */
	private void onEndTitleAction() {
		// Lets auto mode advance past the title page.
		titleFlg = false;
	}
	
	//---------------
	private class faceDatas {
		public float posX;
		public float posY;
		public string fileName;

		public faceDatas(string file, float x, float y)
		{
			fileName = file;
			posX = x;
			posY = y;
		}
	}
}
