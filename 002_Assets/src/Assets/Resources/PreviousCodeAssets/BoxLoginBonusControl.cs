using UnityEngine;
using WWWKit;
using System;
using System.Globalization;

public class BoxLoginBonusControl : MonoBehaviour
{
	/// <summary>
	/// Seconds per character: a 20-character line takes 20 × 0.05 = 1.0 s to finish typing.
	/// </summary>
	private const float TEXT_TIME = 0.05f;
	private const int LINE_STR_NUM = 28;

	[SerializeField] private LineupWindowControl lineupWindow;
	[SerializeField] private BoxSelectWindowControl boxSelectWindow;
	[SerializeField] private GameObject textEmotion;
	[SerializeField] private UILabel textWindow;
	[SerializeField] private GameObject _dialog;
	
	/// <summary>
	/// Local position of the chest effect under EffectCamera.
	/// </summary>
	private const int EFFECT_BOX_X = -141;
	private const int EFFECT_BOX_Y = 75;
	/// <summary>
	/// Frames left during which OnPress ignores input; Update counts it down.
	/// </summary>
	private int _onPressCounter;
	/// <summary>
	/// Index into the active dialogue list; getSerif, getFaceId and getVoiceId clamp it to the last
	/// entry.
	/// </summary>
	private int _textLine;
	/// <summary>
	/// Seconds of typing elapsed on the current line; textUpDate turns it into a character count.
	/// </summary>
	private float _textTime;
	/// <summary>
	/// Set by treasureChestEnd; Update then counts _boxAfterTime up to _boxAfterTarget before
	/// showing the result.
	/// </summary>
	private bool _isBoxEnd;
	private float _boxAfterTime;
	/// <summary>
	/// Default wait after the chest animation; the second line of the scenario file replaces it
	/// when present.
	/// </summary>
	private float _boxAfterTarget = 0.5f;
	/// <summary>
	/// False until the box post succeeds; decides which UserData dialogue list is read.
	/// </summary>
	private bool isSelected = false;

	/// <summary>
	/// The chest object from loadSpine and the mask clone from setBoxDialog; showItemDialog
	/// destroys both.
	/// </summary>
	private GameObject _treasureChest;
	private GameObject _treasureChestMask;

	private GameObject _navi;
	private GameObject _textWindow;
	
	private WWWClient _connect;
	/// <summary>
	/// Total box count from LineupWindowControl.setLineup; it is also the number of panels
	/// BoxSelectWindowControl builds.
	/// </summary>
	private int _allAmount;
	
	// Use this for initialization
	void Start ()
	{
		// 変数を初期化
		_textLine = 0;
		_textTime = 0;
		int faceId = getFaceId ();
		int voiceId = getVoiceId ();
		
		// BOOK立ち絵の変更
		_navi = GameObject.Find("Navi").gameObject;
		_navi.GetComponent<UI2DSprite>().sprite2D = ResourceManager.loadSprite (ResourceManager.FileType.ADV_GUEST, 10001, 1, 1, Vector2.zero, true);
		changeFace (faceId);
		
		// BOOK会話枠の変更
		_textWindow = GameObject.Find("TextWindow").gameObject;
		
		// セリフ送りBGMスタート
		SoundSwitchManager.playBGM ("Audio/BGM/bgm02", this, true);
		
		// 一言目に声がついている場合の処理
		if (voiceId != 0)
		{
			// The id is zero-padded to four digits: voice 12 plays "8000_0012".
			SoundSwitchManager.playVoicePut (string.Format ("8000_{0:0000}", voiceId));
		}
			
		// ラインナップ表示
		_allAmount = lineupWindow.setLineup(UserData.boxLoginBonus.lineupList);
		// _allAmount sets how many box panels exist; _selectIdList marks the ones already opened.
		boxSelectWindow.setLineup(_allAmount, UserData.boxLoginBonus._selectIdList);
		
		// リクエスト用タイトルデータの取得
		string titleText = "ログインボーナス";
		string scenarioBase = ResourceManager.loadSenarioScript ("common/common/box_login_bonus.txt");
		string[] scenarioAllTxt = scenarioBase.Length > 0 ? scenarioBase.Split ('\n') :  new string[0];
		if (scenarioAllTxt.Length > 0) titleText = scenarioAllTxt [0];
		// InvariantCulture makes "0.8" parse with a dot whatever the device locale; a malformed
		// value throws here.
		if (scenarioAllTxt.Length > 1) _boxAfterTarget = float.Parse (scenarioAllTxt [1], CultureInfo.InvariantCulture);
		
		GameObject.Find("UI Root/Title/titleText").GetComponent<UILabel>().text = titleText;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (0 < _onPressCounter)
		{
			// OnPress連続読み込み防止カウンター
			_onPressCounter--;
		}
		
		// Typing continues only while elapsed time is below the line's full time, so a
		// 20-character line stops advancing once _textTime passes 1.0 s, and textUpDate is then no
		// longer called each frame.
		int lineLength = getSerif ().Length;
		if (lineLength * TEXT_TIME > _textTime)
		{
			_textTime += Time.deltaTime;
			textUpDate ();
		}
		
		// ボックスが終わった直後の時間を取る
		if (_isBoxEnd)
		{
			_boxAfterTime += Time.deltaTime;
			// With the default 0.5 s the result dialog appears about half a second after the chest
			// animation completes; the flag and timer are reset so it shows once.
			if (_boxAfterTarget < _boxAfterTime)
			{
				showItemDialog ();
				_isBoxEnd = false;
				_boxAfterTime = 0;
			}
		}
	}
	
