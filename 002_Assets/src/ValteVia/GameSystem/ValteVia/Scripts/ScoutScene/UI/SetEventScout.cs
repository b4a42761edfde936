/*
 * Shows gacha results from ScoutSceneManager.gachaExec.rewardList. init ranks the whole list to
 * pick a chest animation, then, if the list has any rewards, builds a mask dialog and loads a
 * Spine chest. When the chest animation completes, showGachaDialog removes the chest and mask and
 * shows one dialog per reward; each dialog's button advances _page. After the last page, a
 * scrolling summary lists every reward, and its OK button runs the callback given to init. With a
 * single reward, the first dialog's button runs that callback directly. With an empty list nothing
 * is shown and the callback is never run.
 */
using UnityEngine;
using System;

/// <summary>
/// スカウトシーンでガチャ演出を表示するスクリプト
/// </summary>
public class SetEventScout : MonoBehaviour {
	/// <summary>
	/// Reward count, read once in init; page logic compares _page against it.
	/// </summary>
	private int _maxPage;
	/// <summary>
	/// Index of the reward being shown, starting at 0.
	/// </summary>
	private int _page;
	/// <summary>
	/// Template dialog; setDialog writes text and icon onto this object itself before cloning it.
	/// </summary>
	public GameObject _dialog;
	/// <summary>
	/// The Spine chest and the mask dialog behind it are both destroyed when the chest animation
	/// completes.
	/// </summary>
	private GameObject _treasureChest;
	private GameObject _treasureChestMask;
	/// <summary>
	/// Runs once all results have been shown.
	/// </summary>
	private Action _callBack;

	//初期化
	public void init(Action callBack)
	{
		this._callBack     = callBack;
		this._maxPage      = ScoutSceneManager.gachaExec.rewardList.Count;
		this._page         = 0;
		int boxRank = 1;	//一番いい報酬獲得時の箱演出IDを返す(1：木、2:銀、3：金)

		// Each reward can only raise the rank. Example: a rarity 4 character gives 2 and 120 coins
		// give 3, so Math.Max keeps 3.
		for (int i=0; i<_maxPage; i++) {
			GachaExec.RewardList rewardInfo = ScoutSceneManager.gachaExec.rewardList[i];
			switch ((GameSettings.ItemRewardType)rewardInfo.Type) {
			case GameSettings.ItemRewardType.CHARACTER:
				if (5 <= MasterData.mstCharacter[rewardInfo.TypeValue].Rarity) {
					boxRank = Math.Max(boxRank, 3);
				} else if (3 <= MasterData.mstCharacter[rewardInfo.TypeValue].Rarity) {
					boxRank = Math.Max(boxRank, 2);
				}
				break;
			case GameSettings.ItemRewardType.COIN:
				if (100 <= rewardInfo.Amount) {
					boxRank = Math.Max(boxRank, 3);
				} else if (50 <= rewardInfo.Amount) {
					boxRank = Math.Max(boxRank, 2);
				}
				break;
			case GameSettings.ItemRewardType.ITEM:
				if (5 <= MasterData.mstItem[rewardInfo.TypeValue].effectRarity) {
					boxRank = Math.Max(boxRank, 3);
				} else if (3 <= MasterData.mstItem[rewardInfo.TypeValue].effectRarity) {
					boxRank = Math.Max(boxRank, 2);
				}

				// For item ids 1 and 4 the amount can raise the rank too: at least 10000 gives 2,
				// and at least 100000 gives 3.
				if( rewardInfo.TypeValue == 1 ){		//好感度チケット
					if (100000 <= rewardInfo.Amount) {
						boxRank = Math.Max(boxRank, 3);
					} else if (10000 <= rewardInfo.Amount) {
						boxRank = Math.Max(boxRank, 2);
					}
				}

				if( rewardInfo.TypeValue == 4 ){		//ブロンズチケット
					if (100000 <= rewardInfo.Amount) {
						boxRank = Math.Max(boxRank, 3);
					} else if (10000 <= rewardInfo.Amount) {
						boxRank = Math.Max(boxRank, 2);
					}
				}
				break;
			case GameSettings.ItemRewardType.ACCESSORY:
				if (5 <= MasterData.mstAccessory[rewardInfo.TypeValue].effectRarity) {
					boxRank = Math.Max(boxRank, 3);
				} else if (3 <= MasterData.mstAccessory[rewardInfo.TypeValue].effectRarity) {
					boxRank = Math.Max(boxRank, 2);
				}
				break;
			}
		}
		
		// The chest only starts when there is at least one reward; otherwise _callBack never runs.
		if( this._maxPage >= 1 ){
			// showGachaDialog becomes the Spine Complete handler, so the first result appears when
			// the chest animation ends.
			initTreasureChest( this.showGachaDialog, boxRank );
		}
	}

