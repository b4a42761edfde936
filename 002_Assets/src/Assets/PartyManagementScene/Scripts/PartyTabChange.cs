/*
 * Builds and pages the row of deck tabs on the party screen. Awake reads an OrganizationData
 * script of space-separated commands. These set the tabs per page, this button's image, the
 * top-left tab position, and what a page change selects. It then ensures a tab exists under
 * PartyTabList for every deck, places each tab by its column in its page, and shows only the page
 * holding the current deck. Tapping this object moves to the next page and refreshes the tab masks
 * through showMask, which PartyTabControl also calls.
 */
using UnityEngine;

public class PartyTabChange : MonoBehaviour {
	//--- field ---
	[SerializeField]
	private GameObject _tab1;

	/// <summary>
	/// Tabs shown per page. Deck numbers are divided by it to find pages, so it must be above zero.
	/// </summary>
	private int _tubDrawNum = 6;
	private int _tubTopX = -397;
	private int _tubTopY = 224;
	/// <summary>
	/// What a page change selects: NONE leaves DeckNo alone, and TOP selects the first deck of the
	/// new page.
	/// </summary>
	private string _tubFocus = "NONE";

	private bool _isDragOut;
	private int _focusPage;
	/// <summary>
	/// Deck count, read from UserData.trnUserDeck only when the script loads; it stays 6 otherwise.
	/// </summary>
	private int _deckNum = 6;
	private int _onPressCounter;

	//--- method ---
	private void Awake(){
		_isDragOut = false;

		// 編成時スクリプトのデータ読み込み
		string text = ResourceManager.loadSenarioScript("party/organization/OrganizationData.txt");

		// 編成時スクリプトがロードできなかったら非表示にして終了
		if (string.Empty == text) {
			// マスク表示
			showMask (PartySceneManager.DeckNo);
			// 自身を非活性化
			gameObject.SetActive (false);
			return;
		}

		// 編成数取得
		_deckNum = UserData.trnUserDeck.Count;

		// カウント用
		bool active = false;

		// 初期表示用行動ターゲットを取得
		string[] array_action = text.Split(
			new char[]{
				'\n'
			}
		);

		// ファイル解析
		for (int count = 0; count < array_action.Length; count++) {

			// 文字列分割してシナリオ解析
			string[] array_data = array_action[count].Split(' ');
			// Lines are split on single spaces, so the command must be the first token. Blank
			// lines and unknown commands match no case.
			string command = array_data[0];

			switch(command){
			case "DRAW_TAB_NUM":
				// 描画タブ数
				_tubDrawNum = int.Parse(array_data[1]);
				break;
			case "CHANGE_TAB":
				// 切り替えタブ画像
				LayoutUtil.setupSprite(gameObject.GetComponent<UI2DSprite>(), array_action[count].Substring("CHANGE_TAB ".Length));
				active = true;
				break;
			case "TAB_POS":
				string[] array_value;

				// 左上位置
				array_value = array_data[1].Split(',');
				_tubTopX = int.Parse(array_value[0]);
				_tubTopY = int.Parse(array_value[1]);
				break;
			case "CHANGE_FOCUS":
				// 切り替え時の対象
				_tubFocus = array_data[1];
				break;
			}
		}

		// フォーカスページの設定
		_focusPage = ((PartySceneManager.DeckNo - 1) / _tubDrawNum);

		// ひな形を複製してタブを量産
		int getWidth = _tab1.GetComponent<UIWidget>().width;
		GameObject tabList = GameObject.Find("PartyTabList");
		// Tabs are numbered from 1. Tabs already under PartyTabList are reused, and only missing
		// ones are cloned from _tab1.
		for (int count=1; count<=_deckNum; count++) {
			int page = ((count - 1) / _tubDrawNum);

			// タブ生成
			string objName = "tab_" + count.ToString();
			Transform tab = tabList.transform.FindChild(objName);
			if (tab == null) {
				// タブ生成
				tab = NGUITools.AddChild(tabList, _tab1).transform;
				tab.name = objName;

				// 窓開きタブ設定
				tab.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite(string.Format("party/organization/base_win_tab_{0:00}.png", count));
			}

			// 表示位置の設定
			int localPosX = (count-1) - (_tubDrawNum * page);
			tab.localPosition = new Vector3(_tubTopX+getWidth*localPosX, _tubTopY, 0);

			// インスタンスは同じ物なので注意
			if (_focusPage == page) {
				tab.gameObject.SetActive (true);
			} else {
				tab.gameObject.SetActive (false);
			}
		}

		// 編成数がタブ最大数以下の場合はボタンは非活性化
		if (_deckNum <= _tubDrawNum) {
			active = false;
		}

		// ボタン活性化
		gameObject.SetActive(active);
	}

	// 更新処理
	private void Update() {
		if(0 < _onPressCounter) {
			_onPressCounter--;
		}
	}

	// タップ処理
	private void OnPress(bool isDown) {
		if(0 < _onPressCounter) {
			return;
		}
		_onPressCounter = GameSettings.TAP_COUNT;

		if (isDown) {
			_isDragOut = false;
		} else {
			if (_isDragOut) {
				return;
			}

			_isDragOut = true;

			// SE再生
			SoundSwitchManager.playSE(SoundManager.SE.DONE);

			// 次のページを求める
			_focusPage = ((_focusPage+1) % (((_deckNum-1) / _tubDrawNum)+1));

			switch (_tubFocus) {
			case "NONE":
				// クリックしただけでは集中先のオブジェクトは切り替わらない
				break;
			case "TOP":
				// 対象がTOP
				PartySceneManager.DeckNo = _focusPage * _tubDrawNum + 1;
				GameObject.Find("CharacterManager").GetComponent<PartySceneManager> ().initOrganization();
				break;
			}

			// マスク処理
			showMask(PartySceneManager.DeckNo);
		}
	}

	// タップアウト処理
	private void OnDragOut() {
		_isDragOut = true;
	}

	//---
	public void showMask(int activeIndex){
		for (int count=1; count<=_deckNum; count++) {

			string objName = "tab_" + count.ToString();
			Transform tab = GameObject.Find("PartyTabList").transform.FindChild(objName);
			int page = ((count - 1) / _tubDrawNum);

			if (page == _focusPage) {
				tab.gameObject.SetActive (true);
			} else {
				tab.gameObject.SetActive (false);
			}

			if(activeIndex == count){
				tab.FindChild("mask").gameObject.SetActive(false);
			}else{
				tab.FindChild("mask").gameObject.SetActive(true);
			}
		}
	}
}