	/// <summary>
	/// Rebuilds the visible text from _textTime: characters shown = _textTime / TEXT_TIME,
	/// truncated, so 0.32 s gives 6.
	/// </summary>
	private void textUpDate ()
	{
		// フォント文字列取得
		string baseString = getSerif ();
		
		//----------------------------
		// 文字数換算
		//----------------------------
		int typeLength = (int)(_textTime / TEXT_TIME);
		// カラーテキストを飛ばす文字数を足す
		typeLength += TextUtil.getColorsetInLength(baseString, typeLength);
		
		// The full line is shown once the cut reaches its length; this branch also covers an empty
		// line.
		if (baseString.Length <= typeLength)
		{
			textWindow.text = TextUtil.enterText(baseString, LINE_STR_NUM);
		}
		else if (TEXT_TIME > _textTime)
		{
			textWindow.text = string.Empty;
		}
		else
		{
			textWindow.text = TextUtil.enterText(baseString.Substring(0, typeLength), LINE_STR_NUM);
		}
	}
	
	/// <summary>
	/// Called for both press and release, but only release acts. Any event while _onPressCounter is
	/// positive is dropped, and each accepted event restarts the count.
	/// </summary>
	private void OnPress (bool isDown)
	{
		if (0 < _onPressCounter)
		{
			// 連打防止
			return;
		}
		
		// OnPress連続読み込み防止カウンター
		_onPressCounter = GameSettings.TAP_COUNT;

		if (!isDown) 
		{
			int max = 0;
			string baseString = getSerif ();
			// max is the dialogue count with a floor: at least 1 before selection and at least 2
			// after, because after a pick _textLine restarts at 0 and showItemDialog moves it to
			// 1, which getSerif clamps to the only entry when there is one.
			if (isSelected)
			{
				max = Math.Max (2, UserData.selectBoxLoginBonus.loginSerif.Count);
			}
			else
			{
				max = Math.Max (1, UserData.boxLoginBonus.loginSerif.Count);
			}

			// Three-way tap: a partly typed line is completed, the last fully shown line ends the
			// stage, and any other line advances.
			if (baseString.Length * TEXT_TIME > _textTime)
			{
				// 文字を全部表示
				_textTime = baseString.Length * TEXT_TIME;
				textUpDate ();
			}
			else if (max - 1 == _textLine)
			{
				if (!isSelected)
				{
					// ラインナップ閉じる
					lineupWindow.close ();

					// 獲得した箇所数の取得
					int getAmount = 0;
					string selectIdList = UserData.boxLoginBonus._selectIdList;
					// The opened count is the number of comma-separated ids; an empty string means
					// none.
					if (0 < selectIdList.Length)
					{
						string[] selectId = selectIdList.Split (',');
						getAmount = selectId.Length;
					}
					
					// With boxes left the player picks one; otherwise the post goes out at once
					// with the fixed id "99".
					if (_allAmount > getAmount)
					{
						// まだ宝箱が残っているので宝箱開けて
						boxSelectWindow.open ();
						textEmotion.SetActive (false);
					}
					else
					{
						// もう残っていないので最後の処理だけ
						boxSelectId ("99");
					}
				}
				else
				{
					// ホーム画面へ
					SceneTransitionManager.LoadLevel ("HomeScene", true, true, true);
				}
			}
			else
			{
				// 文字を非表示にして
				_textTime = 0;
				// 表示をNEXTへ
				_textLine++;
				textUpDate ();
				
				int faceId = getFaceId ();
				int voiceId = getVoiceId ();
				// 次のセリフのface反映
				changeFace (faceId);
				
				// 声が設定されており指定があった場合に声を適用
				if (voiceId != 0)
				{
					SoundSwitchManager.playVoicePut (string.Format ("8000_{0:0000}", voiceId));
				}
			}
		}
	}
	
	
	private void changeFace (int faceId)
	{
		_navi.transform.FindChild ("Face").GetComponent<UI2DSprite> ().sprite2D = ResourceManager.loadSpriteFace (ResourceManager.FileTypeSlice.ADV_GUEST, 10001, 1, faceId, Vector2.zero);
	}
	