	//ガチャ結果を表示する
	private void showGachaDialog( Spine.AnimationState state, int trackIndex, int loopCount ){
		// On later pages the method is called directly, and the destroyed chest compares equal to
		// null through Unity's overloaded operator, so this cleanup runs once.
		if( null != _treasureChest ){
			SkeletonAnimation anim = _treasureChest.GetComponent<SkeletonAnimation>();
			anim.state.Complete -= showGachaDialog;
			Destroy(_treasureChest);
			Destroy(_treasureChestMask);
		}
		// This rank covers only the current reward, unlike init's rank over all rewards, and it
		// only colors this page's dialog.
		int boxRank = 1;	//一番いい報酬獲得時の箱演出IDを返す(1：木、2:銀、3：金)

		//スカウトタブのガチャ報酬１行ごとに
		string rewardName = string.Empty;
		string rewardNum  = string.Empty;
		Sprite image      = null;

		GachaExec.RewardList rewardInfo = ScoutSceneManager.gachaExec.rewardList[this._page];
		// Frame, base and rare overlays apply only to characters and stay hidden for other types.
		GameObject frameO = _dialog.transform.FindChild("Dialog/Image/Item/Frame").gameObject;
		GameObject baseO = _dialog.transform.FindChild("Dialog/Image/Item/Base").gameObject;
		GameObject rareO = _dialog.transform.FindChild("Dialog/Image/Item/Rare").gameObject;

		//デフォルトではフレームアニメを表示しない
		frameO.SetActive(false);
		baseO.SetActive(false);
		rareO.SetActive(false);

		switch ((GameSettings.ItemRewardType)rewardInfo.Type) {
		case GameSettings.ItemRewardType.CHARACTER:
			rewardName = MasterData.mstCharacter[rewardInfo.TypeValue].Name;
			image = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_ICON, rewardInfo.TypeValue);
			frameO.SetActive(true);
			baseO.SetActive(true);
			rareO.SetActive(true);
			UI2DSprite baseS = baseO.GetComponent<UI2DSprite>();
			UI2DSprite frameS = frameO.GetComponent<UI2DSprite>();
			UI2DSprite rareS = rareO.GetComponent<UI2DSprite>();
			int attribute = MasterData.mstCharacter [rewardInfo.TypeValue].Attribute;
			int rarity = MasterData.mstCharacter [rewardInfo.TypeValue].Rarity;
			// The rare overlay sprite is chosen by EventLimitBreakFlag together with rarity.
			int rare = MasterData.mstCharacter [rewardInfo.TypeValue].EventLimitBreakFlag;
			//キャラ属性に応じてアニメーション表示
			baseS.sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_BASE,attribute,rarity);
			frameS.sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_FRAME,attribute,rarity);
			rareS.sprite2D = ResourceManager.loadSprite(ResourceManager.FileType.CHARA_CIRCLE_RARE,rare,rarity);
			
			if (5 <= MasterData.mstCharacter[rewardInfo.TypeValue].Rarity) {
				boxRank = Math.Max(boxRank, 3);
			} else if (3 <= MasterData.mstCharacter[rewardInfo.TypeValue].Rarity) {
				boxRank = Math.Max(boxRank, 2);
			}
			break;
		case GameSettings.ItemRewardType.COIN:
			// Coin rewards take name, unit and icon from item master entry 5.
			int TYPEID_COIN = 5;
			rewardName = MasterData.mstItem[TYPEID_COIN].Name;
			rewardNum  = rewardInfo.Amount + MasterData.mstItem[TYPEID_COIN].unit;
			image = ResourceManager.loadSprite(ResourceManager.FileType.ITEM, TYPEID_COIN);
			if (100 <= rewardInfo.Amount) {
				boxRank = Math.Max(boxRank, 3);
			} else if (50 <= rewardInfo.Amount) {
				boxRank = Math.Max(boxRank, 2);
			}
			break;
		case GameSettings.ItemRewardType.ITEM:
			rewardName = MasterData.mstItem[rewardInfo.TypeValue].Name;
			rewardNum  = rewardInfo.Amount + MasterData.mstItem[rewardInfo.TypeValue].unit;
			image = ResourceManager.loadSprite(ResourceManager.FileType.ITEM, rewardInfo.TypeValue);
			if ( 5 <= MasterData.mstItem[rewardInfo.TypeValue].effectRarity) {
				boxRank = Math.Max(boxRank, 3);
			} else if ( 3 <= MasterData.mstItem[rewardInfo.TypeValue].effectRarity) {
				boxRank = Math.Max(boxRank, 2);
			}

			if( rewardInfo.TypeValue == 1 ){		//好感度チケット
				if (100000 <= rewardInfo.Amount) {
					boxRank = Math.Max(boxRank, 3);
				} else if (10000 <= rewardInfo.Amount) {
					boxRank = Math.Max(boxRank, 2);
				}
			}

			if( rewardInfo.TypeValue == 4 ){		//ブロンズチケット
				if (100000 <= rewardInfo.Amount) {
					boxRank = Math.Max(boxRank, 3);
				} else if (10000 <= rewardInfo.Amount) {
					boxRank = Math.Max(boxRank, 2);
				}
			}
			break;
		case GameSettings.ItemRewardType.ACCESSORY:
			rewardName = MasterData.mstAccessory[rewardInfo.TypeValue].Name;
			// Accessories use a fixed counter suffix rather than a master unit.
			rewardNum  = rewardInfo.Amount + "個";
			image	   = ResourceManager.loadSprite(ResourceManager.FileType.ITEM_ACCESSORY, rewardInfo.TypeValue);
			if ( 5 <= MasterData.mstAccessory[rewardInfo.TypeValue].effectRarity) {
				boxRank = Math.Max(boxRank, 3);
			} else if ( 3 <= MasterData.mstAccessory[rewardInfo.TypeValue].effectRarity) {
				boxRank = Math.Max(boxRank, 2);
			}
			break;
		}

		//ダイアログ
		string gachaResultMessage = rewardName + "を" + rewardNum + "獲得しました！";
		// Example with 3 rewards: the button on page 0 shows page 1, page 1 shows page 2, and page
		// 2 sets _page to 3, which is at least 3, so the summary opens.
		Action callback = delegate() {
			if( 1 >= this._maxPage ){	//次のダイアログが無い
				this._callBack();
				return;
			}
			_page++;
			if( _page >= this._maxPage ){	//最後まで見てしまったら
				this.showResultDialog();
				return;
			}
			showGachaDialog(null, 0, 0);
		};
		this.setDialog( gachaResultMessage, image, boxRank, callback );
	}

	//ガチャ結果表示完了の表示
	private void showResultDialog(){
		// Lines are built in list order; coins use a literal name here rather than the master
		// entry.
		string gachaResultMessage = string.Empty;
		for( int i = 0; i < _maxPage; i++){
			string rewardName = string.Empty;
			string rewardNum  = string.Empty;
			GachaExec.RewardList rewardInfo = ScoutSceneManager.gachaExec.rewardList[i];
			switch ((GameSettings.ItemRewardType)rewardInfo.Type) {
			case GameSettings.ItemRewardType.CHARACTER:
				rewardName = MasterData.mstCharacter[rewardInfo.TypeValue].Name;
				break;
			case GameSettings.ItemRewardType.COIN:
				rewardName = "ジャパリコイン";
				rewardNum  = rewardInfo.Amount + "個";
				break;
			case GameSettings.ItemRewardType.ITEM:
				rewardName = MasterData.mstItem[rewardInfo.TypeValue].Name;
				rewardNum  = rewardInfo.Amount + "個";
				break;
			case GameSettings.ItemRewardType.ACCESSORY:
				rewardName = MasterData.mstAccessory[rewardInfo.TypeValue].Name;
				rewardNum  = rewardInfo.Amount + "個";
				break;
			}
			gachaResultMessage += rewardName + "を" + rewardNum + "獲得しました！\n";
		}
		CommonDialog.OpenFromTextScroll(gachaResultMessage, "OK", this._callBack);
	}

	//ガチャ結果表示用のダイアログとボタンを作る
	private void setDialog(string message, Sprite icon, int boxRank, Action callBack = null) {
		GameObject uiRoot = GameObject.Find("UI Root");

		GameObject info_txt    = _dialog.transform.FindChild("Dialog/Info/Label").gameObject;		//メッセージ部分
		GameObject icon_image  = _dialog.transform.FindChild("Dialog/Image/Item").gameObject;				//アイコン部分

		// These writes go to the template before cloning, so the clone carries this page's text
		// and icon.
		info_txt.GetComponent<UILabel>().text			= message;
		icon_image.GetComponent<UI2DSprite>().sprite2D = icon;

		GameObject dialog = NGUITools.AddChild (uiRoot, _dialog);

		// Rank 1 keeps the default window.
		if (2 <= boxRank) {	//2以上の時は色をレアリティに合わせて変更
			setDialogColor (dialog, boxRank, true);
		}

		GameObject target = dialog.transform.FindChild("Dialog").gameObject;
		// The dialog pops from half scale to full over 0.1 seconds.
		target.transform.localScale = new Vector2(0.5f, 0.5f);
		iTween.ScaleTo(target, iTween.Hash(
			"x", 1,
			"y", 1,
			"islocal", true,
			"time", 0.1f
			));
			
		// Without a callback, no handler is set on the button here.
		if (callBack != null) {
			GameObject buttonObj = target.transform.FindChild("Button").gameObject;
			buttonObj.GetComponent<EventPopupBtn>().setCallBack(callBack);
		}
	}
	private void setDialogColor(GameObject dialogObj, int boxRank , bool drawTex = true){
		// Swaps to the Window_Bingo frame. Rank 2 keeps its default sprites, while rank 3 loads
		// the gold sprites from Resources.
		dialogObj.transform.FindChild("Dialog/Window").gameObject.SetActive(false);
		dialogObj.transform.FindChild("Dialog/Window_Bingo").gameObject.SetActive(true);
		if (3 <= boxRank) {	//3の時は金色
			dialogObj.transform.FindChild("Dialog/Window_Bingo").GetComponent<UI2DSprite> ().sprite2D = Resources.Load<Sprite>("Battle/Images/result/result_gold");
			dialogObj.transform.FindChild("Dialog/Window_Bingo/get_bg").GetComponent<UI2DSprite>().sprite2D  = Resources.Load<Sprite>("Battle/Images/result/get_bg_gold");
			dialogObj.transform.FindChild("Dialog/Window_Bingo/get_txt").GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("Battle/Images/result/get_txt_gold");
		}
		// drawTex false hides the get text, as used for the chest mask.
		dialogObj.transform.FindChild("Dialog/Window_Bingo/get_txt").gameObject.SetActive( drawTex );
	}
	
	//箱演出の初期化
	private void initTreasureChest(Spine.AnimationState.CompleteDelegate complete, int boxRank) {
		//箱演出のダイアログを作成
		setBoxDialog(boxRank);
		
		// Runs when loadSpine delivers the chest, which is then placed under UI Root/scout on
		// layer 5, Unity's built-in UI layer.
		Action<GameObject> callback = delegate (GameObject treasureChest) {
			this._treasureChest = treasureChest;
			this._treasureChest.transform.parent = GameObject.Find("UI Root/scout").transform;
			this._treasureChest.layer = 5;
			this._treasureChest.name = "TreasureBoxEffect";
			this._treasureChest.transform.localPosition = new Vector3(0f, 0f, 100f);
			this._treasureChest.transform.localScale = new Vector3(1f, 1f, 1f);
			SkeletonAnimation anim = _treasureChest.GetComponent<SkeletonAnimation>();
			String[] animNames = new String[] {
				"drop_default",
				"drop_bronz",
				"drop_silver",
				"drop_gold",
			};
			// boxRank indexes the array directly: rank 1 picks drop_bronz, 2 drop_silver, and 3
			// drop_gold.
			anim.AnimationName = animNames[boxRank];
			// showGachaDialog removes this subscription when it first runs.
			anim.state.Complete += complete;
			SoundSwitchManager.playSE(SoundManager.SE.BOX_OPEN2);
		};
		ResourceManager.loadSpine(this, ResourceManager.FileTypeSpine.DROP_BOX, 0, callback);
		// BOX_OPEN1 plays right after the load is requested, and BOX_OPEN2 plays inside the load
		// callback.
		SoundSwitchManager.playSE(SoundManager.SE.BOX_OPEN1);
	}
	
	//箱演出のダイアログを作る
	private void setBoxDialog(int boxRank) {
		GameObject uiRoot = GameObject.Find("UI Root");
		// The mask is another clone of the template dialog.
		this._treasureChestMask = NGUITools.AddChild(uiRoot, _dialog);
		
		// 箱演出が終ったらテキストを表示
		_treasureChestMask.transform.FindChild("Dialog/Info").gameObject.SetActive(false);
		_treasureChestMask.transform.FindChild("Dialog/Image").gameObject.SetActive(false);
		_treasureChestMask.transform.FindChild("Dialog/Button").gameObject.SetActive(false);
		
		// Rank 2 or more swaps to the colored window with its text hidden; rank 1 hides the text
		// on the default window.
		if (2 <= boxRank) {
			setDialogColor(_treasureChestMask, boxRank, false);
		} else {
			_treasureChestMask.transform.FindChild("Dialog/Window/get_txt").gameObject.SetActive(false );
		}

		GameObject target = _treasureChestMask.transform.FindChild("Dialog").gameObject;
		target.transform.localScale = new Vector2(0.5f, 0.5f);
		iTween.ScaleTo(target, iTween.Hash(
			"x", 1,
			"y", 1,
			"islocal", true,
			"time", 0.1f
			));
	}

}
