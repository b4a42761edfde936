/*
 * Sets up the menu screen's two button grids. Awake hides the option and takeover panels, clears
 * the saved dictionary tab, and hides the serial-code and friend-invite buttons according to
 * ConnectData flags. Start plays the menu BGM, shows or hides Group and ADV1 according to
 * GameSettings and review state, and then calls setUpButtonPosition to pack the active buttons
 * into slots. All showing and hiding must happen before that call, because slot assignment reads
 * activeSelf.
 */
using UnityEngine;
using System.Collections.Generic;
using WWWKit;
using LitJson;

public class MenuButtonControl : MonoBehaviour
{
	private GameObject _groupObj;
	private GameObject _advObj;
	private GameObject _ItemCatalog;
	private GameObject _StoryReminiscence;
	// Setting
	private GameObject _option;
	private GameObject _takeover;

	/// <summary>
	/// Eight slots in two columns at x -224 and 224, with four rows from y 126 down to -168 in
	/// steps of 98, filled left then right, row by row.
	/// </summary>
	private Vector2[] _button_pos_list = new Vector2[]
	{
		new Vector2(-224, 126),
		new Vector2(224, 126),
		new Vector2(-224, 28),
		new Vector2(224, 28),
		new Vector2(-224, -70),
		new Vector2(224, -70),
		new Vector2(-224, -168),
		new Vector2(224, -168),
	}; 

	/// <summary>
	/// Array order is slot order. Both name lists need eight entries, because the layout loop
	/// indexes them up to 8.
	/// </summary>
	private string[] _nameListMain = new string[]
	{
		"Dictionary",			// 図鑑
		"Profile",				// プロフィール
		"Group",				// 編成
		"FriendsInvitation",	// 友達招待
		"ItemCatalog",			// アイテム図鑑
		"SerialCode",			// シリアルコード入力
		"StoryReminiscence",	// フレンドストーリー
		"ADV1",
	};
	
	private string[] _nameListSetting = new string[]
	{
		"Option",				// 設定
		"Acceptable",			// 利用規約
		"Help",					// ヘルプ
		"PrivacyPolicy",		// プライバシーポリシー
		"Information",			// お問い合わせ
		"ActOnSettlement",		// 特定商取引法
		"Takeover",				// データ引き継ぎ
		"ActOnSpecified",		// 特定商取引法（表記）
	};

	private void Awake()
	{
		_option = GameObject.Find("OptionRoot").transform.FindChild("Option").gameObject;
		_option.SetActive(false);
		_takeover = GameObject.Find("TakeOverRoot").transform.FindChild("TakeOver").gameObject;
		_takeover.SetActive(false);

		if (PlayerPrefs.HasKey("DictionaryTabIndex"))
		{
			PlayerPrefs.DeleteKey("DictionaryTabIndex");
		}

		// Each of the three checks below can hide SerialCode or FriendsInvitation. A button stays
		// shown only if review mode is off and its draw flag equals DRAW_FRG.
		GameObject mainBtnCon = GameObject.Find("Main_Button_List");

		// 審査中
		if(ConnectData.REVIEW == ConnectData.reviewFlg) {
			//シリアルコード入力
			mainBtnCon.transform.FindChild("SerialCode").gameObject.SetActive(false);
			//友達招待
			mainBtnCon.transform.FindChild("FriendsInvitation").gameObject.SetActive(false);
		}
		// シリアルコードがある場合活性化
		if(ConnectData.DRAW_FRG != ConnectData.serialCodeDrawFlg) {
			//シリアルコード入力
			mainBtnCon.transform.FindChild("SerialCode").gameObject.SetActive(false);
		}
		// メッセージが無ければ非表示
		if(ConnectData.DRAW_FRG != ConnectData.friendInvitesDrawFlg) {
			//友達招待
			mainBtnCon.transform.FindChild("FriendsInvitation").gameObject.SetActive(false);
		}
	}
	
	private void Start()
	{
		SoundSwitchManager.playBGM("bgm02", this, true);

		this._groupObj = GameObject.Find("UI Root/Main_Button_List/Group");
		this._ItemCatalog = GameObject.Find("UI Root/Main_Button_List/ItemCatalog");
		this._StoryReminiscence = GameObject.Find("UI Root/Main_Button_List/StoryReminiscence");
		this._advObj = GameObject.Find("UI Root/Main_Button_List/ADV1");

		if (this._groupObj)
		{
			if (GameSettings.UPDATES_FUNCTIAON)
			{
				this._groupObj.SetActive(false);
				// With Group hidden, ItemCatalog and StoryReminiscence are moved to (-224, 28) and
				// (-224, -70).
				this._ItemCatalog.transform.localPosition = new Vector3(-224f, 28f, 0f);
				this._StoryReminiscence.transform.localPosition = new Vector3(-224f, -70f, 0f);
			}
			else
			{
				this._groupObj.SetActive(true);
			}
		}
		
		if (this._advObj)
		{
			if(GameSettings.DEBUG_ADV){
				// With DEBUG_ADV set, the Label child shows a sprite loaded from Resources and the
				// Txt child is hidden; otherwise Txt is shown and Label is hidden.
				Sprite _spriteAdvTitle = Resources.Load<Sprite>("MenuScene/txt/menu_button_16");
				_advObj.transform.FindChild("Label").GetComponent<UI2DSprite>().sprite2D = _spriteAdvTitle;
				_advObj.transform.FindChild("Label").gameObject.SetActive(true);
				_advObj.transform.FindChild("Txt").gameObject.SetActive(false);
			}else{
				_advObj.SetActive(true);
				_advObj.transform.FindChild("Label").gameObject.SetActive(false);
				_advObj.transform.FindChild("Txt").gameObject.SetActive(true);
			}

			//審査中はADV隠す
			if(ConnectData.REVIEW == ConnectData.reviewFlg) {
				// This runs after both branches, so review mode hides ADV1 whatever DEBUG_ADV
				// says.
				_advObj.SetActive(false);
			}
		}

		setUpButtonPosition();

	}
	
	public
	void
	setUpButtonPosition()
	{
		Debug.Log("*-----並び替え-----*");
		// Every listed name must exist as a child, because the result of FindChild is dereferenced
		// without a check.
		int size = 8;

		int idx_main = 0;
		int idx_setting = 0;

		GameObject _mainObj = GameObject.Find("Main_Button_List");
		GameObject _settingObj = GameObject.Find("UI Root").transform.FindChild("Setting_Button_List").gameObject;

		// Main and setting counters advance separately. For example, with FriendsInvitation and
		// SerialCode hidden, Dictionary, Profile, Group, ItemCatalog, StoryReminiscence and ADV1
		// take slots 0 to 5, so ADV1 lands at (224, -70).
		for(int i = 0; i < size; i++){
			if(_mainObj.transform.FindChild(this._nameListMain[i]).gameObject.activeSelf){
				_mainObj.transform.FindChild(this._nameListMain[i]).localPosition = _button_pos_list[idx_main];
				idx_main++;
			}
			if(_settingObj.transform.FindChild(this._nameListSetting[i]).gameObject.activeSelf){
				_settingObj.transform.FindChild(this._nameListSetting[i]).localPosition = _button_pos_list[idx_setting];
				idx_setting++;
			}
		}
	}

}