	/// <summary>
	/// Invoked by each box panel's click delegate with the panel itself; the panel's name, its
	/// 1-based position, becomes the select_id.
	/// </summary>
	public void boxSelect (GameObject obj)
	{
		Debug.Log ("SELECT BOX " + obj.name);
		
		string selectId = obj.name;
		boxSelectId (selectId);

	}
	
	/// <summary>
	/// Posts the chosen id; only OnSuccess is subscribed, and its handler switches to the selected
	/// dialogue, hides the box window and starts the chest.
	/// </summary>
	private void boxSelectId (string selectId)
	{
		Debug.Log ("SELECT BOX " + selectId);
		_connect = new WWWClient (this);
		
		_connect.OnSuccess += () => {

			// From here on every dialogue lookup reads UserData.selectBoxLoginBonus.
			isSelected = true;
			
			boxSelectWindow.gameObject.SetActive (false);
			
			// 獲得物から宝箱のエフェクトの種類を抽選
			int boxRank = 1;
			RewardList reward = UserData.selectBoxLoginBonus.reward;
			switch (reward.Type)
			{
			// キャラクター宝箱のようなもの
			case (int) GameSettings.ItemRewardType.CHARACTER:
				if (5 <= MasterData.mstCharacter [reward.TypeValue].Rarity)
				{
					boxRank = 3;
				}
				else if (3 <= MasterData.mstCharacter [reward.TypeValue].Rarity)
				{
					boxRank = 2;
				}
				break;
				
			// キャラ進化玉
			case (int) GameSettings.ItemRewardType.COIN:
				// 100以上：金
				// 50以上： 銀
				if (100 <= reward.Amount)
				{
					boxRank = Math.Max (boxRank, 3);
				}
				else if (50 <= reward.Amount)
				{
					boxRank = Math.Max (boxRank, 2);
				}
				break;
			
			// アイテム
			case (int) GameSettings.ItemRewardType.ITEM:
				if (5 <= MasterData.mstItem [reward.TypeValue].effectRarity)
				{
					boxRank = 3;
				}
				else if (3 <= MasterData.mstItem [reward.TypeValue].effectRarity)
				{
					boxRank = 2;
				}
				
				// 経験値系は個数も加味
				if (reward.TypeValue == 1)
				{
					// 100000以上は金引き
					if (100000 <= reward.Amount)
					{
						boxRank = Math.Max (boxRank, 3);
					}
					// 10000以上は銀引き
					else if (10000 <= reward.Amount)
					{
						boxRank = Math.Max (boxRank, 2);
					}
				}
				else if (reward.TypeValue == 4)
				{
					// 100000以上は金引き
					if (100000 <= reward.Amount)
					{
						boxRank = Math.Max (boxRank, 3);
					}
					// 10000以上は銀引き
					else if (10000 <= reward.Amount)
					{
						boxRank = Math.Max (boxRank, 2);
					}
				}
				break;
			
			// アクセサリ
			case (int) GameSettings.ItemRewardType.ACCESSORY:
				if (5 <= MasterData.mstAccessory [reward.TypeValue].effectRarity)
				{
					boxRank = 3;
				}
				else if (3 <= MasterData.mstAccessory [reward.TypeValue].effectRarity)
				{
					boxRank = 2;
				}
				break;
			// コスチューム
			case (int) GameSettings.ItemRewardType.COSTUME:
				if (5 <= MasterData.mstCostume [reward.TypeValue].effectRarity)
				{
					boxRank = 3;
				}
				else if (3 <= MasterData.mstCostume [reward.TypeValue].effectRarity)
				{
					boxRank = 2;
				}
				break;
			}
			
			// 神箱の場合は最初の木箱を使用し、それ以降はランクを指定
			if (UserData.selectBoxLoginBonus._specialBox == 1)
			{
				// Rank 0 plays drop_default and, in setBoxDialog, hides get_txt just as rank 1
				// does.
				boxRank = 0;
			}
			
			// ボックスガチャ動作開始
			initTreasureChest (treasureChestEnd, boxRank);
			
			// セリフをトレジャーボックスのセリフ入れ替え
			_textLine = 0;
			_textTime = getSerif().Length * TEXT_TIME;
			
			textUpDate ();
		};

		// selectId is a panel name such as "3", or "99".
		_connect.AddData ("select_id", selectId);
		_connect.postConnect (GameSettings.ApiType.SelectBoxLogin, true);
	}
	
	
	/**
	* 宝箱ガチャ開始
	*	 complete : 演出が終わった直後に呼び出す処理を登録
	*/
	private void initTreasureChest (Spine.AnimationState.CompleteDelegate complete, int boxRank)
	{
		// 演出終了時に装飾を外すためにDestroyしたいのでダイアログ作っておく
		setBoxDialog (boxRank);
		
		Action<GameObject> _complete = (treasureChest) =>
        {
			_treasureChest = treasureChest;
			// The chest is parented under EffectCamera at (-141, 75) with unit scale; its layer
			// and name are set on load.
			_treasureChest.transform.SetParent(GameObject.Find("EffectCamera").transform);
			_treasureChest.layer = 0;
			_treasureChest.name = "TreasureBoxEffect";
			_treasureChest.transform.localScale = new Vector3 (1, 1, 1);
			_treasureChest.transform.localPosition = new Vector3 (EFFECT_BOX_X, EFFECT_BOX_Y, 1);
			
			SkeletonAnimation anim = _treasureChest.GetComponent<SkeletonAnimation> ();
			anim.loop = false;

			string[] boxDrawAnimName = new string[4]{"drop_default", "drop_bronz", "drop_silver", "drop_gold"};
			// boxRank indexes this four-entry array, so it must stay between 0 and 3.
			anim.AnimationName = boxDrawAnimName[boxRank];
			// complete is treasureChestEnd, which unsubscribes itself after the first completion.
			anim.state.Complete += complete;
			
			// BOX_OPEN1 plays when the load is requested, and BOX_OPEN2 once the chest object
			// arrives.
			SoundSwitchManager.playSE (SoundManager.SE.BOX_OPEN2);
		};
		
		ResourceManager.loadSpine(this, ResourceManager.FileTypeSpine.DROP_BOX, 0, _complete);
		SoundSwitchManager.playSE (SoundManager.SE.BOX_OPEN1);
	}
	
	/// <summary>
	/// Clones _dialog with Info and Image hidden. Rank 2 or more switches to the Window_Bingo frame
	/// without its text, and lower ranks hide get_txt on the plain Window. The dialog then grows
	/// from half size to full in 0.1 s.
	/// </summary>
	private void setBoxDialog (int boxRank)
	{
		GameObject root = GameObject.Find ("UI Root");
		_treasureChestMask = NGUITools.AddChild (root, _dialog);
		// ResultDialogEffectの各部品消す
		_treasureChestMask.transform.FindChild ("Dialog/Info").gameObject.SetActive (false);
		_treasureChestMask.transform.FindChild ("Dialog/Image").gameObject.SetActive (false);
		
		if (2 <= boxRank)
		{
			setDialogColor (_treasureChestMask, boxRank, false);
		}
		else
		{
			// getTxt消す
			_treasureChestMask.transform.FindChild ("Dialog/Window/get_txt").gameObject.SetActive (false);
		}
		
		// サイズを0.5→1
		GameObject dialog = _treasureChestMask.transform.FindChild ("Dialog").gameObject;
		dialog.transform.localScale = new Vector2 (.5f, .5f);
		iTween.ScaleTo (dialog, iTween.Hash ("x", 1, "y", 1, "islocal", true, "time", 0.1f));
	}
	
	/// <summary>
	/// Swaps Window for Window_Bingo. Only rank 3 replaces its three sprites with gold ones; rank 2
	/// keeps the sprites already in the template. drawTex sets get_txt visibility: true for the
	/// result dialog, false for the mask.
	/// </summary>
	private void setDialogColor (GameObject dialogObj, int boxRank, bool drawTex = true)
	{
		// マスクなどの必要ない枠を消して
		dialogObj.transform.FindChild ("Dialog/Window").gameObject.SetActive (false);
		dialogObj.transform.FindChild ("Dialog/Window_Bingo").gameObject.SetActive (true);

		if (3 <= boxRank)
		{
			// 金箱なら金にチェンジ
			dialogObj.transform.FindChild ("Dialog/Window_Bingo").GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite> ("Battle/Images/result/result_gold");
			dialogObj.transform.FindChild ("Dialog/Window_Bingo/get_bg").GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite> ("Battle/Images/result/get_bg_gold");
			dialogObj.transform.FindChild ("Dialog/Window_Bingo/get_txt").GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite> ("Battle/Images/result/get_txt_gold");
		}

		// 獲得テキスト表示切り替え
		dialogObj.transform.FindChild ("Dialog/Window_Bingo/get_txt").gameObject.SetActive (drawTex);
	}
	
	/**
	 * 宝箱のアニメーション終了時に呼び出される
	 */
	private void treasureChestEnd (Spine.AnimationState state, int trackIndex, int loopCount)
	{
		// ボックスが終わったフラグ
		if (null != _treasureChest)
		{
			SkeletonAnimation anim = _treasureChest.GetComponent<SkeletonAnimation> ();
			anim.state.Complete -= treasureChestEnd;
		}
		_isBoxEnd = true;
		_boxAfterTime = 0;
	}
	
	/**
	 * ボックスガチャ終わった後のダイアログ表示
	 */
	private void showItemDialog ()
	{
		// Removes the chest and its mask clone before the result is shown.
		if (null != _treasureChest)
		{
			Destroy(_treasureChest);
			Destroy(_treasureChestMask);
		}
		
		int boxRank = 1;
		string resultText = string.Empty;
		string getAmount = string.Empty;
		Sprite itemSprite = null;
		
		// ダイアログ内部オブジェクト検索、アイテムの画像だけ外してGetアイテムで置き換え
		GameObject itemFrame = _dialog.transform.FindChild ("Dialog/Image/Item/Frame").gameObject;
		GameObject itemBase = _dialog.transform.FindChild ("Dialog/Image/Item/Base").gameObject;
		GameObject itemRare = _dialog.transform.FindChild ("Dialog/Image/Item/Rare").gameObject;
		itemFrame.SetActive (false);
		itemBase.SetActive (false);
		itemRare.SetActive (false);
		
		// 獲得物を取得、テキスト作製
		RewardList reward = UserData.selectBoxLoginBonus.reward;
		switch (reward.Type)
		{
		// キャラクター宝箱のようなもの
		case (int) GameSettings.ItemRewardType.CHARACTER:
			// getAmount stays empty for characters, so the text reads just name + "を獲得しました！".
			resultText = MasterData.mstCharacter [reward.TypeValue].Name;
			itemSprite = ResourceManager.loadSprite (ResourceManager.FileType.CHARA_ICON,reward.TypeValue);
			
			itemFrame.SetActive (true);
			itemBase.SetActive (true);
			itemRare.SetActive (true);
			UI2DSprite itemBaseSp = itemBase.GetComponent<UI2DSprite>();
			UI2DSprite itemFrameSp = itemFrame.GetComponent<UI2DSprite>();
			UI2DSprite itemRareSp = itemRare.GetComponent<UI2DSprite>();
			int attr = MasterData.mstCharacter [reward.TypeValue].Attribute;
			int rare = MasterData.mstCharacter [reward.TypeValue].Rarity;
			int eventParty = MasterData.mstCharacter [reward.TypeValue].EventLimitBreakFlag;
			itemBaseSp.sprite2D  = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_BASE, attr, rare);
			itemFrameSp.sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_FRAME, attr, rare);
			itemRareSp.sprite2D  = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_RARE, eventParty, rare);
			
			if (5 <= MasterData.mstCharacter [reward.TypeValue].Rarity)
			{
				boxRank = 3;
			}
			else if (3 <= MasterData.mstCharacter [reward.TypeValue].Rarity)
			{
				boxRank = 2;
			}
			break;
			
		// キャラ進化玉
		case (int) GameSettings.ItemRewardType.COIN:
			// Coin rewards display item master entry 5's name, unit and icon, and the amount
			// string is the amount followed by that unit.
			int kakugenId = 5;
			resultText = MasterData.mstItem [kakugenId].Name;
			getAmount = reward.Amount + MasterData.mstItem [kakugenId].unit;
			itemSprite = ResourceManager.loadSprite (ResourceManager.FileType.ITEM, kakugenId);
			// 100以上：金
			// 50以上： 銀
			if (100 <= reward.Amount)
			{
				boxRank = Math.Max (boxRank, 3);
			}
			else if (50 <= reward.Amount)
			{
				boxRank = Math.Max (boxRank, 2);
			}
			break;
		
		// アイテム
		case (int) GameSettings.ItemRewardType.ITEM:
			resultText = MasterData.mstItem [reward.TypeValue].Name;
			getAmount = reward.Amount + MasterData.mstItem [reward.TypeValue].unit;
			itemSprite = ResourceManager.loadSprite (ResourceManager.FileType.ITEM,reward.TypeValue);
			
			if (5 <= MasterData.mstItem [reward.TypeValue].effectRarity)
			{
				boxRank = 3;
			}
			else if (3 <= MasterData.mstItem [reward.TypeValue].effectRarity)
			{
				boxRank = 2;
			}
			
			// 経験値系は個数も加味
			if (reward.TypeValue == 1)
			{
				// 100000以上は金引き
				if (100000 <= reward.Amount)
				{
					boxRank = Math.Max (boxRank, 3);
				}
				// 10000以上は銀引き
				else if (10000 <= reward.Amount)
				{
					boxRank = Math.Max (boxRank, 2);
				}
			}
			else if (reward.TypeValue == 4)
			{
				// 100000以上は金引き
				if (100000 <= reward.Amount)
				{
					boxRank = Math.Max (boxRank, 3);
				}
				// 10000以上は銀引き
				else if (10000 <= reward.Amount)
				{
					boxRank = Math.Max (boxRank, 2);
				}
			}
			break;
		
		// アクセサリ
		case (int) GameSettings.ItemRewardType.ACCESSORY:
			resultText = MasterData.mstAccessory [reward.TypeValue].Name;
			getAmount = reward.Amount + "個";
			itemSprite = ResourceManager.loadSprite (ResourceManager.FileType.ITEM_ACCESSORY,reward.TypeValue);
			
			if (5 <= MasterData.mstAccessory [reward.TypeValue].effectRarity)
			{
				boxRank = 3;
			}
			else if (3 <= MasterData.mstAccessory [reward.TypeValue].effectRarity)
			{
				boxRank = 2;
			}
			break;
		// コスチューム
		case (int) GameSettings.ItemRewardType.COSTUME:
			resultText = MasterData.mstCostume [reward.TypeValue].Name;

			// SMLは名前の後に付ける
			int size = reward.CostumeSize;
			// Sizes 0, 1 and 2 add (S), (M) and (L); any other value adds nothing.
			if (size == 0)
			{
				resultText += "（S）";
			}
			else if (size == 1)
			{
				resultText += "（M）";
			}
			else if (size == 2)
			{
				resultText += "（L）";
			}

			getAmount = reward.Amount + "着";
			itemSprite = ResourceManager.loadSprite (ResourceManager.FileType.ITEM_COSTUME,reward.TypeValue, reward.CostumeSize, reward.CostumeColor);
			
			if (5 <= MasterData.mstCostume [reward.TypeValue].effectRarity)
			{
				boxRank = 3;
			}
			else if (3 <= MasterData.mstCostume [reward.TypeValue].effectRarity)
			{
				boxRank = 2;
			}
			break;
		}
		
		// 内容物表示のセリフ生成
		string displayText = resultText + "を" + getAmount + "獲得しました！";


		// ボックスが神箱の場合のレアリティ補正
		if (UserData.selectBoxLoginBonus._specialBox == 1)
		{
			boxRank = 0;
		}

		// 次のセリフへ進める
		_textTime = 0;
		_textLine++;
		textUpDate ();
		
		int faceId = getFaceId ();
		int voiceId = getVoiceId ();
		changeFace (faceId);
		
		if (voiceId != 0)
		{
			SoundSwitchManager.playVoicePut (string.Format ("8000_{0:0000}", voiceId));
		}
		
		// ドロップリザルトダイアログ表示
		setDialog (displayText, itemSprite, boxRank);
	}
	
	/// <summary>
	/// Writes the message and icon into _dialog before cloning, so the clone under UI Root carries
	/// them. Rank 2 or more recolours the clone with get_txt shown, and the clone's Mask is hidden.
	/// </summary>
	private void setDialog (string message, Sprite icon, int boxRank)
	{
		GameObject root = GameObject.Find ("UI Root");
		GameObject messageObj = _dialog.transform.FindChild ("Dialog/Info/Label").gameObject;
		GameObject itemImage = _dialog.transform.FindChild ("Dialog/Image/Item").gameObject;
		messageObj.GetComponent <UILabel> ().text = message;
		itemImage.GetComponent <UI2DSprite> ().sprite2D = icon;
		
		GameObject obj = NGUITools.AddChild (root, _dialog);

		if (2 <= boxRank)
		{
			setDialogColor (obj, boxRank);
		}

		// ResultDialogからMask消しただけ
		obj.transform.FindChild ("Mask").gameObject.SetActive (false);
		
		// サイズを0.5→1
		GameObject dialog = obj.transform.FindChild ("Dialog").gameObject;
		dialog.transform.localScale = new Vector2 (.5f, .5f);
		iTween.ScaleTo (dialog, iTween.Hash ("x", 1, "y", 1, "islocal", true, "time", 0.1f));
	}
	
	private string getSerif()
	{
		if (isSelected)
		{
			if (UserData.selectBoxLoginBonus.loginSerif.Count == 0)
			{
				// 何故かSERIFFがなかった
				return string.Empty;
			}
			else
			{
				int max = Math.Min (UserData.selectBoxLoginBonus.loginSerif.Count - 1, _textLine);
				return UserData.selectBoxLoginBonus.loginSerif [max].Serif;
			}
		}
		else
		{
			if (UserData.boxLoginBonus.loginSerif.Count == 0)
			{
				// 何故かSERIFFがなかった
				return string.Empty;
			}
			else
			{
				int max = Math.Min (UserData.boxLoginBonus.loginSerif.Count - 1, _textLine);
				return UserData.boxLoginBonus.loginSerif [max].Serif;
			}
		}
	}
	
	/// <summary>
	/// Uses the same clamp as getSerif; an empty list falls back to face 1.
	/// </summary>
	private int getFaceId()
	{
		if (isSelected)
		{
			if (UserData.selectBoxLoginBonus.loginSerif.Count == 0)
			{
				// FaceIdが入ってないのはバグなのでなし
				return 1;
			}
			else
			{
				int max = Math.Min (UserData.selectBoxLoginBonus.loginSerif.Count - 1, _textLine);
				return UserData.selectBoxLoginBonus.loginSerif [max].FaceId;
			}
		}
		else
		{
			if (UserData.boxLoginBonus.loginSerif.Count == 0)
			{
				// FaceIdが入ってないのはバグなのでなし
				return 1;
			}
			else
			{
				int max = Math.Min (UserData.boxLoginBonus.loginSerif.Count - 1, _textLine);
				return UserData.boxLoginBonus.loginSerif [max].FaceId;
			}
		}
	}
	
	/// <summary>
	/// Uses the same clamp; 0 means no voice, and callers skip playback for it.
	/// </summary>
	private int getVoiceId()
	{
		// 声なし＝0で処理大丈夫
		if (isSelected)
		{
			if (UserData.selectBoxLoginBonus.loginSerif.Count == 0)
			{
				return 0;
			}
			else
			{
				int max = Math.Min (UserData.selectBoxLoginBonus.loginSerif.Count - 1, _textLine);
				return UserData.selectBoxLoginBonus.loginSerif [max].VoiceId;
			}
		}
		else
		{
			if (UserData.boxLoginBonus.loginSerif.Count == 0)
			{
				return 0;
			}
			else
			{
				int max = Math.Min (UserData.boxLoginBonus.loginSerif.Count - 1, _textLine);
				return UserData.boxLoginBonus.loginSerif [max].VoiceId;
			}
		}
	}
}
